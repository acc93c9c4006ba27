/*
 * Keeps one persistent DialogManager that owns a modal dialog and a wait dialog as child
 * GameObjects. Both are created on first access to either property, so they survive scene loads
 * along with their parent.
 */
using UnityEngine;

/// <summary>
/// どのシーンからでも使うダイアログ(モーダル・通信待ち)を持つクラス.
/// ダイアログは自分の子として作り、シーンが変わっても残す.
/// </summary>
public class DialogManager : util.MonoSingleton<DialogManager> {

  private Dialog.ModalDialog modal = null;
  private Dialog.WaitDialog wait = null;

  /// <summary>
  /// メッセージ・質問・エラーのダイアログ
  /// </summary>
  public Dialog.ModalDialog modalDialog {
    get {
      CreateDialogs();
      return modal;
    }
  }

  /// <summary>
  /// 通信中・読み込み中の待ちダイアログ
  /// </summary>
  public Dialog.WaitDialog waitDialog {
    get {
      CreateDialogs();
      return wait;
    }
  }

  void Awake() {

    if (this != DialogManager.instance) {
      // Destroy(this) removes only this extra component, not its GameObject, so the instance
      // returned by DialogManager.instance stays the only manager.
      Destroy(this);
      return;
    }

    DontDestroyOnLoad(this.gameObject);
  }

  /// <summary>
  /// ダイアログがまだ無ければ作る(待ちダイアログはモーダルより前面に出すので後に作る)
  /// </summary>
  private void CreateDialogs() {

    if (modal == null) {
      modal = CreateDialog<Dialog.ModalDialog>("ModalDialog");
    }
    if (wait == null) {
      wait = CreateDialog<Dialog.WaitDialog>("WaitDialog");
    }
  }

  /// <summary>
  /// 閉じた状態のダイアログを子として作る
  /// </summary>
  private T CreateDialog<T>(string name) where T : Component {

    var go = new GameObject(name);
    go.transform.SetParent(this.transform, false);
    // The object is made inactive before AddComponent, so Unity holds off the new component's
    // Awake until the dialog is first activated.
    go.SetActive(false);

    return go.AddComponent<T>();
  }
}
