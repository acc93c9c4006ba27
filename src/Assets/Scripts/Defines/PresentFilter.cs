namespace def {
    /// <summary>
    /// 贈物画面の絞り込み（タブの index）
    /// </summary>
    public enum PresentFilter {
        /// <summary>
        /// Cast from the tab toggle index, so the tab order must match.
        /// </summary>
        All = 0,            // すべて
        NotReceived = 1,    // 未受取・未読のみ
    }
}
