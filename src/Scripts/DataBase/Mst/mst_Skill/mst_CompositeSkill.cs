/*
 * Holds one row of mst_composite_skill, which has four integer columns, and converts it between a
 * key-value row and SQL. The constructor int.Parses each key that is present. The insert methods
 * write every value unquoted, so no escaping step is needed.
 */
using UnityEngine;
using System.Data;
using mst;
using System;




    
namespace mst{
	[System.Serializable]
	public class mst_CompositeSkill:MstBase
	{
			/// <summary>
			/// Each of these ints stays 0 when its key is missing from the row.
			/// </summary>
			public int id;
 	
			public int base_skill_id;
 	
			public int material_skill_id;
 	
			public int result_skill_id;
 			/// <summary>
 			/// Non-numeric or empty text for any present key throws FormatException.
 			/// </summary>
 			public mst_CompositeSkill(DataRow dr)
 			{
         
        		if(dr.ContainsKey("id"))
				{
					id = int.Parse(dr["id"].ToString());
				}
       
         
        		if(dr.ContainsKey("base_skill_id"))
				{
					base_skill_id = int.Parse(dr["base_skill_id"].ToString());
				}
       
         
        		if(dr.ContainsKey("material_skill_id"))
				{
					material_skill_id = int.Parse(dr["material_skill_id"].ToString());
				}
       
         
        		if(dr.ContainsKey("result_skill_id"))
				{
					result_skill_id = int.Parse(dr["result_skill_id"].ToString());
				}

			}
						/// <summary>
						/// Builds and runs a single insert. For example, ids 1, 10, 11, 12 give
						/// values(1, 10, 11, 12).
						/// </summary>
						public override bool InsertDatabase()
						{
								var query = @"insert into mst_composite_skill (
id, base_skill_id, material_skill_id, result_skill_id)
values(
" + id
+ ", " + base_skill_id
+ ", " + material_skill_id
+ ", " + result_skill_id
+ ")";
								return SqliteManager.ExecuteNonQuery(query);
						}
						/// <summary>
						/// The head and the tuple from InsertValues must keep the same column
						/// order.
						/// </summary>
						public override string InsertValuesInit()
						{
								return "insert into mst_composite_skill (id, base_skill_id, material_skill_id, result_skill_id) values";
						}

						public override string InsertValues()
						{
								return "(" + id
+ ", " + base_skill_id
+ ", " + material_skill_id
+ ", " + result_skill_id
+ ")";
			}
	}
}
