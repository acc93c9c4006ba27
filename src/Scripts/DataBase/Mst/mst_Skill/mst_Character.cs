/*
 * Holds one character master row as public fields and moves it between a key-value row and SQL
 * text. The constructor copies each key found in the row into the field of the same name, parsing
 * numbers with int.Parse and keeping text as it is. A key that is absent leaves its field at 0 or
 * null. InsertDatabase builds a complete insert into mst_character and runs it through
 * SqliteManager.ExecuteNonQuery. InsertValuesInit and InsertValues return the statement head and
 * one value tuple separately, so a head followed by comma-separated tuples forms a multi-row
 * insert. All three keep the same column order, and text columns pass through EscapeSql.
 */
using UnityEngine;
using System.Data;
using mst;
using System;




    
namespace mst{
	/// <summary>
	/// Serializable lets Unity and .NET serializers store the public fields. Apart from those
	/// serializers, only the constructor fills them.
	/// </summary>
	[System.Serializable]
	public class mst_Character:MstBase
	{
			/// <summary>
			/// Numeric key, written unquoted as the first value of every insert tuple.
			/// </summary>
			public int id;
 	
			/// <summary>
			/// Text fields such as this are quoted and escaped when written to SQL. Numeric fields
			/// are written bare.
			/// </summary>
			public string name;
 	
			public string kana;
 	
			public int rare;
 	
			public int organization_id;
 	
			public int thought_id;
 	
			public int navi_id;
 	
			/// <summary>
			/// Unlike the other *_id fields this is a string, so it is copied without parsing and
			/// written as a quoted literal.
			/// </summary>
			public string skill_id;
 	
			public int skill_count_max;
 	
			public int str_growth;
 	
			public int vit_growth;
 	
			public int dex_growth;
 	
			public int pie_growth;
 	
			public int agi_growth;
 	
			public int int_growth;
 	
			public int luk_growth;
 	
			public int chara_type;
 	
			public int hp;
 	
			public int str;
 	
			public int vit;
 	
			public int dex;
 	
			public int pie;
 	
			public int agi;
 	
			/// <summary>
			/// The @ prefix lets the keyword int serve as a field name. It maps to the row key and
			/// column named int.
			/// </summary>
			public int  @int;
 	
			public int luk;
 	
			public int level;
 	
			public int sex;
 	
			public int hp_lower;
 	
			public int hp_upper;
 	
			public int max_hp;
 	
			public int max_str;
 	
			public int max_vit;
 	
			public int max_dex;
 	
			public int max_pie;
 	
			public int max_agi;
 	
			public int max_int;
 	
			public int max_luk;
 	
			public int sale_amount;
 	
			public int get_flg;
 	
			/// <summary>
			/// Free text. It is escaped before being placed in SQL, so quotes inside it are
			/// allowed.
			/// </summary>
			public string description;
 	
			public int asset_bundle_id;
 			/// <summary>
 			/// Each block runs only when the row has that key, so a partial row still builds an
 			/// object and leaves defaults for the rest. Numeric keys go through ToString and
 			/// int.Parse. "12" becomes 12, but empty or non-numeric text throws FormatException and
 			/// the object is never built. Values that do not fit in an int throw OverflowException.
 			/// </summary>
 			public mst_Character(DataRow dr)
 			{
         
        		if(dr.ContainsKey("id"))
				{
					// Parsed first, but the order of the blocks does not matter because no block
					// reads another field.
					id = int.Parse(dr["id"].ToString());
				}
       
         
        		if(dr.ContainsKey("name"))
				{
					// Text keys are copied as the row value's string form without parsing, so they
					// cannot fail on format.
					name = dr["name"].ToString();
				}
       
         
        		if(dr.ContainsKey("kana"))
				{
					kana = dr["kana"].ToString();
				}
       
         
        		if(dr.ContainsKey("rare"))
				{
					rare = int.Parse(dr["rare"].ToString());
				}
       
         
        		if(dr.ContainsKey("organization_id"))
				{
					organization_id = int.Parse(dr["organization_id"].ToString());
				}
       
         
        		if(dr.ContainsKey("thought_id"))
				{
					thought_id = int.Parse(dr["thought_id"].ToString());
				}
       
         
        		if(dr.ContainsKey("navi_id"))
				{
					navi_id = int.Parse(dr["navi_id"].ToString());
				}
       
         
        		if(dr.ContainsKey("skill_id"))
				{
					// Kept as raw text, so a value such as "1,2" survives unchanged, where
					// int.Parse would throw.
					skill_id = dr["skill_id"].ToString();
				}
       
         
        		if(dr.ContainsKey("skill_count_max"))
				{
					skill_count_max = int.Parse(dr["skill_count_max"].ToString());
				}
       
         
        		if(dr.ContainsKey("str_growth"))
				{
					str_growth = int.Parse(dr["str_growth"].ToString());
				}
       
         
        		if(dr.ContainsKey("vit_growth"))
				{
					vit_growth = int.Parse(dr["vit_growth"].ToString());
				}
       
         
        		if(dr.ContainsKey("dex_growth"))
				{
					dex_growth = int.Parse(dr["dex_growth"].ToString());
				}
       
         
        		if(dr.ContainsKey("pie_growth"))
				{
					pie_growth = int.Parse(dr["pie_growth"].ToString());
				}
       
         
        		if(dr.ContainsKey("agi_growth"))
				{
					agi_growth = int.Parse(dr["agi_growth"].ToString());
				}
       
         
        		if(dr.ContainsKey("int_growth"))
				{
					int_growth = int.Parse(dr["int_growth"].ToString());
				}
       
         
        		if(dr.ContainsKey("luk_growth"))
				{
					luk_growth = int.Parse(dr["luk_growth"].ToString());
				}
       
         
        		if(dr.ContainsKey("chara_type"))
				{
					chara_type = int.Parse(dr["chara_type"].ToString());
				}
       
         
        		if(dr.ContainsKey("hp"))
				{
					hp = int.Parse(dr["hp"].ToString());
				}
       
         
        		if(dr.ContainsKey("str"))
				{
					str = int.Parse(dr["str"].ToString());
				}
       
         
        		if(dr.ContainsKey("vit"))
				{
					vit = int.Parse(dr["vit"].ToString());
				}
       
         
        		if(dr.ContainsKey("dex"))
				{
					dex = int.Parse(dr["dex"].ToString());
				}
       
         
        		if(dr.ContainsKey("pie"))
				{
					pie = int.Parse(dr["pie"].ToString());
				}
       
         
        		if(dr.ContainsKey("agi"))
				{
					agi = int.Parse(dr["agi"].ToString());
				}
       
         
        		if(dr.ContainsKey("int"))
				{
					// The row key is the plain word int. Only the C# field needs the @ prefix.
					@int = int.Parse(dr["int"].ToString());
				}
       
         
        		if(dr.ContainsKey("luk"))
				{
					luk = int.Parse(dr["luk"].ToString());
				}
       
         
        		if(dr.ContainsKey("level"))
				{
					level = int.Parse(dr["level"].ToString());
				}
       
         
        		if(dr.ContainsKey("sex"))
				{
					sex = int.Parse(dr["sex"].ToString());
				}
       
         
        		if(dr.ContainsKey("hp_lower"))
				{
					hp_lower = int.Parse(dr["hp_lower"].ToString());
				}
       
         
        		if(dr.ContainsKey("hp_upper"))
				{
					hp_upper = int.Parse(dr["hp_upper"].ToString());
				}
       
         
        		if(dr.ContainsKey("max_hp"))
				{
					max_hp = int.Parse(dr["max_hp"].ToString());
				}
       
         
        		if(dr.ContainsKey("max_str"))
				{
					max_str = int.Parse(dr["max_str"].ToString());
				}
       
         
        		if(dr.ContainsKey("max_vit"))
				{
					max_vit = int.Parse(dr["max_vit"].ToString());
				}
       
         
        		if(dr.ContainsKey("max_dex"))
				{
					max_dex = int.Parse(dr["max_dex"].ToString());
				}
       
         
        		if(dr.ContainsKey("max_pie"))
				{
					max_pie = int.Parse(dr["max_pie"].ToString());
				}
       
         
        		if(dr.ContainsKey("max_agi"))
				{
					max_agi = int.Parse(dr["max_agi"].ToString());
				}
       
         
        		if(dr.ContainsKey("max_int"))
				{
					max_int = int.Parse(dr["max_int"].ToString());
				}
       
         
        		if(dr.ContainsKey("max_luk"))
				{
					max_luk = int.Parse(dr["max_luk"].ToString());
				}
       
         
        		if(dr.ContainsKey("sale_amount"))
				{
					sale_amount = int.Parse(dr["sale_amount"].ToString());
				}
       
         
        		if(dr.ContainsKey("get_flg"))
				{
					get_flg = int.Parse(dr["get_flg"].ToString());
				}
       
         
        		if(dr.ContainsKey("description"))
				{
					description = dr["description"].ToString();
				}
       
         
        		if(dr.ContainsKey("asset_bundle_id"))
				{
					// Last assignment. A row with none of these keys yields an object with every
					// int at 0 and every string null.
					asset_bundle_id = int.Parse(dr["asset_bundle_id"].ToString());
				}

			}
			/// <summary>
			/// Doubles every single quote so the text can sit inside a '...' SQL literal, turning
			/// O'Neil into O''Neil. Null passes through as null. Concatenating null in C# adds
			/// nothing, so a null field is written as the empty literal ''.
			/// </summary>
			private static string EscapeSql(string value)
			{
				return value == null ? null : value.Replace("'", "''");
			}
						/// <summary>
						/// Builds one statement whose column list and value list line up position
						/// by position. Numbers are appended in their default string form. Text is
						/// wrapped in quotes after EscapeSql. For id 7 and name A'b the values
						/// start 7, 'A''b', so adding or moving a column means editing both lists
						/// here and in InsertValues.
						/// </summary>
						public override bool InsertDatabase()
						{
								// The verbatim string keeps its line breaks inside the SQL, where
								// they count only as whitespace.
								var query = @"insert into mst_character (
id, name, kana, rare, organization_id, thought_id, navi_id, skill_id, skill_count_max, str_growth, vit_growth, dex_growth, pie_growth, agi_growth, int_growth, luk_growth, chara_type, hp, str, vit, dex, pie, agi, int, luk, level, sex, hp_lower, hp_upper, max_hp, max_str, max_vit, max_dex, max_pie, max_agi, max_int, max_luk, sale_amount, get_flg, description, asset_bundle_id)
values(
" + id
+ ", '" + EscapeSql(name)
+ "', '" + EscapeSql(kana)
+ "', " + rare
+ ", " + organization_id
+ ", " + thought_id
+ ", " + navi_id
+ ", '" + EscapeSql(skill_id)
+ "', " + skill_count_max
+ ", " + str_growth
+ ", " + vit_growth
+ ", " + dex_growth
+ ", " + pie_growth
+ ", " + agi_growth
+ ", " + int_growth
+ ", " + luk_growth
+ ", " + chara_type
+ ", " + hp
+ ", " + str
+ ", " + vit
+ ", " + dex
+ ", " + pie
+ ", " + agi
+ ", " + @int
+ ", " + luk
+ ", " + level
+ ", " + sex
+ ", " + hp_lower
+ ", " + hp_upper
+ ", " + max_hp
+ ", " + max_str
+ ", " + max_vit
+ ", " + max_dex
+ ", " + max_pie
+ ", " + max_agi
+ ", " + max_int
+ ", " + max_luk
+ ", " + sale_amount
+ ", " + get_flg
+ ", '" + EscapeSql(description)
+ "', " + asset_bundle_id
+ ")";
								// Returns whatever bool SqliteManager.ExecuteNonQuery reports,
								// without checking it here.
								return SqliteManager.ExecuteNonQuery(query);
						}
						/// <summary>
						/// Returns only the head ending in values, with no tuple and no trailing
						/// space. Its column order must match the tuple from InsertValues.
						/// </summary>
						public override string InsertValuesInit()
						{
								return "insert into mst_character (id, name, kana, rare, organization_id, thought_id, navi_id, skill_id, skill_count_max, str_growth, vit_growth, dex_growth, pie_growth, agi_growth, int_growth, luk_growth, chara_type, hp, str, vit, dex, pie, agi, int, luk, level, sex, hp_lower, hp_upper, max_hp, max_str, max_vit, max_dex, max_pie, max_agi, max_int, max_luk, sale_amount, get_flg, description, asset_bundle_id) values";
						}

						/// <summary>
						/// Returns one (...) tuple with the same values and quoting as
						/// InsertDatabase. It has no trailing comma or semicolon, so whoever joins
						/// tuples adds the separators.
						/// </summary>
						public override string InsertValues()
						{
								return "(" + id
+ ", '" + EscapeSql(name)
+ "', '" + EscapeSql(kana)
+ "', " + rare
+ ", " + organization_id
+ ", " + thought_id
+ ", " + navi_id
+ ", '" + EscapeSql(skill_id)
+ "', " + skill_count_max
+ ", " + str_growth
+ ", " + vit_growth
+ ", " + dex_growth
+ ", " + pie_growth
+ ", " + agi_growth
+ ", " + int_growth
+ ", " + luk_growth
+ ", " + chara_type
+ ", " + hp
+ ", " + str
+ ", " + vit
+ ", " + dex
+ ", " + pie
+ ", " + agi
+ ", " + @int
+ ", " + luk
+ ", " + level
+ ", " + sex
+ ", " + hp_lower
+ ", " + hp_upper
+ ", " + max_hp
+ ", " + max_str
+ ", " + max_vit
+ ", " + max_dex
+ ", " + max_pie
+ ", " + max_agi
+ ", " + max_int
+ ", " + max_luk
+ ", " + sale_amount
+ ", " + get_flg
+ ", '" + EscapeSql(description)
+ "', " + asset_bundle_id
+ ")";
			}
	}
}
