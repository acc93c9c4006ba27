/*
 * Mirrors one royal-shop purchase record in the local table trn_royal_shop, keyed by a numeric id
 * kept as a string. All three SQL methods parse that id through ID, so it must hold a whole number
 * before any of them runs.
 */
namespace trn
{
	using UnityEngine;
	
	[System.Serializable]
	public class trn_RoyalShop : TrnBase
	{
		[SerializeField]
		private string 	id;							// id
		public long		ID { get { return long.Parse(id); } }
		public int 		mst_royal_shop_id;			// 御用達商品id
		public int		buy_num;					// 購入数

		public trn_RoyalShop()
		{}

		public override bool InsertDatabase ()
		{
			string sql = string.Format (
				"insert into trn_royal_shop(\n" +
				"id, mst_royal_shop_id, buy_num) \n" +
				"values(\n" +
				"{0}, {1}, {2});",
				this.ID, this.mst_royal_shop_id, this.buy_num);
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool UpdateDatabase ()
		{
			// {0} is used only in the where clause, so only mst_royal_shop_id and buy_num change.
			string sql = string.Format(
				"update trn_royal_shop set\n" +
				"mst_royal_shop_id = {1}, buy_num = {2}\n" +
				"where id = {0};", 
				this.ID, this.mst_royal_shop_id, this.buy_num);
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override bool DeleteDatabase ()
		{
			string sql = string.Format(
				"delete from trn_royal_shop where id = {0};", 
				this.ID
				);
			return SqliteManager.ExecuteNonQuery(sql);
		}
	}
}
