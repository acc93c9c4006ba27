/*
 * Holds one character's equipment and learned skills for the local table trn_player_unit, keyed by
 * trn_character_stack_id. The stack id and equipment ids are kept as strings and turned into
 * numbers with long.Parse, both in the typed properties and in every SQL statement. Skills are
 * plain ints. Rows come in through the DataRow constructor and go out through the TrnBase
 * overrides InsertDatabase, UpdateDatabase and DeleteDatabase, which build SQL text with no
 * quoting because every value is numeric by then.
 */
namespace trn
{
	using UnityEngine;

	/// <summary>
	/// The attribute lets Unity serialise this class. Only public fields and fields marked
	/// SerializeField take part.
	/// </summary>
	[System.Serializable]
	public class trn_PlayerUnit : TrnBase
	{
		/// <summary>
		/// The field is protected, so without SerializeField Unity would skip it. The default "0"
		/// keeps Trn_character_stack_id parseable on a fresh instance.
		/// </summary>
		[SerializeField]
		protected string trn_character_stack_id	= "0";
		/// <summary>
		/// long.Parse runs on every read and throws if the text is not a whole number, for example
		/// when it is empty.
		/// </summary>
		public long		 Trn_character_stack_id { get { return long.Parse(trn_character_stack_id); } } // キャラクタースタックの id
		// 装備品 (各 trn_*_stack の id, "0" は装備なし)
		public string	equipment_weapon_1		= "0";		// 武器1
		/// <summary>
		/// Every equipment string must stay a decimal number. InsertDatabase and UpdateDatabase
		/// parse all eleven slots, and one bad value throws before any SQL runs.
		/// </summary>
		public string	equipment_weapon_2		= "0";		// 武器2
		public string	equipment_shield		= "0";		// 盾
		public string	equipment_helmet		= "0";		// 頭
		public string	equipment_armor			= "0";		// 胴
		public string	equipment_gloves		= "0";		// 手
		public string	equipment_foot			= "0";		// 足
		public string	equipment_mantle		= "0";		// 腕
		public string	equipment_accessories_1	= "0";		// 装飾品1
		public string	equipment_accessories_2	= "0";		// 装飾品2
		public string	equipment_accessories_3	= "0";		// 装飾品3
		/// <summary>
		/// The typed properties cover eight slots. Weapon 2, shield and accessory 3 are reached
		/// only as strings or through the SQL methods.
		/// </summary>
		public long		Equipment_weapon_1 { get { return long.Parse(this.equipment_weapon_1); } }
		public long		Equipment_helmet { get { return long.Parse(this.equipment_helmet); } }
		public long		Equipment_armor { get { return long.Parse(this.equipment_armor); } }
		public long		Equipment_gloves { get { return long.Parse(this.equipment_gloves); } }
		public long		Equipment_foot { get { return long.Parse(this.equipment_foot); } }
		public long		Equipment_mantle { get { return long.Parse(this.equipment_mantle); } }
		public long		Equipment_accessories_1 { get { return long.Parse(this.equipment_accessories_1); } }
		public long		Equipment_accessories_2 { get { return long.Parse(this.equipment_accessories_2); } }
		// 覚えているスキル (mst_class_skill の id, 0 はなし)
		public int		skill_1;
		/// <summary>
		/// Skills default to 0 and go into SQL unquoted, just as they are.
		/// </summary>
		public int		skill_2;
		public int		skill_3;
		public int		skill_4;
		public int		skill_5;
		public int		skill_6;
		public int		skill_7;
		public int		skill_8;
		public int		skill_9;
		public int		skill_10;

		/// <summary>
		/// Leaves every equipment slot at "0" and every skill at 0.
		/// </summary>
		public trn_PlayerUnit()
		{}

		/// <summary>
		/// Each column is copied only if present, so a missing equipment column keeps "0" and a
		/// missing skill keeps 0.
		/// </summary>
		public trn_PlayerUnit(DataRow dr)
		{
			if (dr.ContainsKey("trn_character_stack_id"))
			{
				// The stack id and equipment ids are stored as unparsed text. A bad value
				// therefore shows up only later, in a property or an SQL method.
				this.trn_character_stack_id = dr["trn_character_stack_id"].ToString();
			}
			if (dr.ContainsKey("equipment_weapon_1"))
			{
				this.equipment_weapon_1 = dr["equipment_weapon_1"].ToString();
			}
			if (dr.ContainsKey("equipment_weapon_2"))
			{
				this.equipment_weapon_2 = dr["equipment_weapon_2"].ToString();
			}
			if (dr.ContainsKey("equipment_shield"))
			{
				this.equipment_shield = dr["equipment_shield"].ToString();
			}
			if (dr.ContainsKey("equipment_helmet"))
			{
				this.equipment_helmet = dr["equipment_helmet"].ToString();
			}
			if (dr.ContainsKey("equipment_armor"))
			{
				this.equipment_armor = dr["equipment_armor"].ToString();
			}
			if (dr.ContainsKey("equipment_gloves"))
			{
				this.equipment_gloves = dr["equipment_gloves"].ToString();
			}
			if (dr.ContainsKey("equipment_foot"))
			{
				this.equipment_foot = dr["equipment_foot"].ToString();
			}
			if (dr.ContainsKey("equipment_mantle"))
			{
				this.equipment_mantle = dr["equipment_mantle"].ToString();
			}
			if (dr.ContainsKey("equipment_accessories_1"))
			{
				this.equipment_accessories_1 = dr["equipment_accessories_1"].ToString();
			}
			if (dr.ContainsKey("equipment_accessories_2"))
			{
				this.equipment_accessories_2 = dr["equipment_accessories_2"].ToString();
			}
			if (dr.ContainsKey("equipment_accessories_3"))
			{
				this.equipment_accessories_3 = dr["equipment_accessories_3"].ToString();
			}
			if (dr.ContainsKey("skill_1"))
			{
				// Skill columns are parsed at once, so a non-numeric skill value throws here,
				// unlike equipment.
				this.skill_1 = int.Parse(dr["skill_1"].ToString());
			}
			if (dr.ContainsKey("skill_2"))
			{
				this.skill_2 = int.Parse(dr["skill_2"].ToString());
			}
			if (dr.ContainsKey("skill_3"))
			{
				this.skill_3 = int.Parse(dr["skill_3"].ToString());
			}
			if (dr.ContainsKey("skill_4"))
			{
				this.skill_4 = int.Parse(dr["skill_4"].ToString());
			}
			if (dr.ContainsKey("skill_5"))
			{
				this.skill_5 = int.Parse(dr["skill_5"].ToString());
			}
			if (dr.ContainsKey("skill_6"))
			{
				this.skill_6 = int.Parse(dr["skill_6"].ToString());
			}
			if (dr.ContainsKey("skill_7"))
			{
				this.skill_7 = int.Parse(dr["skill_7"].ToString());
			}
			if (dr.ContainsKey("skill_8"))
			{
				this.skill_8 = int.Parse(dr["skill_8"].ToString());
			}
			if (dr.ContainsKey("skill_9"))
			{
				this.skill_9 = int.Parse(dr["skill_9"].ToString());
			}
			if (dr.ContainsKey("skill_10"))
			{
				this.skill_10 = int.Parse(dr["skill_10"].ToString());
			}
		}

		public override bool InsertDatabase ()
		{
			// The 22 placeholders follow the column list in rows of five. {0} is the stack id, {1}
			// to {11} are equipment and {12} to {21} are skills. Parsing the equipment makes each
			// value a plain number, for example "0" becomes 0.
			string sql = string.Format(
				"insert into trn_player_unit(\n" +
				"trn_character_stack_id, equipment_weapon_1, equipment_weapon_2, equipment_shield, equipment_helmet,\n" +
				"equipment_armor, equipment_gloves, equipment_foot, equipment_mantle, equipment_accessories_1,\n" +
				"equipment_accessories_2, equipment_accessories_3, skill_1, skill_2, skill_3,\n" +
				"skill_4, skill_5, skill_6, skill_7, skill_8,\n" +
				"skill_9, skill_10)\n" +
				"values(\n" +
				"{0}, {1}, {2}, {3}, {4},\n" +
				"{5}, {6}, {7}, {8}, {9},\n" +
				"{10}, {11}, {12}, {13}, {14},\n" +
				"{15}, {16}, {17}, {18}, {19},\n" +
				"{20}, {21});",
				this.Trn_character_stack_id, long.Parse(this.equipment_weapon_1), long.Parse(this.equipment_weapon_2), long.Parse(this.equipment_shield), long.Parse(this.equipment_helmet),
				long.Parse(this.equipment_armor), long.Parse(this.equipment_gloves), long.Parse(this.equipment_foot), long.Parse(this.equipment_mantle), long.Parse(this.equipment_accessories_1),
				long.Parse(this.equipment_accessories_2), long.Parse(this.equipment_accessories_3), this.skill_1, this.skill_2, this.skill_3,
				this.skill_4, this.skill_5, this.skill_6, this.skill_7, this.skill_8,
				this.skill_9, this.skill_10);
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override bool UpdateDatabase ()
		{
			// {0} appears only in the where clause, so the stack id is never changed. Every other
			// column is overwritten, so fields that should not change must still hold their
			// current values.
			string sql = string.Format(
				"update trn_player_unit set\n" +
				"equipment_weapon_1 = {1}, equipment_weapon_2 = {2}, equipment_shield = {3}, equipment_helmet = {4},\n" +
				"equipment_armor = {5}, equipment_gloves = {6}, equipment_foot = {7}, equipment_mantle = {8}, equipment_accessories_1 = {9},\n" +
				"equipment_accessories_2 = {10}, equipment_accessories_3 = {11}, skill_1 = {12}, skill_2 = {13}, skill_3 = {14},\n" +
				"skill_4 = {15}, skill_5 = {16}, skill_6 = {17}, skill_7 = {18}, skill_8 = {19},\n" +
				"skill_9 = {20}, skill_10 = {21}\n" +
				"where trn_character_stack_id = {0};",
				this.Trn_character_stack_id, long.Parse(this.equipment_weapon_1), long.Parse(this.equipment_weapon_2), long.Parse(this.equipment_shield), long.Parse(this.equipment_helmet),
				long.Parse(this.equipment_armor), long.Parse(this.equipment_gloves), long.Parse(this.equipment_foot), long.Parse(this.equipment_mantle), long.Parse(this.equipment_accessories_1),
				long.Parse(this.equipment_accessories_2), long.Parse(this.equipment_accessories_3), this.skill_1, this.skill_2, this.skill_3,
				this.skill_4, this.skill_5, this.skill_6, this.skill_7, this.skill_8,
				this.skill_9, this.skill_10);

			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override bool DeleteDatabase ()
		{
			// Deletes by stack id, removing every row for that character stack.
			string sql = string.Format(
				"delete from trn_player_unit where trn_character_stack_id = {0};", 
				this.Trn_character_stack_id
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
