/*
 * Fills the detail view for one character book entry from the master character data and loads the
 * portrait from an asset bundle. The panel is activated only when the portrait arrives in
 * OnCompleteGetAB. Close hides the panel and shows the list panel again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PictureBook {
    public class CharacterBookDetailPanel : MonoBehaviour {
        [Header("Inspector")]
        public GameObject listPanel;
        public Sprite[] rarityIcons;
        public Image characterImage;
        public Image characterImageShadow;
        public Image rarityIcon;
        public Text nameText;
        public Text kanaText;
        public Text descriptionText;

        [SerializeField] private CharacterBookSkillDialog skillDialog;

        [Header("Prefab")]
        public AssetBundleGetter assetBundleGetter;

        int mst_character_id;

        private void Start() {

        }

        public void Open(CharacterBook book) {
            mst_character_id = book.id;
            common.Character master_character = CharacterDatabase.GetMasterCharacter(mst_character_id);

            nameText.text = master_character.name;
            // rare starts at 1: rare 1 uses rarityIcons[0], so the array needs one sprite for each
            // rarity level.
            rarityIcon.sprite = rarityIcons[master_character.rare - 1];
            kanaText.text = "読み名：" + master_character.kana;
            descriptionText.text = master_character.description;
            skillDialog.SetInformation(master_character);

            // The getter is created under this panel's parent and reports back through
            // OnCompleteGetAB.
            AssetBundleGetter loaded = Instantiate(assetBundleGetter, gameObject.transform.parent);
            loaded.Setup(def.AssetBundleType.chara_port, master_character.asset_bundle_id.ToString(), OnCompleteGetAB);
        }

        private void OnCompleteGetAB(Object o) {
            // A null result or a destroyed image returns early and leaves the panel inactive.
            if (o == null) return;
            if (characterImage == null) return;
            characterImageShadow.sprite = characterImage.sprite = o as Sprite;
            characterImage.enabled = characterImageShadow.enabled = true;
            gameObject.SetActive(true);
        }

        public void Close() {
            util.MonoSingleton<AudioManager>.instance.PlayReturn();
            gameObject.SetActive(false);
            listPanel.SetActive(true);
        }
    }
}
