/*
 * Shows one royal-shop entry in a scroll list and answers questions about it. SetInformation
 * copies a server record into labels and private fields, and the rest of the class reads those
 * fields. Holding a press for def.GameSystem.LONG_TOUCH_DURATION opens an item-detail panel for
 * the entry's master id; releasing earlier cancels it. isOverItem and getItemNowCount look up the
 * player's current stack for the entry's category. RoyalShopScene uses them, with Category,
 * AdventurePointFlg and IsSoldOut, to vet a purchase before asking for confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using common;

public class RoyalShopCellButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    [Header("Inspectors")]
    [SerializeField] private Text NameText;
    [SerializeField] private Image coinIcon;
    [SerializeField] private Text PriceText;
    [SerializeField] private Text StcokText;
    [SerializeField] private Image icon;

    [Header("Sources")]
    [SerializeField] private Sprite[] coins;

    [Header("Prefab")]
    [SerializeField] private ItemStatus itemStatus;

    /// <summary>
    /// Public purchase data that RoyalShopScene reads for the confirm dialog and the buy request.
    /// itemId is the shop row id, not the master id kept in mstId.
    /// </summary>
    public long itemId{ get; private set; }
    public string itemName{ get; private set; }
    public int itemQuantity{ get; private set; }
    public long itemPrice{ get; private set; }

    /// <summary>
    /// Set on pointer down and cleared either by release or by the delayed check, so the status
    /// panel opens only if the press is still held when the timeout fires.
    /// </summary>
    private bool isPressed = false;

    private long mstId;
    private int category;
    private int adventure_point_flg;
    private bool isSoldOut;
    private int quantity;

    /// <summary>
    /// Forces unit local scale once the cell has been placed in the list.
    /// </summary>
    private void Start(){
        this.gameObject.transform.localScale = Vector3.one;
    }

    public void SetInformation(common.RoyalShop royalShop, Sprite sprite = null){
        NameText.text = royalShop.set_name;
        // adventure_point_flg doubles as the index into coins, so the array needs a sprite at each
        // flag value used (0 for rg, 1 for adventure points).
        coinIcon.sprite = coins[royalShop.adventure_point_flg];

        def.CoinType coinType = royalShop.adventure_point_flg == 0 ? def.CoinType.rg : def.CoinType.adventure_point;
        PriceText.text = def.GameSystem.GetCoinRichText(coinType,royalShop.price_rg);

        // A stock of 0 or less means unlimited and shows the infinity sign. Otherwise the label
        // shows stock minus buy_num; for example, stock 10 with buy_num 3 shows 7.
        StcokText.text = string.Format("残り：{0}",royalShop.stock > 0 ? (royalShop.stock - royalShop.buy_num).ToString() : "∞");

        itemId = royalShop.id;
        itemName = royalShop.set_name;
        itemQuantity = royalShop.quantity;
        itemPrice = royalShop.price_rg;

        mstId = royalShop.mst_id;
        category = royalShop.category;
        adventure_point_flg = royalShop.adventure_point_flg;
        // Unlimited entries (stock <= 0) are never sold out; limited ones are sold out once
        // buy_num reaches stock.
        isSoldOut = royalShop.stock > 0 ? royalShop.buy_num >= royalShop.stock : false;
        quantity = royalShop.quantity;

        // A null sprite, which GetIcon returns for unmatched categories, leaves the prefab's icon
        // in place.
        if(sprite != null){
            icon.sprite = sprite;
        }
    }

    public void OnPointerDown(PointerEventData eventData){
        isPressed = true;
        // Schedules the long-press check; OnPointerUp cancels it if the press ends first.
        Invoke("CheckButtonPress", def.GameSystem.LONG_TOUCH_DURATION);
    }

    void CheckButtonPress(){
        if(isPressed){
            isPressed = false;

            // Maps the shop category to a detail-panel type. Categories not listed return without
            // opening anything.
            switch((def.RoyalShopCategory)category){
                case def.RoyalShopCategory.TrainingStone:
                    itemStatus.setStatusType(ItemStatus.ItemStatusType.MstTrainingStone);
                    break;
                case def.RoyalShopCategory.Weapon:
                    itemStatus.setStatusType(ItemStatus.ItemStatusType.MstWeapon);
                    break;
                case def.RoyalShopCategory.Guard:
                    itemStatus.setStatusType(ItemStatus.ItemStatusType.MstGuard);
                    break;
                case def.RoyalShopCategory.Accessory:
                    itemStatus.setStatusType(ItemStatus.ItemStatusType.MstAccessory);
                    break;
                case def.RoyalShopCategory.Item:
                    itemStatus.setStatusType(ItemStatus.ItemStatusType.MstItem);
                    break;
                case def.RoyalShopCategory.Ticket:
                    itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnTicket);
                    break;
                case def.RoyalShopCategory.Jewel:
                    itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnJewel);
                    break;
                case def.RoyalShopCategory.Seed:
                    itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnSeed);
                    break;
                case def.RoyalShopCategory.Character:
                    itemStatus.setStatusType(ItemStatus.ItemStatusType.MstCharacter);
                    break;
                default:
                    return;
            }

            itemStatus.Open(mstId);
        }
    }

    public void OnPointerUp(PointerEventData eventData){
        if(isPressed){
            isPressed = false;
            // CancelInvoke with no argument cancels every pending Invoke on this component, which
            // here is only CheckButtonPress.
            CancelInvoke();
        }
    }

    public int Category {
        get { return category; }
    }

    public int AdventurePointFlg{
        get{ return adventure_point_flg; }
    }

    public bool IsSoldOut{
        get{ return isSoldOut; }
    }

    /// <summary>
    /// Returns whether the purchase would push the owned count past 9999: owning 9995 of a stack
    /// whose quantity is 5 gives 10000, so it returns true. Only stackable categories are counted.
    /// Weapon, Guard, Accessory, Character and a missing stack leave itemCount at 0, so they return
    /// false.
    /// </summary>
    public bool isOverItem(){
        int itemCount = 0;

        switch((def.RoyalShopCategory)category){
            case def.RoyalShopCategory.TrainingStone:
                {
                    // The as cast yields null for a missing or mismatched stack, and the is check
                    // then skips it, leaving the count at 0.
                    TrainingStone supply = SupplyDatabase.GetStack(def.SupplyType.training_stone,(int)mstId) as TrainingStone;
                    if(supply is TrainingStone){
                        itemCount = supply.count + quantity;
                    }
                }
                break;
            case def.RoyalShopCategory.Item:
                itemCount = GoodsDatabase.getItemCount((int)mstId) + quantity;
                break;
            case def.RoyalShopCategory.Ticket:
                {
                    Ticket supply = SupplyDatabase.GetStack(def.SupplyType.ticket,(int)mstId) as Ticket;
                    if(supply is Ticket){
                        itemCount = (supply as Ticket).Count + quantity;
                    }
                }
                break;
            case def.RoyalShopCategory.Jewel:
                {
                    Jewel supply = SupplyDatabase.GetStack(def.SupplyType.jewel,(int)mstId) as Jewel;
                    if(supply is Jewel){
                        itemCount = supply.count + quantity;
                    }
                }
                break;
            case def.RoyalShopCategory.Seed:
                {
                    Seed supply = SupplyDatabase.GetStack(def.SupplyType.seed,(int)mstId) as Seed;
                    if(supply is Seed){
                        itemCount = supply.count + quantity;
                    }
                }
                break;
        }

        return itemCount > 9999;
    }

    /// <summary>
    /// Same lookup as isOverItem without adding quantity. It returns 0 for non-stackable categories
    /// or when no stack exists, and the scene's storage check depends on that.
    /// </summary>
    public int getItemNowCount(){
        int itemCount = 0;

        switch((def.RoyalShopCategory)category){
            case def.RoyalShopCategory.TrainingStone:
                {
                    TrainingStone supply = SupplyDatabase.GetStack(def.SupplyType.training_stone,(int)mstId) as TrainingStone;
                    if(supply is TrainingStone){
                        itemCount = supply.count;
                    }
                }
                break;
            case def.RoyalShopCategory.Item:
                itemCount = GoodsDatabase.getItemCount((int)mstId);
                break;
            case def.RoyalShopCategory.Ticket:
                {
                    Ticket supply = SupplyDatabase.GetStack(def.SupplyType.ticket,(int)mstId) as Ticket;
                    if(supply is Ticket){
                        itemCount = (supply as Ticket).Count;
                    }
                }
                break;
            case def.RoyalShopCategory.Jewel:
                {
                    Jewel supply = SupplyDatabase.GetStack(def.SupplyType.jewel,(int)mstId) as Jewel;
                    if(supply is Jewel){
                        itemCount = supply.count;
                    }
                }
                break;
            case def.RoyalShopCategory.Seed:
                {
                    Seed supply = SupplyDatabase.GetStack(def.SupplyType.seed,(int)mstId) as Seed;
                    if(supply is Seed){
                        itemCount = supply.count;
                    }
                }
                break;
        }

        return itemCount;
    }
}
