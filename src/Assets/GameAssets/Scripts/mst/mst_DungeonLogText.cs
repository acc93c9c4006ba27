/*
 * Carries one mst_dungeon_log_text row between a DataRow and SQL text. The constructor copies
 * whichever columns the row has into public fields. InsertDatabase builds a full insert statement
 * and returns whatever SqliteManager.ExecuteNonQuery reports. InsertValuesInit and InsertValues
 * split the same statement into a head ending in "values" and one parenthesized tuple, so several
 * tuples can follow one head.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_DungeonLogText: MstBase
	{
		public int id;

		public int category;

		public int order;

		public string log_text;

        //コンストラクタ
        public mst_DungeonLogText (DataRow dr) {
            // A field is set only when dr.ContainsKey reports its column, so an absent column
            // leaves 0 or null; text that is not an integer makes int.Parse throw.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("category"))category = int.Parse(dr["category"].ToString());
            if(dr.ContainsKey("order"))order = int.Parse(dr["order"].ToString());
            if(dr.ContainsKey("log_text"))log_text = dr["log_text"].ToString();
        }


        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_dungeon_log_text (\n";
            // order is wrapped in double quotes because it is an SQL keyword and would not parse
            // as a bare column name.
            sql += "id, category, \"order\", log_text)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += category + ", ";
            sql += order + ", ";
            sql += "'" + MstSqlUtil.Escape(log_text) + "')";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_dungeon_log_text (id, category, \"order\", log_text) values";
		}

        /// <summary>
        /// The tuple order must match the column list in InsertValuesInit, because the values are
        /// matched to columns by position.
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + "," +
                category + "," +
                order + ", " + 
                "'" + MstSqlUtil.Escape(log_text) + "'" + ")";
		}
        #endregion
	}
}
