/*
 * One row of the shop's buy list. Each SetInformation overload stores the goods, shows icon, name,
 * comma-grouped price and remaining stock, and sets the status type for the ItemStatus view. A
 * press held for LONG_TOUCH_DURATION opens that view for the goods, while releasing earlier
 * cancels it. BuyScene reads the public goods when the row is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Buy
{
    public class BuyCellButton : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
    {
        //----------------------------------------------------------
        // Inspector
        //----------------------------------------------------------
        [Header("Inspector")]
        [SerializeField]
        private Image ItemImage;
        [SerializeField]
        private Text NameText;
        [SerializeField]
        private Text PriceText;
        [SerializeField]
        private Text StockText;

        [Header("Prefab")]
        [SerializeField]
        private ItemStatus itemStatus;
        //----------------------------------------------------------
        // プロパティ
        //----------------------------------------------------------
        public Goods goods { get; private set; }

        /// <summary>
        /// True from pointer down until the long press fires or the pointer goes up.
        /// </summary>
        private bool isPressed;

        // Use this for initialization
        void Start()
        {
            // Resets the row to unit scale on its first frame after it was parented into the list.
            this.gameObject.transform.localScale = Vector3.one;
        }

        public void SetInformation(Weapon w)
        {
            goods = w;

            ItemImage.sprite = AssetBundleKeeper.GetIcon(w);
            NameText.text = w.name;
            // {0:#,0} groups thousands, e.g. 12500 shows as 12,500, and 0 shows as 0 rather than
            // blank.
            PriceText.text = string.Format("{0:#,0}", w.price);
            // Stock 0 means unlimited. Otherwise stock minus buy_num is shown: stock 5 and buy_num
            // 2 shows 3, and a buy_num above stock shows 0 instead of a negative number.
            if (w.stock == 0) {
                StockText.text = "在庫：∞";
            } else if (w.stock >= w.buy_num) {
                StockText.text = "在庫：" + (w.stock - w.buy_num);
            } else {
                StockText.text = "在庫：" + 0;
            }
            // Sets the kind that ItemStatus uses later, since Open is then called with only the
            // goods id.
            itemStatus.setStatusType(ItemStatus.ItemStatusType.MstWeapon);
        }

        public void SetInformation(Guard g)
        {
            goods = g;

            ItemImage.sprite = AssetBundleKeeper.GetIcon(g);
            NameText.text = g.name;
            PriceText.text = string.Format("{0:#,0}", g.price);
            if (g.stock == 0) {
                StockText.text = "在庫：∞";
            } else if (g.stock >= g.buy_num) {
                StockText.text = "在庫：" + (g.stock - g.buy_num);
            } else {
                StockText.text = "在庫：" + 0;
            }
            itemStatus.setStatusType(ItemStatus.ItemStatusType.MstGuard);
        }

        public void SetInformation(Accessory a)
        {
            goods = a;

            ItemImage.sprite = AssetBundleKeeper.GetIcon(a);
            NameText.text = a.name;
            PriceText.text = string.Format("{0:#,0}", a.price);
            if (a.stock == 0) {
                StockText.text = "在庫：∞";
            } else if (a.stock >= a.buy_num) {
                StockText.text = "在庫：" + (a.stock - a.buy_num);
            } else {
                StockText.text = "在庫：" + 0;
            }
            itemStatus.setStatusType(ItemStatus.ItemStatusType.MstAccessory);
        }

        public void SetInformation(Item i)
        {
            goods = i;

            ItemImage.sprite = AssetBundleKeeper.GetIcon(i);
            NameText.text = i.name;
            PriceText.text = string.Format("{0:#,0}", i.price);
            if (i.stock == 0) {
                StockText.text = "在庫：∞";
            } else if (i.stock >= i.buy_num) {
                StockText.text = "在庫：" + (i.stock - i.buy_num);
            } else {
                StockText.text = "在庫：" + 0;
            }
            itemStatus.setStatusType(ItemStatus.ItemStatusType.MstItem);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isPressed = true;
            // Invoke calls CheckButtonPress by name after the delay, so this string must match the
            // method name.
            Invoke("CheckButtonPress", def.GameSystem.LONG_TOUCH_DURATION);
        }

        private void CheckButtonPress()
        {
            // If the pointer already went up, isPressed is false and nothing opens.
            if (isPressed)
            {
                // Cleared first, so an OnPointerUp after the long press has fired finds nothing to
                // cancel.
                isPressed = false;
                itemStatus.Open(goods.id);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (isPressed)
            {
                isPressed = false;
                // CancelInvoke with no argument cancels every pending Invoke on this behaviour,
                // not only CheckButtonPress.
                CancelInvoke();
            }
        }
    }
}
