/*
 * Builds the royal-shop screen. At start it creates one tab per name, choosing the names by
 * whether RoyalShopDatabase reports a special period, and fills the scroll view with cells for
 * entries whose start and end times include now. Tab clicks record listType and rebuild the list.
 * A purchase runs in three steps that share itemName, mst_royal_shop_id and adventure_point_flg:
 * OnClick_BuyButton checks caps, currency and stock and asks for confirmation,
 * OnClick_ExecuteBuyButton posts the request, and RoyalShopBuyCallback applies the response,
 * refreshes the storage label and rebuilds the current tab without moving the scroll.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using util;
using common;
using def;

public class RoyalShopScene : MonoBehaviour {
	[Header("Inspector")]
	[SerializeField] private SubTitle subTitle;
	[SerializeField] private Text itemCountText;
	[SerializeField] private GameObject tabLayout;
	[SerializeField] private ScrollRect scrollView;

	[Header("Sources")]
	[SerializeField] private Sprite[] IconTicketSprite;
	[SerializeField] private Sprite IconCharacterSprite;

	[Header("Prefab")]
	[SerializeField] private TabToggle tabToggle;
	[SerializeField] private RoyalShopCellButton royalShopCellButton;

	/// <summary>
	/// Fixed in Start. It decides both the tab labels and which tab enum ChangeItemList uses to
	/// read a tab index.
	/// </summary>
	private bool isSpecial;
    private string[] tabNames;
	private readonly string[] TAB_NAME_SPECIAL = new string[]{"限定","道具","志士","装備"};
	private readonly string[] TAB_NAME_DEFAULT = new string[]{"道具","志士","装備"};

	/// <summary>
	/// Copied from the chosen cell in OnClick_BuyButton and read by the execute and callback steps,
	/// so they must be set before the confirmation dialog opens.
	/// </summary>
	private string itemName;
	private long mst_royal_shop_id;
	/// <summary>
	/// Index of the last clicked tab. It stays 0 until a tab is clicked, so a purchase before any
	/// click rebuilds whatever list index 0 maps to.
	/// </summary>
	private int listType;
	private int adventure_point_flg;

	private void Start(){
		GameManager.instance.InitMenuScene();

		subTitle.SetInformation("◆御用達　<size=24>購入する品を選択してください</size>");

		UpdateItemCountText();

		isSpecial = RoyalShopDatabase.IsSpecial();
		tabNames = isSpecial ? TAB_NAME_SPECIAL : TAB_NAME_DEFAULT;

		// Each clone's position becomes its index, which SelectTab reads back and ChangeItemList
		// casts to tab.RoyalShop or tab.RoyalShopDefault. The order of the names therefore has to
		// line up with those enums.
		for(int i=0;i<tabNames.Length;i++){
			TabToggle tabToggleClone = Instantiate(tabToggle);
			tabToggleClone.name = tabToggle.name + i;
			tabToggleClone.SetInformation(i,tabNames[i]);
			tabToggleClone.transform.SetParent(tabLayout.transform,false);

			EventTrigger trigger = tabToggleClone.GetComponent<EventTrigger>();
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerClick;
			// Adds a PointerClick entry to the clone's EventTrigger; the lambda forwards the event
			// data, whose selectedObject SelectTab reads.
			entry.callback.AddListener((eventData) => { SelectTab(eventData); });
			trigger.triggers.Add(entry);
		}

		// The first list is built directly, not through ChangeItemList, so neither listType nor
		// the scroll position changes here.
		if(isSpecial){
			CreateSpecialList();
		}else{
			CreateItemList();
		}
	}

	private void SelectTab(BaseEventData eventData){
		AudioManager.instance.PlaySelect();

		// Relies on the clicked tab being the event's selected object; its stored index becomes
		// listType.
		TabToggle clickObject = eventData.selectedObject.GetComponent<TabToggle>();
		listType = clickObject.index;
		ChangeItemList(clickObject.index,true);
	}

	private void UpdateItemCountText(){
        common.Player player = PlayerDatabase.GetPlayerData();
        int storageCount = GoodsDatabase.GetStorageCount();
        itemCountText.text = "所持数　" + storageCount + "/" + player.max_storage_value;
        // The label turns red once storage reaches or passes the cap, for example 200 of 200.
        if(storageCount >= player.max_storage_value){
            itemCountText.color = Color.red;
        }else{
            itemCountText.color = Color.white;
        }
	}

	/// <summary>
	/// Always clears the content first, so an index with no matching case leaves the list empty.
	/// Passing isScrollReset as false keeps the scroll position, as the post-purchase refresh does.
	/// </summary>
	public void ChangeItemList(int type, bool isScrollReset = true){
		DeleteItemList();

		if(isSpecial){
			switch((tab.RoyalShop)type){
				case tab.RoyalShop.Special:
					CreateSpecialList();
					break;
				case tab.RoyalShop.Item:
					CreateItemList();
					break;
				case tab.RoyalShop.Character:
					CreateCharacterList();
					break;
				case tab.RoyalShop.Equipment:
					CreateEqupmentList();
					break;
			}
		}else{
			switch((tab.RoyalShopDefault)type){
			    case tab.RoyalShopDefault.Item:
				    CreateItemList();
				    break;
			    case tab.RoyalShopDefault.Character:
				    CreateCharacterList();
				    break;
			    case tab.RoyalShopDefault.Equipment:
				    CreateEqupmentList();
				    break;
			}
		}

		if(isScrollReset){
			scrollView.verticalNormalizedPosition = 1f;
		}
	}

	private void DeleteItemList(){
		scrollView.content.DestroyChildren();
	}

	/// <summary>
	/// The four Create methods differ only in the RoyalShopType they request. A null array from the
	/// database leaves the list empty.
	/// </summary>
	private void CreateCharacterList(){
		common.RoyalShop [] royalShop = RoyalShopDatabase.GetRoyalShopList(def.RoyalShopType.Character);
		if(royalShop == null){
			return;
		}

		for(int i=0;i<royalShop.Length;i++){
			var startTime = royalShop[i].Start_datetime;
			var endTime = royalShop[i].End_datetime;
			// Entries outside their start and end period are skipped. Each entry shown gets a new
			// cell under the scroll content, with its icon from GetIcon.
			bool isOk = GameManager.instance.IsInPeriod(startTime,endTime);
			if(isOk){
				RoyalShopCellButton button = scrollView.content.transform.InstantiateChild<RoyalShopCellButton>(royalShopCellButton.gameObject);
				button.SetInformation(royalShop[i],GetIcon(royalShop[i]));
			}
		}
	}

	private void CreateEqupmentList(){
		common.RoyalShop [] royalShop = RoyalShopDatabase.GetRoyalShopList(def.RoyalShopType.Equipment);
		if(royalShop == null){
			return;
		}

		for(int i=0;i<royalShop.Length;i++){
			var startTime = royalShop[i].Start_datetime;
			var endTime = royalShop[i].End_datetime;
			bool isOk = GameManager.instance.IsInPeriod(startTime,endTime);
			if(isOk){
				RoyalShopCellButton button = scrollView.content.transform.InstantiateChild<RoyalShopCellButton>(royalShopCellButton.gameObject);
				button.SetInformation(royalShop[i],GetIcon(royalShop[i]));
			}
		}
	}

	private void CreateItemList(){
		common.RoyalShop [] royalShop = RoyalShopDatabase.GetRoyalShopList(def.RoyalShopType.Item);
		if(royalShop == null){
			return;
		}

		for(int i=0;i<royalShop.Length;i++){
			var startTime = royalShop[i].Start_datetime;
			var endTime = royalShop[i].End_datetime;
			bool isOk = GameManager.instance.IsInPeriod(startTime,endTime);
			if(isOk){
				RoyalShopCellButton button = scrollView.content.transform.InstantiateChild<RoyalShopCellButton>(royalShopCellButton.gameObject);
				button.SetInformation(royalShop[i],GetIcon(royalShop[i]));
			}
		}
	}

	private void CreateSpecialList(){
		common.RoyalShop [] royalShop = RoyalShopDatabase.GetRoyalShopList(def.RoyalShopType.Special);
		if(royalShop == null){
			return;
		}

		for(int i=0;i<royalShop.Length;i++){
			var startTime = royalShop[i].Start_datetime;
			var endTime = royalShop[i].End_datetime;
			bool isOk = GameManager.instance.IsInPeriod(startTime,endTime);
			if(isOk){
				RoyalShopCellButton button = scrollView.content.transform.InstantiateChild<RoyalShopCellButton>(royalShopCellButton.gameObject);
				button.SetInformation(royalShop[i],GetIcon(royalShop[i]));
			}
		}
	}

	public void OnClick_BuyButton(RoyalShopCellButton btn){
		AudioManager.instance.PlayYes();

		// Checks run in order: the 9999 overflow, the storage or character cap, the currency
		// balance, then stock. The first failure shows a message and stops.
		if(btn.isOverItem()){
			DialogManager.instance.modalDialog.Message("所持数が9999個を超えて" + Environment.NewLine + "購入することは出来ません");
			return;
		}

		//道具数のチェック
		common.Player player = PlayerDatabase.GetPlayerData();
		// For Weapon, Guard and Accessory, getItemNowCount is always 0, so full storage blocks
		// them outright. An Item is blocked only when the player holds none of it yet.
		switch((def.RoyalShopCategory)btn.Category){
			case def.RoyalShopCategory.Weapon:
			case def.RoyalShopCategory.Guard:
			case def.RoyalShopCategory.Accessory:
			case def.RoyalShopCategory.Item:
				int nowCount = GoodsDatabase.GetStorageCount();
		        if(nowCount >= player.max_storage_value && btn.getItemNowCount() == 0){
					DialogManager.instance.modalDialog.Message("所持数が最大数に達しています" + Environment.NewLine + "これ以上購入することは出来ません");
					return;
		        }
				break;
			case def.RoyalShopCategory.Character:
				// The character cap is parsed from the player-info value as an int; an owned count
				// at or above it blocks the purchase.
				int maxCharCount = int.Parse(PlayerDatabase.GetPlayerInfoData()["max_unique_character_number"].ToString());
		        int nowCharCount = CharacterDatabase.GetStackCount();
				if(nowCharCount >= maxCharCount){
					DialogManager.instance.modalDialog.Message("所持数が最大数に達しています" + Environment.NewLine + "これ以上購入することは出来ません");
					return;
				}
				break;
		}

		itemName = btn.itemName;
		mst_royal_shop_id = btn.itemId;
		adventure_point_flg = btn.AdventurePointFlg;

		// Flag 0 prices in RG and flag 1 in adventure points; any other value skips both balance
		// checks.
		if(adventure_point_flg == 0 && player.RG < btn.itemPrice){
			DialogManager.instance.modalDialog.ErrorMessage("金貨が不足しています");
			return;
		}

		if(adventure_point_flg == 1 && player.adventure_point < btn.itemPrice){
			DialogManager.instance.modalDialog.ErrorMessage("銀貨が不足しています");
			return;
		}

		if(btn.IsSoldOut){
			DialogManager.instance.modalDialog.ErrorMessage("在庫がありません");
			return;
		}

		// Builds the confirmation text with the price in the currency's colour; confirming calls
		// OnClick_ExecuteBuyButton.
		string str = "この商品を購入します" + Environment.NewLine + Environment.NewLine;
		str += "<size=36>" + btn.itemName + "</size>" + Environment.NewLine + Environment.NewLine;

		str += "<color=";
		if(adventure_point_flg == 0){
			str += def.GameSystem.GetCoinHtmlString(def.CoinType.rg) + ">価格 : 金貨 " + btn.itemPrice.ToCommaFormat() + " 枚";
		}else{
			str += def.GameSystem.GetCoinHtmlString(def.CoinType.adventure_point) + ">価格 : 銀貨 " + btn.itemPrice.ToCommaFormat() + " 枚";
		}
		str += "</color>" + Environment.NewLine + Environment.NewLine;

		str += "よろしいですか？";

		DialogManager.instance.modalDialog.Question(str, "購入確認",OnClick_ExecuteBuyButton);
	}

	public void OnClick_ExecuteBuyButton(){
		AudioManager.instance.PlayYes();

		DialogManager.instance.waitDialog.Connecting();

		AnalyticsHelper.RoyalShop((int)mst_royal_shop_id);

		send.send_RoyalShopBuy sender = new send.send_RoyalShopBuy(mst_royal_shop_id);
		// The flag saved in OnClick_BuyButton picks the endpoint: 0 posts to ROYALSHOP_BUY, and
		// any other value posts to ROYALSHOP_BUY_ADVENTURE.
		if(adventure_point_flg == 0){
			HttpManager.instance.Post(URL.ROYALSHOP_BUY,sender,RoyalShopBuyCallback);
		}else{
			HttpManager.instance.Post(URL.ROYALSHOP_BUY_ADVENTURE,sender,RoyalShopBuyCallback);
		}
	}

	public void RoyalShopBuyCallback(string json){
        Debug.Log(json);

		// Closed before any check, so the wait dialog goes away on every outcome, including a
		// rejected response.
		DialogManager.instance.waitDialog.Close();

		response.response_RoyalShopBuy buyData;
		if(!ResponseHelper.CheckResponse(json, out buyData, DialogManager.instance.modalDialog)){
			return;
		}

        // Stops before refreshing the screen if the local database update fails.
        if(RoyalShopDatabase.Buy(buyData) == false){
            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
            return;
        }

		UpdateItemCountText();

        // Rebuilds the current tab so remaining stock and sold-out state reflect the purchase,
        // while keeping the scroll position.
        ChangeItemList(listType,false);

        AudioManager.instance.PlaySE("se_0013",0);

		DialogManager.instance.modalDialog.Message(itemName + Environment.NewLine + "を購入しました", "購入完了");
	}

	public void ChangeSubScene(string sceneName){
		GameManager.instance.ChangeSubScene(sceneName);
	}

	public void OnClick_ReturnButton(string sceneName){
		AudioManager.instance.PlayReturn();
		ChangeSubScene(sceneName);
	}

	/// <summary>
	/// Weapon, Guard, Accessory and Item icons come from master goods data. Ticket, training stone,
	/// jewel and seed icons come from the player's supply stack, and Character uses a fixed sprite.
	/// Other categories return null, which SetInformation ignores.
	/// </summary>
	private Sprite GetIcon(common.RoyalShop royalShop){
		if(royalShop.category == (int)def.RoyalShopCategory.Weapon){
			Weapon weapon = GoodsDatabase.GetMstGoodsStatus(royalShop.mst_id,def.GoodsType.Weapon) as Weapon;
			return AssetBundleKeeper.GetIcon(weapon);
		}else if(royalShop.category == (int)def.RoyalShopCategory.Guard){
			Guard guard = GoodsDatabase.GetMstGoodsStatus(royalShop.mst_id,def.GoodsType.Guard) as Guard;
			return AssetBundleKeeper.GetIcon(guard);
		}else if(royalShop.category == (int)def.RoyalShopCategory.Accessory){
			Accessory accessory = GoodsDatabase.GetMstGoodsStatus(royalShop.mst_id,def.GoodsType.Accessory) as Accessory;
			return AssetBundleKeeper.GetIcon(accessory);
		}else if(royalShop.category == (int)def.RoyalShopCategory.Item){
			Item item = GoodsDatabase.GetMstGoodsStatus(royalShop.mst_id,def.GoodsType.Item) as Item;
			return AssetBundleKeeper.GetIcon(item);
		}else if(royalShop.category == (int)def.RoyalShopCategory.Character){
			return IconCharacterSprite;
		}else if(royalShop.category == (int)def.RoyalShopCategory.Ticket){
			Ticket supply = SupplyDatabase.GetStack(def.SupplyType.ticket,royalShop.mst_id) as Ticket;
			return AssetBundleKeeper.GetSupplyIcon(supply);
		}else if(royalShop.category == (int)def.RoyalShopCategory.TrainingStone){
			TrainingStone supply = SupplyDatabase.GetStack(def.SupplyType.training_stone,royalShop.mst_id) as TrainingStone;
			return AssetBundleKeeper.GetSupplyIcon(supply);
		}else if(royalShop.category == (int)def.RoyalShopCategory.Jewel){
			Jewel supply = SupplyDatabase.GetStack(def.SupplyType.jewel,royalShop.mst_id) as Jewel;
			return AssetBundleKeeper.GetSupplyIcon(supply);
		}else if(royalShop.category == (int)def.RoyalShopCategory.Seed){
			Seed supply = SupplyDatabase.GetStack(def.SupplyType.seed,royalShop.mst_id) as Seed;
			return AssetBundleKeeper.GetSupplyIcon(supply);
		}

		return null;
	}
}
