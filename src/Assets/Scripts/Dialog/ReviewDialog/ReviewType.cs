namespace Dialog {

  /// <summary>
  /// レビューをお願いする場面
  /// </summary>
  /// <remarks>
  /// ReviewDialog.questionString の index。
  /// </remarks>
  public enum ReviewType {
    Quest = 0,    // クエスト画面
    Option = 1,   // オプション画面
  }
}
