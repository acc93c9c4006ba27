/*
 * Holds one row of the training master table, made of six integer columns. A DataRow fills them,
 * and InsertDatabase, InsertValuesInit and InsertValues write them to mst_training. Column order
 * must match across all three methods.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_Training : MstBase
	{
		/// <summary>ID</summary>
		public int			id;
		/// <summary>トレーニング値</summary>
		public int			training;
		/// <summary>成功確率</summary>
		public int			success_percent;
		/// <summary>成功確率2</summary>
		public int			success_percent_2;
		/// <summary>加護錬の値段</summary>
		public int			game_coin_1;
		/// <summary>加護錬の値段2</summary>
		public int			game_coin_2;
		
		/// <summary>
		/// Keys are optional: an absent one leaves 0. A present one must be integer text, or
		/// int.Parse throws.
		/// </summary>
		public mst_Training(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("training"))
				this.training = int.Parse(dr["training"].ToString());
			if (dr.ContainsKey("success_percent"))
				this.success_percent = int.Parse(dr["success_percent"].ToString());
			if (dr.ContainsKey("success_percent_2"))
				this.success_percent_2 = int.Parse(dr["success_percent_2"].ToString());
			if (dr.ContainsKey("game_coin_1"))
				this.game_coin_1 = int.Parse(dr["game_coin_1"].ToString());
			if (dr.ContainsKey("game_coin_2"))
				this.game_coin_2 = int.Parse(dr["game_coin_2"].ToString());
		}
		
		public override bool InsertDatabase()
		{
			// Every column is an integer, so values are concatenated bare in the order of the
			// column list.
			var sql = "insert into mst_training (\n" +
					"id, training, success_percent, success_percent_2, game_coin_1, game_coin_2)\n" +
					"values(\n" +
					this.id + ", " +
					this.training + ", " +
					this.success_percent + ", " +
					this.success_percent_2 + ", " +
					this.game_coin_1 + ", " +
					this.game_coin_2 + ")";
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override string InsertValuesInit()
		{
			return "insert into mst_training " +
					"(id, training, success_percent, success_percent_2, game_coin_1, game_coin_2) values";
		}
		
		public override string InsertValues()
		{
			// Uses the same order as the InsertValuesInit header, for example (1, 10, 80, 50, 100,
			// 200).
			var values = "(" +
					this.id + ", " +
					this.training + ", " +
					this.success_percent + ", " +
					this.success_percent_2 + ", " +
					this.game_coin_1 + ", " +
					this.game_coin_2 + ")";
			
			return values;
		}
	}
}
