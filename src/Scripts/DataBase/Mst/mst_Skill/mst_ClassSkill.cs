/*
 * Holds one class-skill master row and converts it between a key-value row and SQL for
 * mst_class_skill. The constructor fills each field only when its key is present, using int.Parse
 * for numbers and a plain string copy for name, condition and effect. InsertDatabase runs a full
 * insert through SqliteManager.ExecuteNonQuery. InsertValuesInit and InsertValues split the same
 * statement into a shared head and one value tuple. The three keep one column order, and the text
 * columns are escaped by EscapeSql.
 */
using UnityEngine;
using System.Data;
using mst;
using System;




    
namespace mst{
	/// <summary>
	/// Serializable so the public fields can be stored by Unity and .NET serializers.
	/// </summary>
	[System.Serializable]
	public class mst_ClassSkill:MstBase
	{
			/// <summary>
			/// Numeric key, written unquoted first in each tuple.
			/// </summary>
			public int id;
 	
			public string name;
 	
			public int rank;
 	
			public int kind;
 	
			public int sub_type_1;
 	
			public int sub_type_2;
 	
			public int sub_type_3;
 	
			public int camp_flg;
 	
			/// <summary>
			/// Text, so it is copied without parsing and written to SQL as a quoted, escaped
			/// literal.
			/// </summary>
			public string condition;
 	
			public int range;
 	
			/// <summary>
			/// This and the *_level fields below are plain ints, each read from the key with the
			/// same name. An absent key leaves 0.
			/// </summary>
			public int fig_level;
 	
			public int ber_level;
 	
			public int lor_level;
 	
			public int sam_level;
 	
			public int hi_ber_level;
 	
			public int hi_lor_level;
 	
			public int hi_sam_level;
 	
			public int pri_level;
 	
			public int mon_level;
 	
			public int bis_level;
 	
			public int sha_level;
 	
			public int hi_mon_level;
 	
			public int hi_bis_level;
 	
			public int hi_sha_level;
 	
			public int mag_level;
 	
			public int sor_level;
 	
			public int dru_level;
 	
			public int sum_level;
 	
			public int hi_sor_level;
 	
			public int hi_dru_level;
 	
			public int hi_sum_level;
 	
			public int thi_level;
 	
			public int arc_level;
 	
			public int bar_level;
 	
			public int nin_level;
 	
			public int hi_arc_level;
 	
			public int hi_bar_level;
 	
			public int hi_nin_level;
 	
			/// <summary>
			/// The last column. Because it is text, the insert strings close with a quote before
			/// the final parenthesis.
			/// </summary>
			public string effect;
 			/// <summary>
 			/// Each block checks the key first, so missing keys leave defaults of 0 or null and do
 			/// not throw. Every numeric value is turned to text with ToString and then parsed with
 			/// int.Parse. "3" gives 3, while empty or non-numeric text throws FormatException and
 			/// stops construction partway.
 			/// </summary>
 			public mst_ClassSkill(DataRow dr)
 			{
         
        		if(dr.ContainsKey("id"))
				{
					// Blocks are independent, so their order only matters for which parse failure
					// is reported first.
					id = int.Parse(dr["id"].ToString());
				}
       
         
        		if(dr.ContainsKey("name"))
				{
					// Copied as text, so any value is accepted here.
					name = dr["name"].ToString();
				}
       
         
        		if(dr.ContainsKey("rank"))
				{
					rank = int.Parse(dr["rank"].ToString());
				}
       
         
        		if(dr.ContainsKey("kind"))
				{
					kind = int.Parse(dr["kind"].ToString());
				}
       
         
        		if(dr.ContainsKey("sub_type_1"))
				{
					sub_type_1 = int.Parse(dr["sub_type_1"].ToString());
				}
       
         
        		if(dr.ContainsKey("sub_type_2"))
				{
					sub_type_2 = int.Parse(dr["sub_type_2"].ToString());
				}
       
         
        		if(dr.ContainsKey("sub_type_3"))
				{
					sub_type_3 = int.Parse(dr["sub_type_3"].ToString());
				}
       
         
        		if(dr.ContainsKey("camp_flg"))
				{
					camp_flg = int.Parse(dr["camp_flg"].ToString());
				}
       
         
        		if(dr.ContainsKey("condition"))
				{
					// Kept as the raw string. Nothing in this class interprets its contents.
					condition = dr["condition"].ToString();
				}
       
         
        		if(dr.ContainsKey("range"))
				{
					range = int.Parse(dr["range"].ToString());
				}
       
         
        		if(dr.ContainsKey("fig_level"))
				{
					// First of the level columns. These follow the same parse rule as the other
					// ints, so a blank cell in the source row throws here.
					fig_level = int.Parse(dr["fig_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("ber_level"))
				{
					ber_level = int.Parse(dr["ber_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("lor_level"))
				{
					lor_level = int.Parse(dr["lor_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("sam_level"))
				{
					sam_level = int.Parse(dr["sam_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_ber_level"))
				{
					hi_ber_level = int.Parse(dr["hi_ber_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_lor_level"))
				{
					hi_lor_level = int.Parse(dr["hi_lor_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_sam_level"))
				{
					hi_sam_level = int.Parse(dr["hi_sam_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("pri_level"))
				{
					pri_level = int.Parse(dr["pri_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("mon_level"))
				{
					mon_level = int.Parse(dr["mon_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("bis_level"))
				{
					bis_level = int.Parse(dr["bis_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("sha_level"))
				{
					sha_level = int.Parse(dr["sha_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_mon_level"))
				{
					hi_mon_level = int.Parse(dr["hi_mon_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_bis_level"))
				{
					hi_bis_level = int.Parse(dr["hi_bis_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_sha_level"))
				{
					hi_sha_level = int.Parse(dr["hi_sha_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("mag_level"))
				{
					mag_level = int.Parse(dr["mag_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("sor_level"))
				{
					sor_level = int.Parse(dr["sor_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("dru_level"))
				{
					dru_level = int.Parse(dr["dru_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("sum_level"))
				{
					sum_level = int.Parse(dr["sum_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_sor_level"))
				{
					hi_sor_level = int.Parse(dr["hi_sor_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_dru_level"))
				{
					hi_dru_level = int.Parse(dr["hi_dru_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_sum_level"))
				{
					hi_sum_level = int.Parse(dr["hi_sum_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("thi_level"))
				{
					thi_level = int.Parse(dr["thi_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("arc_level"))
				{
					arc_level = int.Parse(dr["arc_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("bar_level"))
				{
					bar_level = int.Parse(dr["bar_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("nin_level"))
				{
					nin_level = int.Parse(dr["nin_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_arc_level"))
				{
					hi_arc_level = int.Parse(dr["hi_arc_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_bar_level"))
				{
					hi_bar_level = int.Parse(dr["hi_bar_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("hi_nin_level"))
				{
					hi_nin_level = int.Parse(dr["hi_nin_level"].ToString());
				}
       
         
        		if(dr.ContainsKey("effect"))
				{
					// Last assignment. A row with none of these keys yields all ints at 0 and the
					// three strings null.
					effect = dr["effect"].ToString();
				}

			}
			/// <summary>
			/// Doubles each single quote so the value stays inside its '...' literal. For example,
			/// it's becomes it''s. Null is returned as null, and string concatenation turns it into
			/// nothing, so the column receives ''.
			/// </summary>
			private static string EscapeSql(string value)
			{
				return value == null ? null : value.Replace("'", "''");
			}
						/// <summary>
						/// Concatenates one full insert with the column list and the values in
						/// matching positions. Ints are appended bare, and name, condition and
						/// effect are quoted after escaping. For id 4 and name Fire the values
						/// begin 4, 'Fire', 4 being the id. Changing a column means editing this
						/// list, InsertValuesInit and InsertValues together.
						/// </summary>
						public override bool InsertDatabase()
						{
								// Verbatim string. Its embedded line breaks are ordinary
								// whitespace to SQL.
								var query = @"insert into mst_class_skill (
id, name, rank, kind, sub_type_1, sub_type_2, sub_type_3, camp_flg, condition, range, fig_level, ber_level, lor_level, sam_level, hi_ber_level, hi_lor_level, hi_sam_level, pri_level, mon_level, bis_level, sha_level, hi_mon_level, hi_bis_level, hi_sha_level, mag_level, sor_level, dru_level, sum_level, hi_sor_level, hi_dru_level, hi_sum_level, thi_level, arc_level, bar_level, nin_level, hi_arc_level, hi_bar_level, hi_nin_level, effect)
values(
" + id
+ ", '" + EscapeSql(name)
+ "', " + rank
+ ", " + kind
+ ", " + sub_type_1
+ ", " + sub_type_2
+ ", " + sub_type_3
+ ", " + camp_flg
+ ", '" + EscapeSql(condition)
+ "', " + range
+ ", " + fig_level
+ ", " + ber_level
+ ", " + lor_level
+ ", " + sam_level
+ ", " + hi_ber_level
+ ", " + hi_lor_level
+ ", " + hi_sam_level
+ ", " + pri_level
+ ", " + mon_level
+ ", " + bis_level
+ ", " + sha_level
+ ", " + hi_mon_level
+ ", " + hi_bis_level
+ ", " + hi_sha_level
+ ", " + mag_level
+ ", " + sor_level
+ ", " + dru_level
+ ", " + sum_level
+ ", " + hi_sor_level
+ ", " + hi_dru_level
+ ", " + hi_sum_level
+ ", " + thi_level
+ ", " + arc_level
+ ", " + bar_level
+ ", " + nin_level
+ ", " + hi_arc_level
+ ", " + hi_bar_level
+ ", " + hi_nin_level
+ ", '" + EscapeSql(effect)
+ "')";
								// Passes on the bool that SqliteManager.ExecuteNonQuery returns.
								return SqliteManager.ExecuteNonQuery(query);
						}
						/// <summary>
						/// Returns the head up to values, with no tuple and no trailing space. It
						/// pairs with the output of InsertValues.
						/// </summary>
						public override string InsertValuesInit()
						{
								return "insert into mst_class_skill (id, name, rank, kind, sub_type_1, sub_type_2, sub_type_3, camp_flg, condition, range, fig_level, ber_level, lor_level, sam_level, hi_ber_level, hi_lor_level, hi_sam_level, pri_level, mon_level, bis_level, sha_level, hi_mon_level, hi_bis_level, hi_sha_level, mag_level, sor_level, dru_level, sum_level, hi_sor_level, hi_dru_level, hi_sum_level, thi_level, arc_level, bar_level, nin_level, hi_arc_level, hi_bar_level, hi_nin_level, effect) values";
						}

						/// <summary>
						/// Returns one (...) tuple identical to the values part of InsertDatabase,
						/// with no separator, so a caller adds commas between tuples.
						/// </summary>
						public override string InsertValues()
						{
								return "(" + id
+ ", '" + EscapeSql(name)
+ "', " + rank
+ ", " + kind
+ ", " + sub_type_1
+ ", " + sub_type_2
+ ", " + sub_type_3
+ ", " + camp_flg
+ ", '" + EscapeSql(condition)
+ "', " + range
+ ", " + fig_level
+ ", " + ber_level
+ ", " + lor_level
+ ", " + sam_level
+ ", " + hi_ber_level
+ ", " + hi_lor_level
+ ", " + hi_sam_level
+ ", " + pri_level
+ ", " + mon_level
+ ", " + bis_level
+ ", " + sha_level
+ ", " + hi_mon_level
+ ", " + hi_bis_level
+ ", " + hi_sha_level
+ ", " + mag_level
+ ", " + sor_level
+ ", " + dru_level
+ ", " + sum_level
+ ", " + hi_sor_level
+ ", " + hi_dru_level
+ ", " + hi_sum_level
+ ", " + thi_level
+ ", " + arc_level
+ ", " + bar_level
+ ", " + nin_level
+ ", " + hi_arc_level
+ ", " + hi_bar_level
+ ", " + hi_nin_level
+ ", '" + EscapeSql(effect)
+ "')";
			}
	}
}
