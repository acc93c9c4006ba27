/*
 * Saves an item holding, made of a master item id and a count, to trn_item_stack.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_ItemStack : TrnBase
	{
		[SerializeField]
		private string id;			// id character で使われているかどうか
		public long		 ID { get { return long.Parse(id); } }
		public int		mst_item_id;// mst_itemのid
		public int		count;		// 所持数
		/// <summary>
		/// isLock is not serialized, so it is 0 after loading unless set. Insert and upsert both
		/// write it.
		/// </summary>
		[System.NonSerialized]
		public int		isLock;
		public trn_ItemStack()
		{}
		
		public override bool InsertDatabase ()
		{
			string sql = string.Format(
				"insert into trn_item_stack(\n" +
				"id, mst_item_id, count, isLock) \n" +
				"values(\n" +
				"{0}, {1}, {2}, {3});", 
				this.ID, this.mst_item_id, this.count, this.isLock);
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override bool UpdateDatabase ()
		{
			// Matches rows by mst_item_id, not by id, and sets only count. Every row with that
			// item id gets the same count.
			string sql = string.Format(
				"update trn_item_stack set\n" +
				"count = {0}\n" +
				"where mst_item_id = {1}",
				this.count, this.mst_item_id);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override bool UpsertDatabase ()
		{
			// Writes all four columns. Where id is a unique key, an existing row with that id is
			// replaced; otherwise a new row is added.
			string sql = string.Format(
				"REPLACE INTO trn_item_stack (id, mst_item_id, count, isLock) values ({0}, {1}, {2}, {3});",
				this.ID, this.mst_item_id, this.count, this.isLock);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_item_stack where id = {0};", 
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
