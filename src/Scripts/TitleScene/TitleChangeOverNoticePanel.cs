using Dialog;
using UnityEngine;
using util;

/// <summary>
/// データ引き継ぎ注意パネルクラス
/// </summary>
public class TitleChangeOverNoticePanel : MonoBehaviour
{
    /// <summary>
    /// Two panels swap with each other: Yes here opens the input panel, and Return there reopens
    /// this one.
    /// </summary>
    [Header("Inspector")]

    // データ引き継ぎ入力画面
    [SerializeField]
    private TitleChangeOverPanel changeOverPanel;

    // Webビューダイアログ
    [SerializeField]
    private WebViewDialog webViewDialog;

    /// <summary>
    /// 開始関数
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// データ引き継ぎ注意パネルを開く
    /// </summary>
    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// データ引き継ぎ注意パネルを閉じる
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 規約ボタン押下コールバック
    /// </summary>
    public void OnClick_OpenWebView()
    {
        // The web view opens over this panel, which stays active beneath it.
        AudioManager.instance.PlayYes();

        // ChangeOverWebViewを開く
        this.webViewDialog.Open(URL.CHANGEOVER);
    }

    /// <summary>
    /// 注意をはいボタン押下コールバック
    /// </summary>
    public void OnClick_YesButton()
    {
        AudioManager.instance.PlayYes();

        // This closes first so that only the input panel remains shown.
        this.Close();

        // 引き継ぎ入力パネルを開く
        this.changeOverPanel.Open();
    }

    /// <summary>
    /// 注意をいいえボタン押下コールバック
    /// </summary>
    public void OnClick_NoButton()
    {
        AudioManager.instance.PlayReturn();

        // 戻る
        this.Close();
    }
}
