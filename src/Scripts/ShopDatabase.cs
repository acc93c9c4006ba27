/*
 * Loads the Boltac-shop goods from SQLite for each goods type and writes server responses for
 * buying, training and enchanting back into the local trn tables. The four list getters share
 * GetShopQuery, which joins the shop table with the master table of that type, and they build one
 * model object per row. A failed query yields an empty list, not null. Buy, Training and Enchant
 * apply the non-null parts of a response through Write. Training and Enchant share WriteEquipments
 * for the weapon, guard and accessory tables, and each method stops at the first failed write.
 */
using System.Collections.Generic;
using System.Data;

using trn;

/// <summary>
/// 職人街（ボルタック商店・鍛冶屋・改良）のDB関係のクラス
/// </summary>
public class ShopDatabase
{
    public ShopDatabase()
    {
    }

    #region 商品一覧

    /// <summary>
    /// 商店の武器一覧を取得する
    /// </summary>
    /// <returns>武器の商品一覧（id は mst_weapon の id、shop_id は mst_boltac_shop の id）</returns>
    public static List<Weapon> GetWeaponList()
    {
        // A failed query and a shop with no rows both return an empty list, so callers cannot tell
        // the two apart.
        var list = new List<Weapon>();
        DataTable dt;
        if (SqliteManager.ExecuteQuery(GetShopQuery(def.GoodsType.Weapon), out dt))
        {
            foreach (DataRow row in dt.Rows)
            {
                // Only weapons pass a second argument (true); Guard, Accessory and Item use the
                // one-argument row constructor.
                list.Add(new Weapon(row, true));
            }
        }
        return list;
    }

    /// <summary>
    /// 商店の防具一覧を取得する
    /// </summary>
    /// <returns>防具の商品一覧</returns>
    public static List<Guard> GetGuardList()
    {
        var list = new List<Guard>();
        DataTable dt;
        if (SqliteManager.ExecuteQuery(GetShopQuery(def.GoodsType.Guard), out dt))
        {
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new Guard(row));
            }
        }
        return list;
    }

    /// <summary>
    /// 商店のアクセサリ一覧を取得する
    /// </summary>
    /// <returns>アクセサリの商品一覧</returns>
    public static List<Accessory> GetAccessoryList()
    {
        var list = new List<Accessory>();
        DataTable dt;
        if (SqliteManager.ExecuteQuery(GetShopQuery(def.GoodsType.Accessory), out dt))
        {
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new Accessory(row));
            }
        }
        return list;
    }

    /// <summary>
    /// 商店のアイテム一覧を取得する
    /// </summary>
    /// <returns>アイテムの商品一覧（id は mst_item の id）</returns>
    public static List<Item> GetItemList()
    {
        var list = new List<Item>();
        DataTable dt;
        if (SqliteManager.ExecuteQuery(GetShopQuery(def.GoodsType.Item), out dt))
        {
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new Item(row));
            }
        }
        return list;
    }

    /// <summary>
    /// 商品一覧のSQLを作成する
    /// mst_boltac_shop.kind は売却・改良の送信と同じ番号（GoodsType + 1）、sub_id は各マスターの id
    /// 購入数は trn_boltac_shop から取得する（未購入なら 0）
    /// </summary>
    /// <param name="type">物品の種類</param>
    private static string GetShopQuery(def.GoodsType type)
    {
        // The lower-cased enum name picks both the master table and the id alias. For example,
        // GoodsType.Weapon gives key "weapon", table mst_weapon and column mst_weapon_id, so the
        // enum names must match the table names.
        var key = type.ToString().ToLower();
        // kind is compared with the enum value plus 1, so an enum value of 0 matches kind 1. The
        // inner join drops shop rows whose sub_id has no master row. The left join with ifnull
        // gives buy_num 0 for entries never bought. price, stock and the sale dates come from the
        // shop row.
        return string.Format("select m.*, m.id as mst_{0}_id,\n  s.id as shop_id, s.price, s.stock, ifnull(t.buy_num, 0) as buy_num, s.start_datetime, s.end_datetime,\n  m.id as sort_mst_id, s.id as sort_trn_id\nfrom mst_boltac_shop as s join mst_{0} as m on s.sub_id=m.id\n  left join trn_boltac_shop as t on t.mst_boltac_shop_id=s.id\nwhere s.kind={1}\norder by s.id;", key, (int)type + 1);
    }

    #endregion

    #region 通信結果の反映

    /// <summary>
    /// 購入結果をDBに反映する
    /// </summary>
    /// <param name="rbsb">ボルタック商店 買い物のレスポンス</param>
    public static bool Buy(response.response_BoltacShopBuy rbsb)
    {
        //武器
        if (rbsb.trn_weapon_stack != null && !Write<trn_WeaponStack>(rbsb.trn_weapon_stack.add, rbsb.trn_weapon_stack.update, rbsb.trn_weapon_stack.delete))
        {
            // The order is weapon, guard, accessory, item, then the purchase count. The first
            // failure returns false and leaves the later tables unwritten.
            return false;
        }
        //防具（ガード）
        if (rbsb.trn_guard_stack != null && !Write<trn_GuardStack>(rbsb.trn_guard_stack.add, rbsb.trn_guard_stack.update, rbsb.trn_guard_stack.delete))
        {
            return false;
        }
        //アクセサリ
        if (rbsb.trn_accessory_stack != null && !Write<trn_AccessoryStack>(rbsb.trn_accessory_stack.add, rbsb.trn_accessory_stack.update, rbsb.trn_accessory_stack.delete))
        {
            return false;
        }
        //アイテム
        if (rbsb.trn_item_stack != null && !Write<trn_ItemStack>(rbsb.trn_item_stack.add, rbsb.trn_item_stack.update, rbsb.trn_item_stack.delete))
        {
            return false;
        }
        //商店の購入数
        if (rbsb.trn_boltac_shop != null && !Write<trn_BoltacShop>(rbsb.trn_boltac_shop.add, rbsb.trn_boltac_shop.update, rbsb.trn_boltac_shop.delete))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 鍛錬結果をDBに反映する
    /// </summary>
    /// <param name="rtt">鍛錬のレスポンス</param>
    public static bool Training(response.response_TrainingTraining rtt)
    {
        //鍛錬石
        if (rtt.trn_training_stone_stack != null && !Write<trn_TrainingStoneStack>(rtt.trn_training_stone_stack.add, rtt.trn_training_stone_stack.update, rtt.trn_training_stone_stack.delete))
        {
            // Training stones are written before the equipment, so a failure here leaves all three
            // equipment tables untouched.
            return false;
        }
        // The result is that of the equipment writes; it is true when every present equipment
        // stack was written.
        return WriteEquipments(rtt.trn_weapon_stack, rtt.trn_guard_stack, rtt.trn_accessory_stack);
    }

    /// <summary>
    /// 改良（勾玉の付与）結果をDBに反映する
    /// </summary>
    /// <param name="reg">改良のレスポンス</param>
    public static bool Enchant(response.response_EnchantGrant reg)
    {
        //勾玉
        if (reg.trn_jewel_stack != null && !Write<trn_JewelStack>(reg.trn_jewel_stack.add, reg.trn_jewel_stack.update, reg.trn_jewel_stack.delete))
        {
            // Jewels go first, as in Training; a failure returns before any equipment stack is
            // written.
            return false;
        }
        return WriteEquipments(reg.trn_weapon_stack, reg.trn_guard_stack, reg.trn_accessory_stack);
    }

    /// <summary>
    /// 装備（武器・防具・アクセサリ）のスタックをDBに反映する
    /// </summary>
    private static bool WriteEquipments(response.WeaponStack weapon, response.GuardStack guard, response.AccessoryStack accessory)
    {
        // Each null stack is skipped, so a response that changes only one kind of equipment still
        // succeeds.
        if (weapon != null && !Write<trn_WeaponStack>(weapon.add, weapon.update, weapon.delete))
        {
            return false;
        }
        if (guard != null && !Write<trn_GuardStack>(guard.add, guard.update, guard.delete))
        {
            return false;
        }
        if (accessory != null && !Write<trn_AccessoryStack>(accessory.add, accessory.update, accessory.delete))
        {
            return false;
        }
        // Reached when every present stack was written, or when none was present.
        return true;
    }

    /// <summary>
    /// スタックの追加・更新・削除をDBに反映する
    /// </summary>
    private static bool Write<T>(T[] add, T[] update, T[] delete) where T : TrnBase
    {
        // Insert, Update and Delete run in that order and stop at the first false, so a failed
        // insert skips both the update and the delete.
        return TrnManager.Insert<T>(add) && TrnManager.Update<T>(update) && TrnManager.Delete<T>(delete);
    }

    #endregion
}
