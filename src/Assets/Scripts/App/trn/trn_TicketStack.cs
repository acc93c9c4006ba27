/*
 * Mirrors one ticket stack for the local table trn_ticket_stack, keeping paid and free counts
 * apart. Instances are made with the empty constructor or from a table row. The id stays a string
 * and is parsed through ID for each SQL statement.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_TicketStack : TrnBase
	{
		[SerializeField]
		private string 	id;							// id
		public long		 ID { get { return long.Parse(id); } }
		public int 		mst_ticket_id;				//	mst_ticket テーブルの id
		public int 		charge_count;				//	有償の枚数
		public int 		free_count;					//	無償の枚数
		public trn_TicketStack()
		{}

		/// <summary>
		/// Absent columns leave the counts at 0 and the id null. A null id makes every SQL method
		/// throw inside ID.
		/// </summary>
		public trn_TicketStack(DataRow dr)
		{
			if (dr.ContainsKey("id"))
			{
				this.id = dr["id"].ToString();
			}
			if (dr.ContainsKey("mst_ticket_id"))
			{
				this.mst_ticket_id = int.Parse(dr["mst_ticket_id"].ToString());
			}
			if (dr.ContainsKey("charge_count"))
			{
				this.charge_count = int.Parse(dr["charge_count"].ToString());
			}
			if (dr.ContainsKey("free_count"))
			{
				this.free_count = int.Parse(dr["free_count"].ToString());
			}
		}

		public override bool InsertDatabase ()
		{
			string sql = string.Format(
				"insert into trn_ticket_stack(\n" +
				"id, mst_ticket_id, charge_count, free_count) \n" +
				"values(\n" +
				"{0}, {1}, {2}, {3});", 
				this.ID, this.mst_ticket_id, this.charge_count, this.free_count);
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase ()
		{
			// The id is the last argument here ({3}), while InsertDatabase puts it first.
			string sql = string.Format(
				"update trn_ticket_stack set\n" +
				"mst_ticket_id = {0}, charge_count = {1}, free_count = {2} where id = {3};", 
				this.mst_ticket_id, this.charge_count, this.free_count, this.ID);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpsertDatabase ()
		{
			// REPLACE INTO removes any conflicting row and inserts this one, so it acts as
			// insert-or-overwrite. The paid and free counts are written as they are.
			string sql = string.Format(
				"REPLACE INTO trn_ticket_stack (id, mst_ticket_id, charge_count, free_count) values ({0}, {1}, {2}, {3});",
				this.ID, this.mst_ticket_id, this.charge_count, this.free_count);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_ticket_stack where id = {0};", 
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
