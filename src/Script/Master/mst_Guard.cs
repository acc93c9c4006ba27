/*
 * Carries one mst_guard row between a DataRow and SQL text. The row has 24 columns: name, kana and
 * description are text, and the other 21 are ints, six of them numbered enchant slots. The
 * constructor copies each column that the row has. InsertDatabase builds one insert over all 24
 * columns and returns the bool from SqliteManager.ExecuteNonQuery. InsertValuesInit and
 * InsertValues split the same insert into a head ending in "values" and one parenthesized tuple,
 * so many rows can share one head.
 */
using System;
using System.Data;

namespace mst
{
    [Serializable]
    public class mst_Guard : MstBase
    {
        /// <summary>
        /// Every public field maps one-to-one to a column of the same name; the statements below
        /// rely on that naming.
        /// </summary>
        public int id;

        public string name;

        public string kana;

        public int type;

        public int category;

        public int storage_type;

        public int rare;

        public int max_training_value;

        public int physical_defense;

        public int magic_defense;

        public int evasion_rate;

        public int self_organization_id;

        public int self_thought_id;

        public int enemy_organization_id;

        public int enemy_thought_id;

        /// <summary>
        /// The six enchant ids are separate columns rather than a list, so a slot that is not in
        /// the row stays 0 and is written as 0.
        /// </summary>
        public int mst_enchant_id_1;

        public int mst_enchant_id_2;

        public int mst_enchant_id_3;

        public int mst_enchant_id_4;

        public int mst_enchant_id_5;

        public int mst_enchant_id_6;

        public int sale_price;

        public string description;

        public int asset_bundle_id;

        //コンストラクタ
        public mst_Guard (DataRow dr) {
            // Each assignment runs only when dr.ContainsKey reports the column, so a partial row
            // leaves the other fields at 0 or null. int.Parse throws on empty or non-numeric text,
            // which stops the whole construction.
            if(dr.ContainsKey("id")) id = int.Parse(dr["id"].ToString());
            if(dr.ContainsKey("name")) name = dr["name"].ToString();
            if(dr.ContainsKey("kana")) kana = dr["kana"].ToString();
            if(dr.ContainsKey("type")) type = int.Parse(dr["type"].ToString());
            if(dr.ContainsKey("category")) category = int.Parse(dr["category"].ToString());
            if(dr.ContainsKey("storage_type")) storage_type = int.Parse(dr["storage_type"].ToString());
            if(dr.ContainsKey("rare")) rare = int.Parse(dr["rare"].ToString());
            if(dr.ContainsKey("max_training_value")) max_training_value = int.Parse(dr["max_training_value"].ToString());
            if(dr.ContainsKey("physical_defense")) physical_defense = int.Parse(dr["physical_defense"].ToString());
            if(dr.ContainsKey("magic_defense")) magic_defense = int.Parse(dr["magic_defense"].ToString());
            if(dr.ContainsKey("evasion_rate")) evasion_rate = int.Parse(dr["evasion_rate"].ToString());
            if(dr.ContainsKey("self_organization_id")) self_organization_id = int.Parse(dr["self_organization_id"].ToString());
            if(dr.ContainsKey("self_thought_id")) self_thought_id = int.Parse(dr["self_thought_id"].ToString());
            if(dr.ContainsKey("enemy_organization_id")) enemy_organization_id = int.Parse(dr["enemy_organization_id"].ToString());
            if(dr.ContainsKey("enemy_thought_id")) enemy_thought_id = int.Parse(dr["enemy_thought_id"].ToString());
            if(dr.ContainsKey("mst_enchant_id_1")) mst_enchant_id_1 = int.Parse(dr["mst_enchant_id_1"].ToString());
            if(dr.ContainsKey("mst_enchant_id_2")) mst_enchant_id_2 = int.Parse(dr["mst_enchant_id_2"].ToString());
            if(dr.ContainsKey("mst_enchant_id_3")) mst_enchant_id_3 = int.Parse(dr["mst_enchant_id_3"].ToString());
            if(dr.ContainsKey("mst_enchant_id_4")) mst_enchant_id_4 = int.Parse(dr["mst_enchant_id_4"].ToString());
            if(dr.ContainsKey("mst_enchant_id_5")) mst_enchant_id_5 = int.Parse(dr["mst_enchant_id_5"].ToString());
            if(dr.ContainsKey("mst_enchant_id_6")) mst_enchant_id_6 = int.Parse(dr["mst_enchant_id_6"].ToString());
            if(dr.ContainsKey("sale_price")) sale_price = int.Parse(dr["sale_price"].ToString());
            if(dr.ContainsKey("description")) description = dr["description"].ToString();
            if(dr.ContainsKey("asset_bundle_id")) asset_bundle_id = int.Parse (dr ["asset_bundle_id"].ToString ());
        }

        #region 登録/更新
        public override bool InsertDatabase() {
            string sql;
            bool ret;

            // The column list is built over several lines, but together it names the same 24
            // columns, in the same order, as InsertValuesInit.
            sql = "insert into mst_guard (\n";
            sql += "id, name, kana, type, category, storage_type, rare, ";
            sql += "max_training_value, physical_defense, magic_defense, ";
            sql += "evasion_rate, self_organization_id, self_thought_id, ";
            sql += "enemy_organization_id, enemy_thought_id, ";
            sql += "mst_enchant_id_1, mst_enchant_id_2, mst_enchant_id_3, ";
            sql += "mst_enchant_id_4, mst_enchant_id_5, mst_enchant_id_6, ";
            sql += "sale_price, description, asset_bundle_id)\n";
            sql += "values(\n";
            // The values follow the column list by position. Ints are appended bare; only name,
            // kana and description are wrapped in quotes.
            sql += id + ", ";
            // Escape doubles embedded single quotes and turns null into an empty string, so a
            // missing name is stored as '' rather than NULL.
            sql += "'" + MstSqlUtil.Escape(name) + "', ";
            sql += "'" + MstSqlUtil.Escape(kana) + "', ";
            sql += type + ", ";
            sql += category + ", ";
            sql += storage_type + ", ";
            sql += rare + ", ";
            sql += max_training_value + ", ";
            sql += physical_defense + ", ";
            sql += magic_defense + ", ";
            sql += evasion_rate + ", ";
            sql += self_organization_id + ", ";
            sql += self_thought_id + ", ";
            sql += enemy_organization_id + ", ";
            sql += enemy_thought_id + ", ";
            // The six enchant slots are written in order 1 to 6, matching their columns.
            sql += mst_enchant_id_1 + ", ";
            sql += mst_enchant_id_2 + ", ";
            sql += mst_enchant_id_3 + ", ";
            sql += mst_enchant_id_4 + ", ";
            sql += mst_enchant_id_5 + ", ";
            sql += mst_enchant_id_6 + ", ";
            sql += sale_price + ", ";
            // description is the last text value; asset_bundle_id closes the tuple with the final
            // parenthesis.
            sql += "'" + MstSqlUtil.Escape(description) + "', ";
            sql += asset_bundle_id + ")";
            // The returned bool is passed through unchanged.
            ret = SqliteManager.ExecuteNonQuery(sql);

            return ret;
        }

        /// <summary>
        /// The head ends at "values" with no tuple, so the tuples built by InsertValues can follow
        /// it.
        /// </summary>
        public override string InsertValuesInit() {
			return "insert into mst_guard (id, name, kana, type, category, storage_type, rare, max_training_value, physical_defense, magic_defense, evasion_rate, self_organization_id, self_thought_id, enemy_organization_id, enemy_thought_id, mst_enchant_id_1, mst_enchant_id_2, mst_enchant_id_3, mst_enchant_id_4, mst_enchant_id_5, mst_enchant_id_6, sale_price, description, asset_bundle_id) values";
		}

        /// <summary>
        /// Each tuple must hold 24 values in the head's column order. For example, id 7, name
        /// "Shield", kana "たて", then 18 zeros, sale_price 100, description "" and asset_bundle_id 2
        /// give (7, 'Shield', 'たて', 0, …, 0, 100, '', 2).
        /// </summary>
        public override string InsertValues() {
			return "(" + 
                id + ", " +
                "'" + MstSqlUtil.Escape(name) + "', " +
                "'" + MstSqlUtil.Escape(kana) + "', " +
                type + ", " +
                category + ", " +
                storage_type + ", " +
                rare + ", " +
                max_training_value + ", " +
                physical_defense + ", " +
                magic_defense + ", " +
                evasion_rate + ", " +
                self_organization_id + ", " +
                self_thought_id + ", " +
                enemy_organization_id + ", " +
                enemy_thought_id + ", " +
                mst_enchant_id_1 + ", " +
                mst_enchant_id_2 + ", " +
                mst_enchant_id_3 + ", " +
                mst_enchant_id_4 + ", " +
                mst_enchant_id_5 + ", " +
                mst_enchant_id_6 + ", " +
                sale_price + ", " +
                "'" + MstSqlUtil.Escape(description) + "', " +
                asset_bundle_id + ")";
		}
        #endregion
    }
}
