/*
 * Carries one mst_organization row between a DataRow and SQL text. It has fourteen columns: four
 * are text and the rest are ints, including eight stat values. The constructor copies the present
 * columns. InsertDatabase runs a single insert and returns the result of
 * SqliteManager.ExecuteNonQuery. InsertValuesInit and InsertValues give the head and one tuple for
 * batched inserts.
 */
using System;
using System.Data;

namespace mst
{
    [Serializable]
    public class mst_Organization : MstBase
    {
        public int id;

        public string name;

        public string name_short;

        public int hp;

        public int str;

        public int vit;

        public int dex;

        public int pie;

        public int agi;

        public int @int;

        public int luk;

        public string specific_name;

        public int specific_effect_id;

        public string description;

        //コンストラクタ
        public mst_Organization (DataRow dr) {
            // Each field is set only when its column is present; an absent one stays 0 or null,
            // and non-numeric text makes int.Parse throw.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("name"))name = dr["name"].ToString();
            if(dr.ContainsKey("name_short"))name_short = dr["name_short"].ToString();
            if(dr.ContainsKey("hp"))hp = int.Parse(dr["hp"].ToString());
            if(dr.ContainsKey("str"))str = int.Parse(dr["str"].ToString());
            if(dr.ContainsKey("vit"))vit = int.Parse(dr["vit"].ToString());
            if(dr.ContainsKey("dex"))dex = int.Parse(dr["dex"].ToString());
            if(dr.ContainsKey("pie"))pie = int.Parse(dr["pie"].ToString());
            if(dr.ContainsKey("agi"))agi = int.Parse(dr["agi"].ToString());
            // The row key is plain "int"; the @ is needed only in C#.
            if(dr.ContainsKey("int"))@int = int.Parse(dr["int"].ToString());
            if(dr.ContainsKey("luk"))luk = int.Parse(dr["luk"].ToString());
            if(dr.ContainsKey("specific_name"))specific_name = dr["specific_name"].ToString();
            if(dr.ContainsKey("specific_effect_id"))specific_effect_id = int.Parse(dr["specific_effect_id"].ToString());
            if(dr.ContainsKey("description"))description = dr["description"].ToString();
        }

        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_organization (\n";
            // The column int is written unquoted here and in InsertValuesInit.
            sql += "id, name, name_short, hp, str, vit, dex, pie, agi, int, ";
            sql += "luk, specific_name, specific_effect_id, description)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += "'" + MstSqlUtil.Escape(name) + "', ";
            sql += "'" + MstSqlUtil.Escape(name_short) + "', ";
            sql += hp + ", ";
            sql += str + ", ";
            sql += vit + ", ";
            sql += dex + ", ";
            sql += pie + ", ";
            sql += agi + ", ";
            sql += @int + ", ";
            sql += luk + ", ";
            // The four text columns (name, name_short, specific_name, description) are quoted and
            // escaped; a null one becomes ''.
            sql += "'" + MstSqlUtil.Escape(specific_name) + "', ";
            sql += specific_effect_id + ", ";
            sql += "'" + MstSqlUtil.Escape(description) + "')";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_organization (id, name, name_short, hp, str, vit, dex, pie, agi, int, luk, specific_name, specific_effect_id, description) values";
		}

        /// <summary>
        /// The tuple has 14 values in the order of InsertValuesInit; for example, id 1, "Knight",
        /// "Kn", hp 30, six stats of 5, luk 3, "", 0, "" gives (1, 'Knight', 'Kn', 30, 5, 5, 5, 5,
        /// 5, 5, 3, '', 0, '').
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(name) + "', " +
                "'" + MstSqlUtil.Escape(name_short) + "', " +
                hp + ", " +
                str + ", " +
                vit + ", " +
                dex + ", " +
                pie + ", " +
                agi + ", " +
                @int + ", " +
                luk + ", " +
                "'" + MstSqlUtil.Escape(specific_name) + "', " +
                specific_effect_id + ", " +
                "'" + MstSqlUtil.Escape(description) + "')";
		}
        #endregion
    }
}
