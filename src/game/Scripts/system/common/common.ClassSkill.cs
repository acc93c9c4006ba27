/*
 * Holds one skill's master row: its id, name, rank, kind, effect attributes, activation range and
 * condition, and the effect text. It also carries one required-level field per character class and
 * ids linking it to a base skill and to the material and result skills of a conversion. The
 * DataRow constructor fills each field from the column of the same name when that column is
 * present. The parameterless constructor leaves everything at defaults. Nothing here interprets or
 * cross-checks the values.
 */
namespace common
{
    /// <summary>
    /// A plain data holder with public fields; no member checks ranges or relations between fields.
    /// </summary>
    public class ClassSkill
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id;
        /// <summary>
        /// スキル名
        /// </summary>
        public string name;
        /// <summary>
        /// スキル必要ランク
        /// </summary>
        public int rank;
        /// <summary>
        /// スキル成分種類
        /// </summary>
        public int kind;
        /// <summary>
        /// 効果属性
        /// </summary>
        public int sub_type_1;
        /// <summary>
        /// The second and third effect attributes are filled like sub_type_1, each from its own
        /// column.
        /// </summary>
        public int sub_type_2;
        public int sub_type_3;
        /// <summary>
        /// 効果発動範囲
        /// </summary>
        public int camp_flg;
        /// <summary>
        /// 発動戦闘条件
        /// </summary>
        public string condition;
        /// <summary>
        /// 射程距離
        /// </summary>
        public int range;
        /// <summary>
        /// 戦士スキル必要Lv
        /// </summary>
        public int fig_level;
        /// <summary>
        /// バーサーカースキル必要Lv
        /// </summary>
        public int ber_level;
        /// <summary>
        /// ローグスキル必要Lv
        /// </summary>
        public int lor_level;
        /// <summary>
        /// 侍必要Lv
        /// </summary>
        public int sam_level;
        /// <summary>
        /// 狂戦士スキル必要Lv
        /// </summary>
        public int hi_ber_level;
        /// <summary>
        /// 上級ローグスキル必要Lv
        /// </summary>
        public int hi_lor_level;
        /// <summary>
        /// 剣豪スキル必要LV
        /// </summary>
        public int hi_sam_level;
        /// <summary>
        /// 僧侶スキル必要LV
        /// </summary>
        public int pri_level;
        /// <summary>
        /// モンクスキル必要Lv
        /// </summary>
        public int mon_level;
        /// <summary>
        /// ビショップスキル必要Lv
        /// </summary>
        public int bis_level;
        /// <summary>
        /// 賢人スキル必要LV
        /// </summary>
        public int sha_level;
        /// <summary>
        /// 上級モンク
        /// </summary>
        public int hi_mon_level;
        /// <summary>
        /// 高位僧侶
        /// </summary>
        public int hi_bis_level;
        /// <summary>
        /// 大賢者スキル必要Lv
        /// </summary>
        public int hi_sha_level;
        /// <summary>
        /// 魔術師スキル必要LV
        /// </summary>
        public int mag_level;
        /// <summary>
        /// 召喚士スキル習得レベル
        /// </summary>
        public int sor_level;
        /// <summary>
        /// ドルイドスキル習得レベル
        /// </summary>
        public int dru_level;
        /// <summary>
        /// サマナースキル習得レベル
        /// </summary>
        public int sum_level;
        /// <summary>
        /// 覇魔道士スキル習得レベル
        /// </summary>
        public int hi_sor_level;
        /// <summary>
        /// 異端なる者スキル習得レベル
        /// </summary>
        public int hi_dru_level;
        /// <summary>
        /// 大召喚師スキル習得レベル
        /// </summary>
        public int hi_sum_level;
        /// <summary>
        /// 盗賊スキル習得レベル
        /// </summary>
        public int thi_level;
        /// <summary>
        /// アーチャースキル習得レベル
        /// </summary>
        public int arc_level;
        /// <summary>
        /// バードスキル習得レベル
        /// </summary>
        public int bar_level;
        /// <summary>
        /// 忍者スキル習得レベル
        /// </summary>
        public int nin_level;
        /// <summary>
        /// 上級アーチャー
        /// </summary>
        public int hi_arc_level;
        /// <summary>
        /// 伝説のバード
        /// </summary>
        public int hi_bar_level;
        /// <summary>
        /// 忍法を修得した忍者
        /// </summary>
        public int hi_nin_level;
        /// <summary>
        /// 効果
        /// </summary>
        public string effect;
        /// <summary>
        /// substitution_flg=4の時にスキル実行元となるスキルのid
        /// </summary>
        public int base_skill_id;
        /// <summary>
        /// 転生時素材となるスキルのid
        /// </summary>
        public int material_skill_id;
        /// <summary>
        /// 転成後のスキル
        /// </summary>
        public int result_skill_id;

        /// <summary>
        /// Leaves every int at 0 and name, condition and effect at null.
        /// </summary>
        public ClassSkill()
        {
        }

        /// <summary>
        /// Fills fields column by column; a column missing from the row leaves its field at the
        /// default. Numeric values go through ToString and int.Parse, so text that isn't a whole
        /// number, including an empty string, throws FormatException and no instance is produced.
        /// </summary>
        public ClassSkill(DataRow dr)
        {
            if (dr.ContainsKey("id"))
            {
                id = int.Parse(dr["id"].ToString());
            }
            if (dr.ContainsKey("name"))
            {
                // Strings are stored as the column value's ToString() text, with no trimming or
                // checks.
                name = dr["name"].ToString();
            }
            if (dr.ContainsKey("rank"))
            {
                // rank and kind are plain ints; nothing here limits their range.
                rank = int.Parse(dr["rank"].ToString());
            }
            if (dr.ContainsKey("kind"))
            {
                kind = int.Parse(dr["kind"].ToString());
            }
            if (dr.ContainsKey("sub_type_1"))
            {
                // The three effect attribute columns are read independently, so any of them may be
                // left at 0 when its column is absent.
                sub_type_1 = int.Parse(dr["sub_type_1"].ToString());
            }
            if (dr.ContainsKey("sub_type_2"))
            {
                sub_type_2 = int.Parse(dr["sub_type_2"].ToString());
            }
            if (dr.ContainsKey("sub_type_3"))
            {
                sub_type_3 = int.Parse(dr["sub_type_3"].ToString());
            }
            if (dr.ContainsKey("camp_flg"))
            {
                // The activation-area value is kept as the parsed int, without interpretation.
                camp_flg = int.Parse(dr["camp_flg"].ToString());
            }
            if (dr.ContainsKey("condition"))
            {
                // condition is kept as raw text; no parsing of it happens here.
                condition = dr["condition"].ToString();
            }
            if (dr.ContainsKey("range"))
            {
                // The range value is a plain int taken straight from the row.
                range = int.Parse(dr["range"].ToString());
            }
            // The required-level columns start here, one per class. After construction, a stored 0
            // and a missing column both read as 0, so the two cases can't be told apart.
            if (dr.ContainsKey("fig_level"))
            {
                fig_level = int.Parse(dr["fig_level"].ToString());
            }
            if (dr.ContainsKey("ber_level"))
            {
                ber_level = int.Parse(dr["ber_level"].ToString());
            }
            if (dr.ContainsKey("lor_level"))
            {
                lor_level = int.Parse(dr["lor_level"].ToString());
            }
            if (dr.ContainsKey("sam_level"))
            {
                sam_level = int.Parse(dr["sam_level"].ToString());
            }
            // The hi_ prefixed columns are read exactly like the base class columns above, each on
            // its own.
            if (dr.ContainsKey("hi_ber_level"))
            {
                hi_ber_level = int.Parse(dr["hi_ber_level"].ToString());
            }
            if (dr.ContainsKey("hi_lor_level"))
            {
                hi_lor_level = int.Parse(dr["hi_lor_level"].ToString());
            }
            if (dr.ContainsKey("hi_sam_level"))
            {
                hi_sam_level = int.Parse(dr["hi_sam_level"].ToString());
            }
            // This group of level columns follows the same pattern: parse if present, otherwise
            // leave at 0.
            if (dr.ContainsKey("pri_level"))
            {
                pri_level = int.Parse(dr["pri_level"].ToString());
            }
            if (dr.ContainsKey("mon_level"))
            {
                mon_level = int.Parse(dr["mon_level"].ToString());
            }
            if (dr.ContainsKey("bis_level"))
            {
                bis_level = int.Parse(dr["bis_level"].ToString());
            }
            if (dr.ContainsKey("sha_level"))
            {
                sha_level = int.Parse(dr["sha_level"].ToString());
            }
            if (dr.ContainsKey("hi_mon_level"))
            {
                hi_mon_level = int.Parse(dr["hi_mon_level"].ToString());
            }
            if (dr.ContainsKey("hi_bis_level"))
            {
                hi_bis_level = int.Parse(dr["hi_bis_level"].ToString());
            }
            if (dr.ContainsKey("hi_sha_level"))
            {
                hi_sha_level = int.Parse(dr["hi_sha_level"].ToString());
            }
            // The next group of class levels, again read one column at a time.
            if (dr.ContainsKey("mag_level"))
            {
                mag_level = int.Parse(dr["mag_level"].ToString());
            }
            if (dr.ContainsKey("sor_level"))
            {
                sor_level = int.Parse(dr["sor_level"].ToString());
            }
            if (dr.ContainsKey("dru_level"))
            {
                dru_level = int.Parse(dr["dru_level"].ToString());
            }
            if (dr.ContainsKey("sum_level"))
            {
                sum_level = int.Parse(dr["sum_level"].ToString());
            }
            if (dr.ContainsKey("hi_sor_level"))
            {
                hi_sor_level = int.Parse(dr["hi_sor_level"].ToString());
            }
            if (dr.ContainsKey("hi_dru_level"))
            {
                hi_dru_level = int.Parse(dr["hi_dru_level"].ToString());
            }
            if (dr.ContainsKey("hi_sum_level"))
            {
                hi_sum_level = int.Parse(dr["hi_sum_level"].ToString());
            }
            // The last group of class levels begins here, read the same way.
            if (dr.ContainsKey("thi_level"))
            {
                thi_level = int.Parse(dr["thi_level"].ToString());
            }
            if (dr.ContainsKey("arc_level"))
            {
                arc_level = int.Parse(dr["arc_level"].ToString());
            }
            if (dr.ContainsKey("bar_level"))
            {
                bar_level = int.Parse(dr["bar_level"].ToString());
            }
            if (dr.ContainsKey("nin_level"))
            {
                nin_level = int.Parse(dr["nin_level"].ToString());
            }
            if (dr.ContainsKey("hi_arc_level"))
            {
                hi_arc_level = int.Parse(dr["hi_arc_level"].ToString());
            }
            if (dr.ContainsKey("hi_bar_level"))
            {
                hi_bar_level = int.Parse(dr["hi_bar_level"].ToString());
            }
            if (dr.ContainsKey("hi_nin_level"))
            {
                hi_nin_level = int.Parse(dr["hi_nin_level"].ToString());
            }
            if (dr.ContainsKey("effect"))
            {
                // effect is kept as raw text, like condition.
                effect = dr["effect"].ToString();
            }
            if (dr.ContainsKey("base_skill_id"))
            {
                // A plain int; no link to another ClassSkill is resolved here.
                base_skill_id = int.Parse(dr["base_skill_id"].ToString());
            }
            if (dr.ContainsKey("material_skill_id"))
            {
                // material_skill_id and result_skill_id are read independently, so a row may carry
                // one without the other.
                material_skill_id = int.Parse(dr["material_skill_id"].ToString());
            }
            if (dr.ContainsKey("result_skill_id"))
            {
                result_skill_id = int.Parse(dr["result_skill_id"].ToString());
            }
        }
    }
}
