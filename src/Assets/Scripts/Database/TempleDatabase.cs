/*
 * Static helpers that read seed, devotion, level, cost, soul and composite-skill rows from SQLite
 * through SqliteManager.ExecuteQuery and wrap each row in an mst or trn model object. Two further
 * methods apply server responses through PartyDatabase and TrnManager. Each query is built from
 * the numeric arguments by concatenation or string.Format, then run. When ExecuteQuery returns
 * true, the first row or every row is converted; when it fails, the lookups fall back to null, 0
 * or an empty list. The cost methods combine GetLevelData and GetCostData and round the product
 * upward, and some methods call SqliteManager.Initialize before querying while others do not.
 */
using def;
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

/// <summary>
/// 寺社データベース
/// </summary>
public class TempleDatabase {
    /// <summary>
    /// 種の情報を取得する
    /// </summary>
    /// <param name="id">種ID</param>
    /// <returns>種情報</returns>
    public static mst.mst_Seed GetMstSeedData(int id)
    {
        string query=string.Format("select * from mst_seed where id = {0};", id);

        DataTable result;

        mst.mst_Seed data=null;
        // When ExecuteQuery succeeds, the first row becomes the mst_Seed; a failed query leaves
        // null.
        if(SqliteManager.ExecuteQuery(query,out result)) {
            data=new mst.mst_Seed(result.Rows[0]);
        }

        return data;
    }
    
    /// <summary>
    /// 所持種リストを取得
    /// </summary>
    /// <returns>所持種リスト</returns>
    public static List<Seed> GetSeedList()
    {
        // Initialize runs before the query here, as it also does in GetSeedCount and
        // GetSeedEffect.
        SqliteManager.Initialize();

        var seedList=new List<Seed>();
        // The inner join keeps only owned stacks whose mst_seed_id has a matching mst_seed row,
        // adding the master's name, description, success_percent and asset_bundle_id columns to
        // each trn_seed_stack row for the Seed constructor.
        var query=string.Format("select ts.*, ms.name, ms.description, ms.success_percent, ms.asset_bundle_id from trn_seed_stack ts Inner join mst_seed ms on ts.mst_seed_id = ms.id;");
        DataTable data;
        if(SqliteManager.ExecuteQuery(query,out data)) {
            foreach(DataRow row in data.Rows) {
                seedList.Add(new Seed(row));
            }
        }

        // Sorts ascending by mst_seed_id: the subtraction is negative when a has the smaller id,
        // e.g. 3 - 7 = -4 puts seed 3 first. List.Sort is not stable, so stacks with equal ids can
        // come back in any order.
        Comparison<Seed> cp = (Seed a, Seed b) => {
            return a.mst_seed_id - b.mst_seed_id;
        };
        seedList.Sort(cp);

        return seedList;
    }

    /// <summary>
    /// 所持種数取得
    /// </summary>
    /// <param name="mst_seed_id">種のマスタID</param>
    /// <returns>所持種数</returns>
    public static int GetSeedCount(long mst_seed_id)
    {
        SqliteManager.Initialize();

        var query=string.Format("select count from trn_seed_stack where mst_seed_id = {0};",mst_seed_id);

        DataTable data;
        if(SqliteManager.ExecuteQuery(query,out data)) {
            // No stack row for this seed means none is owned, so control falls through to 0, the
            // same value returned when the query fails.
            if(data.Rows.Count>0) {
                return int.Parse(data.Rows[0]["count"].ToString());
            }
        }

        return 0;
    }

    /// <summary>
    /// 種効果データを取得する
    /// </summary>
    /// <param name="mst_seed_id">種のマスタID</param>
    /// <returns>種効果データ</returns>
    public static mst.mst_SeedEffect GetSeedEffect(int mst_seed_id)
    {
        SqliteManager.Initialize();

        var query=string.Format("select * from mst_seed_effect where mst_seed_id = {0};",mst_seed_id);

        DataTable data;
        mst.mst_SeedEffect seedEffect=null;
        if(SqliteManager.ExecuteQuery(query,out data)) {
            if(data.Rows.Count>0) {
                // Only the first effect row is used if several share the mst_seed_id; with no row
                // the result stays null.
                seedEffect=new mst.mst_SeedEffect(data.Rows[0]);
            }
        }

        return seedEffect;
    }

    /// <summary>
    /// 帰依データ取得
    /// </summary>
    /// <param name="id">対象武将のId</param>
    /// <returns>帰依データ</returns>
    public static trn.trn_Devotion GetDevotionData(long id)
    {
        string query=@"
select * from trn_devotion
where trn_character_stack_id = "+id;

        DataTable result;

        trn.trn_Devotion data=null;
        // There are three outcomes: a failed query returns null, an existing row is wrapped, and
        // no row yields a fresh trn_Devotion built from the character stack id alone, so callers
        // get a non-null object whenever the query runs.
        if(SqliteManager.ExecuteQuery(query,out result)) {
            if(result.Rows.Count>0) {
				// データがあるなら
                data=new trn.trn_Devotion(result.Rows[0]);
            }
            else {
				// DBから引っ張ってきた時点で０だったらここに来る
                data=new trn.trn_Devotion(id);
            }
        }

        return data;
    }

    /// <summary>
    /// レベルテーブルのデータを取得する
    /// </summary>
    /// <param name="level">武将のレベル</param>
    /// <returns>レベルデータ</returns>
    public static mst.mst_Level GetLevelData( int level )
    {
        string query=@"
select * from mst_level
where level = " + level;

        DataTable result;

        mst.mst_Level data=null;
        // Returns null only when ExecuteQuery reports failure; GetTreatmentCost and GetReviveCost
        // treat that null as an unknown level and return -1.
        if (SqliteManager.ExecuteQuery(query, out result))
        {
            data = new mst.mst_Level(result.Rows[0]);
        }

        return data;
    }

    /// <summary>
    /// 武将の金貨データ取得
    /// </summary>
    /// <param name="type">金貨の種類</param>
    /// <param name="rare">武将のレア度</param>
    /// <returns>金貨データ</returns>
    public static mst.mst_CostRate GetCostData(int type,int rare)
    {
        // type selects the rate row: GetTreatmentCost reads type 1 and GetReviveCost reads type 2.
        string query=@"
select * from mst_cost_rate
where type = " + type + @" and rare = " + rare;

        DataTable result;

        mst.mst_CostRate data=null;
        if (SqliteManager.ExecuteQuery(query, out result))
        {
            // An empty result returns null just like a failed query, and the cost methods report
            // either case as -2.
            if (result.Rows.Count==0) {
                return null;
            }
            data = new mst.mst_CostRate(result.Rows[0]);
        }

        return data;
    }

    /// <summary>
    /// 治療費を計算して返す
    /// </summary>
    /// <param name="level">武将のレベル</param>
    /// <param name="rare">武将のレア</param>
    /// <returns></returns>
    public static int GetTreatmentCost( int level,int rare )
    {
        // The result is a sentinel -1 when the level lookup fails, -2 when no type-1 rate exists
        // for the rarity, and otherwise the cost.
        mst.mst_Level levelData = GetLevelData(level);
        if (levelData == null)
        {
            return (-1);		// 取得できないlevelです
        }
            
        mst.mst_CostRate costData = GetCostData(1, rare);
        if (costData==null) {
            return (-2);		// 取得できないrareです
        }

        // Adding 0.9999 before the int cast rounds fractional costs up: abnormal_cost 100 at rate
        // 1.234 gives 123.4 + 0.9999 = 124.3999, truncated to 124, while an exact 125.0 stays 125.
        return (int)((levelData.abnormal_cost * costData.rate) + 0.9999f);
    }
    
    /// <summary>
    /// 治療費を計算して返す(複数人数)
    /// </summary>
    /// <param name="characters">志士リスト</param>
    /// <returns></returns>
    public static int GetTreatmentCostNew(List<long> characters)
    {
        // The ids are turned into strings and joined with commas for the IN list, so one query
        // fetches every listed character.
        string[] id_array=new string[characters.Count];
        for(int i=0; i<id_array.Length; ++i) {
            id_array[i]=characters[i].ToString();
        }

        // Correlated subqueries look up each character's abnormal_cost by its level and its type-1
        // rate by its rarity, giving one cost/rate pair per matching trn_character_stack row; ids
        // with no row are simply absent from the result.
        string query=string.Format(@"select
  (select abnormal_cost from mst_level where level=tcs.level) as cost,
  (select rate from mst_cost_rate where type=1 and rare=tcs.rare) as rate
  from trn_character_stack tcs where id in({0});"
            ,string.Join(",", id_array)
        );

        DataTable result;
        // Unlike GetTreatmentCost, a failed query and an empty result both give 0 rather than a
        // negative sentinel.
        if (!SqliteManager.ExecuteQuery(query, out result))
        {
            return 0;
        }
        if (result.Rows.Count == 0)
        {
            return 0;
        }

        int cost = 0;

        for (int i = 0; i < result.Rows.Count; i++)
        {
            int abnormal_cost=int.Parse(result.Rows[i]["cost"].ToString());
            float rate=float.Parse(result.Rows[i]["rate"].ToString());

            // Rounding is applied per character before summing: two characters at 10 × 1.05 = 10.5
            // each give 11 + 11 = 22, not the 21 that rounding the total 21.0 once would give.
            cost += (int)(abnormal_cost * rate + 0.9999f);
        }

        return cost;
    }

    /// <summary>
    /// 施術費を計算して返す
    /// </summary>
    /// <param name="level">武将のレベル</param>
    /// <param name="rare">武将のレア</param>
    /// <returns></returns>
    public static int GetReviveCost(int level, int rare)
    {
        mst.mst_Level levelData = GetLevelData(level);
        if (levelData == null)
        {
            return (-1);        // 取得できないlevelです
        }

        // Reads the type-2 rate and uses revive_cost in place of abnormal_cost, with the same
        // -1/-2 sentinels and upward rounding as GetTreatmentCost.
        mst.mst_CostRate costData = GetCostData(2, rare);
        if (costData == null)
        {
            return (-2);        // 取得できないrareです
        }

        return (int)((levelData.revive_cost * costData.rate) + 0.9999f);
    }

    /// <summary>
    /// 忘却秘伝データ取得
    /// </summary>
    /// <param name="getRare">対象のレア度</param>
    /// <returns></returns>
    public static mst.mst_SoulForget GetSoulForgetDataFromRare(int getRare)
    {
        // Converts the first row for the rarity; a failed query returns null.
        string query = @"select * from mst_soul_forget where rare = "+ getRare + ";";

        DataTable result;
        mst.mst_SoulForget data=null;
        if (SqliteManager.ExecuteQuery(query, out result))
        {
            data = new mst.mst_SoulForget(result.Rows[0]);
        }

        return data;
    }
    /// <summary>
    /// 志士の修練段階データ取得
    /// </summary>
    /// <param name="getRank">最大溜め度値</param>
    /// <returns></returns>
    public static mst.mst_SoulLearn GetSoulLearnDataFromRank(int getRank)
    {
        string query = @"select * from mst_soul_learn where rank = " +getRank+ ";";

        DataTable result;
        if (!SqliteManager.ExecuteQuery(query, out result))
        {
            return null;
        }
        
        // An empty result returns null instead of being converted.
        if(result.Rows.Count == 0)
        {
            return null;
        }
        
        return new mst.mst_SoulLearn(result.Rows[0]);
    }
    /// <summary>
    /// 複合スキルリストを取得
    /// </summary>
    /// <param name="baseSkillId">ベーススキルのマスタID</param>
    /// <returns>複合スキルリスト</returns>
    public static List<mst.mst_CompositeSkill> GetCompositeSkillList(int baseSkillId)
    {
        // Every row with this base_skill_id is returned in query order; a failed query or no match
        // gives an empty list, never null.
        string query=string.Format("select * from mst_composite_skill where base_skill_id = {0};", baseSkillId);

        DataTable result;
        var dataList=new List<mst.mst_CompositeSkill>();
        if(SqliteManager.ExecuteQuery(query,out result)) {
            foreach(DataRow row in result.Rows) {
                dataList.Add(new mst.mst_CompositeSkill(row));
            }
        }

        return dataList;
    }
    /// <summary>
    /// 複合スキルの算出
    /// </summary>
    /// <param name="baseSkillId">ベーススキルのID</param>
    /// <param name="materialSkillId">素材スキルのID</param>
    /// <param name="resultSkillId">出力スキルのID</param>
    /// <returns></returns>
    public static int GetCompositeSkillId(int baseSkillId,int materialSkillId,int resultSkillId ) {
        string query=string.Format("select id from mst_composite_skill where base_skill_id = {0} and material_skill_id = {1} and result_skill_id = {2};", baseSkillId, materialSkillId, resultSkillId);
        DataTable result;
        var id=0;
        // 0 means either that no composite row matches all three ids or that the query failed.
        if(SqliteManager.ExecuteQuery(query,out result) && result.Rows.Count>0) {
            id=int.Parse(result.Rows[0]["id"].ToString());
        }
        return id;
    }

    /// <summary>
    /// 複合スキルの成功率算出
    /// </summary>
    /// <param name="baseRank">複合マスタテーブル合成の親val</param>
    /// <param name="materialRank">複合マスタテーブル合成の子val</param>
    /// <param name="resultRank">複合マスタテーブル合成の結果val</param>
    /// <returns></returns>
    public static float GetCompositeSkillSuccessPercent(int baseRank,int materialRank,int resultRank) {
        string query=string.Format("select success_percent from mst_composite_skill_lot where base_rank = {0} and material_rank = {1} and result_rank = {2};", baseRank, materialRank, resultRank);
        DataTable result;
        float resultData = 0;
        // success_percent is parsed from its text form; a failed query leaves 0.
        if(SqliteManager.ExecuteQuery(query,out result)) {
            resultData = float.Parse(result.Rows[0]["success_percent"].ToString());
        }
        return resultData;
    }

    /// <summary>
    /// 蘇生マスタデータを取得
    /// </summary>
    /// <returns></returns>
    public static List<mst.mst_Revival> GetMstRevivalDataList()
    {
        string query=string.Format("select * from mst_revival;");

        DataTable result;
        var dataList=new List<mst.mst_Revival>();
        // Reads all mst_revival rows unfiltered; a failed query gives an empty list.
        if(SqliteManager.ExecuteQuery(query,out result)) {
            foreach(DataRow dataRow in result.Rows) { 
                dataList.Add(new mst.mst_Revival(dataRow));
            }
        }
        return dataList;
    }

    /// <summary>
    /// 志士の致仕
    /// </summary>
    /// <param name="rsp"></param>
    public static bool Farewell(response.response_Independence rsp)
    {
        long[] delete_list = new long[rsp.trn_character_stack.delete.Length];
        for(int i=0; i<rsp.trn_character_stack.delete.Length; ++i) {
            delete_list[i]=rsp.trn_character_stack.delete[i].ID;
        }
        // Party membership is cleared for the departing characters before their character stack
        // rows are deleted. Then player units and devotion rows are deleted, and weapon, guard and
        // accessory stacks are updated from the response. The first failing step returns false,
        // and steps already done are not undone here.
        if (!PartyDatabase.UpdateRemoveMembers(rsp.trn_character_stack.delete))
        {
            return false;
        }
        // 志士マスタ、プレイヤーユニットを削除
        if (!TrnManager.Delete<trn.trn_CharacterStack>(rsp.trn_character_stack.delete))
        {
            return false;
        }
        if (!TrnManager.Delete<trn.trn_PlayerUnit>(rsp.trn_player_unit.delete))
        {
            return false;
        }
        if (!TrnManager.Delete<trn.trn_Devotion>(rsp.trn_devotion.delete))
        {
            return false;
        }
        // 装備品、装飾品を更新
        if (!TrnManager.Update<trn.trn_WeaponStack>(rsp.trn_weapon_stack.update))
        {
            return false;
        }
        if (!TrnManager.Update<trn.trn_GuardStack>(rsp.trn_guard_stack.update))
        {
            return false;
        }
        if (!TrnManager.Update<trn.trn_AccessoryStack>(rsp.trn_accessory_stack.update))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// LV初期化
    /// </summary>
    /// <param name="rsp"></param>
    public static bool LevelReset(response.response_LevelResetReset rsp)
    {
        // Applies the character stack rows from the reset response; the bool mirrors the result of
        // TrnManager.Update.
        if (!TrnManager.Update<trn.trn_CharacterStack>(rsp.trn_character_stack.update))
        {
            return false;
        }
        return true;
    }
}
