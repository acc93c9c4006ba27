/*
 * Holds one row of the thought master table: an id and three text columns. The constructor copies
 * them from a DataRow. InsertDatabase and the header plus tuple methods write them to mst_thought
 * with each string quoted and escaped.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_Thought : MstBase
	{
		/// <summary>ID</summary>
		public int id;
		/// <summary>名前</summary>
		public string name;
		/// <summary>名前よみがな</summary>
		public string kana;
		/// <summary>解説</summary>
		public string description;

		/// <summary>
		/// Text columns are copied as they are; only id goes through int.Parse and can throw.
		/// </summary>
		public mst_Thought(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("name"))
				this.name = dr["name"].ToString();
			if (dr.ContainsKey("kana"))
				this.kana = dr["kana"].ToString();
			if (dr.ContainsKey("description"))
				this.description = dr["description"].ToString();
		}

		/// <summary>SQLの文字列リテラル用にエスケープする</summary>
		private static string Escape(string value)
		{
			// Doubles single quotes so that text like it's stays one SQL literal; null becomes ''.
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		public override bool InsertDatabase()
		{
			// All three text fields pass through Escape before they are wrapped in quotes.
			var sql = "insert into mst_thought (\n" +
					"id, name, kana, description)\n" +
					"values(\n" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					"'" + Escape(this.kana) + "', " +
					"'" + Escape(this.description) + "')";

			return SqliteManager.ExecuteNonQuery(sql);
		}

		public override string InsertValuesInit()
		{
			return "insert into mst_thought " +
					"(id, name, kana, description) values";
		}

		public override string InsertValues()
		{
			var values = "(" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					"'" + Escape(this.kana) + "', " +
					"'" + Escape(this.description) + "')";

			return values;
		}
	}
}
