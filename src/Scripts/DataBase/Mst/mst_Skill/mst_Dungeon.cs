/*
 * Holds one dungeon master row and converts it between a key-value row and SQL for mst_dungeon.
 * The constructor copies present keys, parsing ints and one float. It keeps start_datetime,
 * end_datetime and difficulty_factor as private text. The properties Start_datetime, End_datetime
 * and Difficulty_factor parse that text on each read, while the insert methods write the raw text
 * as quoted literals. InsertDatabase runs a full insert through SqliteManager.ExecuteNonQuery.
 * InsertValuesInit and InsertValues give the head and one tuple in the same column order. All text
 * goes through EscapeSql.
 */
using UnityEngine;
using System.Data;
using mst;
using System;




    
namespace mst{
	/// <summary>
	/// Serializable so Unity and .NET serializers can store the public fields.
	/// </summary>
	[System.Serializable]
	public class mst_Dungeon:MstBase
	{
			public int id;
 	
			public string name;
 	
			public int series_id;
 	
			public int level;
 	
			public int log_seconds;
 	
			public int floor_num;
 	
			public int log_num;
 	
			public int battle_limit_num;
 	
			/// <summary>
			/// The only float field. It is read with float.Parse and written bare in its default
			/// string form.
			/// </summary>
			public float battle_num_rate;
 	
			public string comment;
 	
			public int treasure_trap_rank_upper;
 	
			public int treasure_trap_rank_lower;
 	
			public int treasure_trap_clear_rate;
 	
			/// <summary>
			/// Private but marked SerializeField, so Unity still serializes it. Outside code reads
			/// it only through the Start_datetime property, which parses it.
			/// </summary>
			[SerializeField]
			private string start_datetime;
 	
			/// <summary>
			/// Same arrangement as start_datetime. It is exposed through End_datetime.
			/// </summary>
			[SerializeField]
			private string end_datetime;
 	
			public int dungeon_type;
 	
			public int week_dungeon_type;
 	
			/// <summary>
			/// The week_set_* fields are plain ints, one per weekday key. Each is 0 when its key is
			/// missing.
			/// </summary>
			public int week_set_sunday;
 	
			public int week_set_monday;
 	
			public int week_set_tuesday;
 	
			public int week_set_wednesday;
 	
			public int week_set_thursday;
 	
			public int week_set_friday;
 	
			public int week_set_saturday;
 	
			public string description;
 	
			public string sound_name;
 	
			public string image_name;
 	
			public string icon_name;
 	
			public int debug_flg;
 	
			public int initial_flg;
 	
			public int sp_ticket_num;
 	
			public int pos_x;
 	
			public int pos_y;
 	
			public int clear_kouken_point;
 	
			/// <summary>
			/// Stored as text and written to SQL as a quoted literal. Difficulty_factor turns it
			/// into a float only when read.
			/// </summary>
			[SerializeField]
			private string difficulty_factor;
 	
			public int shortcut_rg;
 	
			public int ranking_flg;
 			/// <summary>
 			/// Each block runs only when its key exists, so absent ints stay 0 and absent strings
 			/// stay null. Int keys use int.Parse and throw FormatException on empty or non-numeric
 			/// text. The date and difficulty keys are copied as text, so a bad value there does not
 			/// fail until the matching property is read.
 			/// </summary>
 			public mst_Dungeon(DataRow dr)
 			{
         
        		if(dr.ContainsKey("id"))
				{
					id = int.Parse(dr["id"].ToString());
				}
       
         
        		if(dr.ContainsKey("name"))
				{
					name = dr["name"].ToString();
				}
       
         
        		if(dr.ContainsKey("series_id"))
				{
					series_id = int.Parse(dr["series_id"].ToString());
				}
       
         
        		if(dr.ContainsKey("level"))
				{
					level = int.Parse(dr["level"].ToString());
				}
       
         
        		if(dr.ContainsKey("log_seconds"))
				{
					log_seconds = int.Parse(dr["log_seconds"].ToString());
				}
       
         
        		if(dr.ContainsKey("floor_num"))
				{
					floor_num = int.Parse(dr["floor_num"].ToString());
				}
       
         
        		if(dr.ContainsKey("log_num"))
				{
					log_num = int.Parse(dr["log_num"].ToString());
				}
       
         
        		if(dr.ContainsKey("battle_limit_num"))
				{
					battle_limit_num = int.Parse(dr["battle_limit_num"].ToString());
				}
       
         
        		if(dr.ContainsKey("battle_num_rate"))
				{
					// float.Parse follows the current culture's number format.
					battle_num_rate = float.Parse(dr["battle_num_rate"].ToString());
				}
       
         
        		if(dr.ContainsKey("comment"))
				{
					comment = dr["comment"].ToString();
				}
       
         
        		if(dr.ContainsKey("treasure_trap_rank_upper"))
				{
					treasure_trap_rank_upper = int.Parse(dr["treasure_trap_rank_upper"].ToString());
				}
       
         
        		if(dr.ContainsKey("treasure_trap_rank_lower"))
				{
					treasure_trap_rank_lower = int.Parse(dr["treasure_trap_rank_lower"].ToString());
				}
       
         
        		if(dr.ContainsKey("treasure_trap_clear_rate"))
				{
					treasure_trap_clear_rate = int.Parse(dr["treasure_trap_clear_rate"].ToString());
				}
       
         
        		if(dr.ContainsKey("start_datetime"))
				{
					// Copied unparsed, so the constructor accepts any text here.
					start_datetime = dr["start_datetime"].ToString();
				}
       
         
        		if(dr.ContainsKey("end_datetime"))
				{
					end_datetime = dr["end_datetime"].ToString();
				}
       
         
        		if(dr.ContainsKey("dungeon_type"))
				{
					dungeon_type = int.Parse(dr["dungeon_type"].ToString());
				}
       
         
        		if(dr.ContainsKey("week_dungeon_type"))
				{
					week_dungeon_type = int.Parse(dr["week_dungeon_type"].ToString());
				}
       
         
        		if(dr.ContainsKey("week_set_sunday"))
				{
					week_set_sunday = int.Parse(dr["week_set_sunday"].ToString());
				}
       
         
        		if(dr.ContainsKey("week_set_monday"))
				{
					week_set_monday = int.Parse(dr["week_set_monday"].ToString());
				}
       
         
        		if(dr.ContainsKey("week_set_tuesday"))
				{
					week_set_tuesday = int.Parse(dr["week_set_tuesday"].ToString());
				}
       
         
        		if(dr.ContainsKey("week_set_wednesday"))
				{
					week_set_wednesday = int.Parse(dr["week_set_wednesday"].ToString());
				}
       
         
        		if(dr.ContainsKey("week_set_thursday"))
				{
					week_set_thursday = int.Parse(dr["week_set_thursday"].ToString());
				}
       
         
        		if(dr.ContainsKey("week_set_friday"))
				{
					week_set_friday = int.Parse(dr["week_set_friday"].ToString());
				}
       
         
        		if(dr.ContainsKey("week_set_saturday"))
				{
					week_set_saturday = int.Parse(dr["week_set_saturday"].ToString());
				}
       
         
        		if(dr.ContainsKey("description"))
				{
					description = dr["description"].ToString();
				}
       
         
        		if(dr.ContainsKey("sound_name"))
				{
					sound_name = dr["sound_name"].ToString();
				}
       
         
        		if(dr.ContainsKey("image_name"))
				{
					image_name = dr["image_name"].ToString();
				}
       
         
        		if(dr.ContainsKey("icon_name"))
				{
					icon_name = dr["icon_name"].ToString();
				}
       
         
        		if(dr.ContainsKey("debug_flg"))
				{
					debug_flg = int.Parse(dr["debug_flg"].ToString());
				}
       
         
        		if(dr.ContainsKey("initial_flg"))
				{
					initial_flg = int.Parse(dr["initial_flg"].ToString());
				}
       
         
        		if(dr.ContainsKey("sp_ticket_num"))
				{
					sp_ticket_num = int.Parse(dr["sp_ticket_num"].ToString());
				}
       
         
        		if(dr.ContainsKey("pos_x"))
				{
					pos_x = int.Parse(dr["pos_x"].ToString());
				}
       
         
        		if(dr.ContainsKey("pos_y"))
				{
					pos_y = int.Parse(dr["pos_y"].ToString());
				}
       
         
        		if(dr.ContainsKey("clear_kouken_point"))
				{
					clear_kouken_point = int.Parse(dr["clear_kouken_point"].ToString());
				}
       
         
        		if(dr.ContainsKey("difficulty_factor"))
				{
					// Kept as text. A blank value builds fine but makes Difficulty_factor throw.
					difficulty_factor = dr["difficulty_factor"].ToString();
				}
       
         
        		if(dr.ContainsKey("shortcut_rg"))
				{
					shortcut_rg = int.Parse(dr["shortcut_rg"].ToString());
				}
       
         
        		if(dr.ContainsKey("ranking_flg"))
				{
					ranking_flg = int.Parse(dr["ranking_flg"].ToString());
				}

			}
	 		/// <summary>
	 		/// Parses the stored text on every get, with nothing cached. If the key was absent the
	 		/// field is null and DateTime.Parse throws ArgumentNullException. Text that is not a
	 		/// date throws FormatException.
	 		/// </summary>
	 		public DateTime Start_datetime
		    {
				get
				{
		        	return DateTime.Parse(start_datetime);
				}
		    }
	  		/// <summary>
	  		/// Same rule as Start_datetime, applied to end_datetime.
	  		/// </summary>
	  		public DateTime End_datetime
		    {
				get
				{
		        	return DateTime.Parse(end_datetime);
				}
		    }
	 		/// <summary>
	 		/// Parses difficulty_factor on each read with float.Parse. Null throws
	 		/// ArgumentNullException and non-numeric text throws FormatException. For example,
	 		/// "1.5" gives 1.5f in a culture that uses a dot for decimals.
	 		/// </summary>
	 		public float Difficulty_factor
		    {
				get
				{
		        	return float.Parse(difficulty_factor);
				}
		    }
			/// <summary>
			/// Doubles each single quote so text stays inside its '...' literal, so B1's Gate
			/// becomes B1''s Gate. Null returns null, which concatenation turns into nothing, so
			/// the column receives ''.
			/// </summary>
			private static string EscapeSql(string value)
			{
				return value == null ? null : value.Replace("'", "''");
			}
						/// <summary>
						/// Builds one statement with columns and values in matching positions. Ints
						/// and battle_num_rate are appended bare. The names, comment, description,
						/// dates and difficulty_factor are quoted after escaping, and the dates go
						/// in as their original text. Adding a column means editing this list,
						/// InsertValuesInit and InsertValues alike.
						/// </summary>
						public override bool InsertDatabase()
						{
								var query = @"insert into mst_dungeon (
id, name, series_id, level, log_seconds, floor_num, log_num, battle_limit_num, battle_num_rate, comment, treasure_trap_rank_upper, treasure_trap_rank_lower, treasure_trap_clear_rate, start_datetime, end_datetime, dungeon_type, week_dungeon_type, week_set_sunday, week_set_monday, week_set_tuesday, week_set_wednesday, week_set_thursday, week_set_friday, week_set_saturday, description, sound_name, image_name, icon_name, debug_flg, initial_flg, sp_ticket_num, pos_x, pos_y, clear_kouken_point, difficulty_factor, shortcut_rg, ranking_flg)
values(
" + id
+ ", '" + EscapeSql(name)
+ "', " + series_id
+ ", " + level
+ ", " + log_seconds
+ ", " + floor_num
+ ", " + log_num
+ ", " + battle_limit_num
+ ", " + battle_num_rate
+ ", '" + EscapeSql(comment)
+ "', " + treasure_trap_rank_upper
+ ", " + treasure_trap_rank_lower
+ ", " + treasure_trap_clear_rate
+ ", '" + EscapeSql(start_datetime)
+ "', '" + EscapeSql(end_datetime)
+ "', " + dungeon_type
+ ", " + week_dungeon_type
+ ", " + week_set_sunday
+ ", " + week_set_monday
+ ", " + week_set_tuesday
+ ", " + week_set_wednesday
+ ", " + week_set_thursday
+ ", " + week_set_friday
+ ", " + week_set_saturday
+ ", '" + EscapeSql(description)
+ "', '" + EscapeSql(sound_name)
+ "', '" + EscapeSql(image_name)
+ "', '" + EscapeSql(icon_name)
+ "', " + debug_flg
+ ", " + initial_flg
+ ", " + sp_ticket_num
+ ", " + pos_x
+ ", " + pos_y
+ ", " + clear_kouken_point
+ ", '" + EscapeSql(difficulty_factor)
+ "', " + shortcut_rg
+ ", " + ranking_flg
+ ")";
								// Returns the bool from SqliteManager.ExecuteNonQuery unchanged.
								return SqliteManager.ExecuteNonQuery(query);
						}
						/// <summary>
						/// Returns only the head ending in values. Its column order pairs with the
						/// tuple from InsertValues.
						/// </summary>
						public override string InsertValuesInit()
						{
								return "insert into mst_dungeon (id, name, series_id, level, log_seconds, floor_num, log_num, battle_limit_num, battle_num_rate, comment, treasure_trap_rank_upper, treasure_trap_rank_lower, treasure_trap_clear_rate, start_datetime, end_datetime, dungeon_type, week_dungeon_type, week_set_sunday, week_set_monday, week_set_tuesday, week_set_wednesday, week_set_thursday, week_set_friday, week_set_saturday, description, sound_name, image_name, icon_name, debug_flg, initial_flg, sp_ticket_num, pos_x, pos_y, clear_kouken_point, difficulty_factor, shortcut_rg, ranking_flg) values";
						}

						/// <summary>
						/// One (...) tuple with the same quoting as InsertDatabase and no
						/// separator, so a caller adds commas between tuples.
						/// </summary>
						public override string InsertValues()
						{
								return "(" + id
+ ", '" + EscapeSql(name)
+ "', " + series_id
+ ", " + level
+ ", " + log_seconds
+ ", " + floor_num
+ ", " + log_num
+ ", " + battle_limit_num
+ ", " + battle_num_rate
+ ", '" + EscapeSql(comment)
+ "', " + treasure_trap_rank_upper
+ ", " + treasure_trap_rank_lower
+ ", " + treasure_trap_clear_rate
+ ", '" + EscapeSql(start_datetime)
+ "', '" + EscapeSql(end_datetime)
+ "', " + dungeon_type
+ ", " + week_dungeon_type
+ ", " + week_set_sunday
+ ", " + week_set_monday
+ ", " + week_set_tuesday
+ ", " + week_set_wednesday
+ ", " + week_set_thursday
+ ", " + week_set_friday
+ ", " + week_set_saturday
+ ", '" + EscapeSql(description)
+ "', '" + EscapeSql(sound_name)
+ "', '" + EscapeSql(image_name)
+ "', '" + EscapeSql(icon_name)
+ "', " + debug_flg
+ ", " + initial_flg
+ ", " + sp_ticket_num
+ ", " + pos_x
+ ", " + pos_y
+ ", " + clear_kouken_point
+ ", '" + EscapeSql(difficulty_factor)
+ "', " + shortcut_rg
+ ", " + ranking_flg
+ ")";
			}
	}
}
