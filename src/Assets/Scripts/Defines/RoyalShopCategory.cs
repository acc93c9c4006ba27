/*
 * Gives each royal shop category the number of the RewardType with the same name, so one column
 * value can be read either way.
 */
namespace def {
    /// <summary>
    /// 御用達の商品カテゴリ（mst_royal_shop.category）
    /// </summary>
    /// <remarks>
    /// 列の値と (int) で比較される。番号は報酬の種類（RewardType）と同じにしている。
    /// </remarks>
    public enum RoyalShopCategory {
        Ticket = RewardType.Ticket,
        Weapon = RewardType.Weapon,
        Guard = RewardType.Guard,
        Accessory = RewardType.Accessory,
        Item = RewardType.Item,
        Character = RewardType.Character,
        /// <summary>
        /// The numbers jump from 6 to 12 here: DungeonRelease through AdventurePoint have no shop
        /// category.
        /// </summary>
        TrainingStone = RewardType.TrainingStone,
        Jewel = RewardType.Jewel,
        Seed = RewardType.Seed,
    }
}
