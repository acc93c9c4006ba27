/*
 * Reads and writes the player's goods in a local SQLite database, using SqliteManager. Each method
 * builds a SQL string, runs it with ExecuteQuery or ExecuteNonQuery, and turns the returned
 * DataTable rows into Weapon, Guard, Accessory, Item, enchant or training objects. Owned goods
 * live in trn_*_stack tables and are joined to their mst_* master rows. For weapons and guards the
 * queries also derive three values: the effective max_training_value, the training bonus looked up
 * in mst_training_status, and training_limit. A stack row with trn_character_stack_id 0 counts as
 * unheld stock. Readers return null, 0 or an empty collection on failure, so callers must check.
 * Only Delete and UpdateLockFlag write.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Holds no state. Every member apart from the empty constructor is static, so there is no reason
/// to create an instance, and calls can come in any order.
/// </summary>
public class GoodsDatabase
{
    public GoodsDatabase()
    {
    }

    /// <summary>
    /// Counts every owned goods row across the four stack tables in one statement. Item rows only
    /// count while their count column is above 0. Example: 3 weapon rows, 2 guard rows, 0 accessory
    /// rows and 5 item rows, one of them with count 0, give 3 + 2 + 0 + 4 = 9.
    /// </summary>
    public static int GetStorageCount()
    {
        // The outer select has no FROM clause and adds the four scalar subqueries into a single
        // column named count. The four subqueries always run against trn_weapon_stack,
        // trn_guard_stack, trn_accessory_stack and trn_item_stack in that fixed order.
        string sql = "\nselect (select count(*) from trn_weapon_stack)\n + (select count(*) from trn_guard_stack)\n + (select count(*) from trn_accessory_stack)\n + (select count(*) from trn_item_stack where count>0) as count";
        DataTable dt;
        // A failed query reports 0 items rather than throwing. Callers cannot tell an empty
        // inventory from a database error.
        if (!SqliteManager.ExecuteQuery(sql, out dt))
        {
            return 0;
        }
        // An aggregate select with no GROUP BY yields exactly one row, so Rows[0] exists whenever
        // the query succeeds. int.Parse reads the summed count as text.
        return int.Parse(dt.Rows[0]["count"].ToString());
    }

    //装備取得
    public static Goods GetGoods(def.GoodsType type, long trn_id)
    {
        // Builds a single-row query for one stack id, chosen by goods type. For a type outside the
        // four cases the query stays empty but is still passed to ExecuteQuery. If execution gets
        // as far as the second switch, its default returns null.
        var query = string.Empty;

        //武器
        switch (type)
        {
            // The weapon and guard queries carry the derived training columns. The accessory and
            // item queries select only stored and master columns.
            case def.GoodsType.Weapon:
                // max_training_value comes from the master while training_count is 0, and from the
                // stack row once trained. Example: master 10, untrained item gives 10; after
                // training with a stored value of 12 it gives 12. training_offense is 0 unless
                // training_value is above 0 and the weapon has mst_training_status rows; otherwise
                // it is the offense of the row whose training equals training_value.
                // training_limit is the highest training level listed for this weapon, or 0 if
                // none. The master and stack ids are repeated as sort_mst_id and sort_trn_id.
                query = string.Format("select\n  t.id, t.mst_weapon_id, t.training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.min_power, m.max_power, m.attack_count, m.hit, m.asset_bundle_id, m.category, m.attack_type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when t.training_value>0 and (select count() from mst_training_status where sub_id=t.mst_weapon_id)>0\n    then (select offense from trn_weapon_stack join mst_training_status m2 on t.mst_weapon_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_offense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_weapon_stack as t join mst_weapon as m on t.mst_weapon_id=m.id\n  where t.id={0};", trn_id);
                break;
            case def.GoodsType.Guard:
                // Has the same shape as the weapon query, with defensive master columns in place
                // of attack ones. It derives two bonuses from the same mst_training_status row:
                // training_defense from its defense column and training_magic_defense from its
                // magic_defense column. Both are 0 when training_value is 0 or the guard has no
                // training rows.
                query = string.Format("select\n  t.id, t.mst_guard_id, t.training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.physical_defense, m.magic_defense, m.evasion_rate, m.type, m.asset_bundle_id, m.type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when t.training_value>0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_defense,\n  case when t.training_value>0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select magic_defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_magic_defense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_guard_stack as t join mst_guard as m on t.mst_guard_id=m.id\n  where t.id={0};", trn_id);
                break;
            case def.GoodsType.Accessory:
                // The lower-cased enum name becomes the table infix. Example: Accessory becomes
                // "accessory", which gives trn_accessory_stack joined to mst_accessory.
                // trn_{0}_stack.* returns every stored column, and trn_id fills placeholder {1}.
                query = string.Format("\nselect trn_{0}_stack.*, mst_{0}.name, mst_{0}.rare, mst_{0}.sale_price, mst_{0}.physical_defense, mst_{0}.magic_defense, mst_{0}.evasion_rate, mst_{0}.asset_bundle_id\nfrom trn_{0}_stack join mst_{0}\non trn_{0}_stack.mst_{0}_id = mst_{0}.id\nwhere trn_{0}_stack.id={1};", type.ToString().ToLower(), trn_id);
                break;
            case def.GoodsType.Item:
                // Item selects fewer master columns than accessory and does not filter on count.
                // An item stack whose count has dropped to 0 is still returned here, unlike in
                // GetGoodsStacks and GetStorageCount.
                query = string.Format("\nselect trn_{0}_stack.*, mst_{0}.name, mst_{0}.sale_price, mst_{0}.asset_bundle_id\nfrom trn_{0}_stack join mst_{0}\non trn_{0}_stack.mst_{0}_id=mst_{0}.id\nwhere trn_{0}_stack.id={1};", type.ToString().ToLower(), trn_id);
                break;
        }

        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt))
        {
            return null;
        }
        // An id with no stack row, or a stack row whose master id has no master row, gives zero
        // rows from the inner join and returns null.
        if (dt.Rows.Count == 0)
        {
            return null;
        }
        // Only the first row is used. The ids are matched by equality in the WHERE clause, so at
        // most one row is expected.
        switch (type)
        {
            case def.GoodsType.Weapon:
                // Weapon is the only constructor here that takes a second argument. The same true
                // is passed everywhere a Weapon is built from a stack row in this class.
                return new Weapon(dt.Rows[0], true);
            case def.GoodsType.Guard:
                return new Guard(dt.Rows[0]);
            case def.GoodsType.Accessory:
                return new Accessory(dt.Rows[0]);
            case def.GoodsType.Item:
                return new Item(dt.Rows[0]);
            default:
                return null;
        }
    }

    //在庫の物品をリストで返す
    public static List<Goods> GetGoodsStacks(def.GoodsType type, bool isContainsEquipment = false)
    {
        // Lists stock for one goods type. With isContainsEquipment false, only rows whose
        // trn_character_stack_id is 0 are returned. With true, every row is returned, including
        // items held by characters. Items ignore the flag and always filter on count > 0.
        var query = string.Empty;

        //武器
        if (type == def.GoodsType.Weapon)
        {
            if (!isContainsEquipment)
            {
                // This is the same projection as the single-weapon query in GetGoods. It differs
                // only in the WHERE clause, which keeps unheld weapons.
                query = "select\n  t.id, t.mst_weapon_id, t.training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.min_power, m.max_power, m.attack_count, m.hit, m.asset_bundle_id, m.category, m.attack_type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_weapon_id)>0\n    then (select offense from trn_weapon_stack join mst_training_status m2 on t.mst_weapon_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_offense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_weapon_stack as t join mst_weapon as m on t.mst_weapon_id=m.id\n  where t.trn_character_stack_id=0;";
            }
            else
            {
                // Has no WHERE clause, so held and unheld weapons are both listed.
                query = "select\n  t.id, t.mst_weapon_id, t.training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.min_power, m.max_power, m.attack_count, m.hit, m.asset_bundle_id, m.category, m.attack_type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_weapon_id)>0\n    then (select offense from trn_weapon_stack join mst_training_status m2 on t.mst_weapon_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_offense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_weapon_stack as t join mst_weapon as m on t.mst_weapon_id=m.id;";
            }
        }
        //防具（ガード、プロテクター）
        else if (type == def.GoodsType.Guard)
        {
            if (!isContainsEquipment)
            {
                // Unheld guards only. The columns match GetGoods so that Guard receives the same
                // row shape from either method.
                query = "select\n  t.id, t.mst_guard_id, t.training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.physical_defense, m.magic_defense, m.evasion_rate, m.type, m.asset_bundle_id, m.type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_defense,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select magic_defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_magic_defense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_guard_stack as t join mst_guard as m on t.mst_guard_id=m.id\n  where t.trn_character_stack_id=0;";
            }
            else
            {
                // All guards, whether held by a character or not.
                query = "select\n  t.id, t.mst_guard_id, t.training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.physical_defense, m.magic_defense, m.evasion_rate, m.type, m.asset_bundle_id, m.type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_defense,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select magic_defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_magic_defense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_guard_stack as t join mst_guard as m on t.mst_guard_id=m.id;";
            }
        }
        //アクセサリ
        else if (type == def.GoodsType.Accessory)
        {
            if (!isContainsEquipment)
            {
                // Unlike the accessory query in GetGoods, this one adds the sort_mst_id and
                // sort_trn_id aliases, so list rows and single rows do not have identical columns.
                query = string.Format("\nselect trn_{0}_stack.*, mst_{0}.name, mst_{0}.rare, mst_{0}.sale_price, mst_{0}.physical_defense, mst_{0}.magic_defense, mst_{0}.evasion_rate, mst_{0}.asset_bundle_id, mst_{0}.id as sort_mst_id, trn_{0}_stack.id as sort_trn_id\nfrom trn_{0}_stack join mst_{0}\non trn_{0}_stack.mst_{0}_id = mst_{0}.id\nwhere trn_{0}_stack.trn_character_stack_id = 0;", type.ToString().ToLower());
            }
            else
            {
                // All accessories, with the same columns as the unheld variant.
                query = string.Format("\nselect trn_{0}_stack.*, mst_{0}.name, mst_{0}.rare, mst_{0}.sale_price, mst_{0}.physical_defense, mst_{0}.magic_defense, mst_{0}.evasion_rate, mst_{0}.asset_bundle_id, mst_{0}.id as sort_mst_id, trn_{0}_stack.id as sort_trn_id\nfrom trn_{0}_stack join mst_{0}\non trn_{0}_stack.mst_{0}_id = mst_{0}.id;", type.ToString().ToLower());
            }
        }
        //アイテム
        else if (type == def.GoodsType.Item)
        {
            // Selects only item stacks with a positive count, so used-up entries never appear in
            // the list.
            query = string.Format("\nselect trn_{0}_stack.*, mst_{0}.name, mst_{0}.sale_price, mst_{0}.asset_bundle_id, mst_{0}.id as sort_mst_id, trn_{0}_stack.id as sort_trn_id\nfrom trn_{0}_stack join mst_{0}\non trn_{0}_stack.mst_{0}_id=mst_{0}.id where count>0;", type.ToString().ToLower());
        }

        // The list is created before the query runs, so a failed or unmatched query returns an
        // empty list, never null.
        var list = new List<Goods>();
        DataTable dt;
        if (SqliteManager.ExecuteQuery(query, out dt))
        {
            // None of these queries has an ORDER BY, so list order is whatever order SQLite
            // returns the rows in.
            foreach (DataRow row in dt.Rows)
            {
                // The type is checked again for each row. For an unsupported type, any rows are
                // skipped by the default branch.
                switch (type)
                {
                    //武器
                    case def.GoodsType.Weapon:
                        list.Add(new Weapon(row, true));
                        break;
                    //防具（ガード、プロテクター）
                    case def.GoodsType.Guard:
                        list.Add(new Guard(row));
                        break;
                    //アクセサリ
                    case def.GoodsType.Accessory:
                        list.Add(new Accessory(row));
                        break;
                    //アイテム
                    case def.GoodsType.Item:
                        list.Add(new Item(row));
                        break;
                    default:
                        break;
                }
            }
        }

        return list;
    }

    //装備取得
    public static Equipment GetEquipment(long trn_id, def.GoodsType type)
    {
        // Works like GetGoods, but covers only the three equipment types and returns Equipment. An
        // Item or any other type leaves the query empty and ends at the final return null.
        var query = string.Empty;
        switch (type)
        {
            //武器
            case def.GoodsType.Weapon:
                // Selects t.* followed by the derived max_training_value, training_offense and
                // training_limit. Compared with the weapon query in GetGoods, it omits attack_type
                // and the sort_* aliases.
                query = string.Format("\nselect t.*, mst_weapon.name, mst_weapon.rare, mst_weapon.sale_price, mst_weapon.min_power, mst_weapon.max_power, mst_weapon.attack_count, mst_weapon.hit, mst_weapon.asset_bundle_id, mst_weapon.category,\n(case when t.training_count=0 then mst_weapon.max_training_value else t.max_training_value end) as max_training_value,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_weapon_id)>0 \n    then (select offense from trn_weapon_stack join mst_training_status m2 on t.mst_weapon_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_offense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=mst_weapon.id) as training_limit\nfrom trn_weapon_stack as t join mst_weapon\non t.mst_weapon_id = mst_weapon.id\nwhere t.id={0};", trn_id);
                break;
            //防具（ガード）
            case def.GoodsType.Guard:
                // Follows the weapon variant: stored columns via t.*, guard master columns, then
                // the two training bonuses. Both bonuses are keyed on the guard's master id and
                // the item's current training_value.
                query = string.Format("\nselect t.*, mst_guard.name, mst_guard.rare, mst_guard.sale_price, mst_guard.physical_defense, mst_guard.magic_defense, mst_guard.evasion_rate, mst_guard.type, mst_guard.asset_bundle_id, mst_guard.type,\n(case when t.training_count=0 then mst_guard.max_training_value else t.max_training_value end) as max_training_value,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_guard_id)>0 \n    then (select defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_defense,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_guard_id)>0 \n    then (select magic_defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_magic_defense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=mst_guard.id) as training_limit\nfrom trn_guard_stack as t join mst_guard\non t.mst_guard_id = mst_guard.id\nwhere t.id={0};", trn_id);
                break;
            //アクセサリ
            case def.GoodsType.Accessory:
                // This accessory query is identical to the one in GetGoods. The lower-cased enum
                // name "accessory" is placed into the table names.
                query = string.Format("\nselect trn_{0}_stack.*, mst_{0}.name, mst_{0}.rare, mst_{0}.sale_price, mst_{0}.physical_defense, mst_{0}.magic_defense, mst_{0}.evasion_rate, mst_{0}.asset_bundle_id\nfrom trn_{0}_stack join mst_{0}\non trn_{0}_stack.mst_{0}_id = mst_{0}.id\nwhere trn_{0}_stack.id={1};", type.ToString().ToLower(), trn_id);
                break;
        }

        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt))
        {
            return null;
        }
        // A missing stack id gives zero rows and a null result, just like a failed query.
        if (dt.Rows.Count == 0)
        {
            return null;
        }
        // Each case returns straight from the first row. Types not listed fall through to the null
        // return after the switch.
        switch (type)
        {
            //武器
            case def.GoodsType.Weapon:
                return new Weapon(dt.Rows[0], true);
            //防具（ガード）
            case def.GoodsType.Guard:
                return new Guard(dt.Rows[0]);
            //アクセサリ
            case def.GoodsType.Accessory:
                return new Accessory(dt.Rows[0]);
        }

        return null;
    }

    //SQL作成（依存関係を考慮した順番で作成）
    public static bool Delete(response.response_BoltacShopSell rbss)
    {
        // Builds one script with at most one DELETE per table, in the order weapon, guard,
        // accessory, item. Each DELETE ORs together the ids to remove. Example: weapon ids 5 and 9
        // give "delete from trn_weapon_stack where id = 5 or id = 9;\n". The four response members
        // (trn_weapon_stack, trn_guard_stack, trn_accessory_stack, trn_item_stack) are
        // dereferenced directly, so each must be non-null. Only their delete arrays may be null.
        var query = string.Empty;

        //武器
        var delete_trn_weapon_stack = rbss.trn_weapon_stack.delete;
        // A null array is skipped, and so is an empty one, because its loop never runs. No DELETE
        // statement is written for that table.
        if (delete_trn_weapon_stack != null)
        {
            for (int i = 0; i < delete_trn_weapon_stack.Length; i++)
            {
                // The first id opens the statement. With a single id, both this branch and the
                // last-id branch run, giving "delete from trn_weapon_stack where id = 7;\n".
                if (i == 0)
                {
                    query += "delete from trn_weapon_stack where ";
                }

                // The last id closes the statement with a semicolon and newline. Every earlier id
                // is followed by " or ", so the OR chain never dangles.
                if (i == delete_trn_weapon_stack.Length - 1)
                {
                    query += "id = " + delete_trn_weapon_stack[i].ID + ";" + "\n";
                }
                else
                {
                    query += "id = " + delete_trn_weapon_stack[i].ID + " or ";
                }
            }
        }

        //防具（ガード）
        var delete_trn_guard_stack = rbss.trn_guard_stack.delete;
        // Guard deletions are appended the same way, after the weapon statement.
        if (delete_trn_guard_stack != null)
        {
            for (int i = 0; i < delete_trn_guard_stack.Length; i++)
            {
                if (i == 0)
                {
                    query += "delete from trn_guard_stack where ";
                }

                if (i == delete_trn_guard_stack.Length - 1)
                {
                    query += "id = " + delete_trn_guard_stack[i].ID + ";" + "\n";
                }
                else
                {
                    query += "id = " + delete_trn_guard_stack[i].ID + " or ";
                }
            }
        }

        //アクセサリ
        var delete_trn_accessory_stack = rbss.trn_accessory_stack.delete;
        // Accessory deletions come third in the script.
        if (delete_trn_accessory_stack != null)
        {
            for (int i = 0; i < delete_trn_accessory_stack.Length; i++)
            {
                if (i == 0)
                {
                    query += "delete from trn_accessory_stack where ";
                }

                if (i == delete_trn_accessory_stack.Length - 1)
                {
                    query += "id = " + delete_trn_accessory_stack[i].ID + ";" + "\n";
                }
                else
                {
                    query += "id = " + delete_trn_accessory_stack[i].ID + " or ";
                }
            }
        }

        //アイテム
        var delete_trn_item_stack = rbss.trn_item_stack.delete;
        // Item stack rows are deleted by id, whatever their remaining count.
        if (delete_trn_item_stack != null)
        {
            for (int i = 0; i < delete_trn_item_stack.Length; i++)
            {
                if (i == 0)
                {
                    query += "delete from trn_item_stack where ";
                }

                if (i == delete_trn_item_stack.Length - 1)
                {
                    query += "id = " + delete_trn_item_stack[i].ID + ";" + "\n";
                }
                else
                {
                    query += "id = " + delete_trn_item_stack[i].ID + " or ";
                }

            }
        }

        // Logs the whole generated script, which can be an empty string if every delete array was
        // null or empty.
        Debug.Log(query);
        // All statements go to a single ExecuteNonQuery call. The bool result is whatever
        // SqliteManager reports for the whole script.
        return SqliteManager.ExecuteNonQuery(query);
    }

	//持ち物の装備一覧を取得
	public static List<Goods> GetChangeEquipmentList<T>(string key, int type, long trn_character_id)
    {
        // Calls SqliteManager.Initialize before querying. Only this method and getItemCount do so;
        // every other method assumes the manager is ready.
        SqliteManager.Initialize();
        var typeString = string.Empty;
        // A type above 0 narrows the results to that master type. Example: type 2 appends " and
        // w.type = 2". A type of 0 or below adds no filter.
        if (type > 0) { typeString = " and w.type = " + type; }

        List<Goods> list = new List<Goods>();
        var query = string.Empty;
        // key is matched case-sensitively against "Weapon", "Guard" and "Accessory". Any other key
        // leaves the query empty, and no row is added to the list.
        switch (key)
        {
            case "Weapon":
                // Returns stock that is free (character id 0) or already held by the given
                // character. The stack id is exposed as equip_id. Example: type 2, character 15
                // gives "where (ws.trn_character_stack_id = 0 or ws.trn_character_stack_id = 15)
                // and w.type = 2". Placeholder {0} is the type filter and {1} is the character id.
                query = string.Format("select ws.id as equip_id, ws.mst_weapon_id, ws.isLock, w.id as sort_mst_id, ws.id as sort_trn_id, ws.training_value,\nws.mst_enchant_id_1, ws.mst_enchant_id_2, ws.mst_enchant_id_3, ws.mst_enchant_id_4, ws.mst_enchant_id_5, ws.mst_enchant_id_6,\nw.name, w.rare, w.sale_price, w.min_power, w.max_power, w.attack_count, w.hit, w.asset_bundle_id, w.category, w.attack_type,\n(case when ws.training_count=0 then w.max_training_value else ws.max_training_value end) as max_training_value,\n  case when ws.training_value > 0 and (select count() from mst_training_status where sub_id=ws.mst_weapon_id)>0 \n    then (select offense from trn_weapon_stack join mst_training_status m2 on ws.mst_weapon_id=m2.sub_id where ws.training_value=m2.training)\n    else 0\n  end as training_offense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=w.id) as training_limit\nfrom trn_weapon_stack ws \nInner join mst_weapon w on ws.mst_weapon_id = w.id\nwhere (ws.trn_character_stack_id = 0 or ws.trn_character_stack_id = {1}){0} ", typeString, trn_character_id);
                break;
            case "Guard":
                // The guard variant has the same WHERE shape and the guard training bonuses. It
                // has no training_count column; only max_training_value is derived from it.
                query = string.Format("select ws.id as equip_id, ws.mst_guard_id, ws.isLock, w.id as sort_mst_id, ws.id as sort_trn_id, ws.training_value,\nws.mst_enchant_id_1, ws.mst_enchant_id_2, ws.mst_enchant_id_3, ws.mst_enchant_id_4, ws.mst_enchant_id_5, ws.mst_enchant_id_6,\nw.name, w.rare, w.sale_price, w.physical_defense, w.magic_defense, w.evasion_rate, w.type, w.asset_bundle_id,\n(case when ws.training_count=0 then w.max_training_value else ws.max_training_value end) as max_training_value,\n  case when ws.training_value > 0 and (select count() from mst_training_status where sub_id=ws.mst_guard_id)>0 \n    then (select defense from trn_guard_stack join mst_training_status m2 on ws.mst_guard_id=m2.sub_id where ws.training_value=m2.training)\n    else 0\n  end as training_defense,\n  case when ws.training_value > 0 and (select count() from mst_training_status where sub_id=ws.mst_guard_id)>0 \n    then (select magic_defense from trn_guard_stack join mst_training_status m2 on ws.mst_guard_id=m2.sub_id where ws.training_value=m2.training)\n    else 0\n  end as training_magic_defense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=w.id) as training_limit\nfrom trn_guard_stack ws \nInner join mst_guard w on ws.mst_guard_id = w.id\nwhere (ws.trn_character_stack_id = 0 or ws.trn_character_stack_id = {1}){0};", typeString, trn_character_id);
                break;
            case "Accessory":
                // Here the key itself is the table infix. "Accessory" gives trn_Accessory_stack
                // and mst_Accessory, which SQLite matches to the lower-case tables because its
                // identifiers are case-insensitive. The placeholder order differs from the other
                // two cases: {0} is the key, {1} the type filter and {2} the character id. No
                // training columns are selected.
                query = string.Format("select ws.id as equip_id, ws.mst_{0}_id, ws.isLock, w.id as sort_mst_id, ws.id as sort_trn_id,\nws.mst_enchant_id_1, ws.mst_enchant_id_2, ws.mst_enchant_id_3, ws.mst_enchant_id_4, ws.mst_enchant_id_5, ws.mst_enchant_id_6,\nw.name, w.rare, w.sale_price, w.physical_defense, w.magic_defense, w.evasion_rate, w.asset_bundle_id from trn_{0}_stack ws \nInner join mst_{0} w on ws.mst_{0}_id = w.id\nwhere (ws.trn_character_stack_id = 0 or ws.trn_character_stack_id = {2}){1}\n; ", key, typeString, trn_character_id);
                break;
            default:
                break;
        }

        DataTable dt;
        if (SqliteManager.ExecuteQuery(query, out dt))
        {
            // Rows are built by the same key string that chose the query, so each row reaches the
            // constructor matching its columns.
            switch (key)
            {
                case "Weapon":
                    foreach (DataRow row in dt.Rows)
                    {
                        Weapon weapon = new Weapon(row, true);
                        // equip_id is copied into shop_id after construction. If parsing fails,
                        // TryParse sets shop_id to 0.
                        long.TryParse(row["equip_id"].ToString(), out weapon.shop_id);
                        list.Add(weapon);
                    }
                    break;
                case "Guard":
                    foreach (DataRow row in dt.Rows)
                    {
                        Guard guard = new Guard(row);
                        // Guards copy their stack id into shop_id the same way weapons do.
                        long.TryParse(row["equip_id"].ToString(), out guard.shop_id);
                        list.Add(guard);
                    }
                    break;
                case "Accessory":
                    foreach (DataRow row in dt.Rows)
                    {
                        Accessory acc = new Accessory(row);
                        // Accessories follow the same pattern. Each list entry carries its trn
                        // stack id in shop_id.
                        long.TryParse(row["equip_id"].ToString(), out acc.shop_id);
                        list.Add(acc);
                    }
                    break;
                default:
                    break;
            }
        }

        return list;
    }


    //防御力の合計が index 番目に高い装備IDを返す
    public static long GetMaxEquipment(string key, int type, long trn_character_id, int index = 0)
    {
        // key becomes part of table and column names. Anything that is not a non-empty run of
        // letters, digits or underscores returns 0 without running a query.
        if (!IsSafeTableKey(key)) { return 0; }

        string typeString = string.Empty;
        if (type > 0)
        {
            // The type filter refers to the master alias m. Example: type 3 appends " and
            // m.type=3".
            typeString = " and m.type=" + type;
        }

        var result = (long)0;
        // Ranks free stock plus the character's held items by sum_defense. That sum is
        // physical_defense + magic_defense from the master, plus the training defense and training
        // magic defense for the current training_value. LIMIT index + 1 fetches just enough rows
        // for the wanted position. Example: index 1 with sums 40, 35 and 20 fetches the 40 and 35
        // rows.
        var query = string.Format("select\n  t.id, t.training_value,\n  (m.physical_defense+m.magic_defense + \n  (case\n    when t.training_value>0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select defense from trn_{0}_stack join mst_training_status m2 on t.mst_{0}_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end) + \n  (case\n    when t.training_value>0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select magic_defense from trn_{0}_stack join mst_training_status m2 on t.mst_{0}_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end)) as sum_defense\nfrom\n  trn_{0}_stack t join mst_{0} m on t.mst_{0}_id=m.id\nwhere\n  (t.trn_character_stack_id=0 or t.trn_character_stack_id={2}){1}\norder by\n  sum_defense desc limit {3};", key, typeString, trn_character_id, index + 1);

        DataTable dt;
        if (SqliteManager.ExecuteQuery(query, out dt))
        {
            // n counts rows in descending order. The row at position index supplies the id. With
            // the example above, the 35 row is returned. Fewer than index + 1 rows leaves result
            // at 0. Rows with equal sums come back in no defined order.
            var n = 0;
            foreach (DataRow row in dt.Rows)
            {
                if (n++ == index)
                {
                    result = long.Parse(row["id"].ToString());
                    break;
                }
            }
        }
        return result;
    }

    //名前と、レアリティを返す
    public static DataRow GetGoodsName(string key, long getId)
    {
        // An id of 0 returns null without a query. Callers appear to pass 0 for an empty equipment
        // slot.
        if (getId == 0) { return null; }
        // The key goes into the table names, so a null, empty or non-alphanumeric key returns
        // null.
        if (!IsSafeTableKey(key)) { return null; }

        // Returns only the master name and rare for a single stack row. Example: key "guard" and
        // id 8 query trn_guard_stack joined to mst_guard where ws.id = 8.
        var query = string.Format("select w.name, w.rare from trn_{0}_stack ws \nInner join mst_{0} w on ws.mst_{0}_id = w.id\nwhere ws.id = {1};", key, getId);
        DataTable dt;
        DataRow result = null;
        if (SqliteManager.ExecuteQuery(query, out dt))
        {
            if (dt.Rows.Count > 0)
            {
                // The row is returned as a raw DataRow. Callers read the "name" and "rare" columns
                // themselves.
                result = dt.Rows[0];
            }
        }
        return result;
    }

    //テーブル名に使うキーが英数字とアンダースコアのみか
    private static bool IsSafeTableKey(string key)
    {
        // A null or empty key returns false before the loop.
        if (string.IsNullOrEmpty(key)) { return false; }
        foreach (char ch in key)
        {
            // char.IsLetterOrDigit is Unicode-aware, so non-ASCII letters and digits also pass.
            // Spaces, quotes, dots and semicolons all fail.
            if (!char.IsLetterOrDigit(ch) && ch != '_') { return false; }
        }
        return true;
    }

    //エンチャントを複数件取得する
    public static Dictionary<int, mst.mst_Enchant> GetEnchants(string[] mst_enchant_ids)
    {
        // Every entry must parse as a long before any SQL is built. A single bad entry returns an
        // empty dictionary without querying. A null array throws at Length.
        for (int i = 0; i < mst_enchant_ids.Length; i++)
        {
            long enchantId;
            if (!long.TryParse(mst_enchant_ids[i], out enchantId))
            {
                return new Dictionary<int, mst.mst_Enchant>();
            }
        }

        // The ids are joined into an IN list. Example: {"12","5","30"} gives "id in(12,5,30)".
        var query = string.Format("select * from mst_enchant where id in({0}) order by ", string.Join(",", mst_enchant_ids));
        // Each id adds the boolean sort key "id=X desc", which is 1 for the matching row. This
        // returns rows in the same order as the input. Example: "order by id=12 desc, id=5 desc,
        // id=30 desc" puts 12 first, then 5, then 30.
        for (int i = 0; i < mst_enchant_ids.Length; i++)
        {
            if (i == 0)
            {
                query += string.Format("id={0} desc", mst_enchant_ids[i]);
            }
            else if (i < mst_enchant_ids.Length)
            {
                query += string.Format(", id={0} desc", mst_enchant_ids[i]);
            }
        }
        query += ";";

        var result = new Dictionary<int, mst.mst_Enchant>();
        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt))
        {
            return result;
        }
        if (dt.Rows.Count == 0)
        {
            return result;
        }

        // Each row is keyed by the enchant's int id. An ID listed in the input but missing from
        // mst_enchant simply has no entry.
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            mst.mst_Enchant enchant = new mst.mst_Enchant(dt.Rows[i]);
            // Dictionary.Add throws on a duplicate key. The IN list yields at most one row per
            // matching mst_enchant row, so a repeated input id does not produce two rows.
            result.Add(enchant.id, enchant);
        }

        return result;
    }

    //マスターの物品を取得する
    public static Goods GetMstGoodsStatus(int mst_id, def.GoodsType type)
    {
        // Maps the goods type to its master table. An unmapped type leaves tableName empty.
        string tableName = string.Empty;
        switch (type)
        {
            case def.GoodsType.Weapon:
                tableName = "mst_weapon";
                break;
            case def.GoodsType.Guard:
                tableName = "mst_guard";
                break;
            case def.GoodsType.Accessory:
                tableName = "mst_accessory";
                break;
            case def.GoodsType.Item:
                tableName = "mst_item";
                break;
            default:
                break;
        }

        // Reads only the master row by master id. The resulting object has no trn stack columns:
        // no stack id, training or lock state.
        string query = string.Format("select * from {0} where id = {1};", tableName, mst_id);

        DataTable dt;
        Goods result = null;
        if (SqliteManager.ExecuteQuery(query, out dt))
        {
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                // The same constructors used for stack rows receive a master-only row here.
                switch (type)
                {
                    case def.GoodsType.Weapon:
                        result = new Weapon(row, true);
                        break;
                    case def.GoodsType.Guard:
                        result = new Guard(row);
                        break;
                    case def.GoodsType.Accessory:
                        result = new Accessory(row);
                        break;
                    case def.GoodsType.Item:
                        result = new Item(row);
                        break;
                    default:
                        break;
                }
            }
        }

        return result;
    }

    public static int getItemCount(int mst_item_id)
    {
        // Initializes the manager before reading, as GetChangeEquipmentList does.
        SqliteManager.Initialize();
        // Looks up a stack by master item id, not stack id. Example: mst_item_id 40 reads the
        // count of the stack whose mst_item_id is 40.
        string query = string.Format("select count from trn_item_stack where mst_item_id = {0};", mst_item_id);
        DataTable dt; int result = 0;
        if (SqliteManager.ExecuteQuery(query, out dt))
        {
            if (dt.Rows.Count > 0)
            {
                // Only the first row's count is used. No row gives 0, so an item never owned and
                // one used up both report 0.
                result = int.Parse(dt.Rows[0]["count"].ToString());
            }
        }

        return result;
    }

    //アイテムを返す
    public static Item GetItem(long trn_item_id)
    {
        // select * returns every column from both tables. The lookup is by stack id, and the row
        // is returned even if its count is 0.
        var query = string.Format("select * from trn_item_stack join mst_item on trn_item_stack.mst_item_id=mst_item.id\n  where trn_item_stack.id={0};", trn_item_id);
        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt))
        {
            return null;
        }
        if (dt.Rows.Count == 0)
        {
            return null;
        }
        return new Item(dt.Rows[0]);
    }

    //一覧から選択した装備詳細
    public static Goods GetEquipmentStatus(long id, def.GoodsType type)
    {
        // Detail view for one stack item. Unlike the other queries it includes the master
        // description and training_count, but has no sort_* aliases or trn_character_stack_id.
        var query = string.Empty;
        switch (type)
        {
            //武器
            case def.GoodsType.Weapon:
                // The derived training columns are built as in the other weapon queries, with the
                // id supplied as placeholder {0}.
                query = string.Format("\nselect t.id, t.mst_weapon_id, t.training_value, t.training_count, \nt.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3,\nt.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6,\nmst_weapon.name, mst_weapon.rare, mst_weapon.description, mst_weapon.sale_price , \nmst_weapon.min_power, mst_weapon.max_power, mst_weapon.attack_count, mst_weapon.hit, mst_weapon.category, mst_weapon.attack_type, mst_weapon.asset_bundle_id, t.isLock,\n(case when t.training_count=0 then mst_weapon.max_training_value else t.max_training_value end) as max_training_value,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_weapon_id)>0 \n    then (select offense from trn_weapon_stack join mst_training_status m2 on t.mst_weapon_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_offense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=mst_weapon.id) as training_limit\nfrom trn_weapon_stack as t join mst_weapon\non t.mst_weapon_id = mst_weapon.id\nwhere t.id = {0};", id);
                break;
            case def.GoodsType.Guard:
                // The guard detail adds description next to the defensive columns and both
                // training bonuses.
                query = string.Format("\nselect t.id, t.mst_guard_id, t.training_value, t.training_count, \nt.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3,\nt.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6,\nmst_guard.name, mst_guard.rare, mst_guard.description, mst_guard.sale_price, \nmst_guard.physical_defense, mst_guard.magic_defense, mst_guard.evasion_rate, mst_guard.type, mst_guard.asset_bundle_id, t.isLock,\n(case when t.training_count=0 then mst_guard.max_training_value else t.max_training_value end) as max_training_value,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_guard_id)>0 \n    then (select defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_defense,\n  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_guard_id)>0 \n    then (select magic_defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_magic_defense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=mst_guard.id) as training_limit\nfrom trn_guard_stack as t join mst_guard\non t.mst_guard_id = mst_guard.id\nwhere t.id = {0};", id);
                break;
            //アクセサリ
            case def.GoodsType.Accessory:
                // The accessory detail lists its stack columns explicitly instead of using
                // trn_accessory_stack.*, and includes training_value and training_count.
                query = string.Format("\nselect trn_accessory_stack.id, trn_accessory_stack.mst_accessory_id, trn_accessory_stack.training_value, trn_accessory_stack.training_count, \ntrn_accessory_stack.mst_enchant_id_1, trn_accessory_stack.mst_enchant_id_2, trn_accessory_stack.mst_enchant_id_3,\ntrn_accessory_stack.mst_enchant_id_4, trn_accessory_stack.mst_enchant_id_5, trn_accessory_stack.mst_enchant_id_6,\nmst_accessory.name, mst_accessory.rare, mst_accessory.description, mst_accessory.sale_price ,\nmst_accessory.physical_defense, mst_accessory.magic_defense, mst_accessory.evasion_rate, mst_accessory.asset_bundle_id, trn_accessory_stack.isLock\nfrom trn_accessory_stack join mst_accessory\non trn_accessory_stack.mst_accessory_id = mst_accessory.id\nwhere trn_accessory_stack.id = {0}; ", id);
                break;
            default:
                break;
        }

        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt))
        {
            return null;
        }
        // Fewer than one row is the same "not found" check that the other readers write as Count
        // == 0.
        if (dt.Rows.Count < 1)
        {
            return null;
        }
        switch (type)
        {
            case def.GoodsType.Weapon:
                return new Weapon(dt.Rows[0], true);
            case def.GoodsType.Guard:
                return new Guard(dt.Rows[0]);
            case def.GoodsType.Accessory:
                return new Accessory(dt.Rows[0]);
            // Any other type falls to the default, which also builds an Accessory from the row.
            default:
                return new Accessory(dt.Rows[0]);
        }
    }

    //ロックフラグを更新する
    public static bool UpdateLockFlag(long trn_id, bool bLock, def.GoodsType type)
    {
        // The flag is stored as 0 or 1 in the isLock column.
        int iLock = 0;
        if (bLock)
        {
            iLock = 1;
        }

        // The table comes from the lower-cased enum name. Example: Guard, true and id 12 give
        // "update trn_guard_stack set isLock = 1 where id = 12". A missing id updates nothing, and
        // the result is whatever ExecuteNonQuery reports.
        var query = string.Format("update trn_{0}_stack set\nisLock = {1}\nwhere id = {2}", type.ToString().ToLower(), iLock, trn_id);
        return SqliteManager.ExecuteNonQuery(query);
    }

    /// <summary>
    /// Returns held equipment first, ordered by party, followed by unheld stock, built from two
    /// queries per type. order 1 sorts party_index ascending; any other value sorts it descending.
    /// If the first query fails, an empty list is returned. If the second fails, only the held
    /// items are returned. An unsupported type returns null rather than a list.
    /// </summary>
    public static List<Goods> GetPartySortEquipments(def.GoodsType type, int order)
    {
        string query;
        DataTable dt;
        var list = new List<Goods>();

        switch (type)
        {
            case def.GoodsType.Weapon:
                // Held weapons (trn_character_stack_id > 0) are left-joined to local_party_members
                // by character. Holders that are not in the party get party_index 100 and position
                // 0. "party_index=100 desc" puts those rows first in either direction. Party rows
                // follow by index, then position, then master id. Example with ascending order and
                // indices 0, 1 and an absent holder: 100, then 0, then 1.
                query = string.Format("select\n  ifnull(party_index, 100) as party_index, ifnull(position, 0) as position, tb1.* \nfrom\n  (select\n    t.id, t.mst_weapon_id, t.training_value, \n    (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n    t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n    m.name, m.rare, m.sale_price, m.min_power, m.max_power, m.attack_count, m.hit, m.asset_bundle_id, m.category, m.attack_type,\n    m.id as sort_mst_id, t.id as sort_trn_id,\n    case when t.training_value>0 and (select count() from mst_training_status where sub_id=t.mst_weapon_id)>0\n      then (select offense from trn_weapon_stack join mst_training_status m2 on t.mst_weapon_id=m2.sub_id where t.training_value=m2.training)\n      else 0\n    end as training_offense,\n    (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from\n    trn_weapon_stack t join mst_weapon m on t.mst_weapon_id=m.id  where trn_character_stack_id>0) as tb1\nLEFT OUTER JOIN\n  local_party_members on local_party_members.character_stack_id=tb1.trn_character_stack_id\norder by party_index=100 desc, party_index {0}, position, mst_weapon_id;", (order == 1 ? "asc" : "desc"));
                if (!SqliteManager.ExecuteQuery(query, out dt))
                {
                    return list;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(new Weapon(dt.Rows[i], true));
                }

                // Unheld weapons are appended after the held ones. This query has no ORDER BY.
                query = "select\n  t.id, t.mst_weapon_id, t.training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.min_power, m.max_power, m.attack_count, m.hit, m.asset_bundle_id, m.category, m.attack_type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when t.training_value>0 and (select count() from mst_training_status where sub_id=t.mst_weapon_id)>0\n    then (select offense from trn_weapon_stack join mst_training_status m2 on t.mst_weapon_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_offense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_weapon_stack as t join mst_weapon as m on t.mst_weapon_id=m.id\n  where t.trn_character_stack_id=0;";
                if (!SqliteManager.ExecuteQuery(query, out dt))
                {
                    return list;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(new Weapon(dt.Rows[i], true));
                }
                return list;
            case def.GoodsType.Guard:
                // The held-guard query has the same party ordering as the weapon one, with ties
                // broken by mst_guard_id.
                query = string.Format("select\n  ifnull(party_index, 100) as party_index, ifnull(position, 0) as position, tb1.*\nfrom\n  (select\n    t.id, t.mst_guard_id, t.training_value, \n    (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n    t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n    m.name, m.rare, m.sale_price, m.physical_defense, m.magic_defense, m.evasion_rate, m.type, m.asset_bundle_id, m.type,\n    m.id as sort_mst_id, t.id as sort_trn_id,\n    case when t.training_value>0 and (select count() from mst_training_status where sub_id=m.id)>0\n      then (select defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n      else 0\n    end as training_defense,\n    case when t.training_value>0 and (select count() from mst_training_status where sub_id=m.id)>0\n      then (select magic_defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n      else 0\n    end as training_magic_defense,\n    (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from\n    trn_guard_stack t join mst_guard m on t.mst_guard_id=m.id where trn_character_stack_id>0) as tb1\nLEFT OUTER JOIN\n  local_party_members on local_party_members.character_stack_id=tb1.trn_character_stack_id\norder by party_index=100 desc, party_index {0}, position, mst_guard_id;", (order == 1 ? "asc" : "desc"));
                if (!SqliteManager.ExecuteQuery(query, out dt))
                {
                    return list;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(new Guard(dt.Rows[i]));
                }
                // Unheld guards are appended last, in whatever order SQLite returns them.
                query = "select\n  t.id, t.mst_guard_id, t.training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.physical_defense, m.magic_defense, m.evasion_rate, m.type, m.asset_bundle_id, m.type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when t.training_value>0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_defense,\n  case when t.training_value>0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select magic_defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n    else 0\n  end as training_magic_defense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_guard_stack as t join mst_guard as m on t.mst_guard_id=m.id\n  where t.trn_character_stack_id=0;";
                if (!SqliteManager.ExecuteQuery(query, out dt))
                {
                    return list;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(new Guard(dt.Rows[i]));
                }
                return list;
            case def.GoodsType.Accessory:
                // The accessory ordering has no "party_index=100 desc" term. Holders outside the
                // party (index 100) therefore sort last with ascending order and first with
                // descending. The filter on held items is applied after the outer join.
                query = string.Format("select ifnull(party_index, 100) as party_index, ifnull(position, 0) as position, tb1.*\n  from (select trn_accessory_stack.*, mst_accessory.name, mst_accessory.rare, mst_accessory.sale_price, mst_accessory.physical_defense, mst_accessory.magic_defense, mst_accessory.evasion_rate, mst_accessory.asset_bundle_id, mst_accessory.id as sort_mst_id, trn_accessory_stack.id as sort_trn_id\n\t  from trn_accessory_stack join mst_accessory on trn_accessory_stack.mst_accessory_id=mst_accessory.id) as tb1\n    LEFT OUTER JOIN local_party_members\n    on local_party_members.character_stack_id=tb1.trn_character_stack_id\n  where tb1.trn_character_stack_id>0\n  order by party_index {0}, position;", (order == 1 ? "asc" : "desc"));
                if (!SqliteManager.ExecuteQuery(query, out dt))
                {
                    return list;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(new Accessory(dt.Rows[i]));
                }

                // Unheld accessories are appended sorted by master id, ascending.
                query = "select trn_accessory_stack.*, mst_accessory.name, mst_accessory.rare, mst_accessory.sale_price, mst_accessory.physical_defense, mst_accessory.magic_defense, mst_accessory.evasion_rate, mst_accessory.asset_bundle_id, mst_accessory.id as sort_mst_id, trn_accessory_stack.id as sort_trn_id\n  from trn_accessory_stack join mst_accessory on trn_accessory_stack.mst_accessory_id=mst_accessory.id\n  where trn_character_stack_id=0\n  order by mst_accessory_id asc;";
                if (!SqliteManager.ExecuteQuery(query, out dt))
                {
                    return list;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(new Accessory(dt.Rows[i]));
                }
                return list;
        }
        // Reached only for types with no case, such as Item.
        return null;
    }

    //強化マスター情報取得
    public static mst.mst_Training GetMstTraining(int training)
    {
        // Reads the single training row for the given training level, or returns null if there is
        // none.
        var query = string.Format("select * from mst_training where training={0};", training);
        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt))
        {
            return null;
        }
        if (dt.Rows.Count == 0)
        {
            return null;
        }
        return new mst.mst_Training(dt.Rows[0]);
    }


    //強化済みの装備を返す
    public static Equipment GetEquipmentTraining(Equipment equipment, int addTraining, int addMaxTraining)
    {
        // Previews an upgrade without writing anything. The stack row is re-read with a
        // hypothetical training value substituted in. The training value is clamped to the item's
        // current max_training_value before that value is raised.
        var query = string.Empty;
        switch (equipment.goodsType)
        {
            //武器
            case def.GoodsType.Weapon:
                // The cast relies on goodsType matching the object's real class.
                var max_training_value = (equipment as Weapon).max_training_value;
                // Clamps to the current maximum. Example: training 8, addTraining 5, max 10 gives
                // 10.
                var next_training_value = equipment.training_value + addTraining; if (next_training_value > max_training_value) { next_training_value = max_training_value; }

                // The clamped value is written into the SQL as a literal. It appears as
                // training_value, and it selects the training_offense row in place of the stored
                // value. Placeholder {0} is the stack id and {1} the new value.
                query = string.Format("select\n  t.id, t.mst_weapon_id, {1} as training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.min_power, m.max_power, m.attack_count, m.hit, m.asset_bundle_id, m.category, m.attack_type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when {1}>0 and (select count() from mst_training_status where sub_id=t.mst_weapon_id)>0\n    then (select offense from trn_weapon_stack join mst_training_status m2 on t.mst_weapon_id=m2.sub_id where m2.training={1})\n    else 0\n  end as training_offense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_weapon_stack as t join mst_weapon as m on t.mst_weapon_id=m.id\n  where t.id={0};", equipment.id, next_training_value);
                DataTable dt;
                if (!SqliteManager.ExecuteQuery(query, out dt))
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                var weapon = new Weapon(dt.Rows[0], true);
                // The raised maximum starts from the database value, not from
                // equipment.max_training_value. It is then capped at training_limit. Example:
                // database max 10, addMaxTraining 3, limit 12 gives 13, capped to 12.
                weapon.max_training_value += addMaxTraining;
                if (weapon.max_training_value > weapon.training_limit) { weapon.max_training_value = weapon.training_limit; }
                return weapon;
            //防具（ガード、プロテクター）
            case def.GoodsType.Guard:
                // Reuses the variables declared in the Weapon section. C# scopes locals declared
                // in a switch section to the whole switch block, so they cannot be redeclared
                // here.
                max_training_value = (equipment as Guard).max_training_value;
                next_training_value = equipment.training_value + addTraining; if (next_training_value > max_training_value) { next_training_value = max_training_value; }
                // The guard preview substitutes the clamped value for both training_defense and
                // training_magic_defense.
                query = string.Format("select\n  t.id, t.mst_guard_id, {1} as training_value, \n  (case when t.training_count=0 then m.max_training_value else t.max_training_value end) as max_training_value,\n  t.training_count, t.mst_enchant_id_1, t.mst_enchant_id_2, t.mst_enchant_id_3, t.mst_enchant_id_4, t.mst_enchant_id_5, t.mst_enchant_id_6, t.trn_character_stack_id, t.isLock,\n  m.name, m.rare, m.sale_price, m.physical_defense, m.magic_defense, m.evasion_rate, m.type, m.asset_bundle_id, m.type,\n  m.id as sort_mst_id, t.id as sort_trn_id,\n  case when {1}>0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where m2.training={1})\n    else 0\n  end as training_defense,\n  case when {1}>0 and (select count() from mst_training_status where sub_id=m.id)>0\n    then (select magic_defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where m2.training={1})\n    else 0\n  end as training_magic_defense,\n  (select ifnull(max(training), 0) from mst_training_status where sub_id=m.id) as training_limit\n  from trn_guard_stack as t join mst_guard as m on t.mst_guard_id=m.id\n  where t.id={0};", equipment.id, next_training_value);

                // dt is also the Weapon section's variable, reused here for the same reason.
                if (!SqliteManager.ExecuteQuery(query, out dt))
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                var guard = new Guard(dt.Rows[0]);
                // The guard's maximum is raised and capped at training_limit, the same way as for
                // the weapon.
                guard.max_training_value += addMaxTraining;
                if (guard.max_training_value > guard.training_limit) { guard.max_training_value = guard.training_limit; }
                return guard;
        }
        // Only weapons and guards can be previewed. Other goods types return null.
        return null;
    }

    //エンチャントを取得する
    public static common.Enchant GetEnchant(int mst_enchant_id)
    {
        // Reads one mst_enchant row by id and wraps it in common.Enchant, not the mst.mst_Enchant
        // type that GetEnchants builds. A missing id or failed query returns null.
        var query = string.Format("select * from mst_enchant where id={0}", mst_enchant_id);
        DataTable dt;
        if (!SqliteManager.ExecuteQuery(query, out dt))
        {
            return null;
        }
        if (dt.Rows.Count == 0)
        {
            return null;
        }
        return new common.Enchant(dt.Rows[0]);
    }

}
