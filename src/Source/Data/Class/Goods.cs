/*
 * Base record for items and gear: master fields, optional shop fields and two sort keys read from
 * a DataRow. Shop fields are read together only when shop_id is non-null, using TryParse so that
 * bad text yields 0. The comparers order by sort_mst_id then sort_trn_id, largest first, or by
 * shop price in either direction.
 */
using System;
using System.Data;

/// <summary>
/// アイテムなどの一般的なゲームの持ち物
/// </summary>
public class Goods
{
	public long id;
	public string name;
	public string kana;
	public int storage_type;
	public long sale_price;
	public int asset_bundle_id;
	public string description;
	public long shop_id;
	public long price;
	public int stock;
	public int buy_num;
	string start_datetime;
	string end_datetime;
	public def.GoodsType goodsType;

	public long sort_mst_id;
	public long sort_trn_id;

	public Goods()
	{
		id = 0L;
		name = string.Empty;
		sale_price = 0L;
		shop_id = 0L;
		price = 0L;
		stock = 0;
		buy_num = 0;
		// Dates are kept as text and parsed on each read, so the default object stores the current
		// time in that form.
		start_datetime = DateTime.Now.ToString();
		end_datetime = DateTime.Now.ToString();
	}

	public Goods(DataRow dr)
	{
        if (dr.ContainsKey("id"))
        {
            id = long.Parse(dr["id"].ToString());
        }
        if (dr.ContainsKey("name"))
        {
            name = dr["name"].ToString();
        }
        if (dr.ContainsKey("kana"))
        {
            kana = dr["kana"].ToString();
        }
        if (dr.ContainsKey("storage_type"))
        {
            storage_type = int.Parse(dr["storage_type"].ToString());
        }
        if (dr.ContainsKey("sale_price"))
        {
            sale_price = long.Parse(dr["sale_price"].ToString());
        }
        if (dr.ContainsKey("description"))
        {
            description = dr["description"].ToString();
        }
        if (dr.ContainsKey("asset_bundle_id"))
        {
            asset_bundle_id = int.Parse(dr["asset_bundle_id"].ToString());
        }
		// A failed TryParse sets its field to 0 rather than throwing.
		if(dr["shop_id"] != null)
		{
			long.TryParse(dr["shop_id"].ToString(),out shop_id);
			long.TryParse(dr["price"].ToString(),out price);
			int.TryParse(dr["stock"].ToString(),out stock);
			int.TryParse(dr["buy_num"].ToString(),out buy_num);
			start_datetime = dr["start_datetime"].ToString();
			end_datetime = dr["end_datetime"].ToString();
		}

		// Absent or unparsable keys stay 0, so such rows tie under the comparers below.
		if(dr["sort_mst_id"] != null) long.TryParse(dr["sort_mst_id"].ToString(),out sort_mst_id);
		if(dr["sort_trn_id"] != null) long.TryParse(dr["sort_trn_id"].ToString(),out sort_trn_id);
	}

	/// <summary>
	/// Parsed on every access. If shop_id was null, the string stays null and DateTime.Parse
	/// throws.
	/// </summary>
	public DateTime Start_datetime
	{
		get
		{
			return DateTime.Parse(this.start_datetime);
		}
	}
	public DateTime End_datetime
	{
		get
		{
			return DateTime.Parse(this.end_datetime);
		}
	}


	//============================
	// Goodsの比較準関数
	//============================
	public static int compareMstId(Goods a, Goods b)
	{
		// Returns 1 when b has the larger id, so larger ids sort first; equal ids defer to
		// sort_trn_id.
		long result = b.sort_mst_id - a.sort_mst_id;

		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return Goods.compareTrnId (a, b);
		}
	}

	public static int compareTrnId(Goods a, Goods b)
	{
		long result = b.sort_trn_id - a.sort_trn_id;

		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Sorts ascending: a cheaper a returns -1 and comes first. Equal prices give 0 with no further
	/// key.
	/// </summary>
	public static int comparePriceLow(Goods a, Goods b)
	{
		long result = a.price - b.price;

		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}

	public static int comparePriceHigh(Goods a, Goods b)
	{
		long result = b.price - a.price;

		if (result > 0)
		{
			return 1;
		}
		else if (result < 0)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}

}
