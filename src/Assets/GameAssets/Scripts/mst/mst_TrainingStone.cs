/*
 * Holds one row of the training stone master table. It has an id, a name, a kind, ten numbered
 * integer values, a description and an asset bundle id. The constructor copies whatever columns a
 * DataRow contains. InsertDatabase writes one row to mst_training_stone, while InsertValuesInit
 * and InsertValues give the header and one tuple of a multi-row insert. name and description are
 * the only quoted columns.
 */
using UnityEngine;
using System;

namespace mst
{
	[Serializable]
	public class mst_TrainingStone : MstBase
	{
		/// <summary>ID</summary>
		public int			id;
		/// <summary>名前</summary>
		public string		name;
		/// <summary>種類</summary>
		public int			kind;
		/// <summary>値1</summary>
		public int			value_1;
		/// <summary>値2</summary>
		public int			value_2;
		/// <summary>値3</summary>
		public int			value_3;
		/// <summary>値4</summary>
		public int			value_4;
		/// <summary>値5</summary>
		public int			value_5;
		/// <summary>値6</summary>
		public int			value_6;
		/// <summary>値7</summary>
		public int			value_7;
		/// <summary>値8</summary>
		public int			value_8;
		/// <summary>値9</summary>
		public int			value_9;
		/// <summary>値10</summary>
		public int			value_10;
		/// <summary>解説所パラメータ</summary>
		public string		description;
		/// <summary>アセットバンドルID</summary>
		public int			asset_bundle_id;

		/// <summary>
		/// Each column is optional: a missing key leaves the field at 0 or null. Integer columns
		/// must hold int text, or int.Parse throws and the whole row fails.
		/// </summary>
		public mst_TrainingStone(DataRow dr)
		{
			if (dr.ContainsKey("id"))
				this.id = int.Parse(dr["id"].ToString());
			if (dr.ContainsKey("name"))
				this.name = dr["name"].ToString();
			if (dr.ContainsKey("kind"))
				this.kind = int.Parse(dr["kind"].ToString());
			if (dr.ContainsKey("value_1"))
				this.value_1 = int.Parse(dr["value_1"].ToString());
			if (dr.ContainsKey("value_2"))
				this.value_2 = int.Parse(dr["value_2"].ToString());
			if (dr.ContainsKey("value_3"))
				this.value_3 = int.Parse(dr["value_3"].ToString());
			if (dr.ContainsKey("value_4"))
				this.value_4 = int.Parse(dr["value_4"].ToString());
			if (dr.ContainsKey("value_5"))
				this.value_5 = int.Parse(dr["value_5"].ToString());
			if (dr.ContainsKey("value_6"))
				this.value_6 = int.Parse(dr["value_6"].ToString());
			if (dr.ContainsKey("value_7"))
				this.value_7 = int.Parse(dr["value_7"].ToString());
			if (dr.ContainsKey("value_8"))
				this.value_8 = int.Parse(dr["value_8"].ToString());
			if (dr.ContainsKey("value_9"))
				this.value_9 = int.Parse(dr["value_9"].ToString());
			if (dr.ContainsKey("value_10"))
				this.value_10 = int.Parse(dr["value_10"].ToString());
			if (dr.ContainsKey("description"))
				this.description = dr["description"].ToString();
			if (dr.ContainsKey("asset_bundle_id"))
				this.asset_bundle_id = int.Parse(dr["asset_bundle_id"].ToString());
		}

		/// <summary>SQLの文字列リテラル用にエスケープする</summary>
		private static string Escape(string value)
		{
			// Single quotes are doubled, so it's becomes it''s. A null name or description is
			// written as ''.
			return value == null ? string.Empty : value.Replace("'", "''");
		}
		
		public override bool InsertDatabase()
		{
			// Column and value order must stay in step here and in InsertValuesInit and
			// InsertValues. The ten value_N fields sit between kind and description.
			var sql = "insert into mst_training_stone (\n" +
					"id, name, kind, value_1, value_2, value_3, value_4, value_5, value_6, value_7, value_8, value_9, value_10, description, asset_bundle_id)\n" +
					"values(\n" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					this.kind + ", " +
					this.value_1 + ", " +
					this.value_2 + ", " +
					this.value_3 + ", " +
					this.value_4 + ", " +
					this.value_5 + ", " +
					this.value_6 + ", " +
					this.value_7 + ", " +
					this.value_8 + ", " +
					this.value_9 + ", " +
					this.value_10 + ", " +
					"'" + Escape(this.description) + "', " +
					this.asset_bundle_id + ")";
			
			return SqliteManager.ExecuteNonQuery(sql);
		}
		
		/// <summary>
		/// The header lists all fifteen columns and ends with values; tuples from InsertValues must
		/// follow it.
		/// </summary>
		public override string InsertValuesInit()
		{
			return "insert into mst_training_stone " +
					"(id, name, kind, value_1, value_2, value_3, value_4, value_5, value_6, value_7, value_8, value_9, value_10, description, asset_bundle_id) values";
		}
		
		public override string InsertValues()
		{
			// For example, id 3, name it's and kind 1 give a tuple that starts (3, 'it''s', 1,
			// followed by value_1 to value_10, the quoted description and asset_bundle_id.
			var values = "(" +
					this.id + ", " +
					"'" + Escape(this.name) + "', " +
					this.kind + ", " +
					this.value_1 + ", " +
					this.value_2 + ", " +
					this.value_3 + ", " +
					this.value_4 + ", " +
					this.value_5 + ", " +
					this.value_6 + ", " +
					this.value_7 + ", " +
					this.value_8 + ", " +
					this.value_9 + ", " +
					this.value_10 + ", " +
					"'" + Escape(this.description) + "', " +
					this.asset_bundle_id + ")";
			
			return values;
		}
	}
}
