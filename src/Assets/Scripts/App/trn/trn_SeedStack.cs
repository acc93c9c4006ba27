/*
 * Mirrors one seed stack, a seed id and a count, in the local table trn_seed_stack. It is keyed by
 * a numeric id stored as a string and parsed through ID for each SQL statement.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_SeedStack : TrnBase
	{
		[SerializeField]
		private string 	id;							// id
		public long		 ID { get { return long.Parse(id); } }
		public int 		mst_seed_id;				//	mst_seed テーブルの id
		public int 		count;						//	数
		public trn_SeedStack()
		{}

		public override bool InsertDatabase ()
		{
			string sql = string.Format(
				"insert into trn_seed_stack(\n" +
				"id, mst_seed_id, count) \n" +
				"values(\n" +
				"{0}, {1}, {2});", 
				this.ID, this.mst_seed_id, this.count);
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase ()
		{
			// The arguments are in a different order from InsertDatabase: here {2} is the id. Keep
			// placeholders and arguments in step when editing.
			string sql = string.Format(
				"update trn_seed_stack set\n" +
				"mst_seed_id = {0}, count = {1} where id = {2};", 
				this.mst_seed_id, this.count, this.ID);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpsertDatabase ()
		{
			// REPLACE INTO deletes any conflicting row and inserts this one, so it works whether
			// or not the row already exists.
			string sql = string.Format(
				"REPLACE INTO trn_seed_stack (id, mst_seed_id, count) values ({0}, {1}, {2});",
				this.ID, this.mst_seed_id, this.count);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_seed_stack where id = {0};", 
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
