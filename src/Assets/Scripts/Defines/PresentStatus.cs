namespace def {
    /// <summary>
    /// メッセージの状態（MessageBox.view_flg）
    /// </summary>
    /// <remarks>
    /// サーバの値をそのままキャストする：0=未読、1=既読、2=受け取り済み。
    /// </remarks>
    public enum PresentStatus {
        /// <summary>
        /// The list treats a message as handled at AlreadyRead and a present at Received.
        /// </summary>
        NotRead = 0,        // 未読
        AlreadyRead = 1,    // 既読
        Received = 2,       // 受け取り済み
    }
}
