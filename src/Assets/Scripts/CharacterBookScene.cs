/*
 * Builds the character book screen: one cell per CharacterDatabase entry in a scroll list, plus a
 * toggle that switches between showing every entry and showing only discovered ones (display !=
 * 0). The toggle state is saved in PlayerPrefsHelper and read back in Start before the cells are
 * built, so the list opens in the last chosen mode. Tapping a discovered cell hides the list and
 * opens the detail panel. Tapping an undiscovered one plays a refusal sound and a pulse animation.
 */
using PictureBook;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterBookScene : MonoBehaviour {
    [Header("Inspector")]
    [SerializeField] private SubTitle subTitle;
    [SerializeField] private ScrollRect scrollView;
    [SerializeField] private Toggle displayToggle;
    [SerializeField] private Text displayToggleText;

    [Header("Panel")]
    [SerializeField] private GameObject listPanel;
    [SerializeField] private CharacterBookDetailPanel detailPanel;

    [Header("Prefab")]
    [SerializeField] private CharacterBookCellButton cellButton;

    /// <summary>
    /// true shows all entries; false hides entries whose display is 0.
    /// </summary>
    private bool isDisplay = true;

    private void Start() {
        util.MonoSingleton<GameManager>.instance.InitMenuScene();
        subTitle.SetInformation("◆志士図鑑　<size=24>志士を選択してください</size>");

        // The handler is attached to the toggle's EventTrigger Select event, not to its
        // value-change event, so setting isOn in SetDisplayToggleText does not call it back.
        EventTrigger et = displayToggle.GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Select;
        entry.callback.AddListener((eventData) => { OnChange_Display(eventData); });
        et.triggers.Add(entry);

        var book = CharacterDatabase.GetCharacterBookList();

        isDisplay = PlayerPrefsHelper.CharacterBookDisplay;
        SetDisplayToggleText();

        for (int i = 0; i < book.Count; i++) {
            CharacterBookCellButton button = Instantiate(cellButton);
            button.transform.SetParent(scrollView.content, false);
            button.SetInformation(book[i]);
            // Cells for undiscovered entries are still created and only deactivated, so later
            // toggling can show them again without rebuilding.
            if (!isDisplay) {
                if (book[i].display == 0) {
                    button.gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnClick_CellButton(CharacterBookCellButton button) {
        if (button.cBook.display != 0) {
            util.MonoSingleton<AudioManager>.instance.PlayYes();
            listPanel.SetActive(false);
            detailPanel.Open(button.cBook);
        } else {
            util.MonoSingleton<AudioManager>.instance.PlayNo();
            button.UnknownAnimation();
        }
    }

    public void OnChange_Display(BaseEventData eventData) {
        util.MonoSingleton<AudioManager>.instance.PlaySelect();
        isDisplay = !isDisplay;
        PlayerPrefsHelper.CharacterBookDisplay = isDisplay;

        SetDisplayToggleText();
        foreach (Transform t in scrollView.content) {
            CharacterBookCellButton button = t.GetComponent<CharacterBookCellButton>();

            // 未発見のキャラを除外表示しない場合
            if (!isDisplay && button.cBook.display == 0) {
                button.gameObject.SetActive(false);
            } else {
                button.gameObject.SetActive(true);
            }
        }
        // 1 is the top of the vertical scroll range, so the list returns to the top after every
        // visibility change.
        scrollView.verticalNormalizedPosition = 1;
    }

    private void SetDisplayToggleText() {
        if (isDisplay) {
            displayToggleText.text = "全て";
            // isOn is the inverse of isDisplay: the toggle is on when only obtained entries are
            // listed.
            displayToggle.isOn = false;
        } else {
            displayToggleText.text = "入手済";
            displayToggle.isOn = true;
        }
    }

    public void OnClick_ReturnButton(string sceneName) {
        util.MonoSingleton<AudioManager>.instance.PlayReturn();
        util.MonoSingleton<GameManager>.instance.ChangeSubScene(sceneName);
    }
}
