/*
 * Cycles a portable-item button through off, silver-priced and gold-priced choices for each
 * attached portable entry, one step per click. Entries are appended with setPortables.
 * OnClick_ItemSelect plays a sound and advances the count through SetSelectCount. SetSelectCount
 * sets the sprite, the price and value texts, and the public price, value and coin-type fields,
 * then calls checkDungeonPanel.updatePriceText. With no entries, both clicks and SetSelectCount
 * return without changing anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using util;
using def;
using mst;

namespace BattleField
{
    public class BattleFieldMapItemButton : MonoBehaviour
    {
        #region Fields
        [HeaderAttribute("Inspector")]
        [SerializeField]
        Sprite[] spriteSelected;
        [SerializeField]
        public int groupId;
        [SerializeField]
        Text priceText;
        [SerializeField]
        Text valueText;
        [SerializeField]
        BattleFieldMapCheckDungeonPanel checkDungeonPanel;
        Image buttonImage;
        /// <summary>
        /// Selection step. 0 is off; 1..N picks entry count-1 at its silver price; N+1..2N picks
        /// entry count-N-1 at its gold price, where N is the number of entries.
        /// </summary>
        int selectCount = 0;

        private List<mst_Portable> mstPortables = new List<mst_Portable>();
        public int price_silver = 0;
        public int price_gold = 0;
        private int portableValue = 0;
        public int PortableValue { get { return portableValue; } }
        /// <summary>
        /// 0 when nothing is chosen, 1 for the silver price, 2 for the gold price.
        /// </summary>
        private int coinType = 0;
        public int CoinType { get { return coinType; } }

        #endregion

        // Use this for initialization
        void Start()
    	{
            GetComponent<Button>().onClick.AddListener(OnClick_ItemSelect);
    	}

        /// <summary>
        /// 携行品データがあるか
        /// </summary>
        public bool isPortableSet()
        {
            return (mstPortables.Count > 0);
        }

        /// <summary>
        /// 携行品データを連携
        /// </summary>
        public void setPortables(mst_Portable data)
        {
            mstPortables.Add(data);
        }

        /// <summary>
        /// 携行品ボタン押したら価格更新
        /// </summary>
        public void OnClick_ItemSelect()
    	{
            //携行品データがあるかどうか
            if (mstPortables.Count == 0) return;

            MonoSingleton<AudioManager>.instance.PlaySelect();
            SetSelectCount(selectCount + 1);
    	}

    	public void SetSelectCount(int count)
    	{
            //携行品データがあるかどうか
            if (!isPortableSet()) return;

            buttonImage = GetComponent<Image>();
            selectCount = count;

            // Wraps past the last gold step. With two entries, count 5 exceeds 4 and resets to 0,
            // so the click after the fourth step turns the button off.
            if (mstPortables.Count * 2 < selectCount)
            {
    			selectCount = 0;
    		}

    		// Both prices are cleared first so the tier that is not chosen reads zero when
    		// updatePriceText runs.
    		price_gold = 0;
    		price_silver = 0;

    		if (selectCount == 0)
    		{
    			buttonImage.sprite = spriteSelected[0];
    			priceText.text = string.Empty;
                portableValue = 0;
                valueText.text = string.Empty;
                coinType = 0;
            }
    		else if (selectCount <= mstPortables.Count)
    		{
    			buttonImage.sprite = spriteSelected[1];
    			price_silver = mstPortables[selectCount - 1].price_adventure_point;
    			priceText.text = "<color=#" + ColorUtility.ToHtmlStringRGBA(GameSystem.GetCoinColor(def.CoinType.adventure_point)) + ">銀" + price_silver + "</color>";
                portableValue = mstPortables[selectCount - 1].value;
                valueText.text = portableValue + mstPortables[selectCount - 1].unit;
                coinType = 1;
            }
    		else
    		{
    			buttonImage.sprite = spriteSelected[2];
    			// The gold tier reuses the same entries. With two entries, count 3 uses index 0
    			// and count 4 uses index 1.
    			price_gold = mstPortables[selectCount - mstPortables.Count - 1].price_rg;
    			priceText.text = "<color=#" + ColorUtility.ToHtmlStringRGBA(GameSystem.GetCoinColor(def.CoinType.rg)) + ">金" + price_gold + "</color>";
                portableValue = mstPortables[selectCount - mstPortables.Count - 1].value;
                valueText.text = portableValue + mstPortables[selectCount - mstPortables.Count - 1].unit;
                coinType = 2;
            }

    		checkDungeonPanel.updatePriceText();
    	}

    	public int GetSelectCount()
    	{
    		return selectCount;
    	}

    }
}
