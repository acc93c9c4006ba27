/*
 * Shop offer from a DataRow: set name, sale window, master id and quantity, RG price, category,
 * stock, sort order, icon and purchase count. Every column is optional, and absent ones keep their
 * defaults. The sale window is stored as text and becomes DateTime only when read.
 */
using System;
using System.Data;
using UnityEngine;

namespace common
{
	public class RoyalShop
	{
		/// <summary>
		/// There is no parameterless constructor, so instances come only from rows.
		/// </summary>
		public RoyalShop(DataRow dr)
		{
			if (dr.ContainsKey("id"))
			{
				this.id = int.Parse(dr["id"].ToString());
			}
			if (dr.ContainsKey("set_name"))
			{
				this.set_name = dr["set_name"].ToString();
			}
			if (dr.ContainsKey("start_datetime"))
			{
				this.start_datetime = dr["start_datetime"].ToString();
			}
			if (dr.ContainsKey("end_datetime"))
			{
				this.end_datetime = dr["end_datetime"].ToString();
			}
			if (dr.ContainsKey("mst_id"))
			{
				this.mst_id = int.Parse(dr["mst_id"].ToString());
			}
			if (dr.ContainsKey("quantity"))
			{
				this.quantity = int.Parse(dr["quantity"].ToString());
			}
			if (dr.ContainsKey("price_rg"))
			{
				this.price_rg = int.Parse(dr["price_rg"].ToString());
			}
			if (dr.ContainsKey("description"))
			{
				this.description = dr["description"].ToString();
			}
			if (dr.ContainsKey("category"))
			{
				this.category = int.Parse(dr["category"].ToString());
			}
			if (dr.ContainsKey("adventure_point_flg"))
			{
				this.adventure_point_flg = int.Parse(dr["adventure_point_flg"].ToString());
			}
			if (dr.ContainsKey("stock"))
			{
				this.stock = int.Parse(dr["stock"].ToString());
			}
			if (dr.ContainsKey("sort"))
			{
				this.sort = int.Parse(dr["sort"].ToString());
			}
			if (dr.ContainsKey("icon"))
			{
				icon = int.Parse(dr["icon"].ToString());
			}
			if (dr.ContainsKey("buy_num"))
			{
				buy_num = int.Parse(dr["buy_num"].ToString());
			}
		}
		
		public int id;
		public string set_name;
		/// <summary>
		/// Private but marked SerializeField, so Unity's serializer still stores the date strings.
		/// </summary>
		[SerializeField]	string start_datetime;
		[SerializeField]	string end_datetime;
		public int mst_id;
		public int quantity;
		public int price_rg;
		public string description;
		public int category;
		public int adventure_point_flg;
		public int stock;
		public int sort;
		public int icon;
		public int buy_num;
		public DateTime Start_datetime
		{
			get
			{
				// Parsed on every access; if the column was absent the string is null and
				// DateTime.Parse throws.
				return DateTime.Parse(this.start_datetime);
			}
		}
		public DateTime End_datetime
		{
			get
			{
				return DateTime.Parse(this.end_datetime);
			}
		}
	}
}
