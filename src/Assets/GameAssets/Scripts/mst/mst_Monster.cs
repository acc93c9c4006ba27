/*
 * Carries one mst_monster row between a DataRow and SQL text. The constructor copies id, name and
 * image_name when they are present. InsertDatabase issues a single insert and returns the result
 * of SqliteManager.ExecuteNonQuery. InsertValues yields one tuple to follow the InsertValuesInit
 * head.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_Monster: MstBase
	{
		public int id;

		public string name;

		public string image_name;

        //コンストラクタ
        public mst_Monster (DataRow dr) {
            // A missing column leaves the field at 0 or null.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("name"))name = dr["name"].ToString();
            if(dr.ContainsKey("image_name"))image_name = dr["image_name"].ToString();
        }


        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_monster (\n";
            sql += "id, name, image_name)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += "'" + MstSqlUtil.Escape(name) + "', ";
            // A null image_name is written as '' rather than NULL.
            sql += "'" + MstSqlUtil.Escape(image_name) + "')";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_monster (id, name, image_name) values";
		}

        /// <summary>
        /// The order is id, name, image_name, matching InsertValuesInit.
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(name) + "', " +
                "'" + MstSqlUtil.Escape(image_name) + "')";
		}
        #endregion
	}
}
