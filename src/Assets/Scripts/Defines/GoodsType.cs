namespace def {
    /// <summary>
    /// 物品の種類
    /// </summary>
    /// <remarks>
    /// 0始まり：タブの index をそのままキャストし（BuyScene、SellScene、鍛冶屋、改良）、
    /// サーバへは +1 した値を送る（boltac_shop_kind、enchant_kind）。
    /// ToString().ToLower() がテーブル名（trn_xxx_stack、mst_xxx）になる。
    /// </remarks>
    public enum GoodsType {
        /// <summary>
        /// The server gets one more than this: Weapon sends 1 and Item sends 4.
        /// </summary>
        Weapon = 0,     // 武器
        Guard = 1,      // 防具
        Accessory = 2,  // 装飾品
        Item = 3,       // 道具
    }
}
