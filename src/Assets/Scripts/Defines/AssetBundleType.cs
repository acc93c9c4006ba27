namespace def {
    /// <summary>
    /// AssetBundleGetter で読み込むアセットバンドルの種類
    /// </summary>
    /// <remarks>
    /// 数値としては使われない（AssetBundleGetter のパス・名前の辞書のキー）。
    /// </remarks>
    public enum AssetBundleType {
        /// <summary>
        /// Each member's name is the key, so keep the exact lowercase spelling.
        /// </summary>
        audio,              // audio/
        /// <summary>
        /// CharacterBookDetailPanel.Open passes this with asset_bundle_id as a string.
        /// </summary>
        chara_port,         // chara/port/chara_port_00000
        chara_navi,         // chara/navi/chara_navi_00000
        mons,               // mons/mons
        gacha,              // gacha/gacha_00000
        bg,                 // bg/
        battlefieldlist,    // battlefield/list/battlefield_list_00000
    }
}
