/*
 * Holds the player's profile, progress and currencies. exp, game_coin and two datetimes are kept
 * as strings and parsed when read. InsertDatabase first reads trn_player and inserts only when
 * that query succeeds and returns no rows, so it never adds a second row. UpdateDatabase rewrites
 * the row whose soul_id matches this object's soul_id, with text fields escaped and quoted, and
 * exp and game_coin quoted as well.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_Player : TrnBase
	{
		public string 	name;					// 名前
		public string 	soul_id;				// ソウルid trn_user持たせない ゲーム開始時に取得
		public int 		clan_type;				// 出身地
		public string 	clan_name;				// 種族
		public string 	birthday;				// 誕生日
		public int 		level;					// 冒険者レベル
		[SerializeField]
		private string 	exp;					// 経験値
		/// <summary>
		/// Exp throws for a null or non-numeric exp, and both insert and update read it before
		/// running any SQL.
		/// </summary>
		public long		Exp { get { return long.Parse(this.exp); } }
		public int 		adventure_point;		// 冒険ポイント
		public int 		max_party_number;		// 増える可能性のa: max パーティ 数
		public int 		max_friend_number;		// 増える可能性のa: max フレンド数
		public string 	greeting_text;			// フレンドに向けての挨拶
		public int 		max_quest_order_number;	// 依頼の最大受注数
		public int 		max_unique_character_number;
		public int 		free_rg;				// 無償RG
		public int 		charge_rg;				// RG
		public string	navi_id;
		[SerializeField]
		private string	game_coin;				 // 課金 ゴールド
		public long		Game_coin { get { return long.Parse(this.game_coin); } }
		public int 		invite_count;			// 招待者のカウント　招待者のカウント
		public int 		invite_present_flg;	// 	初回アクセスプレゼント
		public int		tutorial_step;				//	ゲームスタート0 tutorial 開始時点-1 シナリオに入ると0
		public int		story_step;				//	clear したストーリーの数
		public int		finish_quest_number;	//	やった依頼
		public int		login_count;			//	story_stepが+1された度、依頼が完了した度に+1 = 日数ではない
		public int		max_storage_value;		// 	倉庫の容量の上限値
		[SerializeField]
		private string 	timelimit_dungeon_start_datetime;				//  挑んでいるタイムリミットダンジョンの開始時間//
		/// <summary>
		/// True unless the text is exactly 0000-00-00 00:00:00. Check it before reading
		/// Timelimit_dungeon_start_datetime, because DateTime.Parse rejects month 00. Equals is
		/// called on the field, so a null value throws here.
		/// </summary>
		public bool Is_timelimit_dungeon_start_datetime { get { return !this.timelimit_dungeon_start_datetime.Equals ("0000-00-00 00:00:00"); } }
		public System.DateTime Timelimit_dungeon_start_datetime { get { return System.DateTime.Parse(this.timelimit_dungeon_start_datetime); } }
		[SerializeField]
		private string 	login_update_datetime;					// 最終ログイン時間
		/// <summary>
		/// Neither InsertDatabase nor UpdateDatabase writes login_update_datetime.
		/// </summary>
		public System.DateTime Login_update_datetime { get { return System.DateTime.Parse(this.login_update_datetime); } }

		public trn_Player() {}

		public override bool InsertDatabase()
		{
			// 既にプレイヤーが登録されている場合は追加しない
			string sql = string.Format (
				"select * from trn_player limit 1;"
				);
			DataTable dt;
			// A failed query and an existing player both return false without inserting, so the
			// result alone does not tell the two apart.
			if (!SqliteManager.ExecuteQuery (sql, out dt)) {
				return false;
			}
			if (dt.Rows.Count > 0)
				return false;
			
			// Twenty-five columns are written in the same order as arguments {0} to {24}. exp and
			// game_coin are parsed to long and then written quoted, so "0120" is stored as '120'.
			sql = string.Format(
				"insert into trn_player(\n" + 
				"name, soul_id, clan_type, clan_name, birthday,\n" +
				"level, exp, adventure_point, max_party_number, max_friend_number,\n" + 
				"greeting_text, max_quest_order_number, max_unique_character_number, free_rg, charge_rg,\n" +
				"navi_id, game_coin, invite_count, invite_present_flg, tutorial_step,\n" +
				"story_step, finish_quest_number, login_count, max_storage_value, timelimit_dungeon_start_datetime)\n" +
				"values(\n" + 
				"'{0}', '{1}', {2}, '{3}', '{4}',\n" +
				"{5}, '{6}', {7}, {8}, {9},\n" +
				"'{10}', {11}, {12}, {13}, {14},\n" +
				"'{15}', '{16}', {17}, {18}, {19},\n" +
				"{20}, {21}, {22}, {23}, '{24}')",
				EscapeSql(this.name), EscapeSql(this.soul_id), this.clan_type, EscapeSql(this.clan_name), EscapeSql(this.birthday),
				this.level, this.Exp, this.adventure_point, this.max_party_number, this.max_friend_number,
				EscapeSql(this.greeting_text), this.max_quest_order_number, this.max_unique_character_number, this.free_rg, this.charge_rg,
				EscapeSql(navi_id), this.Game_coin, this.invite_count, this.invite_present_flg, this.tutorial_step,
				this.story_step, this.finish_quest_number, this.login_count, this. max_storage_value, EscapeSql(this.timelimit_dungeon_start_datetime));

			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase()
		{
			// soul_id is both set and matched through the same {1}, so this update cannot change
			// it. If no row has that soul_id, nothing is changed.
			string sql = string.Format(
				"update trn_player set \n" + 
				"name = '{0}', soul_id = '{1}', clan_type ={2} , clan_name = '{3}', birthday = '{4}',\n" +
				"level = {5}, exp = '{6}', adventure_point = {7}, max_party_number = {8}, max_friend_number = {9},\n" + 
				"greeting_text = '{10}', max_quest_order_number = {11}, max_unique_character_number = {12}, free_rg = {13}, charge_rg = {14},\n" +
				"navi_id = '{15}', game_coin = '{16}', invite_count = {17}, invite_present_flg = {18}, tutorial_step = {19},\n" +
				"story_step = {20}, finish_quest_number = {21}, login_count = {22}, max_storage_value = {23}, timelimit_dungeon_start_datetime = '{24}'\n" +
				"where soul_id = '{1}'", 
				EscapeSql(name), EscapeSql(soul_id), clan_type, EscapeSql(clan_name), EscapeSql(birthday), 
				level, Exp, adventure_point, max_party_number, max_friend_number, 
				EscapeSql(greeting_text), max_quest_order_number, max_unique_character_number, free_rg, charge_rg,
				EscapeSql(navi_id), Game_coin, invite_count, invite_present_flg , tutorial_step, 
				story_step, finish_quest_number, login_count, max_storage_value, EscapeSql(timelimit_dungeon_start_datetime));

			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
