/*
 * Describes one summon series from a DataRow: its active period, payment type and cost. The cost
 * column is chosen according to the payment type.
 */
using System;
using System.Data;

public class Gacha
{
	public string name;

	public int mst_summon_series_id;
	public DateTime start_date;
	public DateTime end_date;
	public def.GachaPayType pay_type;
	public int mst_ticket_id;
	public int use_point;

	public Gacha()
	{
		name = string.Empty;
		mst_summon_series_id = 0;
		start_date = DateTime.Now;
		end_date = DateTime.Now;
		pay_type = def.GachaPayType.Free;
		mst_ticket_id = 0;
		use_point = 0;
	}

	/// <summary>
	/// No defaults are set here, so absent columns leave name null, ids 0 and dates at
	/// DateTime.MinValue.
	/// </summary>
	public Gacha(DataRow dr)
	{
        if (dr.ContainsKey("name"))
        {
            name = dr["name"].ToString();
        }
        if (dr.ContainsKey("id"))
        {
            mst_summon_series_id = int.Parse(dr["id"].ToString());
        }
        if (dr.ContainsKey("start_date"))
        {
            start_date = DateTime.Parse(dr["start_date"].ToString());
        }
        if (dr.ContainsKey("end_date"))
        {
            end_date = DateTime.Parse(dr["end_date"].ToString());
        }
        if (dr.ContainsKey("pay_type"))
        {
            pay_type = (def.GachaPayType)int.Parse(dr["pay_type"].ToString());
        }
        if (dr.ContainsKey("mst_ticket_id"))
        {
            mst_ticket_id = int.Parse(dr["mst_ticket_id"].ToString());
        }

		//------------------------------
		// ランダムガチャの場合
		//------------------------------
		switch (pay_type) {

			// Ticket series take their cost from use_ticket_count and point or RG series from
			// use_point, while free or unlisted types cost 0. All of these land in use_point.
			case def.GachaPayType.Free:
			default:
				this.use_point = 0;
				break;
			case def.GachaPayType.AdventurePoint:
			case def.GachaPayType.RG:
				if (dr.ContainsKey("use_point"))
				{
					this.use_point = int.Parse(dr["use_point"].ToString());
				}
				break;
			case def.GachaPayType.Ticket:
				if (dr.ContainsKey("use_ticket_count"))
				{
					this.use_point = int.Parse(dr["use_ticket_count"].ToString());
				}
				break;
		}
	}
}
