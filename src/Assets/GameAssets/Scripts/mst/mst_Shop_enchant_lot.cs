/*
 * Holds one row of the shop enchant lot master table, made of four integer columns. It is read
 * from a DataRow and written to mst_shop_enchant_lot, either as a single insert or as a header
 * plus tuple for multi-row inserts.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_Shop_enchant_lot : MstBase
	{
		/// <summary>ID</summary>
		public int id;
		/// <summary>種類</summary>
		public int kind;
		/// <summary>カテゴリ</summary>
		public int category;
		/// <summary>天啓のコードID</summary>
		public int jewel_id;

		/// <summary>
		/// Absent keys leave their field at 0. Present ones must parse as int, or the constructor
		/// throws.
		/// </summary>
		public mst_Shop_enchant_lot(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("kind"))
				this.kind = int.Parse(dr["kind"].ToString());
			if (dr.ContainsKey("category"))
				this.category = int.Parse(dr["category"].ToString());
			if (dr.ContainsKey("jewel_id"))
				this.jewel_id = int.Parse(dr["jewel_id"].ToString());
		}

		public override bool InsertDatabase()
		{
			// Every value is an integer, so each one is written bare without quotes.
			var sql = "insert into mst_shop_enchant_lot (\n" +
										"id, kind, category, jewel_id)\n" +
					"values(\n" +
					this.id + ", " +
					this.kind + ", " +
					this.category + ", " +
					this.jewel_id + ")";

			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override string InsertValuesInit()
		{
			return "insert into mst_shop_enchant_lot " +
					"(id, kind, category, jewel_id) values";
		}

		public override string InsertValues()
		{
			var values = "(" +
					this.id + ", " +
					this.kind + ", " +
					this.category + ", " +
					this.jewel_id + ")";

			return values;
		}
	}
}
