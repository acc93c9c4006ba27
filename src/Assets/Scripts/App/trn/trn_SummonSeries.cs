/*
 * Mirrors how many times each summon series was used, in the local table trn_summon_series. It is
 * keyed by a numeric id stored as a string. ID parses that id on every SQL call and throws if it
 * is not a whole number, including when it is still null on a new instance.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_SummonSeries : TrnBase
	{
		[SerializeField]
		private string 	id;							// id
		public long		 ID { get { return long.Parse(id); } }
		public int 		mst_summon_series_id;		//	mst_summon_series テーブルの id
		public int 		count;						//	召喚した回数
		public trn_SummonSeries()
		{}

		public override bool InsertDatabase ()
		{
			string sql = string.Format(
				"insert into trn_summon_series(\n" +
				"id, mst_summon_series_id, count) \n" +
				"values(\n" +
				"{0}, {1}, {2});", 
				this.ID, this.mst_summon_series_id, this.count);
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase ()
		{
			// As in trn_SeedStack, the id is the last placeholder here but the first one in
			// InsertDatabase.
			string sql = string.Format(
				"update trn_summon_series set\n" +
				"mst_summon_series_id = {0}, count = {1} where id = {2};", 
				this.mst_summon_series_id, this.count, this.ID);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_summon_series where id = {0};", 
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
