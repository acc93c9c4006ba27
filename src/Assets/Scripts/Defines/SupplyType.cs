namespace def {
    /// <summary>
    /// 消耗品の種類
    /// </summary>
    /// <remarks>
    /// 名前はテーブル名（trn_xxx_stack、mst_xxx）と同じ。
    /// </remarks>
    public enum SupplyType {
        /// <summary>
        /// The underscores belong to the names, because each name forms a table name.
        /// </summary>
        ticket,         // 手形
        training_stone, // 鍛錬石
        jewel,          // 宝玉
        seed,           // 種
    }
}
