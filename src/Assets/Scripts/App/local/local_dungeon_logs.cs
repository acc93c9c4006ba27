/*
 * Keeps one dungeon exploration record for local_dungeon_logs: the party, the dungeon, the start,
 * end and return times as stored strings, and the result rank. It is built from the
 * exploration-start response or from a table row. InsertDatabase does not write id, so id is
 * filled only when the record is read back.
 */
namespace local
{
	using System;

	/// <summary>
	/// ダンジョン探索の記録（ローカルのみ）
	/// </summary>
	public class local_dungeon_logs
	{
		public int		id;						// 連番
		public long		trn_party_id;			// 探索したパーティ
		public int		mst_dungeon_id;			// 探索したダンジョン
		string			sdate;					// 探索開始日時
		string			edate;					// 探索終了日時（全滅ならその日時）
		string			ddate;					// 帰還日時
		public string	result_rank;			// 評価 (SSS, SS, S, A, B, C)

		/// <summary>
		/// The text is parsed on every access. DateTime.Parse throws if it is null or not a date,
		/// for example for a row read without edate.
		/// </summary>
		public DateTime	EndDate { get { return DateTime.Parse(this.edate); } }
		public DateTime	Ddate { get { return DateTime.Parse(this.ddate); } }

		/// <summary>
		/// 探索開始のレスポンスから作る
		/// </summary>
		public local_dungeon_logs(response.response_DungeonStart data)
		{
			response.DungeonLog log = data.GetDugeonLog;
			this.trn_party_id = log.tpid;
			this.mst_dungeon_id = log.mdid;
			this.sdate = log.sdate;
			this.edate = log.edate;
			this.ddate = log.ddate;
			// The rank comes from data.Rank rather than from the DungeonLog that supplies the
			// other fields.
			this.result_rank = data.Rank;
		}

		public local_dungeon_logs(DataRow dr)
		{
			if (dr.ContainsKey("id"))
			{
				this.id = int.Parse(dr["id"].ToString());
			}
			if (dr.ContainsKey("trn_party_id"))
			{
				this.trn_party_id = long.Parse(dr["trn_party_id"].ToString());
			}
			if (dr.ContainsKey("mst_dungeon_id"))
			{
				this.mst_dungeon_id = int.Parse(dr["mst_dungeon_id"].ToString());
			}
			if (dr.ContainsKey("sdate"))
			{
				this.sdate = dr["sdate"].ToString();
			}
			if (dr.ContainsKey("edate"))
			{
				this.edate = dr["edate"].ToString();
			}
			if (dr.ContainsKey("ddate"))
			{
				this.ddate = dr["ddate"].ToString();
			}
			if (dr.ContainsKey("result_rank"))
			{
				this.result_rank = dr["result_rank"].ToString();
			}
		}

		public bool InsertDatabase()
		{
			// The dates and rank are escaped and quoted. A null date is stored as '', and EndDate
			// or Ddate later throws on it.
			string sql = string.Format(
				"insert into local_dungeon_logs (trn_party_id, mst_dungeon_id, sdate, edate, ddate, result_rank)\n" +
				"values ({0}, {1}, '{2}', '{3}', '{4}', '{5}');",
				this.trn_party_id, this.mst_dungeon_id, EscapeSql(this.sdate), EscapeSql(this.edate), EscapeSql(this.ddate), EscapeSql(this.result_rank));
			return SqliteManager.ExecuteNonQuery(sql);
		}

		// SQL の文字列リテラル用にシングルクォートをエスケープする
		static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
