/*
 * Carries one mst_item row between a DataRow and SQL text. The constructor reads each column that
 * is present, so partial rows are accepted. InsertDatabase concatenates the values into one insert
 * and returns the bool from SqliteManager.ExecuteNonQuery. InsertValues gives one tuple to append
 * after the InsertValuesInit head; both use the same eight columns in the same order.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_Item: MstBase
	{
		public int id;

		public string name;

        public string kana;

        public int storage_type;

		public int effect_value;

		public int sale_price;

        public string description;

		public int asset_bundle_id;

		//コンストラクタ
		public mst_Item (DataRow dr) {
            // A missing column leaves the field at 0 or null; int.Parse throws on empty or
            // non-numeric text.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("name"))name = dr["name"].ToString();
            if(dr.ContainsKey("kana"))kana = dr["kana"].ToString();
            if(dr.ContainsKey("storage_type"))storage_type = int.Parse(dr["storage_type"].ToString());
            if(dr.ContainsKey("effect_value"))effect_value = int.Parse(dr["effect_value"].ToString());
            if(dr.ContainsKey("sale_price"))sale_price = int.Parse(dr["sale_price"].ToString());
            if(dr.ContainsKey("description"))description = dr["description"].ToString();
            if(dr.ContainsKey("asset_bundle_id"))asset_bundle_id = int.Parse (dr ["asset_bundle_id"].ToString ());
        }
		#region 登録/更新
		public override bool InsertDatabase () {
			string sql;
			bool ret;

			sql = "insert into mst_item (\n";
			sql += "id, name, kana, storage_type, effect_value, sale_price, ";
			sql += "description, asset_bundle_id)\n";
			sql += "values(\n";
			// Ints are written bare and text is quoted and escaped, giving values like 5,
			// 'Potion', 'ポーション', 1, 30, 10, '', 0.
			sql += id + ", ";
			sql += "'" + MstSqlUtil.Escape(name) + "', ";
			sql += "'" + MstSqlUtil.Escape(kana) + "', ";
			sql += storage_type + ", ";
			sql += effect_value + ", ";
			sql += sale_price + ", ";
			sql += "'" + MstSqlUtil.Escape(description) + "', ";
			sql += asset_bundle_id + ")";
			ret = SqliteManager.ExecuteNonQuery (sql);

			return ret;
		}

		public override string InsertValuesInit () {
			return "insert into mst_item (id, name, kana, storage_type, effect_value, sale_price, description, asset_bundle_id) values";
		}

		/// <summary>
		/// The tuple must list the values in the same order as the column list in InsertValuesInit.
		/// </summary>
		public override string InsertValues () {
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(name) + "', " +
                "'" + MstSqlUtil.Escape(kana) + "', " +
                storage_type + ", " +
                effect_value + ", " +
                sale_price + ", " +
                "'" + MstSqlUtil.Escape(description) + "', " +
                asset_bundle_id + ")";
		}
		#endregion
	}
}
