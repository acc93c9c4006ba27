/// <summary>
/// ゲーム全体の定義
/// </summary>
public static class GameDefine
{
    /// <summary>
    /// 探索結果のランク
    /// </summary>
    /// <remarks>
    /// 探索結果のランク画像（MyPageResultAnimationPanel.resultRankSources）の index。0 はランクなし（失敗）。
    /// </remarks>
    public enum Rank
    {
        /// <summary>
        /// Real ranks start at 1 because index 0 is the failure image.
        /// </summary>
        ResultNone = 0,
        ResultB = 1,
        ResultA = 2,
        ResultS = 3,
        ResultSS = 4,
        ResultSSS = 5,
    }
}
