/*
 * Holds one game character as a flat set of public fields, joining per-type data (name, rarity,
 * growth values, stat caps, sale amount, asset bundle) with per-instance data (id, current stats,
 * level, experience, ailment string, lock flag, equipment ids and ten skill slots). An instance is
 * filled in one of three ways: from a keyed row whose present columns are parsed one by one, from
 * a server master record alone, which also seeds the current stats from the master's base stats,
 * or by calling Parse with an instance record and its master record, which overwrites both halves
 * on an existing object. The read-only properties then derive rule and display values from those
 * fields: the skill slot array and its filled count, the skill cap raised by the level reset
 * count, ailment and lock checks, and strings for rarity, level and experience still needed.
 * Treatment and revival costs are delegated to TempleDatabase using only the current level and
 * rarity.
 */
using System;

#pragma warning disable 219

namespace common
{
    /// <summary>
    /// キャラクター情報クラス
    /// </summary>
    public class Character
    {
        /// <summary> 状態異常にかかっていない場合の値 </summary>
        public const string ABNORMAL_CONDITION_NON = "0000000000000000";

        /// <summary> キャラクター名 </summary>
        public string name;
        /// <summary> キャラクター名 (かな)</summary>
        public string kana;
        /// <summary> レア度 </summary>
        public int rare;
        /// <summary> 性格 1:善 / 2:中立 / 3:悪</summary>
        public int organization_id;
        /// <summary> その他の思想? </summary>
        public int thought_id;
        /// <summary> ナビキャラ? </summary>
        public int navi_id;
        /// <summary> 最初から習得しているスキルid 0：未設定</summary>
        public string skill_id;
        /// <summary> 最大スキル数</summary>
        private int skill_count_max;
        /// <summary> レベルアップによる筋力の成長度 </summary>
        public int str_growth;		//レベルアップによる成長値
        /// <summary> スタミナ </summary>
        public int vit_growth;
        /// <summary> 打たれ強さ </summary>
        public int dex_growth;
        /// <summary> 神聖さ </summary>
        public int pie_growth;
        /// <summary> 素早さ </summary>
        public int agi_growth;
        /// <summary> 知性 </summary>
        public int int_growth;
        /// <summary> 運 </summary>
        public int luk_growth;
        /// <summary> キャラの種類 </summary>
        public int chara_type;
        /// <summary> 性別</summary>
        public int sex;		//性別
        /// <summary> HP下限値 </summary>
        public int hp_lower;
        /// <summary> HP上限値 </summary>
        public int hp_upper;
        /// <summary> キャラクターの最大HP </summary>
        public int max_hp;
        /// <summary> キャラクターの最大筋力 </summary>
        public int max_str;
        /// <summary> キャラクターの最大スタミナ</summary>
        public int max_vit;
        /// <summary> キャラクターの最大打たれ強さ </summary>
        public int max_dex;
        /// <summary> キャラクターの最大神聖さ </summary>
        public int max_pie;
        /// <summary> キャラクターの最大素早さ </summary>
        public int max_agi;
        /// <summary> キャラクターの最大知性</summary>
        public int max_int;
        /// <summary> キャラクターの最大運 </summary>
        public int max_luk;
        /// <summary> 売却額</summary>
        public int sale_amount;
        /// <summary> 有効フラグ </summary>
        public int get_flg;
        /// <summary> 説明文 </summary>
        public string description;
        /// <summary> アセットバンドル番号 </summary>
        public int asset_bundle_id;


        //trn_character
        /// <summary> キャラクターID </summary>
        public long id;		//キャラクターID
        /// <summary> マスターキャラクターID </summary>
        public int mst_character_id;
        /// <summary> 現在のHP </summary>
        public int hp;		//現在のHP
        /// <summary> スタミナ </summary>
        public int vit;		//スタミナ
        /// <summary> 筋力 </summary>
        public int str;		//筋力
        /// <summary> 打たれ強さ </summary>
        public int dex;		//打たれ強さ
        /// <summary> 神聖 </summary>
        public int pie;		//神聖さ
        /// <summary> 素早さ </summary>
        public int agi;		//素早さ
        /// <summary> 知性 </summary>
        public int @int;		//知性
        /// <summary> 運 </summary>
        public int luk;		//運
        /// <summary> 現在のレベル </summary>
        public int level;		//現在のレベル
        /// <summary> 経験値 </summary>
        public long exp;	//経験値
        //trn_character + mst_characterTO
        /// <summary> 倒されたか検出フラグ </summary>
        public int dead_flg;	//倒されたか検出フラグ
        /// <summary> 状態異常 </summary>
        public string abnormal_condition;	//状態異常
        /// <summary> 機嫌</summary>
        public int feelings;	//機嫌
        /// <summary> 次レベルに必要な経験値 </summary>
        public long next_exp;	//次レベルに必要な経験値
        /// <summary> ロックフラグ </summary>
        public int isLock;  //ロックフラグ
        /// <summary> リセットしたレベル数を保持</summary>
        public int level_reset_cnt; //レベルリセット回数
        /// <summary> 装備している武器1</summary>
        public long equipment_weapon_1; //装備している武器1
        /// <summary> 装備している武器2</summary>
        public long equipment_weapon_2; //装備している武器2
        /// <summary> 装備している盾</summary>
        public long equipment_shield;	//装備している盾
        /// <summary> 装備しているヘルメット</summary>
        public long equipment_helmet;	//装備しているヘルメット
        /// <summary> 装備している鎧</summary>
        public long equipment_armor;	//装備している鎧
        /// <summary> 装備しているガントレット</summary>
        public long equipment_gloves;	//装備しているガントレット
        /// <summary> 装備している靴</summary>
        public long equipment_foot;		//装備している靴
        /// <summary> 装備しているマント</summary>
        public long equipment_mantle;	//装備しているマント
        /// <summary> 装備しているアクセサリ1</summary>
        public long equipment_accessories_1;    //装備しているアクセサリ1
        /// <summary> 装備しているアクセサリ2</summary>
        public long equipment_accessories_2;    //装備しているアクセサリ2
        /// <summary> 装備しているアクセサリ3</summary>
        public long equipment_accessories_3;    //装備しているアクセサリ3

        /// <summary> 最初から覚えているスキル1 </summary>
        public int skill_1; //最初から覚えているスキル1
        /// <summary> 最初から覚えているスキル2 </summary>
        public int skill_2; //最初から覚えているスキル2
        /// <summary> 最初から覚えているスキル3 </summary>
        public int skill_3; //最初から覚えているスキル3
        /// <summary> 最初から覚えているスキル4 </summary>
        public int skill_4; //最初から覚えているスキル4
        /// <summary> 最初から覚えているスキル5 </summary>
        public int skill_5; //最初から覚えているスキル5
        /// <summary> 最初から覚えているスキル6 </summary>
        public int skill_6; //最初から覚えているスキル6
        /// <summary> 最初から覚えているスキル7 </summary>
        public int skill_7; //最初から覚えているスキル7
        /// <summary> 最初から覚えているスキル8 </summary>
        public int skill_8; //最初から覚えているスキル8
        /// <summary> 最初から覚えているスキル9 </summary>
        public int skill_9; //最初から覚えているスキル9
        /// <summary> 最初から覚えているスキル10 </summary>
        public int skill_10; //最初から覚えているスキル10

        /// <summary>
        /// Leaves every field at its default, with numbers at 0 and strings null, so IsAbnormal
        /// reads false, IsLock reads false, Level reads "Lv.0" and NextExp shows the dash
        /// placeholder until the fields are set by the caller or by Parse.
        /// </summary>
        public Character()
        {
        }

        /// <summary>
        /// Copies each column that the row contains into the field of the same name; a column that
        /// is absent leaves its field at its default of 0 or null. Numeric columns go through their
        /// string form and int.Parse or long.Parse, so a value such as "" or "12a" throws
        /// FormatException and one beyond the field's range throws OverflowException, which aborts
        /// construction partway with no object returned.
        /// </summary>
        public Character(DataRow dr)
        {
            // Text columns are taken through ToString without parsing, so any value the row holds
            // is accepted as is.
            if (dr.ContainsKey("name"))
            {
                name = dr["name"].ToString();
            }
            if (dr.ContainsKey("kana"))
            {
                kana = dr["kana"].ToString();
            }
            if (dr.ContainsKey("rare"))
            {
                rare = int.Parse(dr["rare"].ToString());
            }
            if (dr.ContainsKey("organization_id"))
            {
                organization_id = int.Parse(dr["organization_id"].ToString());
            }
            if (dr.ContainsKey("thought_id"))
            {
                thought_id = int.Parse(dr["thought_id"].ToString());
            }
            if (dr.ContainsKey("navi_id"))
            {
                navi_id = int.Parse(dr["navi_id"].ToString());
            }
            // skill_id is kept as raw text and never parsed, unlike the numbered skill_1 to
            // skill_10 slots read near the end, which are parsed as int.
            if (dr.ContainsKey("skill_id"))
            {
                skill_id = dr["skill_id"].ToString();
            }
            // This fills the private base cap only; the Skill_count_max property adds
            // level_reset_cnt to it each time it is read.
            if (dr.ContainsKey("skill_count_max"))
            {
                skill_count_max = int.Parse(dr["skill_count_max"].ToString());
            }
            if (dr.ContainsKey("str_growth"))
            {
                str_growth = int.Parse(dr["str_growth"].ToString());
            }
            if (dr.ContainsKey("vit_growth"))
            {
                vit_growth = int.Parse(dr["vit_growth"].ToString());
            }
            if (dr.ContainsKey("dex_growth"))
            {
                dex_growth = int.Parse(dr["dex_growth"].ToString());
            }
            if (dr.ContainsKey("pie_growth"))
            {
                pie_growth = int.Parse(dr["pie_growth"].ToString());
            }
            if (dr.ContainsKey("agi_growth"))
            {
                agi_growth = int.Parse(dr["agi_growth"].ToString());
            }
            if (dr.ContainsKey("int_growth"))
            {
                int_growth = int.Parse(dr["int_growth"].ToString());
            }
            if (dr.ContainsKey("luk_growth"))
            {
                luk_growth = int.Parse(dr["luk_growth"].ToString());
            }
            if (dr.ContainsKey("chara_type"))
            {
                chara_type = int.Parse(dr["chara_type"].ToString());
            }
            if (dr.ContainsKey("sex"))
            {
                sex = int.Parse(dr["sex"].ToString());
            }
            // hp_lower and hp_upper are only stored here; nothing in this class compares hp
            // against them or against max_hp.
            if (dr.ContainsKey("hp_lower"))
            {
                hp_lower = int.Parse(dr["hp_lower"].ToString());
            }
            if (dr.ContainsKey("hp_upper"))
            {
                hp_upper = int.Parse(dr["hp_upper"].ToString());
            }
            if (dr.ContainsKey("max_hp"))
            {
                max_hp = int.Parse(dr["max_hp"].ToString());
            }
            if (dr.ContainsKey("max_str"))
            {
                max_str = int.Parse(dr["max_str"].ToString());
            }
            if (dr.ContainsKey("max_vit"))
            {
                max_vit = int.Parse(dr["max_vit"].ToString());
            }
            if (dr.ContainsKey("max_dex"))
            {
                max_dex = int.Parse(dr["max_dex"].ToString());
            }
            if (dr.ContainsKey("max_pie"))
            {
                max_pie = int.Parse(dr["max_pie"].ToString());
            }
            if (dr.ContainsKey("max_agi"))
            {
                max_agi = int.Parse(dr["max_agi"].ToString());
            }
            if (dr.ContainsKey("max_int"))
            {
                max_int = int.Parse(dr["max_int"].ToString());
            }
            if (dr.ContainsKey("max_luk"))
            {
                max_luk = int.Parse(dr["max_luk"].ToString());
            }
            if (dr.ContainsKey("sale_amount"))
            {
                sale_amount = int.Parse(dr["sale_amount"].ToString());
            }
            if (dr.ContainsKey("get_flg"))
            {
                get_flg = int.Parse(dr["get_flg"].ToString());
            }
            if (dr.ContainsKey("description"))
            {
                description = dr["description"].ToString();
            }
            if (dr.ContainsKey("asset_bundle_id"))
            {
                asset_bundle_id = int.Parse(dr["asset_bundle_id"].ToString());
            }
            // id is parsed as long to match its 64-bit field, so a value such as 3000000000, above
            // int.MaxValue, is accepted here where int.Parse would throw OverflowException.
            if (dr.ContainsKey("id"))
            {
                id = long.Parse(dr["id"].ToString());
            }
            if (dr.ContainsKey("mst_character_id"))
            {
                mst_character_id = int.Parse(dr["mst_character_id"].ToString());
            }
            if (dr.ContainsKey("name"))
            {
                name = dr["name"].ToString();
            }
            if (dr.ContainsKey("kana"))
            {
                kana = dr["kana"].ToString();
            }
            if (dr.ContainsKey("chara_type"))
            {
                chara_type = int.Parse(dr["chara_type"].ToString());
            }
            if (dr.ContainsKey("rare"))
            {
                rare = int.Parse(dr["rare"].ToString());
            }
            // From here the per-instance values are read: current hp and stats, level and
            // experience, which differ between two characters of the same master type.
            if (dr.ContainsKey("hp"))
            {
                hp = int.Parse(dr["hp"].ToString());
            }
            if (dr.ContainsKey("vit"))
            {
                vit = int.Parse(dr["vit"].ToString());
            }
            if (dr.ContainsKey("str"))
            {
                str = int.Parse(dr["str"].ToString());
            }
            if (dr.ContainsKey("dex"))
            {
                dex = int.Parse(dr["dex"].ToString());
            }
            if (dr.ContainsKey("pie"))
            {
                pie = int.Parse(dr["pie"].ToString());
            }
            if (dr.ContainsKey("agi"))
            {
                agi = int.Parse(dr["agi"].ToString());
            }
            // The row column is named plain int; the field carries the @ prefix only because int
            // is a C# keyword, so both refer to the same intelligence value.
            if (dr.ContainsKey("int"))
            {
                @int = int.Parse(dr["int"].ToString());
            }
            if (dr.ContainsKey("luk"))
            {
                luk = int.Parse(dr["luk"].ToString());
            }
            if (dr.ContainsKey("level"))
            {
                level = int.Parse(dr["level"].ToString());
            }
            // exp and next_exp are both long; NextExp subtracts exp from next_exp, so the two must
            // be on the same scale for the displayed remainder to make sense.
            if (dr.ContainsKey("exp"))
            {
                exp = long.Parse(dr["exp"].ToString());
            }
            if (dr.ContainsKey("organization_id"))
            {
                organization_id = int.Parse(dr["organization_id"].ToString());
            }
            if (dr.ContainsKey("skill_count_max"))
            {
                skill_count_max = int.Parse(dr["skill_count_max"].ToString());
            }
            if (dr.ContainsKey("thought_id"))
            {
                thought_id = int.Parse(dr["thought_id"].ToString());
            }
            if (dr.ContainsKey("navi_id"))
            {
                navi_id = int.Parse(dr["navi_id"].ToString());
            }
            if (dr.ContainsKey("sex"))
            {
                sex = int.Parse(dr["sex"].ToString());
            }
            if (dr.ContainsKey("str_growth"))
            {
                str_growth = int.Parse(dr["str_growth"].ToString());
            }
            if (dr.ContainsKey("vit_growth"))
            {
                vit_growth = int.Parse(dr["vit_growth"].ToString());
            }
            if (dr.ContainsKey("dex_growth"))
            {
                dex_growth = int.Parse(dr["dex_growth"].ToString());
            }
            if (dr.ContainsKey("pie_growth"))
            {
                pie_growth = int.Parse(dr["pie_growth"].ToString());
            }
            if (dr.ContainsKey("agi_growth"))
            {
                agi_growth = int.Parse(dr["agi_growth"].ToString());
            }
            if (dr.ContainsKey("int_growth"))
            {
                int_growth = int.Parse(dr["int_growth"].ToString());
            }
            if (dr.ContainsKey("luk_growth"))
            {
                luk_growth = int.Parse(dr["luk_growth"].ToString());
            }
            // dead_flg is stored as an int, not a bool, so any integer text parses here and no
            // range check is applied.
            if (dr.ContainsKey("dead_flg"))
            {
                dead_flg = int.Parse(dr["dead_flg"].ToString());
            }
            // The ailment string is stored unparsed; IsAbnormal later compares it as a whole
            // against ABNORMAL_CONDITION_NON.
            if (dr.ContainsKey("abnormal_condition"))
            {
                abnormal_condition = dr["abnormal_condition"].ToString();
            }
            if (dr.ContainsKey("feelings"))
            {
                feelings = int.Parse(dr["feelings"].ToString());
            }
            // A next_exp of 0 makes NextExp show the dash placeholder instead of a remaining
            // amount.
            if (dr.ContainsKey("next_exp"))
            {
                next_exp = long.Parse(dr["next_exp"].ToString());
            }
            // Only the value 1 makes IsLock true; 0, 2 or any other number reads as unlocked.
            if (dr.ContainsKey("isLock"))
            {
                isLock = int.Parse(dr["isLock"].ToString());
            }
            // level_reset_cnt raises the skill cap one for one through Skill_count_max, so a row
            // with 3 here and skill_count_max 5 gives a cap of 8.
            if (dr.ContainsKey("level_reset_cnt")) {
                level_reset_cnt = int.Parse(dr["level_reset_cnt"].ToString());
            }
            // Equipment ids are parsed as long like id, so they can hold the same 64-bit range as
            // instance ids.
            if (dr.ContainsKey("equipment_weapon_1")) {
                equipment_weapon_1 = long.Parse(dr["equipment_weapon_1"].ToString());
            }
            if (dr.ContainsKey("equipment_weapon_2")) {
                equipment_weapon_2 = long.Parse(dr["equipment_weapon_2"].ToString());
            }
            if (dr.ContainsKey("equipment_shield")) {
                equipment_shield = long.Parse(dr["equipment_shield"].ToString());
            }
            if (dr.ContainsKey("equipment_helmet")) {
                equipment_helmet = long.Parse(dr["equipment_helmet"].ToString());
            }
            if (dr.ContainsKey("equipment_armor")) {
                equipment_armor = long.Parse(dr["equipment_armor"].ToString());
            }
            if (dr.ContainsKey("equipment_gloves")) {
                equipment_gloves = long.Parse(dr["equipment_gloves"].ToString());
            }
            if (dr.ContainsKey("equipment_foot")) {
                equipment_foot = long.Parse(dr["equipment_foot"].ToString());
            }
            if (dr.ContainsKey("equipment_mantle")) {
                equipment_mantle = long.Parse(dr["equipment_mantle"].ToString());
            }
            if (dr.ContainsKey("equipment_accessories_1")) {
                equipment_accessories_1 = long.Parse(dr["equipment_accessories_1"].ToString());
            }
            if (dr.ContainsKey("equipment_accessories_2")) {
                equipment_accessories_2 = long.Parse(dr["equipment_accessories_2"].ToString());
            }
            if (dr.ContainsKey("equipment_accessories_3")) {
                equipment_accessories_3 = long.Parse(dr["equipment_accessories_3"].ToString());
            }
            // The ten skill slots are read into separate fields; Skills gathers them in this
            // order, so skill_1 becomes index 0 and skill_10 index 9.
            if (dr.ContainsKey("skill_1"))
            {
                skill_1 = int.Parse(dr["skill_1"].ToString());
            }
            if (dr.ContainsKey("skill_2"))
            {
                skill_2 = int.Parse(dr["skill_2"].ToString());
            }
            if (dr.ContainsKey("skill_3"))
            {
                skill_3 = int.Parse(dr["skill_3"].ToString());
            }
            if (dr.ContainsKey("skill_4"))
            {
                skill_4 = int.Parse(dr["skill_4"].ToString());
            }
            if (dr.ContainsKey("skill_5"))
            {
                skill_5 = int.Parse(dr["skill_5"].ToString());
            }
            if (dr.ContainsKey("skill_6"))
            {
                skill_6 = int.Parse(dr["skill_6"].ToString());
            }
            if (dr.ContainsKey("skill_7"))
            {
                skill_7 = int.Parse(dr["skill_7"].ToString());
            }
            if (dr.ContainsKey("skill_8"))
            {
                skill_8 = int.Parse(dr["skill_8"].ToString());
            }
            if (dr.ContainsKey("skill_9"))
            {
                skill_9 = int.Parse(dr["skill_9"].ToString());
            }
            if (dr.ContainsKey("skill_10"))
            {
                skill_10 = int.Parse(dr["skill_10"].ToString());
            }
        }

        /// <summary>
        /// サーバから受け取ったmstを展開
        /// </summary>
        /// <param name="mc"></param>
        public Character(mst.mst_Character mc)
        {
            // Builds a character from a master record only: mst_character_id takes the master's
            // id, and fields not assigned here keep their defaults, so id, level, exp and next_exp
            // start at 0 and Level reads "Lv.0".
            mst_character_id = mc.id;
            name = mc.name;
            kana = mc.kana;
            rare = mc.rare;
            organization_id = mc.organization_id;
            thought_id = mc.thought_id;
            navi_id = mc.navi_id;
            skill_id = mc.skill_id;
            // The private base cap is copied straight from the master; reading Skill_count_max
            // adds level_reset_cnt, which is still 0 here, so the cap equals the master value.
            skill_count_max = mc.skill_count_max;
            str_growth = mc.str_growth;
            vit_growth = mc.vit_growth;
            dex_growth = mc.dex_growth;
            pie_growth = mc.pie_growth;
            agi_growth = mc.agi_growth;
            int_growth = mc.int_growth;
            luk_growth = mc.luk_growth;
            chara_type = mc.chara_type;
            sex = mc.sex;
            hp_lower = mc.hp_lower;
            hp_upper = mc.hp_upper;
            max_hp = mc.max_hp;
            max_str = mc.max_str;
            max_vit = mc.max_vit;
            max_dex = mc.max_dex;
            max_pie = mc.max_pie;
            max_agi = mc.max_agi;
            max_int = mc.max_int;
            max_luk = mc.max_luk;
            sale_amount = mc.sale_amount;
            get_flg = mc.get_flg;
            description = mc.description;
            asset_bundle_id = mc.asset_bundle_id;

            //TO初期化
            str = mc.str;
            // Together with str just above, these lines copy the master's base stats into the
            // current stat fields, so a new character starts with exactly the master's values, for
            // example mc.vit 10 gives vit 10.
            vit = mc.vit;
            dex = mc.dex;
            pie = mc.pie;
            agi = mc.agi;
            @int = mc.@int;
            luk = mc.luk;
        }

        /// <summary>
        /// サーバから受け取ったtrn,mstを展開
        /// </summary>
        /// <param name="tc">tc.</param>
        /// <param name="mc">mc.</param>
        public void Parse(trn.trn_CharacterStack tc, mst.mst_Character mc)
        {
            // Overwrites the master-derived fields on an existing instance first and then the
            // instance fields from tc, so after one call the object reflects both records; calling
            // it again with newer records refreshes the same object in place.
            name = mc.name;
            kana = mc.kana;
            rare = mc.rare;
            organization_id = mc.organization_id;
            thought_id = mc.thought_id;
            navi_id = mc.navi_id;
            skill_id = mc.skill_id;
            // skill_count_max is replaced by the master value while level_reset_cnt is replaced
            // from tc further down, so Skill_count_max after Parse is the sum of the two new
            // values.
            skill_count_max = mc.skill_count_max;
            str_growth = mc.str_growth;
            vit_growth = mc.vit_growth;
            dex_growth = mc.dex_growth;
            pie_growth = mc.pie_growth;
            agi_growth = mc.agi_growth;
            int_growth = mc.int_growth;
            luk_growth = mc.luk_growth;
            chara_type = mc.chara_type;
            sex = mc.sex;
            hp_lower = mc.hp_lower;
            hp_upper = mc.hp_upper;
            max_hp = mc.max_hp;
            max_str = mc.max_str;
            max_vit = mc.max_vit;
            max_dex = mc.max_dex;
            max_pie = mc.max_pie;
            max_agi = mc.max_agi;
            max_int = mc.max_int;
            max_luk = mc.max_luk;
            sale_amount = mc.sale_amount;
            get_flg = mc.get_flg;
            description = mc.description;

            //tran
            id = tc.ID;
            // mst_character_id comes from tc here, whereas the master-only constructor takes it
            // from mc.id; Parse does not compare the two, so the caller must pass the master
            // record that tc belongs to.
            mst_character_id = tc.mst_character_id;
            hp = tc.hp;
            vit = tc.vit;
            str = tc.str;
            dex = tc.dex;
            pie = tc.pie;
            agi = tc.agi;
            @int = tc.@int;
            luk = tc.luk;
            level = tc.level;
            // The instance record exposes experience as Exp and Next_exp; both are copied into the
            // lowercase long fields that NextExp reads.
            exp = tc.Exp;
            dead_flg = tc.dead_flg;
            // The ailment string from tc replaces any earlier one wholesale, so IsAbnormal
            // reflects only the latest record.
            abnormal_condition = tc.abnormal_condition;
            feelings = tc.feelings;
            next_exp = tc.Next_exp;
            isLock = tc.isLock;
            level_reset_cnt = tc.level_reset_cnt;

            // asset_bundle_id also comes from the master record even though it is set after the
            // instance fields; no tc value is written to it, so its place in the order does not
            // change the result.
            asset_bundle_id = mc.asset_bundle_id;
        }

        /// <summary>
        /// 治療費取得
        /// </summary>
        /// <returns>治療費</returns>
        public int getTreatmentCost()
        {
            // Only level and rare are passed to TempleDatabase, so two characters with equal level
            // and rarity are asked about with the same arguments regardless of their other fields.
            return TempleDatabase.GetTreatmentCost(level, rare);
        }

        /// <summary>
        /// 蘇生費用取得
        /// </summary>
        /// <returns>蘇生費用</returns>
        public int getReviveCost()
        {
            // Uses the same two inputs as getTreatmentCost, level and rare, but asks
            // TempleDatabase for the revival figure instead.
            return TempleDatabase.GetReviveCost(level, rare);
        }

        /// <summary>
        /// ロックされているフラグ
        /// </summary>
        public bool IsLock
        { get { return this.isLock == 1; } }

        /// <summary>
        /// 状態異常中かの判定
        /// </summary>
        /// <value>状態異常中かの判定</value>
        public bool IsAbnormal
        {
            get
            {
                // Null or empty counts as no ailment; otherwise any string not exactly equal to
                // ABNORMAL_CONDITION_NON, compared ordinally, counts as an ailment, so
                // "0000000000000001" gives true and so does a shorter "0", because it is not equal
                // to the sixteen-character constant.
                return string.IsNullOrEmpty(this.abnormal_condition) ? false : !this.abnormal_condition.Equals(ABNORMAL_CONDITION_NON);
            }
        }

        /// <summary>
        /// スキルの配列
        /// </summary>
        /// <value>The skills.</value>
        public int[] Skills
        {
            get
            {
                // A new array is built on every read, so changing an element of the result leaves
                // skill_1 to skill_10 unchanged, and callers that loop over it pay for one
                // allocation per read.
                return new int[] {
                    this.skill_1,
                    this.skill_2,
                    this.skill_3,
                    this.skill_4,
                    this.skill_5,
                    this.skill_6,
                    this.skill_7,
                    this.skill_8,
                    this.skill_9,
                    this.skill_10
                };
            }
        }

        /// <summary>
        /// スキル数を返すゲッター
        /// </summary>
        /// <value>The skill count.</value>
        public int SkillCount
        {
            get
            {
                // Turns each slot's positive-id test into a number with ToInt and sums the ten
                // results; a slot holding 0 fails the test, which is how empty slots are kept out
                // of the count.
                var skills = this.Skills;
                var total = 0;
                for (var i = 0; i < skills.Length; i++)
                {
                    total += (skills[i] > 0).ToInt();
                }
                return total;
            }
        }
        
        /// <summary>
        /// リセットしたレベル数を加算する
        /// </summary>
        public int Skill_count_max
        {
            get
            {
                // The cap grows with each level reset: a base of 5 with level_reset_cnt 2 gives 7.
                return this.skill_count_max + this.level_reset_cnt;
            }
        }

        /// <summary>
        /// スキルを持っているかの判定
        /// </summary>
        /// <returns><c>true</c> if this instance is skill exist the specified mst_skill_id; otherwise, <c>false</c>.</returns>
        /// <param name="mst_skill_id">Mst skill identifier.</param>
        public bool IsSkillExist(int mst_skill_id)
        {
            // Scans the ten slots in order and stops at the first match. An argument of 0 matches
            // any empty slot, so it returns true whenever at least one slot holds 0.
            var skills = this.Skills;
            for (var i = 0; i < skills.Length; i++)
            {
                if (skills[i] == mst_skill_id)
                {
                    return true;
                }
            }
            // Reached only when none of the ten slots equals the id.
            return false;
        }

        /// <summary>
        /// スキルカウントの文字列ゲッター
        /// </summary>
        /// <value>The skill count string.</value>
        public string SkillCountString
        {
            get
            {
                // Joins the filled count and the raised cap, so 3 filled slots with a base cap of
                // 5 and 2 resets gives "3/7".
                return SkillCount + "/" + Skill_count_max;
            }
        }

        /// <summary>
        /// レア度のゲッター
        /// </summary>
        /// <value>The rare.</value>
        public string Rare
        {
            get
            {
                // Enum.GetName returns the def.Rarity member name whose value equals rare; a value
                // with no defined member gives null rather than throwing.
                return System.Enum.GetName(typeof(def.Rarity), rare);
            }
        }

        /// <summary>
        /// 次のレベルの必要経験値のゲッター
        /// </summary>
        /// <value>The next exp.</value>
        public string NextExp
        {
            get
            {
                // A next_exp of 0 shows "-----"; otherwise the difference is formatted by
                // ToCommaFormat, e.g. next_exp 1500 and exp 1200 passes 300. If exp exceeds
                // next_exp the negative difference is passed on unchanged.
                return next_exp == 0 ? "-----" : (next_exp - exp).ToCommaFormat();
            }
        }

        /// <summary>
        /// レベルのゲッター
        /// </summary>
        /// <value>The level.</value>
        public string Level
        {
            get
            {
                // Plain concatenation with no padding, so level 12 gives "Lv.12" and the default 0
                // gives "Lv.0".
                return "Lv." + level;
            }
        }

        /// <summary>
        /// 名前とレベルのゲッター
        /// </summary>
        /// <value>The name and level.</value>
        public string NameAndLevel
        {
            get
            {
                // Reuses Level with a single space between, so a name of "Knight" at level 12
                // gives "Knight Lv.12"; a null name yields " Lv.12" because string concatenation
                // treats null as empty.
                return name + " " + Level;
            }
        }
    }

}
