/*
 * Holds one row of mst_composite_skill_lot, three int ranks plus a float success_percent, and
 * converts it between a key-value row and SQL. Keys that are present are parsed, ints with
 * int.Parse and the float with float.Parse. All values are written unquoted in a full insert, or
 * as a head and a separate tuple.
 */
using UnityEngine;
using System.Data;
using mst;
using System;




    
namespace mst{
	[System.Serializable]
	public class mst_CompositeSkillLot:MstBase
	{
			public int id;
 	
			public int base_rank;
 	
			public int material_rank;
 	
			public int result_rank;
 	
			/// <summary>
			/// A float here, unlike the int success_percent in mst_CostRate.
			/// </summary>
			public float success_percent;
 			public mst_CompositeSkillLot(DataRow dr)
 			{
         
        		if(dr.ContainsKey("id"))
				{
					id = int.Parse(dr["id"].ToString());
				}
       
         
        		if(dr.ContainsKey("base_rank"))
				{
					base_rank = int.Parse(dr["base_rank"].ToString());
				}
       
         
        		if(dr.ContainsKey("material_rank"))
				{
					material_rank = int.Parse(dr["material_rank"].ToString());
				}
       
         
        		if(dr.ContainsKey("result_rank"))
				{
					result_rank = int.Parse(dr["result_rank"].ToString());
				}
       
         
        		if(dr.ContainsKey("success_percent"))
				{
					// float.Parse reads the text using the current culture's number format.
					success_percent = float.Parse(dr["success_percent"].ToString());
				}

			}
						/// <summary>
						/// The float is appended with its default ToString, so 12.5 is written as
						/// 12.5 inside values(...).
						/// </summary>
						public override bool InsertDatabase()
						{
								var query = @"insert into mst_composite_skill_lot (
id, base_rank, material_rank, result_rank, success_percent)
values(
" + id
+ ", " + base_rank
+ ", " + material_rank
+ ", " + result_rank
+ ", " + success_percent
+ ")";
								return SqliteManager.ExecuteNonQuery(query);
						}
						public override string InsertValuesInit()
						{
								return "insert into mst_composite_skill_lot (id, base_rank, material_rank, result_rank, success_percent) values";
						}

						/// <summary>
						/// One tuple matching the column order returned by InsertValuesInit.
						/// </summary>
						public override string InsertValues()
						{
								return "(" + id
+ ", " + base_rank
+ ", " + material_rank
+ ", " + result_rank
+ ", " + success_percent
+ ")";
			}
	}
}
