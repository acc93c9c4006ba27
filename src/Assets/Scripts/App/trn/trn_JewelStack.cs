/*
 * Saves a jewel holding, made of a master id and a count, to trn_jewel_stack. Update, upsert and
 * delete all find the row by the parsed ID.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_JewelStack : TrnBase
	{
		[SerializeField]
		private string 	id;							// id
		public long		 ID { get { return long.Parse(id); } }
		public int 		mst_jewel_id;				//	mst_jewel テーブルの id
		public int 		count;						//	数
		public trn_JewelStack()
		{}

		public override bool InsertDatabase ()
		{
			string sql = string.Format(
				"insert into trn_jewel_stack(\n" +
				"id, mst_jewel_id, count) \n" +
				"values(\n" +
				"{0}, {1}, {2});", 
				this.ID, this.mst_jewel_id, this.count);
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase ()
		{
			// The placeholder order differs here: mst_jewel_id is {0}, count is {1}, and the id in
			// the where clause is {2}.
			string sql = string.Format(
				"update trn_jewel_stack set\n" +
				"mst_jewel_id = {0}, count = {1} where id = {2};", 
				this.mst_jewel_id, this.count, this.ID);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpsertDatabase ()
		{
			// Where id is unique in the table, REPLACE overwrites the matching row, whereas a
			// plain insert of that id would hit the key conflict.
			string sql = string.Format(
				"REPLACE INTO trn_jewel_stack (id, mst_jewel_id, count) values ({0}, {1}, {2});",
				this.ID, this.mst_jewel_id, this.count);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_jewel_stack where id = {0};", 
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
