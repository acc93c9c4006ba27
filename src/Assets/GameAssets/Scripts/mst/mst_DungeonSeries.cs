/*
 * Carries one mst_dungeon_series row between a DataRow and SQL text. The constructor fills fields
 * from the columns that are present. InsertDatabase runs one insert and passes back the bool from
 * SqliteManager.ExecuteNonQuery. InsertValues yields one tuple in the same column order as the
 * head from InsertValuesInit, for multi-row inserts.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_DungeonSeries: MstBase
	{
		public int id;

		public string name;

		public int type;

		public int difficulty;

		public int ranking_aggregate_flg;

        //コンストラクタ
        public mst_DungeonSeries(DataRow dr){
			// Absent columns keep their defaults. A missing name stays null, and Escape then turns
			// it into '' in the SQL rather than NULL.
			if (dr.ContainsKey("id"))id = int.Parse (dr ["id"].ToString ());
			if (dr.ContainsKey("name"))name = dr ["name"].ToString ();
			if (dr.ContainsKey("type"))type = int.Parse (dr ["type"].ToString ());
			if (dr.ContainsKey("difficulty"))difficulty = int.Parse (dr ["difficulty"].ToString ());
			if (dr.ContainsKey("ranking_aggregate_flg"))ranking_aggregate_flg = int.Parse (dr ["ranking_aggregate_flg"].ToString ());
		}


        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_dungeon_series (\n";
            sql += "id, name, type, difficulty, ranking_aggregate_flg)\n";
            sql += "values(\n";
            sql += id + ", ";
            // name is the only quoted value in this row; for example, A'B is written as 'A''B'.
            sql += "'" + MstSqlUtil.Escape(name) + "', ";
            sql += type + ", ";
            sql += difficulty + ", ";
            sql += ranking_aggregate_flg + ")";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_dungeon_series (id, name, type, difficulty, ranking_aggregate_flg) values";
		}

        /// <summary>
        /// Positional values: id 2, name "Cave", type 1, difficulty 3, flag 0 give (2, 'Cave', 1,
        /// 3, 0).
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(name) + "', " +
                type + ", " +
                difficulty + ", " +
                ranking_aggregate_flg + ")";
		}
        #endregion
	}
}
