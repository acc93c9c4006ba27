/*
 * Keeps one entry of a dungeon exploration record in local_dungeon_log_details, linked to its
 * parent by local_dungeon_log_id. An entry comes either from the exploration-start response, with
 * its title first passed through DungeonDatabase.ReplaceLog, or from a table row. InsertDatabase
 * writes it back.
 */
namespace local
{
	/// <summary>
	/// ダンジョン探索記録の各ログ（ローカルのみ）
	/// </summary>
	public class local_dungeon_log_details
	{
		/// <summary>
		/// Nullable, so a row without this column leaves it null. InsertDatabase reads .Value and
		/// throws InvalidOperationException if it is still null.
		/// </summary>
		public int?		local_dungeon_log_id;	// local_dungeon_logs の id
		public int		logNo;					// ログ番号
		public int		detailType;				// ログの種類 (DungeonLogType)
		public string	title;					// 一覧に出す見出し（1行目: タイトル, 2行目: 内容）
		int				mid1;					// 敵1
		int				mid2;					// 敵2
		int				mid3;					// 敵3

		/// <summary>
		/// 出現する敵 (mst_monster の id)
		/// </summary>
		public int[] Monsters { get { return new int[] { this.mid1, this.mid2, this.mid3 }; } }

		/// <summary>
		/// 探索開始のレスポンスのログから作る
		/// </summary>
		public local_dungeon_log_details(int local_dungeon_log_id, response.LI li)
		{
			// The parent id comes from the caller, so the parent record must already exist with a
			// known id.
			this.local_dungeon_log_id = local_dungeon_log_id;
			this.logNo = li.lno;
			this.detailType = li.ctg;
			this.title = DungeonDatabase.ReplaceLog(li.tx.title);
			this.mid1 = li.mid1;
			this.mid2 = li.mid2;
			this.mid3 = li.mid3;
		}

		/// <summary>
		/// Columns that are absent leave their fields at the default. The monster ids stay 0 and
		/// the title stays null.
		/// </summary>
		public local_dungeon_log_details(DataRow dr)
		{
			if (dr.ContainsKey("local_dungeon_log_id"))
			{
				this.local_dungeon_log_id = int.Parse(dr["local_dungeon_log_id"].ToString());
			}
			if (dr.ContainsKey("logNo"))
			{
				this.logNo = int.Parse(dr["logNo"].ToString());
			}
			if (dr.ContainsKey("detailType"))
			{
				this.detailType = int.Parse(dr["detailType"].ToString());
			}
			if (dr.ContainsKey("title"))
			{
				this.title = dr["title"].ToString();
			}
			if (dr.ContainsKey("mid1"))
			{
				this.mid1 = int.Parse(dr["mid1"].ToString());
			}
			if (dr.ContainsKey("mid2"))
			{
				this.mid2 = int.Parse(dr["mid2"].ToString());
			}
			if (dr.ContainsKey("mid3"))
			{
				this.mid3 = int.Parse(dr["mid3"].ToString());
			}
		}

		public bool InsertDatabase()
		{
			// Only the title is escaped and quoted. The monster ids are written as they are,
			// including 0.
			string sql = string.Format(
				"insert into local_dungeon_log_details (local_dungeon_log_id, logNo, detailType, title, mid1, mid2, mid3)\n" +
				"values ({0}, {1}, {2}, '{3}', {4}, {5}, {6});",
				this.local_dungeon_log_id.Value, this.logNo, this.detailType, EscapeSql(this.title), this.mid1, this.mid2, this.mid3);
			return SqliteManager.ExecuteNonQuery(sql);
		}

		// SQL の文字列リテラル用にシングルクォートをエスケープする
		static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
