/*
 * Toggle button for one equipment category in the blacksmith list. The icon type picks the icon
 * sprite and, through its second digit, the category index sent to the panel on click. ChangeOnOff
 * records the state and swaps between the inspector colours and half-strength copies taken in
 * Start, so Start must run before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterEquipmentButton : MonoBehaviour {

    //----------------------------------------------------------
    // Enum
    //----------------------------------------------------------

    public enum EquipmentIconType {
        /// <summary>
        /// Every value has three digits, and Category reads the middle one.
        /// </summary>
        Hammer = 111,
        Dagger = 121,
        Sword = 131,
        Spear = 141,
        Bow = 151,
        Gun = 161,
        Head = 211,
        Arm = 221,
        Body = 231,
        Leg = 241,
        Foot = 251,
        Accessory = 301,
    }

    //----------------------------------------------------------
    // Inspectors
    //----------------------------------------------------------

    [Header("Inspectors")]
    [SerializeField] private EquipmentIconType iconType;
    [SerializeField] private Button button;
    [SerializeField] private Image bg;
    [SerializeField] private Image icon;
    [SerializeField] private Blacksmith.BlacksmithEquipmentPanel blacksmithEquipmentPanel;

    private Color bgOnColor;
    private Color bgOffColor;

    private Color iconOnColor;
    private Color iconOffColor;

    private bool isOn = true;
    public bool IsOn { get { return isOn; } }

    public int Category {
        get {
            // Takes the second digit of the value: Sword 131 becomes "131", then "3", then 3,
            // while Accessory 301 gives 0.
            return int.Parse((string.Empty + (int)iconType).Substring(1, 1));
        }
    }

    //----------------------------------------------------------
    // Function
    //----------------------------------------------------------
    // Use this for initialization
    void Start() {

        bgOnColor = bg.color;
        // Color times a float scales all four channels, so the off colour also has half the alpha.
        bgOffColor = bgOnColor * 0.5f;

        iconOnColor = icon.color;
        iconOffColor = iconOnColor * 0.5f;

        icon.sprite = AssetBundleKeeper.GetIcon((int)iconType);
    }

    public void ChangeOnOff(bool isOn) {

        this.isOn = isOn;
        if (isOn == true) {
            bg.color = bgOnColor;
            icon.color = iconOnColor;
        }
        else {
            bg.color = bgOffColor;
            icon.color = iconOffColor;
        }
    }

    // IconType : category
    public void OnClick_Filter() {

        if (blacksmithEquipmentPanel) {
            // Sends the category minus one, e.g. Sword sends 2 and Accessory sends -1. Does
            // nothing when no panel is assigned.
            blacksmithEquipmentPanel.OnClick_Filter(Category - 1);
        }
    }
}
