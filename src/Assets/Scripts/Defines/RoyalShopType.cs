namespace def {
    /// <summary>
    /// 御用達の一覧の種類（RoyalShopDatabase.GetRoyalShopList に渡す）
    /// </summary>
    /// <remarks>
    /// 番号は限定タブがある時のタブの並び（限定、道具、志士、装備）。
    /// 道具は道具・手形・鍛錬石・宝玉・種、志士は志士、装備は武器・防具・装飾品のカテゴリ（RoyalShopCategory）。
    /// </remarks>
    public static class RoyalShopType {
        /// <summary>
        /// Int constants rather than an enum, so callers pass and compare plain ints.
        /// </summary>
        public const int Special = 0;   // 限定
        public const int Item = 1;      // 道具
        public const int Character = 2; // 志士
        public const int Equipment = 3; // 装備
    }
}
