/*
 * Holds one shop listing row. The integer fields are parsed up front, while the sale window stays
 * raw text until Start_datetime or End_datetime parses it. The row is written back as SQLite
 * insert text, with one column order shared by all three insert methods.
 */
using UnityEngine;
using System;
using System.Data;

namespace mst
{
	/// <summary>
	/// mst boltac shop.
	/// </summary>
	[Serializable]
	public class mst_BoltacShop : MstBase
	{
		/// <summary> Id </summary>
		public int id;
		/// <summary> Kind </summary>
		public int kind;
		/// <summary> Sub identifier </summary>
		public int sub_id;
		/// <summary> Price </summary>
		public int price;
		/// <summary> Stock </summary>
		public int stock;
		/// <summary> Start datetime </summary>
		[SerializeField]
		private string start_datetime;
		/// <summary> End datetime </summary>
		[SerializeField]
		private string end_datetime;

		/// <summary>
		/// Missing columns leave the integers at 0 and the datetimes null. Integer cells throw from
		/// Int32.Parse if they are not plain integers.
		/// </summary>
		public mst_BoltacShop(DataRow dr)
		{

			if (dr.ContainsKey("id"))
			{
				id = Int32.Parse(dr["id"].ToString());
			}
			if (dr.ContainsKey("kind"))
			{
				kind = Int32.Parse(dr["kind"].ToString());
			}
			if (dr.ContainsKey("sub_id"))
			{
				sub_id = Int32.Parse(dr["sub_id"].ToString());
			}
			if (dr.ContainsKey("price"))
			{
				price = Int32.Parse(dr["price"].ToString());
			}
			if (dr.ContainsKey("stock"))
			{
				stock = Int32.Parse(dr["stock"].ToString());
			}
			if (dr.ContainsKey("start_datetime"))
			{
				start_datetime = dr["start_datetime"].ToString();
			}
			if (dr.ContainsKey("end_datetime"))
			{
				end_datetime = dr["end_datetime"].ToString();
			}
		}

		public DateTime Start_datetime
		{
			get
			{
				// Parsed on every access with DateTime.Parse under the current culture. A null
				// value throws ArgumentNullException and unrecognised text throws FormatException.
				return DateTime.Parse(start_datetime);
			}
		}

		public DateTime End_datetime
		{
			get
			{
				// The same parsing rules apply to end_datetime; nothing checks that the end comes
				// after the start.
				return DateTime.Parse(end_datetime);
			}
		}

		public override bool InsertDatabase()
		{
			// The two datetimes are inserted as quoted text exactly as read, not as reformatted
			// DateTime values.
			string sqlvalues = "insert into mst_boltac_shop (\nid, kind, sub_id, price, stock, start_datetime, end_datetime)\nvalues(\n"
				+ id + ", " + kind + ", " + sub_id + ", " + price + ", " + stock + ", '" + EscapeSql(start_datetime) + "', '" + EscapeSql(end_datetime) + "')";
			return SqliteManager.ExecuteNonQuery(sqlvalues);
		}

		public override string InsertValuesInit()
		{
			return "insert into mst_boltac_shop (id, kind, sub_id, price, stock, start_datetime, end_datetime) values";
		}

		public override string InsertValues()
		{
			return "(" + id + ", " + kind + ", " + sub_id + ", " + price + ", " + stock + ", '" + EscapeSql(start_datetime) + "', '" + EscapeSql(end_datetime) + "')";
		}

	}
}
