/*
 * Carries one mst_jewel row between a DataRow and SQL text. The constructor copies the present
 * columns. InsertDatabase runs a single insert and returns the result of
 * SqliteManager.ExecuteNonQuery. InsertValuesInit and InsertValues split the same statement into a
 * head and one value tuple, so rows can be batched.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_Jewel: MstBase
	{
		public int id;

		public string name;

		public string description;

        public int asset_bundle_id;

        //コンストラクタ
        public mst_Jewel (DataRow dr) {
            // A field is set only when its column exists; a missing one stays 0 or null.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("name"))name = dr["name"].ToString();
            if(dr.ContainsKey("description"))description = dr["description"].ToString();
            if(dr.ContainsKey("asset_bundle_id"))asset_bundle_id = int.Parse (dr ["asset_bundle_id"].ToString ());
		}


        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_jewel (\n";
            sql += "id, name, description, asset_bundle_id)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += "'" + MstSqlUtil.Escape(name) + "', ";
            // A null description is written as '' because Escape maps null to an empty string.
            sql += "'" + MstSqlUtil.Escape(description) + "', ";
            sql += asset_bundle_id + ")";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_jewel (id, name, description, asset_bundle_id) values";
		}

        /// <summary>
        /// The order must match InsertValuesInit: id, name, description, asset_bundle_id.
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(name) + "', " +
                "'" + MstSqlUtil.Escape(description) + "', " +
                asset_bundle_id + ")";
		}
        #endregion
	}
}
