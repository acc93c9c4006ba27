/*
 * Carries one mst_level row between a DataRow and SQL text. The exp column is kept as raw text and
 * parsed into a long only when Exp is read. The constructor fills fields from the present columns.
 * InsertDatabase writes one row. InsertValuesInit and InsertValues give the head and one tuple of
 * a batched insert.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_Level: MstBase
	{
		public int id;

		/// <summary>
		/// Kept as a string and marked SerializeField so that Unity serializes it even though it is
		/// private.
		/// </summary>
		[UnityEngine.SerializeField]
		private string exp;

        /// <summary>
        /// 必要累積経験値
        /// </summary>
        public long Exp{get{return long.Parse(exp);}}

		public int level;

		public int abnormal_cost;

		public int revive_cost;

        //コンストラクタ
        public mst_Level (DataRow dr) {
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            // The value is stored exactly as the row's text; it is not validated here.
            if(dr.ContainsKey("exp"))exp = dr["exp"].ToString();
            if(dr.ContainsKey("level"))level = int.Parse(dr["level"].ToString());
            if(dr.ContainsKey("abnormal_cost"))abnormal_cost = int.Parse(dr["abnormal_cost"].ToString());
            if(dr.ContainsKey("revive_cost"))revive_cost = int.Parse(dr["revive_cost"].ToString());
		}

        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_level (\n";
            sql += "id, exp, level, abnormal_cost, revive_cost)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += exp + ", ";
            sql += level + ", ";
            sql += abnormal_cost + ", ";
            sql += revive_cost + ")";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_level (id, exp, level, abnormal_cost, revive_cost) values";
		}

        public override string InsertValues() {
			// exp is quoted and escaped in this tuple, so "1500" becomes '1500'.
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(exp) + "', " +
                level + ", " +
                abnormal_cost + ", " +
                revive_cost + ")";
		}
        #endregion
	}
}
