/*
 * Shows the player's name, organisation name, birthday and ID, and lets the first two be edited.
 * Open fills the labels and input fields from PlayerDatabase, hides MainPanel and shows the info
 * views. The edit buttons swap an info view for its edit view. The change handlers validate the
 * input and post it, and their callbacks copy the input into the label and then swap back to the
 * info view through the modal dialog's close callback. Each label doubles as the last confirmed
 * value, so an edit is sent only when the input differs from it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

using util;

public class PlayerInfo : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    public void Open()
    {
        AudioManager.instance.PlayYes();
        EditName.SetActive(false);
        EditClan.SetActive(false);
        InfoName.SetActive(true);
        InfoClan.SetActive(true);

        var data = PlayerDatabase.GetPlayerInfoData();
        // Label and input start out equal, which is what lets OnClick_ChangeName detect an
        // untouched field.
        NameInputField.text = textName.text = data["name"].ToString();
        ClanNameInputField.text = textClan.text = data["clan_name"].ToString();

        DateTime birth;
        // If parsing fails, birth stays at DateTime's default value, so the label reads 1月1日.
        DateTime.TryParse(data["birthday"].ToString(), out birth);
        textBirth.text = birth.Month + "月" + birth.Day + "日";
        textSoulId.text = data["soul_id"].ToString();

        gameObject.SetActive(true);

        // MainPanel stays hidden until Close re-enables it.
        MainPanel.SetActive(false);
    }

    public void Close()
    {
        MainPanel.SetActive(true);
        gameObject.SetActive(false);
    }

    public void OnClick_ReturnButton()
    {
        AudioManager.instance.PlayReturn();
        Close();
    }

    public void OnClick_ChangeName()
    {
        AudioManager.instance.PlayYes();
        // 何も初見をいじってなければ何もしない
        if (textName.text == NameInputField.text)
        {
            // Unchanged input skips the request and just returns to the info view.
            closeCallbackChangeName(0);
            return;
        }

        //  単純にチェック(JSで&,=は弾かれるので入れるのやめよう
        if (Regex.IsMatch(NameInputField.text, @"['`%_\\]"))
        {
            // The pattern rejects any single quote, backtick, percent sign, underscore or
            // backslash; for example "a_b" is refused and the edit view stays open for another
            // try.
            DialogManager.instance.modalDialog.ErrorMessage("使用できない文字が含まれています\n再度入力を行ってください");
            return;
        }

        DialogManager.instance.waitDialog.Connecting();
        var sendData = new send.send_ChangeName(NameInputField.text);
        HttpManager.instance.Post<send.send_ChangeName>(URL.CHANGE_NAME, sendData, ChangeNameCallback);
    }

    public void ChangeNameCallback(string data)
    {
        DialogManager.instance.waitDialog.Close();
        if (!string.IsNullOrEmpty(data))
        {
            response.response_ChangeName result;
            if (ResponseHelper.CheckResponse(data, out result, DialogManager.instance.modalDialog))
            {
                // The label is updated only after the server accepts the change, so it keeps
                // holding the last confirmed name.
                textName.text = NameInputField.text;
                DialogManager.instance.modalDialog.Message("局長の名前を変更しました", "", closeCallbackChangeName);
            }
        }
    }
    /// <summary>
    /// The unused int parameter lets this method be passed to the modal dialog as its close
    /// callback; it is also called directly when nothing was changed.
    /// </summary>
    public void closeCallbackChangeName(int i = 0)
    {
        EditName.SetActive(false);
        InfoName.SetActive(true);
    }
    public void closeCallbackChangeClan(int i = 0)
    {
        EditClan.SetActive(false);
        InfoClan.SetActive(true);
    }
    public void OnClick_ChangeClan()
    {
        AudioManager.instance.PlayYes();

        // 何も初見をいじってなければ何もしない
        if (textClan.text == ClanNameInputField.text)
        {
            // Mirrors OnClick_ChangeName: unchanged input only closes the editor, and the same
            // character check applies before posting.
            closeCallbackChangeClan(0);
            return;
        }

        //  単純にチェック(JSで&,=は弾かれるので入れるのやめよう
        if (Regex.IsMatch(ClanNameInputField.text, @"['`%_\\]"))
        {
            DialogManager.instance.modalDialog.ErrorMessage("使用できない文字が含まれています\n再度入力を行ってください");
            return;
        }

        DialogManager.instance.waitDialog.Connecting();
        var sendData = new send.send_ChangeClanName(ClanNameInputField.text);
        HttpManager.instance.Post<send.send_ChangeClanName>(URL.CHANGE_CLAN, sendData, ChangeClanCallback);
    }

    public void ChangeClanCallback(string data)
    {
        DialogManager.instance.waitDialog.Close();
        if (!string.IsNullOrEmpty(data))
        {
            response.response_ChangeName result;
            if (ResponseHelper.CheckResponse(data, out result, DialogManager.instance.modalDialog))
            {
                textClan.text = ClanNameInputField.text;
                DialogManager.instance.modalDialog.Message("組織名を変更しました", "", closeCallbackChangeClan);
            }
        }
    }
    
    public void OnClick_EditClanNameButton()
    {
        AudioManager.instance.PlayYes();
        InfoClan.SetActive(false);
        EditClan.SetActive(true);
    }
    /// <summary>
    /// Editing is entered per field, so the name and the organisation name can be open for editing
    /// at the same time.
    /// </summary>
    public void OnClick_EditNameButton()
    {
        AudioManager.instance.PlayYes();
        InfoName.SetActive(false);
        EditName.SetActive(true);
    }

    [SerializeField]
    private InputField NameInputField = null;

    [SerializeField]
    private InputField ClanNameInputField = null;

    [SerializeField]
    private Button ChangeNameButton = null;

    [SerializeField]
    private Button ChangeClanButton = null;

    [SerializeField]
    private GameObject EditName = null;

    [SerializeField]
    private GameObject EditClan = null;

    [SerializeField]
    private GameObject InfoName = null;

    [SerializeField]
    private GameObject InfoClan = null;

    [SerializeField]
    private Text textClan = null;

    [SerializeField]
    private Text textName= null;
    
    [SerializeField]
    private Text textBirth= null;
    
    [SerializeField]
    private Text textSoulId = null;

    [SerializeField]
    private GameObject MainPanel = null;
    
}
