/*
 * Fills the gacha result status card for one character: its name, a rarity icon, and five lit or
 * dark stars for each growth value. It is refilled for each character shown, so old star rows are
 * cleared before rebuilding, and AnimationEnd hands control back to GachaResultScene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GachaResult
{
    public class GachaResultStatus : MonoBehaviour
    {
        [Header("Inspector")]
        [SerializeField] Text nameText;
        [SerializeField] Sprite[] characterRarityIconSprite;//レアリティ別のキャラアイコンハコ
        [SerializeField] Image characterIcon;//レアリティを表示するためのアイコン
        [SerializeField] Image star;
        [SerializeField] Image star_dark;
        [SerializeField] GameObject[] statusStarArea;//グロウのヒエラルキーし位置（level, dropの場所）
        [SerializeField] GameObject returnButton;//戻るボタン
        [SerializeField] GameObject retryGachaButton;//もう１回引くボタン

        [SerializeField] GachaResultScene gachaResultScene;
        bool isRetry = false;

        void Start()
        {
        }

        public void SetInformation(common.Character c)
        {
            nameText.text = c.name;
            // Rarity is 1-based, so rare 1 takes the first sprite; rare must lie between 1 and the
            // sprite array length.
            characterIcon.sprite = characterRarityIconSprite[c.rare - 1];
            int[] grow = { c.vit_growth, c.str_growth, c.pie_growth, c.dex_growth, c.int_growth, c.agi_growth, c.luk_growth };
            // statusStarArea must have at most seven entries, matched in order to the growth
            // values above.
            for (int i = 0; i < statusStarArea.Length; i++)
            {
                statusStarArea[i].transform.DestroyChildren();
                for (int j = 0; j < 5; j++)
                {
                    // A slot is lit while j is at or below the growth value: growth 2 lights slots
                    // 0 to 2 and darkens 3 and 4, and growth 4 or more lights all five.
                    if (j <= grow[i])
                    {
                        Image star_ = Instantiate(star);
                        // Each clone is activated explicitly, so it shows even when its template
                        // object is inactive.
                        star_.gameObject.SetActive(true);
                        star_.transform.SetParent(statusStarArea[i].transform, false);
                    }
                    else
                    {
                        Image dark_star_ = Instantiate(star_dark);
                        dark_star_.gameObject.SetActive(true);
                        dark_star_.transform.SetParent(statusStarArea[i].transform, false);
                    }
                }
            }
        }

        public void SetRetry(bool retry)
        {
            isRetry = retry;
        }

        public void AnimationEnd()
        {
            gachaResultScene.EndCharacterGet();
        }
    }
}
