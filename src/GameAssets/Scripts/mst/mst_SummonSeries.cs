/*
 * Holds one row of the summon series master table. The constructor copies each present column from
 * a DataRow. The start and end dates are kept as private serialized strings and parsed to DateTime
 * by Start_date and End_date on every read. InsertDatabase writes one row to mst_summon_series,
 * and InsertValuesInit and InsertValues split the same statement for multi-row inserts. name, the
 * two dates and image_name are the only quoted columns.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_SummonSeries : MstBase
	{
		/// <summary>ID</summary>
		public int id;
		/// <summary>加護名</summary>
		public string name;
		/// <summary>ガチャ開始日</summary>
		[SerializeField] private string start_date;
		/// <summary>ガチャ終了日</summary>
		[SerializeField] private string end_date;
		/// <summary>ポイント消費量</summary>
		public int use_point;
		/// <summary>消費 0：無料 1：RB 2：LOVE 3：ポイント</summary>
		public int pay_type;
		/// <summary>回転数 1：1回限定 11：ガチャ11 91：ガチャ91</summary>
		public int play_count;
		/// <summary>回転数限定に関して 1:なし 2:回数限定ガチャ 3:回数限定でない強欲ガチャ</summary>
		public int special_regulation;
		/// <summary>使うチケットID</summary>
		public int mst_ticket_id;
		/// <summary>使うチケット数 1か11</summary>
		public int use_ticket_count;
		/// <summary>画像名</summary>
		public string image_name;
		/// <summary>画像枚数</summary>
		public int image_index;
		/// <summary>ボーナスガチャの回転数</summary>
		public int bonus_play_count;
		/// <summary>ボーナスガチャで使うチケットID</summary>
		public int bonus_ticket_id;
		/// <summary>ボーナスガチャで使うチケット数</summary>
		public int bonus_ticket_count;

		/// <summary>
		/// Absent keys leave their field at 0 or null. Every integer column must hold int text, or
		/// int.Parse throws.
		/// </summary>
		public mst_SummonSeries(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("name"))
				this.name = dr["name"].ToString();
			// Dates are stored unparsed. A bad or missing date only fails when Start_date or
			// End_date is read, because DateTime.Parse then throws.
			if (dr.ContainsKey("start_date"))
				this.start_date = dr["start_date"].ToString();
			if (dr.ContainsKey("end_date"))
				this.end_date = dr["end_date"].ToString();
			if (dr.ContainsKey("use_point"))
				this.use_point = int.Parse(dr["use_point"].ToString());
			if (dr.ContainsKey("pay_type"))
				this.pay_type = int.Parse(dr["pay_type"].ToString());
			if (dr.ContainsKey("play_count"))
				this.play_count = int.Parse(dr["play_count"].ToString());
			if (dr.ContainsKey("special_regulation"))
				this.special_regulation = int.Parse(dr["special_regulation"].ToString());
			if (dr.ContainsKey("mst_ticket_id"))
				this.mst_ticket_id = int.Parse(dr["mst_ticket_id"].ToString());
			if (dr.ContainsKey("use_ticket_count"))
				this.use_ticket_count = int.Parse(dr["use_ticket_count"].ToString());
			if (dr.ContainsKey("image_name"))
				this.image_name = dr["image_name"].ToString();
			if (dr.ContainsKey("image_index"))
				this.image_index = int.Parse(dr["image_index"].ToString());
			if (dr.ContainsKey("bonus_play_count"))
				this.bonus_play_count = int.Parse(dr["bonus_play_count"].ToString());
			if (dr.ContainsKey("bonus_ticket_id"))
				this.bonus_ticket_id = int.Parse(dr["bonus_ticket_id"].ToString());
			if (dr.ContainsKey("bonus_ticket_count"))
				this.bonus_ticket_count = int.Parse(dr["bonus_ticket_count"].ToString());
		}

		/// <summary>ガチャ開始日</summary>
		public DateTime Start_date { get { return DateTime.Parse(start_date); } }

		/// <summary>ガチャ終了日</summary>
		public DateTime End_date { get { return DateTime.Parse(end_date); } }

		/// <summary>SQLの文字列リテラル用にエスケープする</summary>
		private static string Escape(string value)
		{
			// it's becomes it''s. A null name, date or image_name is written as ''.
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		public override bool InsertDatabase()
		{
			// Column order here must match the value sequence below and the lists in
			// InsertValuesInit and InsertValues. The date strings are written exactly as they were
			// read, inside quotes.
			var sql = "insert into mst_summon_series (\n" +
					"id, name, start_date, end_date, use_point, pay_type, play_count, special_regulation, mst_ticket_id, use_ticket_count, image_name, image_index, bonus_play_count, bonus_ticket_id, bonus_ticket_count)\n" +
					"values(\n" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					"'" + Escape(this.start_date) + "', " +
					"'" + Escape(this.end_date) + "', " +
					this.use_point + ", " +
					this.pay_type + ", " +
					this.play_count + ", " +
					this.special_regulation + ", " +
					this.mst_ticket_id + ", " +
					this.use_ticket_count + ", " +
					"'" + Escape(this.image_name) + "', " +
					this.image_index + ", " +
					this.bonus_play_count + ", " +
					this.bonus_ticket_id + ", " +
					this.bonus_ticket_count + ")";

			return SqliteManager.ExecuteNonQuery(sql);
		}

		/// <summary>
		/// Returns the fifteen-column header ending at values; one or more InsertValues tuples must
		/// follow.
		/// </summary>
		public override string InsertValuesInit()
		{
			return "insert into mst_summon_series " +
					"(id, name, start_date, end_date, use_point, pay_type, play_count, special_regulation, mst_ticket_id, use_ticket_count, image_name, image_index, bonus_play_count, bonus_ticket_id, bonus_ticket_count) values";
		}

		public override string InsertValues()
		{
			// For example, id 2 with name it's gives a tuple that starts (2, 'it''s', followed by
			// the quoted start and end dates and the remaining fields in header order.
			var values = "(" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					"'" + Escape(this.start_date) + "', " +
					"'" + Escape(this.end_date) + "', " +
					this.use_point + ", " +
					this.pay_type + ", " +
					this.play_count + ", " +
					this.special_regulation + ", " +
					this.mst_ticket_id + ", " +
					this.use_ticket_count + ", " +
					"'" + Escape(this.image_name) + "', " +
					this.image_index + ", " +
					this.bonus_play_count + ", " +
					this.bonus_ticket_id + ", " +
					this.bonus_ticket_count + ")";

			return values;
		}
	}
}
