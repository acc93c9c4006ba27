namespace def {
    /// <summary>
    /// ガチャの支払い方法（mst_summon_series.pay_type）
    /// </summary>
    /// <remarks>
    /// 列の値をそのままキャストする（Gacha）。支払いアイコンの画像は paySprite[(int)pay_type]。
    /// </remarks>
    public enum GachaPayType {
        /// <summary>
        /// Cast straight from the column, so a new value needs a paySprite entry.
        /// </summary>
        Free = 0,           // 無料
        AdventurePoint = 1, // 銀貨
        RG = 2,             // 金貨
        Ticket = 3,         // 手形
    }
}
