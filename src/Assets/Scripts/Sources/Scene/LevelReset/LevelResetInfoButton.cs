/*
 * Fills a character list button with a character's icon, name and level, and keeps the character's
 * id for later lookup; the rarity and team texts are left empty.
 */
using UnityEngine;
using UnityEngine.UI;
using def;
using response;

namespace LevelReset
{
    public class LevelResetInfoButton : MonoBehaviour
    {
        [SerializeField] Image faceIcon;
        [SerializeField] Text nameText;
        [SerializeField] Text rareText;
        [SerializeField] Text levelText;
        [SerializeField] Text teamText;

        public long trn_character_id;

        // Use this for initialization
        void Start()
        {
        }

        #region Setter/Getter

        public void SetDevotionInfo(common.Character c)
        {
            trn_character_id = c.id;

            faceIcon.sprite = AssetBundleKeeper.GetCharaIcon(c);

            nameText.text = c.name;
            rareText.text = string.Empty;
            levelText.text = "Lv" + c.level;
            teamText.text = string.Empty;
        }

        /// <summary>
        /// Returns the displayed text, so it only holds a name after SetDevotionInfo has run.
        /// </summary>
        public string GetCharacterName()
        {
            return nameText.text;
        }

        #endregion Setter/Getter
    }
}
