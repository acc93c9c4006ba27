namespace Dialog {

  /// <summary>
  /// ダイアログの種類（ModalDialog のタイトルアイコン）
  /// </summary>
  public enum DialogType {
    None,         // アイコンなし
    Message,      // メッセージ
    Question,     // 質問
    Error,        // エラー
    Connecting,   // 通信中
    Loading,      // 読み込み中
    Blocking,     // 操作ブロック
  }
}
