/*
 * Turns a zero-based party index into its display name, taking it from the ten-name table or
 * building a name for larger indices.
 */
namespace def {
    /// <summary>
    /// 部隊の定義
    /// </summary>
    public static class defParty {
        /// <summary>
        /// 部隊名（party_index の順）
        /// </summary>
        private static readonly string[] PARTY_NAME = new string[] {
            "一番隊", "二番隊", "三番隊", "四番隊", "五番隊",
            "六番隊", "七番隊", "八番隊", "九番隊", "十番隊" };

        /// <summary>
        /// 部隊名を取得
        /// </summary>
        /// <param name="partyIndex">部隊のインデックス（0始まり）</param>
        /// <returns>部隊名（一番隊、二番隊…）。インデックスが負なら空文字</returns>
        public static string GetPartyName(int partyIndex)
        {
            if (partyIndex < 0) {
                return string.Empty;
            }
            if (partyIndex < PARTY_NAME.Length) {
                return PARTY_NAME[partyIndex];
            }
            // Past the table the number is built from the index, e.g. index 10 gives 10 + 1 = 11
            // and so "11番隊", written with Arabic digits.
            return (partyIndex + 1) + "番隊";
        }
    }
}
