/*
 * Carries one mst_revival row between a DataRow and SQL text; all five columns are ints, so
 * nothing is quoted or escaped. The constructor copies the present columns. InsertDatabase runs
 * one insert. InsertValuesInit and InsertValues split the statement into a head and a tuple.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_Revival: MstBase
	{
		public int id;

		public int type;

		public int min;

		public int max;

		public int value;

        //コンストラクタ
        public mst_Revival (DataRow dr) {
            // A missing column leaves 0; non-integer text makes int.Parse throw.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("type"))type = int.Parse(dr["type"].ToString());
            if(dr.ContainsKey("min"))min = int.Parse(dr["min"].ToString());
            if(dr.ContainsKey("max"))max = int.Parse(dr["max"].ToString());
            if(dr.ContainsKey("value"))value = int.Parse(dr["value"].ToString());
		}

        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_revival (\n";
            sql += "id, type, min, max, value)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += type + ", ";
            sql += min + ", ";
            sql += max + ", ";
            sql += value + ")";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_revival (id, type, min, max, value) values";
		}

        /// <summary>
        /// For id 1, type 2, min 0, max 10, value 5, the tuple is (1, 2, 0, 10, 5).
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                type + ", " +
                min + ", " +
                max + ", " +
                value + ")";
		}
        #endregion
	}
}
