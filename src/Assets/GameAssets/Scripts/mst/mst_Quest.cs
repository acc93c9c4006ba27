/*
 * Carries one mst_quest row between a DataRow and SQL text. The constructor copies the three text
 * columns and three int columns that are present. InsertDatabase issues one insert and returns the
 * result of SqliteManager.ExecuteNonQuery. InsertValuesInit and InsertValues give the head and one
 * tuple for inserting many rows together.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_Quest: MstBase
	{
		public int id;

		public string title;

		public string description;

		public string reward_text;

		public int open_type;

		public int icon;

        //コンストラクタ
        public mst_Quest (DataRow dr) {
            // Absent columns keep 0 or null; non-numeric text in open_type or icon makes int.Parse
            // throw.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("title"))title = dr["title"].ToString();
            if(dr.ContainsKey("description"))description = dr["description"].ToString();
            if(dr.ContainsKey("reward_text"))reward_text = dr["reward_text"].ToString();
            if(dr.ContainsKey("open_type"))open_type = int.Parse(dr["open_type"].ToString());
            if(dr.ContainsKey("icon"))icon = int.Parse(dr["icon"].ToString());
        }


        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_quest (\n";
            sql += "id, title, description, reward_text, open_type, icon)\n";
            sql += "values(\n";
            sql += id + ", ";
            // The three text values are quoted and escaped, so a null reward_text is stored as ''.
            sql += "'" + MstSqlUtil.Escape(title) + "', ";
            sql += "'" + MstSqlUtil.Escape(description) + "', ";
            sql += "'" + MstSqlUtil.Escape(reward_text) + "',";
            sql += open_type + ", ";
            sql += icon + ")";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_quest (id, title, description, reward_text, open_type, icon) values";
		}

        /// <summary>
        /// The order is id, title, description, reward_text, open_type, icon, matching
        /// InsertValuesInit.
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(title) + "', " +
                "'" + MstSqlUtil.Escape(description) + "', " +
                "'" + MstSqlUtil.Escape(reward_text) + "',"+
                open_type + ", " +
                icon + ")";
		}
        #endregion
	}
}
