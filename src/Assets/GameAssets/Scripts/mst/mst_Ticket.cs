/*
 * Holds one row of the ticket master table. It is read from a DataRow and written to mst_ticket,
 * as one insert or as a header plus tuple for batches. name and description are quoted and
 * escaped.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_Ticket : MstBase
	{
		/// <summary>ID</summary>
		public int			id;
		/// <summary>名前</summary>
		public string		name;
		/// <summary>説明</summary>
		public string		description = string.Empty;
		/// <summary>アセットバンドルID</summary>
		public int			asset_bundle_id;
		
		/// <summary>
		/// If the description key is absent, description keeps its empty-string initial value
		/// rather than null. name has no initial value and stays null.
		/// </summary>
		public mst_Ticket(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("name"))
				this.name = dr["name"].ToString();
			if (dr.ContainsKey("description"))
				this.description = dr["description"].ToString();
			if (dr.ContainsKey("asset_bundle_id"))
				this.asset_bundle_id = int.Parse(dr["asset_bundle_id"].ToString());
		}

		/// <summary>SQLの文字列リテラル用にエスケープする</summary>
		private static string Escape(string value)
		{
			// it's becomes it''s. A null name becomes '', so it is stored the same way as an empty
			// one.
			return value == null ? string.Empty : value.Replace("'", "''");
		}
		
		public override bool InsertDatabase()
		{
			var sql = "insert into mst_ticket (\n" +
					"id, name, description, asset_bundle_id)\n" +
					"values(\n" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					"'" + Escape(this.description) + "', " +
					this.asset_bundle_id + ")";
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		public override string InsertValuesInit()
		{
			return "insert into mst_ticket " +
					"(id, name, description, asset_bundle_id) values";
		}
		
		public override string InsertValues()
		{
			var values = "(" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					"'" + Escape(this.description) + "', " +
					this.asset_bundle_id + ")";
			
			return values;
		}
	}
}
