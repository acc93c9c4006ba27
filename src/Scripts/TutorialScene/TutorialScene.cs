/*
 * Collects a new player's name, clan name and birthday, validates them, shows them on a
 * confirmation panel and posts the registration to the server. The panels switch in the order
 * input, confirm, end, and the return button goes back from confirm to input. RegisterCallback
 * writes the server's result to the local player database, sets up the party and shows the end
 * panel. The end panel's button returns to the Title scene.
 */
using System;
using System.Text.RegularExpressions;
using util;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// チュートリアルシーン.
/// </summary>
public class TutorialScene : MonoBehaviour
{
    /// <summary>
    /// 神名.
    /// </summary>
    [SerializeField]
    private InputField NameIuputField;

    /// <summary>
    /// 氏族名.
    /// </summary>
    [SerializeField]
    private InputField ClanNameInputField;

    /// <summary>
    /// 生年.
    /// </summary>
    [SerializeField]
    private InputField BirthYearInputField;

    /// <summary>
    /// 生月.
    /// </summary>
    [SerializeField]
    private InputField BirthMonthInputField;

    /// <summary>
    /// 生日.
    /// </summary>
    [SerializeField]
    private InputField BirthDayInputField;

    /// <summary>
    /// 入力パネル.
    /// </summary>
    [SerializeField]
    private GameObject PanelInput;

    /// <summary>
    /// 確認パネル.
    /// </summary>
    [SerializeField]
    private GameObject PanelConfirm;

    /// <summary>
    /// 終了パネル.
    /// </summary>
    [SerializeField]
    private GameObject PanelEnd;

    #region 参照表示
    /// <summary>
    /// 表示用  神名.
    /// </summary>
    [SerializeField]
    private Text textName;

    /// <summary>
    /// 表示用  氏族名.
    /// </summary>
    [SerializeField]
    private Text textClan;

    /// <summary>
    /// 表示用  誕生.
    /// </summary>
    [SerializeField]
    private Text textBirth;
    #endregion

    /// <summary>
    /// 誕生日取得用の一時的な変数.
    /// </summary>
    private DateTime birthday = new DateTime();

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Start()
    {
        // 名無しの侍
        NameIuputField.text = "無名の侍";

        // 無所属
        ClanNameInputField.text = "無所属";

        // The default birthday is seven days after today's local date.
        DateTime birthdayDateTime = DateTime.Now.AddDays(7f);

        // The limits are widened while the defaults are written. They are then set to 4, 2 and 2
        // characters for what the player types.
        BirthYearInputField.characterLimit = 5;
        BirthMonthInputField.characterLimit = 3;
        BirthDayInputField.characterLimit = 3;

        BirthYearInputField.text = birthdayDateTime.Year.ToString();
        BirthMonthInputField.text = birthdayDateTime.Month.ToString();
        BirthDayInputField.text = birthdayDateTime.Day.ToString();

        BirthYearInputField.characterLimit = 4;
        BirthMonthInputField.characterLimit = 2;
        BirthDayInputField.characterLimit = 2;
    }

    #region ボタンイベント
    /// <summary>
    /// 決定ボタンが押されたとき.
    /// </summary>
    public void OnClick_RegisterButton()
    {
        AudioManager.instance.PlayYes();

        #region 入力チェック
        // 未入力ならエラー
        if (string.IsNullOrEmpty(NameIuputField.text) || string.IsNullOrEmpty(ClanNameInputField.text))
        {
            DialogManager.instance.modalDialog.ErrorMessage("入力された文字は不正です", string.Empty, false, null);
            return;
        }

        // 名前や氏の入力チェック
        if (Regex.IsMatch(NameIuputField.text, @"['`%_\\]") || Regex.IsMatch(ClanNameInputField.text, @"['`%_\\]"))
        {
            DialogManager.instance.modalDialog.ErrorMessage("使用できない文字が含まれています\n再度入力を行ってください", string.Empty, false, null);
            return;
        }

        // 誕生日入力エラーならエラー
        string strBirth = BirthYearInputField.text + "/" + BirthMonthInputField.text + "/" +BirthDayInputField.text;
        // The || short-circuits, so int.Parse runs only after TryParse has accepted the string. An
        // impossible date such as year/2/30 fails the parse, and the extra checks reject a month
        // above 12 or a day above 31. TryParse reads the string using the current culture's date
        // format.
        if (!DateTime.TryParse(strBirth , out birthday) || 12 < int.Parse(BirthMonthInputField.text) || 31 < int.Parse(BirthDayInputField.text))
        {
            DialogManager.instance.modalDialog.ErrorMessage("入力した誕生日が不正です", string.Empty, false, null);
            return;
        }

        #endregion

        // 入力パネルを非アクティブ、確認パネルをアクティブにして入力された内容に書き換える
        PanelInput.SetActive(false);
        textName.text = NameIuputField.text;
        textClan.text = ClanNameInputField.text;
        // Only month and day are shown; the year is parsed but not displayed.
        textBirth.text = birthday.Month + "月" + birthday.Day + "日";
        PanelConfirm.SetActive(true);
    }

    /// <summary>
    /// 編集確認画面の「戻る」のボタンが押されたとき.
    /// </summary>
    public void OnClick_ReturnButton()
    {
        AudioManager.instance.PlayReturn();

        PanelConfirm.SetActive(false);
        PanelInput.SetActive(true);
    }

    /// <summary>
    /// 登録確認パネルで「登録する」を押したとき.
    /// </summary>
    public void OnClick_RegisterYesButton()
    {
        AudioManager.instance.PlayYes();

        DialogManager.instance.waitDialog.Connecting();

        send.send_PlayerRegister data = new send.send_PlayerRegister();

        data.name = NameIuputField.text;
        data.clan_name = ClanNameInputField.text;
        data.clan_type = 1;
        // Sends the date parsed by the last OnClick_RegisterButton call, the only place birthday
        // is set. The confirm panel that leads here opens only after that parse succeeds.
        data.birthday = this.birthday;

        HttpManager.instance.Post<send.send_PlayerRegister>(URL.PLAYER_REGISTER , data , RegisterCallback );
    }

    private void RegisterCallback(string json)
    {
        DialogManager.instance.waitDialog.Close();

        // レスポンスチェック
        response.response_PlayerRegister res;

        // 致命的なエラーならタイトルへ戻る
        if (!util.ResponseHelper.CheckResponse(json, out res, DialogManager.instance.modalDialog, false, true, null))
        { 
            // The wait dialog was already closed above, so on failure only the response check's
            // own dialog remains.
            return;
        }

        // データをローカルDBへ書き込む
        if (!PlayerDatabase.Register(res.player_entry_result))
        {
            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true, null);
            return;
        }

        AnalyticsHelper.SetUserInfo(res.player_entry_result.trn_player.soul_id);

        // Stored as a year-month-day string taken from the game manager's current time.
        PlayerPrefsHelper.CreateAccountDatetime = GameManager.instance.GetCurrentDateTime().ToString("yyyy-MM-dd");

        // パーティメンバーの初期化
        PartyDatabase.InitPartyMembers();

        // 確認パネルを閉じて終了パネルを表示
        PanelConfirm.SetActive(false);
        PanelEnd.SetActive(true);
        AnalyticsHelper.Abandonment("action2_register");
    }

    /// <summary>
    /// 登録完了後、タイトルへ戻るポタンが押されたとき.
    /// </summary>
    public void OnClick_End()
    {
        AudioManager.instance.PlayYes();

        GameManager.instance.ChangeScene("Title", false);
    }
    #endregion

    public void setForcus(GameObject go)
    {
        // Moves UI selection to the given object through the current EventSystem.
        EventSystem.current.SetSelectedGameObject(go);
    }

}
