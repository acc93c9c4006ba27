namespace def {
    /// <summary>
    /// レアリティ
    /// </summary>
    /// <remarks>
    /// 値は rare 列（1始まり）と同じ：(Rarity)chara.rare でキャストし、
    /// レアリティ画像は sprite[rare - 1] で引かれる。ToString() がそのまま表示名になる。
    /// </remarks>
    public enum Rarity {
        /// <summary>
        /// C is 1, so the icon index is rare - 1: GL uses 5.
        /// </summary>
        C = 1,
        UC = 2,
        R = 3,
        SR = 4,
        L = 5,
        GL = 6,
    }
}
