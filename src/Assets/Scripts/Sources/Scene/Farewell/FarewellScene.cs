/*
 * Lets the player pick up to SELECT_MAX characters to send away, either by tapping cells or
 * through an automatic pass, and posts the picks to the server. Taps add or remove ids in
 * selectCharacters, and RefreshSelected pushes that list back to every cell, the buttons and the
 * coin total. Confirming runs a chain of dialogs: a summary question, then a second warning only
 * for rare or party members. ConnectFarewell then posts the ids, and IndependenceCallback applies
 * the result and opens the result panel. isAutoDialog marks the automatic flow so that cancelling
 * a dialog there discards the picks it made.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using send;
using UnityEngine;
using response;
using def;
using common;

public class FarewellScene : MonoBehaviour
{
    /// <summary>
    /// Upper bound on picks per request. Manual taps beyond it show a message, and the automatic
    /// pass stops at it.
    /// </summary>
    public const int SELECT_MAX = 10;

    [Header("Inspectors")]
    [SerializeField] private SubTitle subTitle;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private Text charaCountText;
    [SerializeField] private Button resetButton;
    [SerializeField] private Button farewellButton;
    [SerializeField] private Button autoFarewellButton;
    [SerializeField] private SortOpenButton sortOpenButton;
    [SerializeField] private Text moneyText;

    [Header("Panels")]
    [SerializeField] private CheckFarewellPanel checkFarewellPanel;

    [Header("Prefabs")]
    [SerializeField] private CharacterCellButton characterCellButtonPrefab;

    List<common.Character> characterList;

    /// <summary>
    /// Cells in current on-screen order. ExecSort replaces this list, and lookups and the automatic
    /// pass walk it.
    /// </summary>
    List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();
    /// <summary>
    /// Chosen stack ids in pick order; a cell's index in this list is its displayed pick number.
    /// </summary>
    List<long> selectCharacters = new List<long>();

    /// <summary>
    /// Coin balance taken just before the request, used to work out how many coins the response
    /// added.
    /// </summary>
    long beforeGameCoin;
    int farewellGameCoin;

    /// <summary>
    /// Each flag is set when that dialog's yes fires, so the close callbacks can tell an accept
    /// from a cancel.
    /// </summary>
    bool isDialogQuestionYes;
    bool isDialogConfirmYes;
    bool isAutoDialog;

    private void Start()
    {
        util.MonoSingleton<GameManager>.instance.InitMenuScene();

        subTitle.SetInformation("◆旅立ち　<size=24>志士を選択してください</size>");
        sortOpenButton.Setup(
            PlayerPrefsHelper.SortCharaFarewell,
            PlayerPrefsHelper.SortCharaFarewellOrder,
            OnCloseSortDialog);

        Refresh();
    }

    /// <summary>
    /// On return from the Status scene after a lock change, swaps in fresh data for that character.
    /// If it is now locked, it is dropped from the selection so a locked character does not stay
    /// picked.
    /// </summary>
    private void OnSceneResume(string prevScene)
    {
        if (prevScene == "Status" && util.MonoSingleton<GameManager>.instance.isChangeLockChara)
        {
            common.Character chara = CharacterDatabase.GetCharacterData(util.MonoSingleton<GameManager>.instance.selectStatusCharacter);

            int idx = SearchCharacterIndex(util.MonoSingleton<GameManager>.instance.selectStatusCharacter);
            characterList[idx] = chara;

            CharacterCellButton cell = SearchCharacterCellButton(util.MonoSingleton<GameManager>.instance.selectStatusCharacter);
            cell.SetInformation(chara);
            cell.RefreshInteractable();

            if (chara.IsLock && selectCharacters.Contains(chara.id))
            {
                selectCharacters.Remove(chara.id);
                RefreshSelected();
            }
        }
    }

    /// <summary>
    /// Resets the whole screen: clears picks and the coin display, and restores the button layout
    /// for an empty selection. It detaches handlers from the old cells before dropping them, then
    /// rebuilds the list.
    /// </summary>
    public void Refresh()
    {
        isAutoDialog = false;

        resetButton.interactable = false;
        farewellButton.gameObject.SetActive(false);
        autoFarewellButton.gameObject.SetActive(true);

        selectCharacters.Clear();
        moneyText.text = "0";
        RemoveListners();
        characterCellButtons.Clear();

        CreateCharaList();
    }

    void RefreshSelected()
    {
        // During the automatic pass the reset, farewell and auto buttons are left alone, so they
        // do not flip as picks are added one by one.
        if (!isAutoDialog)
        {
            resetButton.interactable = (selectCharacters.Count > 0);
            farewellButton.gameObject.SetActive((selectCharacters.Count > 0));
            autoFarewellButton.gameObject.SetActive((selectCharacters.Count == 0));
        }

        for (int i = 0; i < characterCellButtons.Count; i++)
        {
            CharacterCellButton cell = characterCellButtons[i];
            // IndexOf gives the zero-based pick position, or -1 for a cell that is not selected.
            cell.SetSelectNum(selectCharacters.IndexOf(cell.TrnCharacterStackID));
        }

        // The total is recomputed from the whole selection each time, so removals lower it too.
        CharacterDatabase.GetFarewellGameCoin(selectCharacters, out farewellGameCoin);
        moneyText.text = farewellGameCoin.ToCommaFormat();
    }

    private void OnEnable()
    {
        util.MonoSingleton<GameManager>.instance.OnSceneResume += OnSceneResume;
    }

    private void OnDisable()
    {
        util.MonoSingleton<GameManager>.instance.OnSceneResume -= OnSceneResume;
    }

    private void OnDestroy()
    {
        RemoveListners();
    }

    // =================================================
    //                初期化・破棄
    // =================================================

    void CreateCharaList()
    {
        // Destroys the existing cells, then builds one cell per owned character with its sortie
        // flag, party number (-1 if in none) and lock state, and finally applies the saved sort.
        ExtensionTransform.DestroyChildren(scrollRect.content);

        Dictionary<long, int> belongParties = PartyDatabase.GetAllPartyMembers();
        List<long> sorties = CharacterDatabase.GetSortieIDs();

        characterList = CharacterDatabase.GetCharacters();
        Player player = PlayerDatabase.GetPlayerData();

        //所持数の欄
        int charaCount = characterList.Count;
        charaCountText.text = "所持数　" + charaCount + "/" + player.max_unique_character_number;
        // The count turns red once the owned total reaches the player's cap.
        if (charaCount >= player.max_unique_character_number)
        {
            charaCountText.color = Color.red;
        }
        else
        {
            charaCountText.color = Color.white;
        }

        common.Character leader = PartyDatabase.GetFirstPartyLeader();

        for (int i = 0; i < characterList.Count; i++)
        {
            CharacterCellButton cell = scrollRect.content.InstantiateChild<CharacterCellButton>(characterCellButtonPrefab.gameObject);
            characterCellButtons.Add(cell);

            common.Character c = characterList[i];

            int partyNumber = -1;
            if (belongParties.ContainsKey(c.id))
            {
                partyNumber = belongParties[c.id];
            }

            bool isLock = c.IsLock;
            // The first party's leader is shown as locked even when its own flag is not set.
            if (c.id == leader.id) isLock = true;

            cell.SetInformation(c, sorties.Contains(c.id), partyNumber, isLock);
            cell.OnClickCharacterCell += OnClickCharaListCell;
        }

        var param = new SortParam(PlayerPrefsHelper.SortCharaFarewell, PlayerPrefsHelper.SortCharaFarewellOrder);
        ExecSort(param);
    }

    //リストの任意のキャラをタッチした時
    private void OnClickCharaListCell(long trn_character_stack_id)
    {
        util.MonoSingleton<AudioManager>.instance.PlaySelect();

        // idx is -1 when not yet picked. A pick appends to the end, and an unpick removes the id
        // so that later picks move up one number.
        int idx = selectCharacters.IndexOf(trn_character_stack_id);

        //まだ選択されていなかった場合
        if (idx < 0)
        {
            //上限に達している
            if (this.selectCharacters.Count >= SELECT_MAX)
            {
                util.MonoSingleton<DialogManager>.instance.modalDialog.Message(
                    "一度に" + SELECT_MAX + "人までしか" + System.Environment.NewLine + "選択できません");
                return;
            }

            this.selectCharacters.Add(trn_character_stack_id);
        }
        //既に選択されていた場合
        else
        {
            this.selectCharacters.Remove(trn_character_stack_id);
        }

        RefreshSelected();
    }

    //リセットボタンを押した時
    public void OnClick_ResetButton()
    {
        util.MonoSingleton<AudioManager>.instance.PlaySelect();

        this.selectCharacters.Clear();
        RefreshSelected();
    }

    //自動旅立ちボタンを押した時
    public void OnClick_AutoFarewellButton()
    {
        // The auto button is visible only while the selection is empty, per RefreshSelected.
        // isAutoDialog is set before the coroutine starts so the button layout stays fixed during
        // the pass.
        util.MonoSingleton<AudioManager>.instance.PlayYes();
        isAutoDialog = true;

        util.MonoSingleton<DialogManager>.instance.waitDialog.Blocking();

        StartCoroutine(AutoFarewellCoroutine());
    }

    /// <summary>
    /// Collects ids of Disposable cells in display order, then selects the first min(count,
    /// SELECT_MAX) of them one per loop pass, with two 30 fps waits after each pass. Status 0
    /// scrolls to the top, status 1 adds picks, and status 2 pauses briefly and leaves the loop.
    /// With 3 disposable cells there are three passes in status 1, then status 2, then the summary
    /// dialog opens.
    /// </summary>
    IEnumerator AutoFarewellCoroutine()
    {
        int status = 0;
        int n = 0;

        List<long> selectableList = new List<long>();
        for (int i = n; i < characterCellButtons.Count; i++)
        {
            if (characterCellButtons[i].Disposable)
            {
                selectableList.Add(characterCellButtons[i].TrnCharacterStackID);
            }
        }

        int selectCount = (selectableList.Count > SELECT_MAX) ? SELECT_MAX : selectableList.Count;

        if (selectCount == 0)
        {
            // Closes the blocking wait dialog opened by the auto button before showing the error,
            // so the screen is not left blocked.
            util.MonoSingleton<DialogManager>.instance.waitDialog.Close();

            util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage("旅立ちできる志士はいません");
            yield break;
        }

        while (true)
        {
            if (status == 0)
            {
                status = 1;
                scrollRect.verticalNormalizedPosition = 1.0f;
            }
            else if (status == 1)
            {
                util.MonoSingleton<AudioManager>.instance.PlaySelect();
                this.selectCharacters.Add(selectableList[n]);
                RefreshSelected();

                n++;
                if (n == selectCount)
                {
                    status = 2;
                }
            }
            else if (status == 2)
            {
                yield return def.Time.WAIT_FOR_SECOND_0_1;
                break;
            }

            yield return def.Time.WAIT_FOR_FPS_30;
            yield return def.Time.WAIT_FOR_FPS_30;
        }

        util.MonoSingleton<DialogManager>.instance.waitDialog.Close();
        ExecFarewell();
    }

    //旅立ちボタンを押した時
    public void OnClick_Farewell()
    {
        util.MonoSingleton<AudioManager>.instance.PlayYes();

        isAutoDialog = false;
        ExecFarewell();
    }

    /// <summary>
    /// Builds a summary listing each pick's rarity and name with level, plus the coin total from
    /// the last RefreshSelected, and asks for confirmation. isDialogQuestionYes is cleared first so
    /// the close callback only sees this dialog's answer.
    /// </summary>
    void ExecFarewell()
    {
        isDialogQuestionYes = false;

        string msg = "以下の志士を旅立ちさせます\n\n<size=24>";
        for (int i = 0; i < selectCharacters.Count; i++)
        {
            common.Character c = CharacterDatabase.GetCharacterData(selectCharacters[i]);
            msg += ((Rarity)c.rare).ToString() + "　　";
            msg += c.NameAndLevel + "\n";
        }
        msg += "</size><color=yellow>※旅立ちさせた志士はいなくなります</color>\n\n";

        msg += "<color=" + GameSystem.GetCoinHtmlString(CoinType.game_coin) + ">";
        msg += "合計 銭貨 : " + farewellGameCoin.ToCommaFormat() + " 枚</color>";
        msg += "\n\nよろしいですか？";

        util.MonoSingleton<DialogManager>.instance.modalDialog.Question(msg, "旅立ち確認",
            new UnityEngine.Events.UnityAction(QuestionYesCallback), QuestionCloseCallback);
    }

    /// <summary>
    /// In the automatic flow, closing without yes discards the automatic picks and ends that flow;
    /// a manual selection is kept.
    /// </summary>
    public void QuestionCloseCallback(int n)
    {
        if (isAutoDialog && !isDialogQuestionYes)
        {
            selectCharacters.Clear();
            RefreshSelected();
            isAutoDialog = false;
        }
    }

    /// <summary>
    /// Checks selected cells for rarity above UC or party membership. With neither, the request
    /// goes out at once; otherwise a second warning names whichever cases apply.
    /// </summary>
    void QuestionYesCallback()
    {
        isDialogQuestionYes = true;
        util.MonoSingleton<AudioManager>.instance.PlayYes();
        bool isHighRareder = false;
        bool isParty = false;
        for (int i = 0; i < characterCellButtons.Count; i++)
        {
            CharacterCellButton cell = characterCellButtons[i];
            if (!cell.IsSelected)
            {
                continue;
            }


            if (cell.GetCharacter.rare > (int)Rarity.UC)
            {
                isHighRareder = true;
            }
            if (cell.IsParty)
            {
                isParty = true;
            }
        }

        if (!isHighRareder && !isParty)
        {
            ConnectFarewell();
            return;
        }

        isDialogConfirmYes = false;
        string msg = "旅立ちする志士の中に\n\n<color=yellow>";
        if (isHighRareder)
        {
            msg += "レア R 以上の志士\n";
        }
        if (isParty)
        {
            msg += "部隊に編成中の志士\n";
        }

        msg += "</color>\nが含まれています\n\n";
        msg += "本当によろしいですか？";

        util.MonoSingleton<DialogManager>.instance.modalDialog.Question(msg,
            "旅立ち確認", ConfirmYesCallback, ConfirmCloseCallback);
    }

    /// <summary>
    /// Same rule as QuestionCloseCallback, applied to the second warning dialog.
    /// </summary>
    public void ConfirmCloseCallback(int n)
    {
        if (isAutoDialog && !isDialogConfirmYes)
        {
            selectCharacters.Clear();
            RefreshSelected();
            isAutoDialog = false;
        }
    }

    void ConfirmYesCallback()
    {
        isDialogConfirmYes = true;
        ConnectFarewell();
    }

    /// <summary>
    /// Records the coin balance, shows the connecting dialog and posts the selected ids; the answer
    /// arrives in IndependenceCallback.
    /// </summary>
    void ConnectFarewell()
    {
        isDialogQuestionYes = true;
        util.MonoSingleton<AudioManager>.instance.PlayYes();

        beforeGameCoin = PlayerDatabase.GetPlayerData().game_coin;

        util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();

        send_Independence send = new send_Independence(selectCharacters);
        util.MonoSingleton<HttpManager>.instance.Post<send_Independence>(URL.INDEPENDENCE, send, IndependenceCallback);
    }

    /// <summary>
    /// Closes the wait dialog first, then stops on a failed response check or a failed local write.
    /// On success it updates the temple count and passes the coin gain to the result panel: 1,000
    /// before and 1,500 in the response gives 500.
    /// </summary>
    void IndependenceCallback(string json)
    {
        util.MonoSingleton<DialogManager>.instance.waitDialog.Close();

        response_Independence response;
        if (!util.ResponseHelper.CheckResponse<response_Independence>(
            json,
            out response,
            util.MonoSingleton<DialogManager>.instance.modalDialog))
        {
    		return;
    	}

        if (!TempleDatabase.Farewell(response))
        {
            util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
            return;
        }

        util.MonoSingleton<MenuManager>.instance.UpdateTempleCount();

        long getGameCoin = response.trn_player.Game_coin - beforeGameCoin;

        checkFarewellPanel.Open(response, getGameCoin);
    }

    void RemoveListners()
    {
        for (int i = 0; i < characterCellButtons.Count; i++)
        {
            CharacterCellButton cell = characterCellButtons[i];
            // Skips list entries whose objects Unity has already destroyed.
            if (!cell) continue;

            cell.OnClickCharacterCell -= OnClickCharaListCell;
        }
    }

    public void ChangeSubScene(string sceneName)
    {
        util.MonoSingleton<GameManager>.instance.ChangeSubScene(sceneName);
    }

    void OnCloseSortDialog(SortParam sortParam)
    {
        ExecSort(sortParam);
    }

    /// <summary>
    /// Saves the sort choice, then orders cells by the id sequence the database returns for it,
    /// skipping ids without a cell. Lookups run against the old field list while the local list is
    /// built, so the field is replaced only afterwards. Order 1 reverses the list except for the 部隊
    /// sort, and cells take sibling indices from 1 upward in the new order.
    /// </summary>
    void ExecSort(SortParam sortParam)
    {
        var sort = sortParam.name;
        var order = sortParam.order;

        PlayerPrefsHelper.SortCharaFarewell = sort;
        PlayerPrefsHelper.SortCharaFarewellOrder = order;

        List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();
        foreach (long cid in CharacterDatabase.GetCharacters(sort, order))
        {
            CharacterCellButton button = SearchCharacterCellButton(cid);
            if (button)
            {
                characterCellButtons.Add(button);
            }
        }

        this.characterCellButtons.Clear();
        this.characterCellButtons = characterCellButtons;
        if (sort != "部隊" && order == 1)
            this.characterCellButtons.Reverse();

        for (int i = 0; i < this.characterCellButtons.Count; i++)
        {
            this.characterCellButtons[i].SetSort(sort);
            this.characterCellButtons[i].transform.SetSiblingIndex(i + 1);
        }
    }

    /// <summary>
    /// Linear search; returns -1 when the id is absent.
    /// </summary>
    private int SearchCharacterIndex(long id)
    {
        for (int i = 0; i < characterList.Count; i++)
        {
            if (characterList[i].id == id)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Linear search over the cells; returns null when none matches.
    /// </summary>
    private CharacterCellButton SearchCharacterCellButton(long id)
    {
        for (int i = 0; i < characterCellButtons.Count; i++)
        {
            if (characterCellButtons[i].GetCharacter.id == id)
            {
                return characterCellButtons[i];
            }
        }

        return null;
    }

    //戻るボタンを押した時
    public void OnClick_ReturnButton()
    {
        util.MonoSingleton<AudioManager>.instance.PlayReturn();
        ChangeSubScene("Temple");
    }
}
