/*
 * Supply tagged as a seed, adding a seed master id and a success percentage, each read only if
 * present.
 */
using System.Data;

public class Seed : Supply
{
	public int mst_seed_id;
	
	public Seed() : base()
	{
		this.supplyType = def.SupplyType.seed;
	}

	public Seed(DataRow dr) : base(dr)
	{
		this.supplyType = def.SupplyType.seed;

		if (dr.ContainsKey("success_percent"))
		{
			success_percent = int.Parse(dr["success_percent"].ToString());
		}
		
		if (dr.ContainsKey("mst_seed_id"))
		{
			mst_seed_id = int.Parse(dr["mst_seed_id"].ToString());
		}
	}
	
	public int success_percent{get; set;}

}
