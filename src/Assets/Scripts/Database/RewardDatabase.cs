/*
 * Writes the stacks in a server reward into the local database and gets reward names through
 * RewardHelper. Reward writes the player row and the character book first, then passes each
 * add/update/delete stack to Write, which hands the three arrays to TrnManager. The first write
 * that fails ends the method with false, and the writes before it stay applied.
 */
using trn;

/// <summary>
/// 報酬のDB関係のクラス
/// </summary>
public class RewardDatabase
{
    /// <summary>
    /// 報酬（14種類のスタック）をDBに反映する
    /// 依存関係を考慮した順番（キャラクター → ユニット → 物品）で書き込む
    /// </summary>
    /// <param name="reward">報酬（ダンジョン結果・贈物受取結果などの派生クラスも可）</param>
    public static bool Reward<T>(T reward) where T : response.Reward
    {
        // A null reward has nothing to write and counts as success; past this point each stack is
        // optional, and a null stack is skipped.
        if (reward == null)
        {
            return true;
        }

        //プレイヤー
        if (reward.trn_player != null && !string.IsNullOrEmpty(reward.trn_player.soul_id))
        {
            // The player row is written only when soul_id is non-empty; a player object without
            // one is skipped rather than stored.
            if (!reward.trn_player.UpdateDatabase())
            {
                return false;
            }
        }
        //キャラクター図鑑
        if (reward.trn_character_book != null && !reward.trn_character_book.InsertDatabase())
        {
            return false;
        }
        //キャラクター
        if (reward.trn_character_stack != null && !Write<trn_CharacterStack>(reward.trn_character_stack.add, reward.trn_character_stack.update, reward.trn_character_stack.delete))
        {
            return false;
        }
        //プレイヤーユニット
        if (reward.trn_player_unit != null && !Write<trn_PlayerUnit>(reward.trn_player_unit.add, reward.trn_player_unit.update, reward.trn_player_unit.delete))
        {
            return false;
        }
        //武器
        if (reward.trn_weapon_stack != null && !Write<trn_WeaponStack>(reward.trn_weapon_stack.add, reward.trn_weapon_stack.update, reward.trn_weapon_stack.delete))
        {
            return false;
        }
        //防具
        if (reward.trn_guard_stack != null && !Write<trn_GuardStack>(reward.trn_guard_stack.add, reward.trn_guard_stack.update, reward.trn_guard_stack.delete))
        {
            return false;
        }
        //アクセサリ
        if (reward.trn_accessory_stack != null && !Write<trn_AccessoryStack>(reward.trn_accessory_stack.add, reward.trn_accessory_stack.update, reward.trn_accessory_stack.delete))
        {
            return false;
        }
        //アイテム
        if (reward.trn_item_stack != null && !Write<trn_ItemStack>(reward.trn_item_stack.add, reward.trn_item_stack.update, reward.trn_item_stack.delete))
        {
            return false;
        }
        //勾玉
        if (reward.trn_jewel_stack != null && !Write<trn_JewelStack>(reward.trn_jewel_stack.add, reward.trn_jewel_stack.update, reward.trn_jewel_stack.delete))
        {
            return false;
        }
        //精霊の種
        if (reward.trn_seed_stack != null && !Write<trn_SeedStack>(reward.trn_seed_stack.add, reward.trn_seed_stack.update, reward.trn_seed_stack.delete))
        {
            return false;
        }
        //鍛錬石
        if (reward.trn_training_stone_stack != null && !Write<trn_TrainingStoneStack>(reward.trn_training_stone_stack.add, reward.trn_training_stone_stack.update, reward.trn_training_stone_stack.delete))
        {
            return false;
        }
        //チケット
        if (reward.trn_ticket_stack != null && !Write<trn_TicketStack>(reward.trn_ticket_stack.add, reward.trn_ticket_stack.update, reward.trn_ticket_stack.delete))
        {
            return false;
        }
        //召喚
        if (reward.trn_summon_series != null && !Write<trn_SummonSeries>(reward.trn_summon_series.add, reward.trn_summon_series.update, reward.trn_summon_series.delete))
        {
            return false;
        }
        //開放ダンジョン
        if (reward.trn_dungeon_release != null && !Write<trn_DungeonRelease>(reward.trn_dungeon_release.add, reward.trn_dungeon_release.update, reward.trn_dungeon_release.delete))
        {
            return false;
        }

        // Reaching here means every stack that was present was written; dungeon releases go
        // through Write as plain inserts, unlike Login, which deletes each added release before
        // inserting it.
        return true;
    }

    /// <summary>
    /// 報酬の名前を返す（マスターの名前、銭貨・金貨・銀貨は通貨名）
    /// </summary>
    /// <param name="type">報酬種別</param>
    /// <param name="mst_id">マスターのid</param>
    public static string GetMasterName(def.RewardType type, int mst_id)
    {
        // Passes the call straight to RewardHelper.MstName, so the naming rules for currencies and
        // master names live there.
        return RewardHelper.MstName(type, mst_id);
    }

    /// <summary>
    /// スタックの追加・更新・削除をDBに反映する
    /// </summary>
    private static bool Write<T>(T[] add, T[] update, T[] delete) where T : TrnBase
    {
        // && short-circuits, so additions run first, then updates, then deletions, and a failed
        // step stops the ones after it; for example, if Insert fails, Update and Delete never run
        // and false is returned.
        return TrnManager.Insert<T>(add) && TrnManager.Update<T>(update) && TrnManager.Delete<T>(delete);
    }
}
