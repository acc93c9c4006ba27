namespace def {
    /// <summary>
    /// ソートボタンに表示するソート名の組み合わせ（GameSystem.GetSortPreset）
    /// </summary>
    public enum SortPreset {
        /// <summary>
        /// Values are implicit from 0, so inserting a member renumbers every member after it.
        /// </summary>
        Character,              // 志士
        PictureBook,            // 図鑑
        TrnGoods,               // 所持防具・装飾品
        MstGoods,               // 販売防具・装飾品
        TrnWeapons,             // 所持武器
        MstWeapons,             // 販売武器
        TrnGoodsEquip,          // 装備変更（防具・装飾品）
        TrnWeaponsEquip,        // 装備変更（武器）
        TrnItems,               // 所持道具
        TrnWeaponBlacksmith,    // 鍛冶屋（武器）
        TrnGuardBlacksmith,     // 鍛冶屋（防具）
        TrnAccessoryBlacksmith, // 鍛冶屋（装飾品）
    }
}
