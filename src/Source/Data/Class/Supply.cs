/*
 * Base for jewels, seeds and tickets: id, name, count, description and asset bundle id from a
 * DataRow, with supplyType set by subclasses. It does not derive from Goods.
 */
using System.Data;

public class Supply
{
	public string description;
	public int asset_bundle_id;
	public def.SupplyType supplyType;
	public Supply() : base()
	{
	}

	/// <summary>
	/// Absent columns keep default values.
	/// </summary>
	public Supply(DataRow dr)
	{
        if (dr.ContainsKey("id"))
        {
            id = long.Parse(dr["id"].ToString());
        }
        if (dr.ContainsKey("name"))
        {
            name = dr["name"].ToString();
        }
        if (dr.ContainsKey("count"))
        {
            count = int.Parse(dr["count"].ToString());
        }
        if (dr.ContainsKey("description"))
        {
            description = dr["description"].ToString();
        }
        if (dr.ContainsKey("asset_bundle_id"))
        {
            asset_bundle_id = int.Parse(dr["asset_bundle_id"].ToString());
        }
	}

	public long id{get; set;}

	public string name{get; set;}

	public int count{get; set;}
}
