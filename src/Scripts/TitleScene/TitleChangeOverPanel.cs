/*
 * Handles the data-transfer input panel: it checks the entered password, posts it to the server
 * and, on success, starts the game with a sync. OnClick_ChangeOverButton validates the text and
 * sends it. PlayerLoadCallback saves the returned login id, sets the sync flag and shows a success
 * message. Dismissing that message starts the game through TitleScene. The return button switches
 * back to the notice panel.
 */
using System;
using Dialog;
using UnityEngine;
using UnityEngine.UI;
using util;
using System.Text.RegularExpressions;

/// <summary>
/// データ引き継ぎ入力パネルクラス
/// </summary>
public class TitleChangeOverPanel : MonoBehaviour
{
    [Header("Inspector")]

    // パスワード入力欄
    [SerializeField]
    private InputField PasswordInputField;

    // TitleScene
    [SerializeField]
    private TitleScene titleScene;

    // TitleChangeOverNoticePanel
    [SerializeField]
    private TitleChangeOverNoticePanel changeOverNoticePanel;

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// データ引き継ぎ入力パネルを開く
    /// </summary>
    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// データ引き継ぎ入力パネルを閉じる
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 引き継ぎボタン押下
    /// </summary>
    public void OnClick_ChangeOverButton()
    {
        AudioManager.instance.PlayYes();

        // The whole text must be one or more ASCII letters or digits. For example, "abc123"
        // passes, while "abc-1" and an empty field fail.
        if (!Regex.Match(this.PasswordInputField.text, @"^[a-zA-Z0-9]+$").Success) {
            // 入力されたパスワードが半角英数じゃなかった
            DialogManager.instance.modalDialog.Message("入力できるのは半角英数字のみです");
            return;
        }

        DialogManager.instance.waitDialog.Connecting();

        // サーバにパスを送り、引継ぎを行う
        send.send_PlayerLoad param = new send.send_PlayerLoad();
        // The same field text that passed the check is sent.
        param.password = this.PasswordInputField.text;
        HttpManager.instance.Post<send.send_PlayerLoad>(URL.PLAYER_LOAD, param, this.PlayerLoadCallback);
    }

    /// <summary>
    /// データ引き継ぎ完了後処理
    /// </summary>
    /// <param name="json">データ</param>
    private void PlayerLoadCallback(string json)
    {
        // The wait dialog opened before the post is closed first, so every path below starts
        // without it.
        DialogManager.instance.waitDialog.Close();

        response.response_PlayerLoad response;
        // No dialog is passed here, so the error cases below choose their own messages.
        if (!util.ResponseHelper.CheckResponse(json, out response, null, false)) {
            // An empty reply means a connection error, and a reply flagged as an error means the
            // ID was wrong. Any other failure returns without a message.
            if (string.IsNullOrEmpty(json)) {
                // データ受け取り失敗
                DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.ConnectError);
            } else if (response.IsError) {
                // IDが見つからない
                DialogManager.instance.modalDialog.ErrorMessage("引き継ぎIDが違います");
            }
            // On every failure the panel stays open, so the user can edit the password and retry.
            return;
        }
        // IDを保存
        PlayerDatabase.SetLoginId(response.login_id);

        // 同期
        PlayerPrefsHelper.IsPlayerDataSync = true;

        // ダイアログ表記
        DialogManager.instance.modalDialog.Message("データ引き継ぎに成功しました"
            + System.Environment.NewLine + "タップで同期を開始します", "データ引き継ぎ", this.Execute_AfterChangeOver);
    }

    /// <summary>
    /// 引き継ぎ終わってから始める
    /// </summary>
    /// <param name="n"></param>
    private void Execute_AfterChangeOver(int n)
    {
        // ゲーム開始
        this.titleScene.OnClick_StartButton();
    }

    /// <summary>
    /// 戻るボタン押下
    /// </summary>
    public void OnClick_ReturnButton()
    {
        // Closing this panel and opening the notice panel swaps one for the other, with no
        // animation.
        AudioManager.instance.PlayReturn();

        // 引き継ぎ注意パネルに戻る
        this.Close();
        this.changeOverNoticePanel.Open();
    }
}
