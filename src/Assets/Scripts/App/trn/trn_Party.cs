/*
 * Saves a party's id, name and status to trn_party. The name is escaped and quoted, and update and
 * delete find the row by the parsed ID.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_Party : TrnBase
	{
		[SerializeField]
		private string 	id;		// パーティ資格
		public long		ID { get { return long.Parse(this.id); } }
		public string 	name;	// パーティ名
		public int 		status;	// 0:通常状態, 1:ダンジョンで行動中
		public trn_Party()
		{}
		
		public override bool InsertDatabase ()
		{
			string sql = string.Format(
				"insert into trn_party(\n" +
				"id, name, status)\n" +
				"values(\n" +
				"{0}, '{1}', {2})",
				this.ID, EscapeSql(this.name), this.status);
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase ()
		{
			// The arguments go name, status, ID to match {0}, {1}, {2}. A name like a'b is written
			// as 'a''b'.
			string sql = string.Format(
				"update trn_party set \n" +
				"name = '{0}', status = {1} \n" +
				"where id = {2}", 
				EscapeSql(this.name), this.status, this.ID);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_party where id = {0};", 
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
