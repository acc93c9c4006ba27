/*
 * Keeps one sentence of a dungeon log entry: a mst_dungeon_log_text id plus up to five string
 * parameters, stored in local_dungeon_log_tx4. The response constructor leaves
 * local_dungeon_log_id and logNo at 0, so the caller must set both before calling InsertValues.
 * InsertValues builds only one parenthesised row, which the caller appends after a replace into
 * prefix.
 */
namespace local
{
	/// <summary>
	/// ダンジョン探索記録の各ログの文章（ローカルのみ）
	/// </summary>
	public class local_dungeon_log_tx4
	{
		public int		local_dungeon_log_id;		// local_dungeon_logs の id
		public int		logNo;						// ログ番号
		public int		tx4_no;						// ログの中の何文目か
		public int		mst_dungeon_log_text_id;	// 文章 (mst_dungeon_log_text の id)
		public string	s1;							// 文章に埋め込むパラメータ１
		public string	s2;							// パラメータ２
		public string	s3;							// パラメータ３
		public string	s4;							// パラメータ４
		public string	s5;							// パラメータ５

		/// <summary>
		/// 探索開始のレスポンスの文章から作る（local_dungeon_log_id と logNo はあとで設定する）
		/// </summary>
		public local_dungeon_log_tx4(response.Detail detail)
		{
			this.tx4_no = detail.no;
			this.mst_dungeon_log_text_id = detail.mtid;
			this.s1 = detail.s1;
			this.s2 = detail.s2;
			this.s3 = detail.s3;
			this.s4 = detail.s4;
			this.s5 = detail.s5;
		}

		/// <summary>
		/// Absent columns leave the ints at 0 and the parameters null.
		/// </summary>
		public local_dungeon_log_tx4(DataRow dr)
		{
			if (dr.ContainsKey("local_dungeon_log_id"))
			{
				this.local_dungeon_log_id = int.Parse(dr["local_dungeon_log_id"].ToString());
			}
			if (dr.ContainsKey("logNo"))
			{
				this.logNo = int.Parse(dr["logNo"].ToString());
			}
			if (dr.ContainsKey("tx4_no"))
			{
				this.tx4_no = int.Parse(dr["tx4_no"].ToString());
			}
			if (dr.ContainsKey("mst_dungeon_log_text_id"))
			{
				this.mst_dungeon_log_text_id = int.Parse(dr["mst_dungeon_log_text_id"].ToString());
			}
			if (dr.ContainsKey("s1"))
			{
				this.s1 = dr["s1"].ToString();
			}
			if (dr.ContainsKey("s2"))
			{
				this.s2 = dr["s2"].ToString();
			}
			if (dr.ContainsKey("s3"))
			{
				this.s3 = dr["s3"].ToString();
			}
			if (dr.ContainsKey("s4"))
			{
				this.s4 = dr["s4"].ToString();
			}
			if (dr.ContainsKey("s5"))
			{
				this.s5 = dr["s5"].ToString();
			}
		}

		public string[] GetS()
		{
			// The array index is the parameter number minus one. For example, GetS()[0] is s1 and
			// GetS()[4] is s5.
			return new string[] { this.s1, this.s2, this.s3, this.s4, this.s5 };
		}

		/// <summary>
		/// "replace into local_dungeon_log_tx4 values" に続ける1行分の値（列の順番どおり）
		/// </summary>
		public string InsertValues()
		{
			// No column list is given, so the order here must match the table's column order. A
			// null parameter is written as '', so a null s3 reads back as an empty string, not
			// null.
			return string.Format(
				"({0}, {1}, {2}, {3}, '{4}', '{5}', '{6}', '{7}', '{8}')",
				this.local_dungeon_log_id, this.logNo, this.tx4_no, this.mst_dungeon_log_text_id,
				EscapeSql(this.s1), EscapeSql(this.s2), EscapeSql(this.s3), EscapeSql(this.s4), EscapeSql(this.s5));
		}

		// SQL の文字列リテラル用にシングルクォートをエスケープする
		static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
