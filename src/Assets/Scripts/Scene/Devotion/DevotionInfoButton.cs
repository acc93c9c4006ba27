/*
 * Fills a character info cell with the character's ID, icon, name and level, and clears the rarity
 * and team texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Devotion {
		public class DevotionInfoButton : MonoBehaviour
		{

				[SerializeField]
				private Image faceIcon;

				[SerializeField]
				private Text nameText;
				[SerializeField]
				private Text rareText;
				[SerializeField]
				private Text levelText;

				[SerializeField]
				private Text teamText;

				//trn id
				public long trn_character_id;

				void Start ()
				{
				}

				public void SetDevotionInfo (common.Character c)
				{
						trn_character_id = c.id;
						faceIcon.sprite = AssetBundleKeeper.GetCharaIcon (c);
						nameText.text = c.name;
						rareText.text = string.Empty;
						levelText.text = ("Lv" + c.level);
						teamText.text = string.Empty;
				}

				public string GetCharacterName ()
				{
						// Returns whatever the name label holds, which SetDevotionInfo sets.
						return nameText.text;
				}
		}
}
