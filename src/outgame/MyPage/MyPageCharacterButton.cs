/*
 * One party member slot in the party detail view. SetInformation replaces the slot's face with a
 * CharacterCellButton for the stored character, then shows either the name background or the empty
 * label. A click while the party is in a dungeon opens the Status scene through MyPageScene.
 * Otherwise the click records the slot index and character on GameManager and passes on to
 * MyPagePartyDetailPanel. A long press on the cell hides the MyPage canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyPageCharacterButton : MonoBehaviour
{
    #region Inspectors

    [Header("Inspectors")]
    [SerializeField] private Text nameText;
    [SerializeField] private Text emptyText;
    [SerializeField] private Image nameBG;
    [SerializeField] private RectTransform faceContainer;

    [SerializeField] private MyPage.MyPagePartyDetailPanel myPagePartyDetailPanel;

    [SerializeField] private MyPageScene myPageScene;

    [Header("Prefabs")]
    [SerializeField] private CharacterCellButton characterCellButton;

    #endregion

    #region
    private long character_stack_id;
    private int myIndex;
    /// <summary>
    /// Kept current by SetPartyStatus; decides which path a click takes.
    /// </summary>
    private common.Party.Status partyStatus;

    private bool isExist;
    #endregion

    #region Implements MonoBehaviours
    #endregion

    #region MainRoutines
    public void SetInformation(long character_stack_id, int index, common.Party.Status partyStatus)
    {
        this.character_stack_id = character_stack_id;
        this.myIndex = index;
        this.partyStatus = partyStatus;

        // Clears the previous cell, so repeated calls do not stack faces.
        this.faceContainer.DestroyChildren();

        common.Character character = CharacterDatabase.GetCharacterData(character_stack_id);
        if (character != null)
        {
            CharacterCellButton cell= this.faceContainer.InstantiateChild<CharacterCellButton>(characterCellButton.gameObject);
            cell.SetDisplay(CharacterCellButton.DisplayType.Party);
            cell.SetInformation(character);
            cell.OnClickCharacterCell += this.OnClickCharacterCell;
            cell.OnLongClickCharacterCell += this.OnLongClickCharacterCell;

            // A character record with id 0 or less still gets a cell, but it counts as empty: no
            // name and no sort label.
            this.isExist = character.id > 0;
            if (this.isExist)
            {
                this.nameText.text = character.name;
                cell.SetSort("レベル");
            }
            else
            {
                this.nameText.text = string.Empty;
                cell.HideSort();
            }
        }
        else
        {
            // No record means no cell at all; the slot shows only the empty label.
            this.isExist = false;
        }

        this.nameBG.enabled     = this.isExist;
        this.emptyText.enabled  = !this.isExist;
    }

    public void SetPartyStatus(common.Party.Status partyStatus)
    {
        this.partyStatus = partyStatus;
    }

    #endregion

    #region UI_Callbacks
    private void OnClickCharacterCell(long trn_character_stack_id)
    {
        this.OnClick_CharacterButton();
    }

    public void OnClick_CharacterButton()
    {
        if (this.partyStatus == common.Party.Status.Dungeon)
        {
            this.GotoStatus();
        }
        else
        {
            util.MonoSingleton<AudioManager>.instance.PlayYes();
            util.MonoSingleton<GameManager>.instance.selectPartyMemberIndex = this.myIndex;
            util.MonoSingleton<GameManager>.instance.selectBaseCharacter = this.character_stack_id;
            this.myPagePartyDetailPanel.OnClick_CharacterButton();
        }
    }

    private void GotoStatus()
    {
        // During a dungeon run, an empty slot ignores the click and plays no sound.
        if (!this.isExist) return;

        util.MonoSingleton<AudioManager>.instance.PlayYes();

        util.MonoSingleton<GameManager>.instance.selectPartyMemberIndex = this.myIndex;
        util.MonoSingleton<GameManager>.instance.selectStatusCharacter = this.character_stack_id;

        this.myPageScene.AdditiveSecne("Status");
    }

    private void OnLongClickCharacterCell(long trn_character_stack_id)
    {
        myPageScene.SetCanvas(false);
    }
    #endregion
}
