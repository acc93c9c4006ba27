/*
 * Maps one training-stone stack to the trn_training_stone_stack table. Each of the four methods
 * formats one SQL statement from the fields and returns SqliteManager.ExecuteNonQuery's result.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_TrainingStoneStack : TrnBase
	{
		[SerializeField]
		private string 	id;							// id
		/// <summary>
		/// long.Parse throws when the serialized id is null or not a whole number, so every
		/// database method below fails before any SQL runs if id was never filled.
		/// </summary>
		public long		 ID { get { return long.Parse(id); } }
		public int 		mst_training_stone_id;	//	mst_training_stone テーブルの id
		public int 		count;						//	数
		public trn_TrainingStoneStack()
		{}

		public override bool InsertDatabase ()
		{
			string sql = string.Format(
				"insert into trn_training_stone_stack(\n" +
				"id, mst_training_stone_id, count) \n" +
				"values(\n" +
				"{0}, {1}, {2});", 
				this.ID, this.mst_training_stone_id, this.count);
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase ()
		{
			string sql = string.Format(
				"update trn_training_stone_stack set\n" +
				"mst_training_stone_id = {0}, count = {1} where id = {2};", 
				this.mst_training_stone_id, this.count, this.ID);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpsertDatabase ()
		{
			// With REPLACE INTO, SQLite removes any existing row whose key conflicts with these
			// values before inserting, so this works whether or not the stack is already stored.
			string sql = string.Format(
				"REPLACE INTO trn_training_stone_stack (id, mst_training_stone_id, count) values ({0}, {1}, {2});",
				this.ID, this.mst_training_stone_id, this.count);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_training_stone_stack where id = {0};", 
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
