/*
 * Carries one mst_enchant row between a DataRow and SQL text. The constructor copies the present
 * columns, three into strings and three into ints. InsertDatabase issues a single insert and
 * returns the result of SqliteManager.ExecuteNonQuery. InsertValuesInit and InsertValues give the
 * head and one value tuple of the same statement, for batching many rows.
 */
using System;
using System.Data;

namespace mst
{
	[Serializable]
	public class mst_Enchant: MstBase
	{
		public int id;

		public string name;

		public int fix_enchant_flg;

		public string fix_enchant_word;

		public int effect_scope;

		public string description;

        //コンストラクタ
        public mst_Enchant (DataRow dr) {
            // Each column is read only if the row has it; a missing one leaves 0 or null, and
            // non-numeric text in an int column makes int.Parse throw.
            if(dr.ContainsKey("id"))id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("name"))name = dr["name"].ToString();
            if(dr.ContainsKey("fix_enchant_flg"))fix_enchant_flg = int.Parse(dr["fix_enchant_flg"].ToString());
            if(dr.ContainsKey("fix_enchant_word"))fix_enchant_word = dr["fix_enchant_word"].ToString();
            if(dr.ContainsKey("effect_scope"))effect_scope = int.Parse(dr["effect_scope"].ToString());
            if(dr.ContainsKey("description"))description = dr["description"].ToString();
        }


        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            sql = "insert into mst_enchant (\n";
            sql += "id, name, fix_enchant_flg, fix_enchant_word, ";
            sql += "effect_scope, description)\n";
            sql += "values(\n";
            sql += id + ", ";
            sql += "'" + MstSqlUtil.Escape(name) + "', ";
            sql += fix_enchant_flg + ", ";
            // Every text value goes through Escape inside single quotes, so a null
            // fix_enchant_word is stored as an empty string.
            sql += "'" + MstSqlUtil.Escape(fix_enchant_word) + "', ";
            sql += effect_scope + ", ";
            sql += "'" + MstSqlUtil.Escape(description) + "')";
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        public override string InsertValuesInit() {
			return "insert into mst_enchant (id, name, fix_enchant_flg, fix_enchant_word, effect_scope, description) values";
		}

        /// <summary>
        /// For id 3, name "Fire", flag 1, word null, scope 2 and description "it's hot", the tuple
        /// is (3, 'Fire', 1, '', 2, 'it''s hot').
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(name) + "', " +
                fix_enchant_flg + ", " +
                "'" + MstSqlUtil.Escape(fix_enchant_word) + "', " +
                effect_scope + ", " +
                "'" + MstSqlUtil.Escape(description) + "')";

		}
        #endregion
	}
}
