/*
 * Keeps captured characters that have not been talked to yet in the local table
 * local_capture_characters. An instance is built either from the exploration-end response or from
 * a table row. InsertDatabase writes it, DeleteDatabase removes it by id, and GetDatabaseList
 * reads the rows back in rowid order.
 */
namespace local
{
	using System.Collections.Generic;

	/// <summary>
	/// 探索で捕縛して、まだ話していないキャラクター（ローカルのみ）
	/// </summary>
	public class local_capture_characters
	{
		public string	id;						// trn_hobaku_id (捕縛の返答で送り返す)
		public int		mst_character_id;		// 捕縛したキャラクター
		public string	message;				// キャラクターの吹き出し
		public int		sengi;					// 選択肢 sengi の確率アイコン (0 は選べない)
		public int		kaiju;					// 選択肢 kaiju の確率アイコン (0 は選べない)
		public int		shakuhou;				// 選択肢 shakuhou の確率アイコン (0 は選べない)
		public int		boost;					// スペシャルレア以上が出やすいか (1 より大きいとアップ表示)

		/// <summary>
		/// 探索終了のレスポンスの捕縛情報から作る
		/// </summary>
		public local_capture_characters(response.getCaptureStack stack)
		{
			this.id = stack.trn_hobaku_id;
			// The server sends these numbers as strings. int.Parse throws on a missing or
			// non-numeric value, so one bad stack entry fails the whole construction.
			this.mst_character_id = int.Parse(stack.mst_character_id);
			this.message = stack.words;
			this.sengi = int.Parse(stack.probability.probability.sengi);
			this.kaiju = int.Parse(stack.probability.probability.kaiju);
			this.shakuhou = int.Parse(stack.probability.probability.shakuhou);
			this.boost = int.Parse(stack.probability.boost);
		}

		public local_capture_characters(DataRow dr)
		{
			// Each column is read only if present, so an absent column leaves its field at null or
			// 0. A present but non-numeric value still throws in int.Parse.
			if (dr.ContainsKey("id"))
			{
				this.id = dr["id"].ToString();
			}
			if (dr.ContainsKey("mst_character_id"))
			{
				this.mst_character_id = int.Parse(dr["mst_character_id"].ToString());
			}
			if (dr.ContainsKey("message"))
			{
				this.message = dr["message"].ToString();
			}
			if (dr.ContainsKey("sengi"))
			{
				this.sengi = int.Parse(dr["sengi"].ToString());
			}
			if (dr.ContainsKey("kaiju"))
			{
				this.kaiju = int.Parse(dr["kaiju"].ToString());
			}
			if (dr.ContainsKey("shakuhou"))
			{
				this.shakuhou = int.Parse(dr["shakuhou"].ToString());
			}
			if (dr.ContainsKey("boost"))
			{
				this.boost = int.Parse(dr["boost"].ToString());
			}
		}

		/// <summary>
		/// 話していない捕縛キャラクターの数
		/// </summary>
		public static int GetDatabaseCount()
		{
			DataTable dt;
			// A failed query counts as 0, the same result as an empty table.
			if (!SqliteManager.ExecuteQuery("select count(*) as count from local_capture_characters;", out dt))
			{
				return 0;
			}
			// count(*) returns one row even for an empty table, so Rows[0] exists whenever the
			// query succeeds.
			return int.Parse(dt.Rows[0]["count"].ToString());
		}

		/// <summary>
		/// 話していない捕縛キャラクターを捕縛した順に取得する（読めなければ null）
		/// </summary>
		public static List<local_capture_characters> GetDatabaseList()
		{
			DataTable dt;
			// Unlike GetDatabaseCount, a failed query returns null rather than an empty list, so
			// callers must check for null.
			if (!SqliteManager.ExecuteQuery("select * from local_capture_characters order by rowid;", out dt))
			{
				return null;
			}
			var list = new List<local_capture_characters>();
			foreach (DataRow dr in dt.Rows)
			{
				list.Add(new local_capture_characters(dr));
			}
			return list;
		}

		public bool InsertDatabase()
		{
			// id and message are escaped and quoted, while the five numbers go in unquoted.
			// string.Format writes a null string as empty, so a null message is stored as ''.
			string sql = string.Format(
				"insert into local_capture_characters (id, mst_character_id, message, sengi, kaiju, shakuhou, boost)\n" +
				"values ('{0}', {1}, '{2}', {3}, {4}, {5}, {6});",
				EscapeSql(this.id), this.mst_character_id, EscapeSql(this.message), this.sengi, this.kaiju, this.shakuhou, this.boost);
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public bool DeleteDatabase()
		{
			// Removes every row with this id, so duplicate rows for one id all go together.
			string sql = string.Format(
				"delete from local_capture_characters where id = '{0}';",
				EscapeSql(this.id));
			return SqliteManager.ExecuteNonQuery(sql);
		}

		// SQL の文字列リテラル用にシングルクォートをエスケープする
		static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
