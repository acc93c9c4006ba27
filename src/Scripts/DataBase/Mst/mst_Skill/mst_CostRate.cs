/*
 * Holds one row of mst_cost_rate, five ints and a float rate, and converts it between a key-value
 * row and SQL. The constructor parses each key that is present and leaves absent ones at 0. The
 * insert methods write every value unquoted, either as one statement or as a head plus a tuple.
 */
using UnityEngine;
using System.Data;
using mst;
using System;




    
namespace mst{
	[System.Serializable]
	public class mst_CostRate:MstBase
	{
			public int id;
 	
			public int type;
 	
			public int rare;
 	
			/// <summary>
			/// The only float column. It is parsed with float.Parse and written with its default
			/// string form.
			/// </summary>
			public float rate;
 	
			public int cost;
 	
			/// <summary>
			/// An int here, so "50" parses but "50.5" throws FormatException.
			/// </summary>
			public int success_percent;
 			public mst_CostRate(DataRow dr)
 			{
         
        		if(dr.ContainsKey("id"))
				{
					id = int.Parse(dr["id"].ToString());
				}
       
         
        		if(dr.ContainsKey("type"))
				{
					type = int.Parse(dr["type"].ToString());
				}
       
         
        		if(dr.ContainsKey("rare"))
				{
					rare = int.Parse(dr["rare"].ToString());
				}
       
         
        		if(dr.ContainsKey("rate"))
				{
					rate = float.Parse(dr["rate"].ToString());
				}
       
         
        		if(dr.ContainsKey("cost"))
				{
					cost = int.Parse(dr["cost"].ToString());
				}
       
         
        		if(dr.ContainsKey("success_percent"))
				{
					success_percent = int.Parse(dr["success_percent"].ToString());
				}

			}
						/// <summary>
						/// Executes one insert. For example, id 2 and rate 1.5 give values(2, ...,
						/// 1.5, ...).
						/// </summary>
						public override bool InsertDatabase()
						{
								var query = @"insert into mst_cost_rate (
id, type, rare, rate, cost, success_percent)
values(
" + id
+ ", " + type
+ ", " + rare
+ ", " + rate
+ ", " + cost
+ ", " + success_percent
+ ")";
								return SqliteManager.ExecuteNonQuery(query);
						}
						public override string InsertValuesInit()
						{
								return "insert into mst_cost_rate (id, type, rare, rate, cost, success_percent) values";
						}

						/// <summary>
						/// Returns a tuple only. The head comes from InsertValuesInit.
						/// </summary>
						public override string InsertValues()
						{
								return "(" + id
+ ", " + type
+ ", " + rare
+ ", " + rate
+ ", " + cost
+ ", " + success_percent
+ ")";
			}
	}
}
