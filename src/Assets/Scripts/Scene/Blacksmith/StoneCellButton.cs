/*
 * Shows one training stone as a selectable cell. SetInformation fills the background, name, count
 * and icon, and keeps the stone. A click hands that stone to the panel given to Init, and a long
 * tap opens it in the ItemStatus view. The long-tap handler is hooked only while the object is
 * enabled. Interactable and DestroyButton change only the look and input of the cell, not the
 * stored stone.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoneCellButton : MonoBehaviour
{

    [Header("Inspectors")]
    [SerializeField]
    private Button button = null;
    [SerializeField]
    private Image image = null;
    [SerializeField]
    private Image iconFrame = null;
    [SerializeField]
    private Image icon = null;
    [SerializeField]
    private Text stoneName = null;
    [SerializeField]
    private Text stoneCount = null;

    [Header("Sources")]
    [SerializeField]
    private Sprite[] bgSprites = null;

    private Blacksmith.BlacksmithStonePanel blacksmithStonePanel;
    private TrainingStone trainingStone;

    [Header("Prefab")]
    [SerializeField]
    private ItemStatus itemStatus;

    [SerializeField]
    private LongTap longTap;

    void Start()
    {

	}

	public void Init (Blacksmith.BlacksmithStonePanel stoneSelectPanel) {

        this.blacksmithStonePanel = stoneSelectPanel;
    }

    public void SetItemStatus(ItemStatus itemStatus)
    {
        this.itemStatus = itemStatus;
    }


    public bool Interactable {
        set {
            button.interactable = value;
            // The same colour goes to every visual, so a disabled cell dims as a whole.
            Color col = value ? def.GameSystem.COLOR_NORMAL : def.GameSystem.COLOR_GREY_DOWN;
            image.color = col;
            iconFrame.color = col;
            icon.color = col;
            stoneName.color = col;
            stoneCount.color = col;
        }
    }

    public void DestroyButton()
    {
        image.raycastTarget = false;


        image.sprite = bgSprites[2];
        stoneCount.text = string.Empty;
        // Only the Button component is removed, so the cell stays visible but no longer triggers
        // OnClick_Button; the count text is blanked first.
        Destroy(button);
    }

    public TrainingStone GetTrainingStone
    {
        get
        {
            return trainingStone;
        }
    }

    public void SetInformation(TrainingStone trainingStone, int count = -1)
    {

        this.trainingStone = trainingStone;

        image.sprite = bgSprites[trainingStone.StoneType];
        stoneName.text = trainingStone.name;
        // A count of -1, the default, means show the stone's own count. Any other value overrides
        // it: count 3 shows 3 with the counter suffix, whatever the stone holds.
        if (count == -1) {
            stoneCount.text = trainingStone.count + "個";
        } else {
            stoneCount.text = count + "個";
        }

        Sprite sprite = AssetBundleKeeper.GetSupplyIcon(trainingStone);
        icon.sprite = sprite;
        // Hides the icon Image when no sprite is found, instead of showing an empty frame.
        icon.enabled = sprite != null ? true : false;
    }

    public void OnClick_Button()
    {
        // Until Init runs the panel is null, and a click does nothing.
        if (blacksmithStonePanel) {
            blacksmithStonePanel.OnClick_TrainingStoneCellButton(trainingStone);
        }
    }

    void OnEnable()
    {
        if (longTap) {
            // Subscribed here and removed in OnDisable, so repeated enable and disable cycles keep
            // a single handler attached.
            longTap.OnLongTap += OnLongTap;
        }
    }

    void OnDisable()
    {
        if (longTap) {
            longTap.OnLongTap -= OnLongTap;
        }
    }

    public void OnLongTap()
    {
        //----------------------------------------------------------
        // ロングタップ時の動作
        //----------------------------------------------------------
        AudioManager.instance.PlayYes();
        // Needs itemStatus set, from the inspector or SetItemStatus, and a stone already stored by
        // SetInformation.
        itemStatus.Open(ItemStatus.ItemStatusType.TrnTrainingStone, trainingStone.mst_training_stone_id);
    }

}
