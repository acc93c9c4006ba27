namespace Dialog {

  /// <summary>
  /// エラーダイアログの種類
  /// </summary>
  /// <remarks>
  /// ModalDialog.ErrorMessage の ErrorTitle / ErrorText の index。
  /// 定義されていない値は汎用の「エラー」になる。
  /// </remarks>
  public enum ErrorType {
    ConnectError = 0,   // 通信エラー
    ReadError = 1,      // データ読み込みエラー
    WriteError = 2,     // データ書き込みエラー
  }
}
