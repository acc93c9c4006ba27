namespace def {
    /// <summary>
    /// 報酬の種類（サーバの reward_type）
    /// </summary>
    /// <remarks>
    /// サーバの値をそのままキャストする（ContinueReward.reward_type）。
    /// 番号は RewardHelper.MstName の並び順に 1 から振っている。
    /// 御用達のカテゴリ（RoyalShopCategory）も同じ番号を使う。
    /// </remarks>
    public enum RewardType {
        /// <summary>
        /// Raw server numbers. RoyalShopCategory reuses them, so renumbering here also changes the
        /// shop category comparisons.
        /// </summary>
        Ticket = 1,             // 手形
        Weapon = 2,             // 武器
        Guard = 3,              // 防具
        Accessory = 4,          // 装飾品
        Item = 5,               // 道具
        Character = 6,          // 志士
        DungeonRelease = 7,     // 戦場解放
        GameCoin = 8,           // 銭貨
        QuestRelease = 9,       // クエスト解放
        RG = 10,                // 金貨
        AdventurePoint = 11,    // 銀貨
        TrainingStone = 12,     // 鍛錬石
        Jewel = 13,             // 宝玉
        Seed = 14,              // 種
    }
}
