namespace def {
    /// <summary>
    /// コインの種類
    /// </summary>
    /// <remarks>
    /// 数値としては使われない（GameSystem の色の辞書のキー）。名前は trn_player の列名に合わせている。
    /// </remarks>
    public enum CoinType {
        /// <summary>
        /// Keep these exact lowercase names; they mirror column names.
        /// </summary>
        rg,                 // 金貨
        adventure_point,    // 銀貨
        game_coin,          // 銭貨
    }
}
