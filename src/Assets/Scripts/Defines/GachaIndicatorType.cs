namespace def {
    /// <summary>
    /// ガチャ一覧のインジケーターの種類
    /// </summary>
    /// <remarks>
    /// GachaScene.indicatorArray（インジケーターのプレハブ）の index。
    /// </remarks>
    public enum GachaIndicatorType {
        /// <summary>
        /// Each value indexes indicatorArray, so the prefab order must match.
        /// </summary>
        RG = 0,             // 金貨
        AdventurePoint = 1, // 銀貨
        Ticket = 2,         // 手形
        Limit = 3,          // 期間限定
    }
}
