/*
 * Shows one goods entry in the sell list: its icon, name, sale price and lock mark. A tap goes to
 * SellScene, which owns the ordered selection. The scene then pushes the selection number back
 * through SetSelectState or SetSelectNum. If the pointer is held for
 * GameSystem.LONG_TOUCH_DURATION, the cell opens the ItemStatus panel for its goods instead.
 * SetInformation must run before any tap or press is handled, because goods.id and the lock flag
 * both come from it.
 */
namespace Sell
{
    using def;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class SellCellButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Header("Inspector")]
        [SerializeField]
        private Image ItemImage;

        [SerializeField]
        private Image selectFrame;

        [SerializeField]
        private Image bgSelect;

        [SerializeField]
        private Text selectNum;

        [SerializeField]
        private Text itemNameText;

        [SerializeField]
        private Text itemMoneyText;

        [SerializeField]
        private Image lockImage;

        [SerializeField]
        private SellScene sellScene;

        [Header("Prefab")]
        [SerializeField]
        private ItemStatus itemStatus;

        /// <summary>
        /// True while SellScene's selection list holds this cell's id. It is derived from the
        /// number passed to SetSelectNum and is forced false by SetLock.
        /// </summary>
        public bool isSelected;

        /// <summary>
        /// Set on pointer down. It is cleared on pointer up or when the long-press check fires, so
        /// only a press still held after the delay opens the status panel.
        /// </summary>
        private bool isPressed;

        /// <summary>
        /// Copied from the goods in SetInformation. While true, OnClick ignores taps, so a locked
        /// entry can never be added to the selection.
        /// </summary>
        private bool isLock;

        public Goods goods = new Goods();

        private void Start()
        {
        }

        public void ResetItemState()
        {
            isSelected = false;
            selectFrame.gameObject.SetActive(isSelected);
        }

        public void SetSelectState(long trn_id)
        {
            SetSelectNum(sellScene.GetSelectListIndex(trn_id));
        }

        /// <summary>
        /// num is this id's 0-based position in the scene's selection list, and -1 means not
        /// selected; the label is 1-based, so position 0 shows "1". On -1 the frame and background
        /// are hidden, but the old number text is left as is.
        /// </summary>
        public void SetSelectNum(int num = -1)
        {
            isSelected = (num >= 0);
            selectFrame.gameObject.SetActive(isSelected);
            bgSelect.gameObject.SetActive(isSelected);
            if (num >= 0)
            {
                selectNum.text = (num + 1).ToString();
            }
        }

        public void OnClick()
        {
            if (isLock)
            {
                return;
            }
            // The scene toggles the id and then redraws every visible cell, so this cell's frame
            // changes through SetSelectNum, not here.
            sellScene.OnClick_CellButton(goods.id);
        }

        /// <summary>
        /// Cells are reused for different goods while scrolling, so the lock image is switched off
        /// first; SetLock only ever turns it on. The typed overload is chosen by goodsType. A value
        /// outside the four cases keeps the previous name and price text.
        /// </summary>
        public void SetInformation(Goods g)
        {
            goods = g;
            ItemImage.sprite = AssetBundleKeeper.GetIcon(g);
            lockImage.enabled = false;
            switch (g.goodsType)
            {
                case GoodsType.Weapon:
                    SetInformation((Weapon)g);
                    break;
                case GoodsType.Guard:
                    SetInformation((Guard)g);
                    break;
                case GoodsType.Accessory:
                    SetInformation((Accessory)g);
                    break;
                case GoodsType.Item:
                    SetInformation((Item)g);
                    break;
            }
        }

        private void SetInformation(Weapon g)
        {
            itemNameText.text = g.Name;
            itemMoneyText.text = g.Sale_price.ToCommaFormat();
            isLock = g.IsLock;
            SetLock();
        }

        private void SetInformation(Guard g)
        {
            itemNameText.text = g.Name;
            itemMoneyText.text = g.Sale_price.ToCommaFormat();
            isLock = g.IsLock;
            SetLock();
        }

        private void SetInformation(Accessory g)
        {
            itemNameText.text = g.name;
            itemMoneyText.text = g.sale_price.ToCommaFormat();
            isLock = g.IsLock;
            SetLock();
        }

        /// <summary>
        /// goods equals g here because the public SetInformation assigned it first. The shown price
        /// is the unit price times the count, widened to long before multiplying; for example, 150
        /// × 12 gives 1800, shown in comma format. Items are never locked.
        /// </summary>
        private void SetInformation(Item g)
        {
            ItemImage.sprite = AssetBundleKeeper.GetIcon(g);
            itemNameText.text = goods.name + " × " + g.count;
            itemMoneyText.text = (goods.sale_price * (long)g.count).ToCommaFormat();
            isLock = false;
            SetLock();
        }

        /// <summary>
        /// This only switches the lock mark on, and it drops the selection frame of a locked entry.
        /// </summary>
        private void SetLock()
        {
            if (isLock)
            {
                lockImage.enabled = true;
                isSelected = false;
                selectFrame.gameObject.SetActive(isSelected);
            }
        }

        public Goods GetGoods()
        {
            return goods;
        }

        public long TrnID
        {
            get
            {
                return goods.id;
            }
        }

        public bool IsLock
        {
            get
            {
                return isLock;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isPressed = true;
            // Invoke looks the method up by its string name, so renaming CheckButtonPress would
            // silently stop long presses from working.
            Invoke("CheckButtonPress", def.GameSystem.LONG_TOUCH_DURATION);
        }

        /// <summary>
        /// This runs after the delay only if the pointer is still down. Clearing isPressed first
        /// keeps the later pointer-up from cancelling. The status panel type follows the goods
        /// type, and the panel is then opened for this goods id.
        /// </summary>
        private void CheckButtonPress()
        {
            if (isPressed)
            {
                util.MonoSingleton<AudioManager>.instance.PlayYes();
                isPressed = false;
                switch (goods.goodsType)
                {
                    case GoodsType.Weapon:
                        itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnWeapon);
                        break;
                    case GoodsType.Guard:
                        itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnGuard);
                        break;
                    case GoodsType.Accessory:
                        itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnAccessory);
                        break;
                    case GoodsType.Item:
                        itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnItem);
                        break;
                }
                itemStatus.Open(goods.id);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (isPressed)
            {
                isPressed = false;
                // CancelInvoke with no arguments drops every pending Invoke on this component,
                // which here is only the long-press check.
                CancelInvoke();
            }
        }
    }
}
