/*
 * Supply tagged as a jewel, adding a jewel master id read only when its column exists.
 */
using System.Data;

public class Jewel : Supply
{
	public Jewel() : base()
	{
		this.supplyType = def.SupplyType.jewel;
	}

	public Jewel(DataRow dr) : base(dr)
	{
		this.supplyType = def.SupplyType.jewel;

        if (dr.ContainsKey("mst_jewel_id"))
        {
            mst_jewel_id = int.Parse(dr["mst_jewel_id"].ToString());
        }
	}
	
	public int mst_jewel_id { get; set;}
	
}
