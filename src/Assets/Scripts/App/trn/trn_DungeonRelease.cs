/*
 * Tracks a release window for a dungeon: an id, the dungeon master id, and start and end datetimes
 * kept as strings. It is loaded from a DataRow and saved to trn_dungeon_release. Update and delete
 * find rows by mst_dungeon_id, not by id.
 */
namespace trn
{
	using UnityEngine;

	[System.Serializable]
	public class trn_DungeonRelease : TrnBase
	{
		[SerializeField]
		private string		id;						// id
		public long		 ID { get { return long.Parse(id); } }
		public int		mst_dungeon_id;			//　ダンジョンのマスター
		[SerializeField]
		private string		start_datetime;			//　解放を開始した日付
		/// <summary>
		/// The date is parsed on each read, so a missing or malformed value throws when accessed,
		/// not when loaded.
		/// </summary>
		public System.DateTime Start_datetime { get { return System.DateTime.Parse(start_datetime); } } 
		[SerializeField]
		private string		end_datetime;			// 解放が終わる日付
		public System.DateTime End_datetime { get { return System.DateTime.Parse(end_datetime); } }

		public trn_DungeonRelease( DataRow dr )
		{
			if (dr.ContainsKey("id"))
			{
				this.id =  dr["id"].ToString();
			}
			if (dr.ContainsKey ("mst_dungeon_id"))
			{
				this.mst_dungeon_id = int.Parse(dr["mst_dungeon_id"].ToString());
			}
			if (dr.ContainsKey ("start_datetime"))
			{
				this.start_datetime = dr["start_datetime"].ToString();
			}
			if (dr.ContainsKey ("end_datetime"))
			{
				this.end_datetime = dr["end_datetime"].ToString();
			}
		}

		public override bool InsertDatabase()
		{
			// The raw id string is inserted in quotes, not the parsed ID, so this insert never
			// parses it.
			string sql = "insert into trn_dungeon_release (\n" +
						"id, mst_dungeon_id, start_datetime, end_datetime)\n" +
						"values(\n" + 
						"'" + EscapeSql(this.id) + "', " + 
						this.mst_dungeon_id + ", '" + 
						EscapeSql(this.start_datetime) + "', '" + 
						EscapeSql(this.end_datetime) + "')";
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase()
		{
			// Rows are found by dungeon, so the call rewrites id and both dates on every row for
			// that dungeon.
			string sql = string.Format(
				"update trn_dungeon_release set\n" +
				"id = '{1}', start_datetime = '{2}', end_datetime = '{3}'\n" +
				"where mst_dungeon_id = {0};", 
				this.mst_dungeon_id, EscapeSql(this.id), EscapeSql(this.start_datetime), EscapeSql(this.end_datetime));
			
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override bool DeleteDatabase() {
			string sql = string.Format(
				"delete from trn_dungeon_release where mst_dungeon_id = {0};", 
				this.mst_dungeon_id
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
