namespace def {
    /// <summary>
    /// メッセージボックスの種類（MessageBox.reward）
    /// </summary>
    /// <remarks>
    /// サーバの値をそのままキャストする：0=メッセージボックス、1=プレゼントボックス。
    /// </remarks>
    public enum PresentType {
        /// <summary>
        /// Also an index into PresentCellButton.typeSprites.
        /// </summary>
        Message = 0,    // メッセージ
        Present = 1,    // 贈物
    }
}
