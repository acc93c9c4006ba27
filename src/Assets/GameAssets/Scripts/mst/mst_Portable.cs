/*
 * Carries one mst_portable row between a DataRow and SQL text. The constructor reads the eight
 * columns that are present, including unit. InsertDatabase writes all eight columns in one insert
 * and returns the bool from SqliteManager.ExecuteNonQuery. InsertValuesInit and InsertValues give
 * the same column list, split into a head and one tuple.
 */
using System;
using System.Data;

//使用しているカラム
/*
id
group_id
class_id
description
value
price_rg
price_adventure_point
 */
namespace mst
{
    [Serializable]
    public class mst_Portable: MstBase
    {
        public int id;

        public int group_id;

        public int class_id;

        public string description;

        public int value;

        /// <summary>
        /// unit is read from the row and written back like the other text columns.
        /// </summary>
        public string unit;

        public int price_rg;

        public int price_adventure_point;

        //コンストラクタ
        public mst_Portable (DataRow dr) {
            // A missing column leaves the field at its default; non-numeric text in an int column
            // makes int.Parse throw.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("group_id"))group_id = int.Parse(dr["group_id"].ToString());
            if(dr.ContainsKey("class_id"))class_id = int.Parse(dr["class_id"].ToString());
            if(dr.ContainsKey("description"))description = dr["description"].ToString();
            if(dr.ContainsKey("value"))value = int.Parse(dr["value"].ToString());
            if(dr.ContainsKey("unit"))unit = dr["unit"].ToString();
            if(dr.ContainsKey("price_rg"))price_rg = int.Parse(dr["price_rg"].ToString());
            if(dr.ContainsKey("price_adventure_point"))price_adventure_point = int.Parse(dr["price_adventure_point"].ToString());
        }

        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_portable (\n";
            sql += "id, group_id, class_id, description, value, unit, ";
            sql += "price_rg, price_adventure_point)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += group_id + ", ";
            sql += class_id + ", ";
            sql += "'" + MstSqlUtil.Escape(description) + "', ";
            // value is a bare int, while description and unit on either side are quoted and
            // escaped.
            sql += value + ", ";
            sql += "'" + MstSqlUtil.Escape(unit) + "', ";
            sql += price_rg + ", ";
            sql += price_adventure_point + ")";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_portable (id, group_id, class_id, description, value, unit, price_rg, price_adventure_point) values";
		}

        /// <summary>
        /// For id 1, group 2, class 3, description "Herb", value 50, unit "pcs", price_rg 0, points
        /// 100, the tuple is (1, 2, 3, 'Herb', 50, 'pcs', 0, 100).
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                group_id + ", " +
                class_id + ", " +
                "'" + MstSqlUtil.Escape(description) + "', " +
                value + ", " +
                "'" + MstSqlUtil.Escape(unit) + "', " +
                price_rg + ", " +
                price_adventure_point + ")";
		}
        #endregion
    }
}
