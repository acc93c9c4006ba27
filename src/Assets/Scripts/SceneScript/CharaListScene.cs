/*
 * Runs the scene for picking a character to put into a party slot: the character in
 * GameManager.selectBaseCharacter is shown display-only at the top, and each other owned character
 * is listed as a tappable cell. The result goes back through GameManager.selectMaterialCharacter
 * before the scene unloads itself: -1 for return, 0 for remove, or the tapped cell's stack id.
 * Cells are built once in CreateCharaList and reordered by ExecSort, which also saves the chosen
 * sort in PlayerPrefsHelper. After the additive Status scene closes with a lock change, the
 * affected cell is reloaded from the database.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using util;
using def;
using common;
using mst;

public class CharaListScene : MonoBehaviour
{
    [Header("Inspectors")]
    [SerializeField]
    SubTitle subTitle;
    [SerializeField]
    ScrollRect scrollView;
    [SerializeField]
    Text charaCountText;
    [SerializeField]
    SortOpenButton sortOpenButton;
    [SerializeField]
    GameObject notRequiredText;
    [SerializeField]
    RectTransform iconContainer;
    [SerializeField]
    Text baseCharaName;
    [SerializeField]
    Button soubiButton;
    [SerializeField]
    Button removeButton;

    [Header("Prefab")]
    [SerializeField]
    CharacterCellButton characterCellButtonPrefab;

    List<common.Character> characterList { get; set; }
    Dictionary<long, int> belongParties { get; set; } // trn-character-stack-id => party-index
    List<long> sorties { get; set; }
    long firstPartyLeader { get; set; }

    /// <summary>
    /// Cells in display order; ExecSort replaces the list with its sorted version, and
    /// SearchCharacterCellButton and RemoveListeners walk it. The base character's cell is never
    /// added.
    /// </summary>
    List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();

    void Start()
    {
        subTitle.SetInformation("◆部隊編成　<size=24>部隊に編成する志士を選択してください</size>");

        sortOpenButton.Setup(
            PlayerPrefsHelper.SortCharaParty,
            PlayerPrefsHelper.SortCharaPartyOrder,
            OnCloseSortDialog);

        // The lists are loaded before the count text and the cells, which both read them.
        this.characterList = CharacterDatabase.GetCharacters();
        this.belongParties = PartyDatabase.GetAllPartyMembers();
        this.sorties = CharacterDatabase.GetSortieIDs();
        this.firstPartyLeader = PartyDatabase.GetFirstPartyLeader().id;

        charaCountText.text = "所持数　" + characterList.Count + "/" + PlayerDatabase.GetPlayerInfoData()["max_unique_character_number"].ToString();

        var chara = CharacterDatabase.GetCharacterData(GameManager.instance.selectBaseCharacter);
        // The first party's leader cannot be removed from its slot, so the remove button is
        // disabled when it is the base.
        if( GameManager.instance.selectBaseCharacter == this.firstPartyLeader )
        {
            removeButton.interactable = false;
        }

        // An id of 0 or below means no base character is selected; then there is nothing to equip
        // or remove, and both buttons are disabled.
        if( chara.id > 0 ) {
            var partyIndex = -1;
            if( this.belongParties.ContainsKey( chara.id ) ) {
                partyIndex = this.belongParties[chara.id];
            }

            var characterCell = this.iconContainer.InstantiateChild<CharacterCellButton>(this.characterCellButtonPrefab.gameObject);
            // DestroyButton runs before SetInformation so the base cell shows the character but
            // cannot be tapped.
            characterCell.DestroyButton();
            characterCell.SetInformation( chara, this.sorties.Contains(chara.id), partyIndex, false );

            baseCharaName.text = chara.NameAndLevel;
        }
        else
        {
            soubiButton.interactable = false;
            removeButton.interactable = false;
        }

        CreateCharaList();

        // Both buttons are shown even when disabled above; interactable, not visibility, carries
        // the state.
        soubiButton.gameObject.SetActive(true);
        removeButton.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps GameManager from calling into
        // this scene while it is inactive.
        GameManager.instance.OnSceneResume += OnSceneResume;
    }

    void OnDisable()
    {
        GameManager.instance.OnSceneResume -= OnSceneResume;
    }

    void OnDestroy()
    {
        // Cell click handlers are detached on destroy; the cells are unsubscribed one by one
        // because each holds its own event.
        RemoveListeners();
    }

    void CreateCharaList()
    {
        var baseCharacter = GameManager.instance.selectBaseCharacter;

        int displayedCount = 0;

        for (int i = 0; i < characterList.Count; i++)
        {
            var character = characterList[i];

            //ベースキャラの時は表示しない
            if( baseCharacter == character.id ) {
                continue;
            }

            //被っているかの判断
            if( baseCharacter == 0 && character.id == firstPartyLeader ) {
                continue;
            }

            // Counts only created cells, so notRequiredText appears when the only characters owned
            // were the skipped base or, with no base, the first party leader.
            displayedCount++;

            var characterCell = scrollView.content.InstantiateChild<CharacterCellButton>(characterCellButtonPrefab.gameObject);
            this.characterCellButtons.Add( characterCell );

            var partyIndex = -1;
            if( this.belongParties.ContainsKey( character.id ) ) {
                partyIndex = this.belongParties[character.id];
            }

            characterCell.SetInformation(character, this.sorties.Contains(character.id), partyIndex);
            characterCell.OnClickCharacterCell += OnClickCharaListCell;
        }

        //初期でソート掛ける
        var sortParam = new SortParam(PlayerPrefsHelper.SortCharaParty, PlayerPrefsHelper.SortCharaPartyOrder);
        // Sorting runs after all cells exist, because ExecSort can only order cells it finds in
        // characterCellButtons.
        ExecSort(sortParam);

        notRequiredText.SetActive(displayedCount == 0);
    }

    void OnSceneResume(string prevScene)
    {
        // Only a return from Status with isChangeLockChara set triggers a refresh. The list entry
        // and the cell are both replaced, so later sorts and taps see the new lock state.
        if( prevScene == "Status" && GameManager.instance.isChangeLockChara ) {
            //ステータスから戻ってきた時にロック状態が変更されていたら、ロックボタンを更新
            var chara = CharacterDatabase.GetCharacterData(GameManager.instance.selectStatusCharacter);
            var index = SearchCharacterIndex(GameManager.instance.selectStatusCharacter);

            characterList[index] = chara;
            var characterCellButton = SearchCharacterCellButton(GameManager.instance.selectStatusCharacter);
            if( characterCellButton != null ) {
                characterCellButton.SetInformation(chara);
            }
        }
    }

    public void OnClick_ReturnButton()
    {
        AudioManager.instance.PlayReturn();
        // -1 tells the caller that the user backed out without choosing.
        GameManager.instance.selectMaterialCharacter = -1;
        GameManager.instance.UnloadScene("CharaList");
    }

    public void OnClick_RemoveButton()
    {
        AudioManager.instance.PlayNo();
        // 0 tells the caller to empty the slot.
        GameManager.instance.selectMaterialCharacter = 0;
        GameManager.instance.UnloadScene("CharaList");
    }
    
    public void OnClick_SoubiButton() {
        AudioManager.instance.PlayYes();
        // The base character is opened in Status additively, so this scene stays loaded underneath
        // and OnSceneResume runs on the way back.
        GameManager.instance.selectStatusCharacter = GameManager.instance.selectBaseCharacter;
        GameManager.instance.AdditiveSecne("Status");
    }

    void OnClickCharaListCell( long trn_character_stack_id ) {
        AudioManager.instance.PlayYes();
        GameManager.instance.selectMaterialCharacter = trn_character_stack_id;
        GameManager.instance.UnloadScene("CharaList");
    }

    void OnCloseSortDialog( SortParam sortParam )
    {
        ExecSort( sortParam );
    }

    void ExecSort( SortParam sortParam )
    {
        string sortType = sortParam.name;
        int order = sortParam.order;

        PlayerPrefsHelper.SortCharaParty = sortType;
        PlayerPrefsHelper.SortCharaPartyOrder = order;

        var characterCellButtons = new List<CharacterCellButton>();

        // The database returns ids in the requested order. Each id is mapped to its cell, and ids
        // with no cell, such as the base character or a skipped leader, drop out through the Unity
        // null check.
        var characterIDList = CharacterDatabase.GetCharacters(sortType, order);
        foreach (var cid in characterIDList)
        {
            var charaUI = SearchCharacterCellButton(cid);
            if (charaUI)
            {
                characterCellButtons.Add(charaUI);
            }
        }

        this.characterCellButtons.Clear();
        this.characterCellButtons = characterCellButtons;
        // order 1 reverses the database order for every sort type except "部隊", which keeps one
        // fixed direction.
        if (sortType != "部隊" && order == 1) //固定表記：部隊順
        {
            this.characterCellButtons.Reverse();
        }

        for (int i = 0; i < this.characterCellButtons.Count; i++)
        {
            this.characterCellButtons[i].SetSort(sortType);
            // Sibling indices start at 1, so the cells follow the content's first child in the
            // sorted order.
            this.characterCellButtons[i].transform.SetSiblingIndex(i + 1);
        }

        // After each reorder the view jumps back to the top of the list.
        scrollView.verticalNormalizedPosition = 1f;
    }

    int SearchCharacterIndex(long id)
    {
        for (int i = 0; i < characterList.Count; i++)
        {
            if (characterList[i].id == id)
            {
                return i;
            }
        }

        // Returns -1 when the id is not in characterList.
        return -1;
    }

    CharacterCellButton SearchCharacterCellButton(long id)
    {
        for (int i = 0; i < this.characterCellButtons.Count; i++)
        {
            if (this.characterCellButtons[i].GetCharacter.id == id)
            {
                return this.characterCellButtons[i];
            }
        }

        return null;
    }

    void RemoveListeners()
    {
        for( int i = 0 ; i < this.characterCellButtons.Count ; i++ )
        {
            var characterCellButton = this.characterCellButtons[i];
            // The Unity null check skips cells that were already destroyed with the scene.
            if( ! characterCellButton ) continue;

            characterCellButton.OnClickCharacterCell -= OnClickCharaListCell;
        }
    }
}
