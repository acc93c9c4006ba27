/*
 * Represents one owned character in trn_character_stack: its stats, level, experience and state.
 * id, exp and next_exp are kept as strings and parsed to long on each read, so a non-numeric value
 * throws when its property is used. Insert and update each build one SQL statement with
 * string.Format, quoting the text fields after EscapeSql. All three methods return SqliteManager's
 * result, and delete matches on id.
 */
namespace trn
{
	using UnityEngine;

	[System.Serializable]
	public class trn_CharacterStack : TrnBase
	{
		[SerializeField]
		private string 	id;								// id
		/// <summary>
		/// long.Parse throws for a null or non-numeric id, and every database method here reads ID
		/// first.
		/// </summary>
		public long		ID { get { return long.Parse(this.id); } }
		public int		mst_character_id;				// monsterのmst_id 
		public string 	name;							// キャラ名 
		public string 	kana;							// かな
		public int 		chara_type;						// キャラのタイプ, 属性
		public int 		rare;							// レア度
		public int 		hp;
		public int 		str;
		public int 		dex;
		public int 		vit;
		public int 		pie;
		public int 		@int;
		public int 		agi;
		public int 		luk;	
		public int 		level;
		[SerializeField]
		private string 	exp;
		public long		Exp { get { return long.Parse(this.exp); } }
		public int 		skill_count_max;				// 現在の限界(移動時に修正)
		public int 		organization_id;				// 所属組織
		public int 		thought_id;						// サインを送れる人たち
		public int 		sex;							// 性別
		public int 		dead_flg;						// 死んでいるか
		public string 	abnormal_condition;				// 現在の状態異常
		public int 		feelings;						// つねに初期値を持たないので赤字
		/// <summary>
		/// isLock is not serialized, so it is 0 after loading unless set. Insert writes it; update
		/// does not.
		/// </summary>
		[System.NonSerialized]
		public int		isLock;
		[SerializeField]
		public string 	next_exp;
		public long		Next_exp { get { return long.Parse(this.next_exp); } }
		public int 		level_reset_cnt;				// レベルリセット回数

		public trn_CharacterStack()
		{
		}

		public override bool InsertDatabase ()
		{
			// Exp and Next_exp go in quoted ('{15}', '{23}'), while the other numbers are
			// unquoted. A name such as a'b is written as 'a''b' by EscapeSql.
			string sql = string.Format(
				"insert into trn_character_stack(\n" +
				"id, mst_character_id, name, kana, chara_type,\n" +
				"rare, hp, str, dex, vit,\n" +
				"pie, int, agi, luk, level,\n" +
				"exp, skill_count_max, organization_id, thought_id, sex,\n" +
				"dead_flg, abnormal_condition, feelings, next_exp, isLock,\n" +
				"level_reset_cnt)\n" +
				"values(\n" +
				"{0}, {1}, '{2}', '{3}', {4},\n" +
				"{5}, {6}, {7}, {8}, {9},\n" +
				"{10}, {11}, {12}, {13}, {14},\n" +
				"'{15}', {16}, {17}, {18}, {19},\n" +
				"{20}, '{21}', {22}, '{23}', {24}, {25})",
				this.ID, this.mst_character_id, EscapeSql(this.name), EscapeSql(this.kana), this.chara_type,
				this.rare, this.hp, this.str, this.dex, this.vit,
				this.pie, this.@int, this.agi, this.luk, this.level,
				this.Exp, this.skill_count_max, this.organization_id, this.thought_id, this.sex,
				this.dead_flg, EscapeSql(this.abnormal_condition), this.feelings, this.Next_exp, this.isLock,
				this.level_reset_cnt
				);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase ()
		{
			// The where clause reuses {0}, the parsed ID, and the id column itself is never
			// changed.
			string sql = string.Format(
				"update trn_character_stack set\n" +
				"mst_character_id = {1}, name = '{2}', kana = '{3}', chara_type = {4},\n" +
				"rare = {5}, hp = {6}, str = {7}, dex = {8}, vit = {9},\n" +
				"pie = {10}, int = {11}, agi = {12}, luk = {13}, level = {14},\n" +
				"exp = '{15}', skill_count_max = {16}, organization_id = {17}, thought_id = {18}, sex = {19},\n" +
				"dead_flg = {20}, abnormal_condition = '{21}', feelings = {22}, next_exp = '{23}', level_reset_cnt={24}\n" +
				"where id = {0}",
				this.ID, this.mst_character_id, EscapeSql(this.name), EscapeSql(this.kana), this.chara_type,
				this.rare, this.hp, this.str, this.dex, this.vit,
				this.pie, this.@int, this.agi, this.luk, this.level,
				this.Exp, this.skill_count_max, this.organization_id, this.thought_id, this.sex,
				this.dead_flg, EscapeSql(this.abnormal_condition), this.feelings, this.Next_exp, this.level_reset_cnt);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_character_stack where id = {0};", 
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
