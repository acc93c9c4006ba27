/*
 * Shows one character as a tappable cell in character lists, drawing the face sprite and status
 * icons from a Character and turning taps into events keyed by the character's id. The caller sets
 * a DisplayType with SetDisplay before calling SetInformation, because every private Set* helper
 * reads displayType to hide icons: only Full shows the sortie marker and the party index, and
 * MyPage hides the dead, abnormal and lock icons. A short tap raises OnClickCharacterCell, while
 * holding past GameSystem.LONG_TOUCH_DURATION opens the Status scene for the character and raises
 * OnLongClickCharacterCell.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using util;
using mst;
using def;
using common;

/// <summary>
/// キャラクターのセルアイコン
/// </summary>
public class CharacterCellButton : MonoBehaviour,
    IPointerDownHandler,IPointerUpHandler
{
    /// <summary>
    /// アイコンの表示タイプ
    /// </summary>
    public enum DisplayType
    {
        Full,       //所有している志士ページでの使用
        MyPage,     //マイページでの使用
        Party       //パーティUIでの使用
    }

    /// <summary>
    /// Both events pass Character.id of the stored character, the same value that
    /// TrnCharacterStackID returns.
    /// </summary>
    public delegate void OnClick_CharacterCell(long trn_character_stack_id);
    public event OnClick_CharacterCell OnClickCharacterCell;

    public delegate void OnLongClick_CharacterCell(long trn_character_stack_id);
    public event OnLongClick_CharacterCell OnLongClickCharacterCell;

    /// <summary>
    /// ボタンの参照
    /// </summary>
    [SerializeField]
    Button button;

    /// <summary>
    /// 顔CGのイメージの参照
    /// </summary>
    [SerializeField]
    Image iconFace;

    /// <summary>
    /// 出撃中アイコンの参照
    /// </summary>
    [SerializeField]
    GameObject iconShutugekichu;

    /// <summary>
    /// パーティアイコンの参照
    /// </summary>
    [SerializeField]
    IconPartyIndex iconPartyIndex;

    /// <summary>
    /// 背景(塗り)の参照
    /// </summary>
    [SerializeField]
    GameObject bgSelect;

    /// <summary>
    /// 選択数のテキスト参照
    /// </summary>
    [SerializeField]
    Text selectNum;

    /// <summary>
    /// 死亡アイコンの参照
    /// </summary>
    [SerializeField]
    IconCharaDeadFlg iconCharaDeadFlg;

    /// <summary>
    /// 状態異常フラグの参照
    /// </summary>
    [SerializeField]
    GameObject iconAbnormal;

    /// <summary>
    /// ロックフラグの参照
    /// </summary>
    [SerializeField]
    GameObject iconLock;

    /// <summary>
    /// パーティインデックス
    /// </summary>
    int partyIndex = -1;

    /// <summary>
    /// タッチされているか
    /// </summary>
    bool isPressed;

    /// <summary>
    /// ボタンの表示タイプ
    /// </summary>
    DisplayType displayType;

    /// <summary>
    /// キャラクター情報
    /// </summary>
    Character character;

    /// <summary>
    /// 派遣中か
    /// </summary>
    bool isSortie;

    /// <summary>
    /// インタラクト不可か
    /// </summary>
    bool isDisabled;

    /// <summary>
    /// 選択中か
    /// </summary>
    bool isSelected;

    /// <summary>
    /// カバー
    /// </summary>
    [SerializeField]
    GameObject coverSelected;

    /// <summary>
    /// Holds the value written by SetSort for the current sort key; HideSort empties it.
    /// </summary>
    [SerializeField]
    Text sortParam;

    void Start()
    {
        // Forces unit scale once the cell is live, whatever scale it had when it was instantiated
        // under its parent.
        this.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// ディスプレイタイプを設定する
    /// </summary>
    /// <param name="displayType">タイプ</param>
    public void SetDisplay(DisplayType displayType)
    {
        // Only stores the type, so icons already drawn keep their old masking until SetInformation
        // or the Set* helpers run again. If this is never called, displayType is Full, the enum's
        // first member.
        this.displayType = displayType;
    }

    /// <summary>
    /// ボタンを削除する
    /// </summary>
    public void DestroyButton()
    {
        // Removes the Button component and stops the face image from catching raycasts, so the
        // cell becomes display-only; CharaListScene does this for its base character before
        // filling it.
        iconFace.raycastTarget = false;
        Destroy(button);
    }

    /// <summary>
    /// 表示情報を設定する
    /// </summary>
    /// <param name="character">キャラクター情報</param>
    /// <param name="isSortie">派遣中か</param>
    /// <param name="partyIndex">パーティインデックス</param>
    /// <param name="isDisabled">操作不可能か</param>
    public void SetInformation(Character character, bool isSortie, int partyIndex, bool isDisabled = false)
    {
        this.isSortie = isSortie;
        this.partyIndex = partyIndex;
        this.isDisabled = isDisabled;
        // A character on sortie or explicitly disabled cannot be tapped; lock state is not
        // considered here, only in RefreshInteractable.
        button.interactable = !(isSortie || isDisabled);

        // These two helpers read displayType, so SetDisplay must already have run; outside Full
        // they hide the sortie icon and pass -1 to the party icon.
        SetShutugekichu(isSortie);
        SetParty(partyIndex);
        SetInformation(character);
    }

    /// <summary>
    /// 表示情報を設定する
    /// </summary>
    /// <param name="character">キャラクター情報</param>
    public void SetInformation(Character character)
    {
        this.character = character;

        //表示を変更
        SetSprite(character);
        // dead_flg is passed through as an int and forced to 0 on MyPage before IconCharaDeadFlg
        // receives it.
        SetDeadFlg(character.dead_flg);
        SetAbnormal(character.IsAbnormal);
        SetLock(character.IsLock);

        // Any selection highlight is cleared whenever the character is reassigned, so SetSelectNum
        // has to be called again afterwards to show a selection order.
        bgSelect.SetActive(false);
        coverSelected.SetActive(false);
    }

    /// <summary>
    /// インタラクト可能かを再確認する
    /// </summary>
    public void RefreshInteractable()
    {
        // Unlike SetInformation and SetDisabled, this also blocks locked characters; call it after
        // a lock change to make the button agree with the lock icon.
        button.interactable = !(isSortie || isDisabled || character.IsLock);
    }

    /// <summary>
    /// パーティ編成の選択数を設定する
    /// </summary>
    /// <param name="num"></param>
    public void SetSelectNum(int num = -1)
    {
        // num is a zero-based order, displayed one-based: SetSelectNum(0) shows "1",
        // SetSelectNum(2) shows "3", and the default -1 hides the background and cover. The text
        // keeps its old value while hidden.
        isSelected = num >= 0;
        bgSelect.SetActive(isSelected);
        coverSelected.SetActive(isSelected);
        if (isSelected) {
            selectNum.text = (num + 1).ToString();
        }
    }

    /// <summary>
    /// 操作不可を設定する
    /// </summary>
    /// <param name="isDisabled"></param>
    public void SetDisabled(bool isDisabled)
    {
        this.isDisabled = isDisabled;
        // Keeps the sortie rule from SetInformation, so re-enabling a character on sortie still
        // leaves the button off.
        button.interactable = !(isSortie || isDisabled);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
        // Starts the long-press timer; CheckButtonPress runs after GameSystem.LONG_TOUCH_DURATION
        // seconds unless OnPointerUp cancels it first.
        Invoke("CheckButtonPress", GameSystem.LONG_TOUCH_DURATION);
    }

    void CheckButtonPress()
    {
        // isPressed is still true only if no pointer-up arrived during the wait. It is cleared
        // here so a later pointer-up does not cancel anything.
        if (isPressed)
        {
            AudioManager.instance.PlayYes();
            isPressed = false;
            GameManager.instance.selectStatusCharacter = character.id;
            // The Status scene is loaded additively and reads selectStatusCharacter, so the id is
            // written before the scene is requested.
            GameManager.instance.AdditiveSecne("Status");
            if (OnLongClickCharacterCell != null) {
                OnLongClickCharacterCell(character.id);
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isPressed)
        {
            isPressed = false;
            // CancelInvoke with no argument cancels every pending Invoke on this component, not
            // only CheckButtonPress.
            this.CancelInvoke();
        }
    }

    public void OnClick_CharacterButton()
    {
        if( OnClickCharacterCell != null ) {
            OnClickCharacterCell(character.id);
        }
    }

    /// <summary>
    /// キャラ画像を設定する
    /// </summary>
    /// <param name="c"></param>
    void SetSprite(Character c)
    {
        if (c == null)
        {
            return;
        }

        // A mst_character_id of 0 or below has no icon to look up, so the face is hidden instead.
        if (c.mst_character_id > 0)
        {
            var sp = AssetBundleKeeper.GetCharaIcon(c);
            iconFace.sprite = sp;
            // Casting the Unity object to bool is false for a missing sprite, which hides the
            // image instead of drawing an empty one.
            iconFace.enabled = (bool)sp;
        }
        else
        {
            iconFace.enabled = false;
        }
    }

    /// <summary>
    /// 出撃中表示を制御する設定する
    /// </summary>
    /// <param name="isShow"></param>
    void SetShutugekichu(bool isShow)
    {
        // Example: a character on sortie shows the icon on a Full cell but not on a Party or
        // MyPage cell.
        isShow = isShow && this.displayType == DisplayType.Full;
        iconShutugekichu.SetActive(isShow);
    }

    /// <summary>
    /// パーティーアイコンを設定
    /// </summary>
    void SetParty(int party_index)
    {
        // Replacing the index with -1 makes IconPartyIndex show no party number outside Full.
        if (this.displayType != DisplayType.Full) {
            party_index = -1;
        }
        this.iconPartyIndex.SetInformation(party_index);
    }

    /// <summary>
    /// 死亡フラグ表示を制御する設定する
    /// </summary>
    /// <param name="dead_flg"></param>
    void SetDeadFlg(int dead_flg)
    {
        if (this.displayType == DisplayType.MyPage) {
            dead_flg = 0;
        }
        this.iconCharaDeadFlg.SetInformation(dead_flg);
    }

    /// <summary>
    /// 状態異常フラグ表示を制御する設定する
    /// </summary>
    /// <param name="isShow"></param>
    void SetAbnormal(bool isShow)
    {
        // SetAbnormal and SetLock both show their icon only when the flag is true and the cell is
        // not on MyPage.
        isShow = isShow && this.displayType != DisplayType.MyPage;
        iconAbnormal.SetActive(isShow);
    }

    /// <summary>
    /// ロックフラグ表示を制御を設定する
    /// </summary>
    /// <param name="isShow"></param>
    public void SetLock(bool isShow)
    {
        isShow = isShow && this.displayType != DisplayType.MyPage;
        iconLock.SetActive(isShow);
    }

    /// <summary>
    /// ソートパラメータ
    /// </summary>
    public void SetSort(string buttonName)
    {
        // Keys are the sort button names; "レベル", "入手" and "部隊" all show the level as "Lv.N", and a
        // name matching no case leaves the previous text in place.
        switch (buttonName)
        {
            case "レア":
                sortParam.text = character.rare.ToString();
                break;
            case "レベル":
            case "入手":
            case "部隊":
                sortParam.text = "Lv." + character.level.ToString();
                break;
            case "体力":
                sortParam.text = character.hp.ToString();
                break;
            case "撃剣":
                sortParam.text = character.str.ToString();
                break;
            case "防御":
                sortParam.text = character.vit.ToString();
                break;
            case "銃術":
                sortParam.text = character.dex.ToString();
                break;
            case "医術":
                sortParam.text = character.pie.ToString();
                break;
            case "俊敏":
                sortParam.text = character.agi.ToString();
                break;
            case "学識":
                sortParam.text = character.@int.ToString();
                break;
            case "命運":
                sortParam.text = character.luk.ToString();
                break;
            case "スキル数":
                sortParam.text = character.SkillCountString;
                break;
        }
    }

    public void HideSort()
    {
        sortParam.text = string.Empty;
    }

    public long TrnCharacterStackID
    {
        get { return character.id; }
    }

    public Character GetCharacter
    {
        get { return character; }
    }

    public bool Disposable
    {
        get
        {
            // A cell counts as disposable only when its button is interactable and the character
            // is not locked, so sortie, disabled and locked characters all return false.
            if( ! button.interactable ) return false;
            if( character.IsLock ) return false;
            return true;
        }
    }

    public bool IsSortie
    {
        get { return isSortie; }
    }

    public bool IsParty
    {
        // partyIndex -1, the field default, means the character is in no party; any index from 0
        // upward counts.
        get { return (partyIndex > -1); }
    }

    /// <summary>
    /// 選択中か
    /// </summary>
    public bool IsSelected
    {
        get { return isSelected; }
    }
}
