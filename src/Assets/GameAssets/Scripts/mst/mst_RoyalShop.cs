/*
 * Holds one row of the royal shop master table. The constructor copies values out of a DataRow.
 * The two date strings are kept as raw text and parsed only when read. InsertDatabase writes the
 * row to mst_royal_shop as one complete insert. InsertValuesInit and InsertValues split that same
 * statement into a header and one value tuple, so several rows can share a single insert.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_RoyalShop : MstBase
	{
		/// <summary>ID</summary>
		public int id;
		/// <summary>商品名</summary>
		public string set_name;
		/// <summary>開始日時</summary>
		[SerializeField] private string start_datetime;
		/// <summary>終了日時</summary>
		[SerializeField] private string end_datetime;
		/// <summary>MST ID</summary>
		public int mst_id;
		/// <summary>獲得数</summary>
		public int quantity;
		/// <summary>価格</summary>
		public int price_rg;
		/// <summary>説明</summary>
		public string description;
		/// <summary>カテゴリー</summary>
		public int category;
		/// <summary>冒険ポイントを消費するか</summary>
		public int adventure_point_flg;
		/// <summary>在庫</summary>
		public int stock;
		/// <summary>並び順</summary>
		public int sort;
		/// <summary>アイコンの種類</summary>
		public int icon;

		/// <summary>
		/// Each column is read only if its key is present; a missing key leaves the field at 0 or
		/// null. Numeric columns go through int.Parse, which throws on text such as "" or "1.5" and
		/// on values beyond the int range.
		/// </summary>
		public mst_RoyalShop(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("set_name"))
				this.set_name = dr["set_name"].ToString();
			// The dates are stored unchecked as text. Start_datetime and End_datetime parse them
			// again on every read, so bad text only fails there.
			if (dr.ContainsKey("start_datetime"))
				this.start_datetime = dr["start_datetime"].ToString();
			if (dr.ContainsKey("end_datetime"))
				this.end_datetime = dr["end_datetime"].ToString();
			if (dr.ContainsKey("mst_id"))
				this.mst_id = int.Parse(dr["mst_id"].ToString());
			if (dr.ContainsKey("quantity"))
				this.quantity = int.Parse(dr["quantity"].ToString());
			if (dr.ContainsKey("price_rg"))
				this.price_rg = int.Parse(dr["price_rg"].ToString());
			if (dr.ContainsKey("description"))
				this.description = dr["description"].ToString();
			if (dr.ContainsKey("category"))
				this.category = int.Parse(dr["category"].ToString());
			if (dr.ContainsKey("adventure_point_flg"))
				this.adventure_point_flg = int.Parse(dr["adventure_point_flg"].ToString());
			if (dr.ContainsKey("stock"))
				this.stock = int.Parse(dr["stock"].ToString());
			if (dr.ContainsKey("sort"))
				this.sort = int.Parse(dr["sort"].ToString());
			if (dr.ContainsKey("icon"))
				this.icon = int.Parse(dr["icon"].ToString());
		}

		/// <summary>開始日時</summary>
		public DateTime Start_datetime { get { return DateTime.Parse(start_datetime); } }

		/// <summary>終了日時</summary>
		public DateTime End_datetime { get { return DateTime.Parse(end_datetime); } }

		/// <summary>SQLの文字列リテラル用にエスケープする</summary>
		private static string Escape(string value)
		{
			// Doubling single quotes keeps the value inside one SQL string literal: it's becomes
			// it''s. A null value becomes '' in the SQL, not NULL.
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		public override bool InsertDatabase()
		{
			// The column order here must match the value order below and the order used by
			// InsertValuesInit and InsertValues. Change all three together.
			var sql = "insert into mst_royal_shop (\n" +
					"id, set_name, start_datetime, end_datetime, mst_id, quantity, price_rg, description, category, adventure_point_flg, stock, sort, icon)\n" +
					"values(\n" +
					this.id + ", " +
					"'" + Escape(this.set_name) + "', " +
					"'" + Escape(this.start_datetime) + "', " +
					"'" + Escape(this.end_datetime) + "', " +
					this.mst_id + ", " +
					this.quantity + ", " +
					this.price_rg + ", " +
					"'" + Escape(this.description) + "', " +
					this.category + ", " +
					this.adventure_point_flg + ", " +
					this.stock + ", " +
					this.sort + ", " +
					this.icon + ")";

			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override string InsertValuesInit()
		{
			// Returns only the header, ending in the values keyword; one or more InsertValues
			// tuples must follow it.
			return "insert into mst_royal_shop " +
					"(id, set_name, start_datetime, end_datetime, mst_id, quantity, price_rg, description, category, adventure_point_flg, stock, sort, icon) values";
		}

		public override string InsertValues()
		{
			// Text columns are quoted and escaped, and integers are written bare. For example, id
			// 5 with set_name it's gives a tuple that starts (5, 'it''s', …
			var values = "(" +
					this.id + ", " +
					"'" + Escape(this.set_name) + "', " +
					"'" + Escape(this.start_datetime) + "', " +
					"'" + Escape(this.end_datetime) + "', " +
					this.mst_id + ", " +
					this.quantity + ", " +
					this.price_rg + ", " +
					"'" + Escape(this.description) + "', " +
					this.category + ", " +
					this.adventure_point_flg + ", " +
					this.stock + ", " +
					this.sort + ", " +
					this.icon + ")";
			
			return values;
		}
	}
}
