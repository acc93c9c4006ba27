/*
 * Holds one row of the soul forget master table, made of four integer columns. It is built from a
 * DataRow and written back to mst_soul_forget, either through InsertDatabase or through the header
 * and tuple pair used for batched inserts.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_SoulForget : MstBase
	{
		/// <summary>ID</summary>
		public int id;
		/// <summary>レア</summary>
		public int rare;
		/// <summary>成功確率</summary>
		public int success_percent;
		/// <summary>ゲームコイン</summary>
		public int game_coin;

		/// <summary>
		/// Any key that is missing leaves its field at 0. Non-integer text makes int.Parse throw.
		/// </summary>
		public mst_SoulForget(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("rare"))
				this.rare = int.Parse(dr["rare"].ToString());
			if (dr.ContainsKey("success_percent"))
				this.success_percent = int.Parse(dr["success_percent"].ToString());
			if (dr.ContainsKey("game_coin"))
				this.game_coin = int.Parse(dr["game_coin"].ToString());
		}

		public override bool InsertDatabase()
		{
			// All four columns are integers, so values are appended bare in column order.
			var sql = "insert into mst_soul_forget (\n" +
					"id, rare, success_percent, game_coin)\n" +
					"values(\n" +
					this.id + ", " +
					this.rare + ", " +
					this.success_percent + ", " +
					this.game_coin + ")";

			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override string InsertValuesInit()
		{
			return "insert into mst_soul_forget " +
					"(id, rare, success_percent, game_coin) values";
		}

		public override string InsertValues()
		{
			var values = "(" +
					this.id + ", " +
					this.rare + ", " +
					this.success_percent + ", " +
					this.game_coin + ")";

			return values;
		}
	}
}
