/*
 * Ticket supply with a master id and separate charged and free counts.
 */
using UnityEngine;
using System.Data;

public class Ticket : Supply
{
	public int mst_ticket_id;
	public int charge_count;
	public int free_count;

	public Ticket() : base()
	{
		this.supplyType = def.SupplyType.ticket;
	}

	public Ticket(DataRow dr) : base(dr)
	{
		this.supplyType = def.SupplyType.ticket;

		if (dr.ContainsKey("mst_ticket_id"))
		{
			mst_ticket_id = int.Parse(dr["mst_ticket_id"].ToString());
		}
		if (dr.ContainsKey("charge_count"))
		{
			charge_count = int.Parse(dr["charge_count"].ToString());
		}
		if (dr.ContainsKey("free_count"))
		{
			free_count = int.Parse(dr["free_count"].ToString());
		}
	}

	//=========================
	// 内部カウンター
	//=========================
	public int Count
	{
		get
		{
			// Sums both pools, e.g. 2 + 3 = 5. This is separate from Supply.count, which comes
			// from the count column.
			return this.charge_count + this.free_count;
		}
	}
}
