namespace def {
    /// <summary>
    /// ナビが表示される場所（mst_navigator_words.place）
    /// </summary>
    /// <remarks>
    /// NavigatorDatabase が place 列と (int) で比較する。MyPage=11、Party=12 は
    /// NavigatorDatabase.GetNavigatorRandomWords の "place=11 or place=12" から。
    /// 施設の番号はセリフセットID（クエスト 10001、ガチャ 10101、寺社 10201、店 10301）の順に振っている。
    /// </remarks>
    public enum NavigatorPlace {
        /// <summary>
        /// Facility numbers 1 to 4 follow the line-set ID order, not the screen order.
        /// </summary>
        Quest = 1,      // クエスト
        GachaShop = 2,  // ガチャ屋
        Temple = 3,     // 寺社
        Shop = 4,       // 店
        /// <summary>
        /// Leader places start at 10, which puts MyPage and Party on 11 and 12, the values the
        /// query tests.
        /// </summary>
        Start = 10,     // スタート画面（部隊長）
        MyPage = 11,    // マイページ（部隊長）
        Party = 12,     // 部隊編成（部隊長）
    }
}
