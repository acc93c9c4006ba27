/*
 * Shop purchase screen. Start builds the weapon list and one tab per tabName entry, and each tab
 * rebuilds the scroll content for its goods type, with sort settings read from and saved to
 * PlayerPrefsHelper. A buy click runs local checks, asks for confirmation and then posts a
 * one-unit purchase for the stored shop id. The callback refreshes the storage count and the
 * current tab. itemName and mst_boltac_shop_id carry the chosen goods from the click to the
 * request and the result message, so they hold whichever goods were clicked last.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Buy;

public class BuyScene : MonoBehaviour {

    //----------------------------------------------------------
    // Variable
    //----------------------------------------------------------
    private string itemName;
    private long mst_boltac_shop_id;
    /// <summary>
    /// Index of the last selected tab, used to rebuild the same list after a purchase.
    /// </summary>
    private int listType;
    /// <summary>
    /// Decides which sort settings OnCloseSortDialog writes. It is set only by ChangeItemList.
    /// </summary>
    private def.GoodsType goodsType;

    //----------------------------------------------------------
    // Inspector
    //----------------------------------------------------------

    [Header("Inspector")]
    [SerializeField] private SubTitle subTitle;
    [SerializeField] private Text itemCountText;

    /// <summary>
    /// One tab is made per entry, and a tab's index is cast to def.GoodsType, so the entry order
    /// must follow that enum.
    /// </summary>
    [SerializeField] private string[] tabName;
    [SerializeField] private GameObject tabLayout;
    [SerializeField] private ScrollRect scrollView;
    [SerializeField] private SortOpenButton sortOpenButton;

    //----------------------------------------------------------
    // Prefab
    //----------------------------------------------------------
    [Header("Prefab")]
    [SerializeField] private TabToggle tabToggle;
    [SerializeField] private BuyCellButton BuyCellBtn;


    //----------------------------------------------------------
    // Function
    //----------------------------------------------------------
    // Use this for initialization
    void Start () {

        GameManager.instance.InitMenuScene();
        subTitle.SetInformation("◆購入　<size=24>購入する品を選択してください</size>");
        UpdateItemCountText();
        // This first list is built from the weapon sort settings without going through
        // ChangeItemList, so goodsType and listType keep their default values at this point.
        CreateWeaponList();

        for(int i = 0; i < tabName.Length; i++)
        {
            TabToggle obj = Instantiate(tabToggle);
            // Appending the index keeps the clone names distinct.
            obj.name = tabToggle.name + i;
            obj.SetInformation(i, tabName[i]);
            obj.transform.SetParent(tabLayout.transform, false);

            // The tab prefab must carry an EventTrigger, since its triggers list is used directly.
            EventTrigger trigger = obj.GetComponent<EventTrigger>();

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            // Every tab gets the same handler, and the clicked tab is found from the event data,
            // not captured here.
            entry.callback.AddListener((eventData) => {
                SelectTab(eventData);
            });
            trigger.triggers.Add(entry);
        }

        // Puts the sort button in the state that matches the weapon list built above.
        sortOpenButton.Setup
            (PlayerPrefsHelper.SortBuyWeapon, PlayerPrefsHelper.SortBuyWeaponOrder, OnCloseSortDialog);
    }

    private void SelectTab(BaseEventData eventData)
    {

        AudioManager.instance.PlaySelect();

        // Relies on the clicked tab being the selected object of the event data.
        TabToggle obj = eventData.selectedObject.GetComponent<TabToggle>();

        listType = obj.index;
        ChangeItemList(obj.index);
    }

    private void UpdateItemCountText()
    {
        common.Player playerData = PlayerDatabase.GetPlayerData();
        int count = GoodsDatabase.GetStorageCount();
        // Shows held count over capacity, e.g. 48/50, and turns red once the count reaches
        // capacity.
        itemCountText.text = "所持数　" + count + "/" + playerData.max_storage_value;

        if (count >= playerData.max_storage_value)
        {
            itemCountText.color = Color.red;
        }
        else
        {
            itemCountText.color = Color.white;
        }
    }

    public void ChangeItemList(int type)
    {
        // Old rows are removed first, so a new list is not appended to the previous one.
        DeleteItemList();

        goodsType = (def.GoodsType)type;
        sortOpenButton.gameObject.SetActive(true);

        switch (goodsType)
        {
            case def.GoodsType.Weapon:
                sortOpenButton.Setup(PlayerPrefsHelper.SortBuyWeapon, PlayerPrefsHelper.SortBuyWeaponOrder, OnCloseSortDialog);
                sortOpenButton.changeSortPreset(def.SortPreset.MstWeapons);
                CreateWeaponList();
                break;
            case def.GoodsType.Guard:
                sortOpenButton.Setup(PlayerPrefsHelper.SortBuyGuard, PlayerPrefsHelper.SortBuyGuardOrder, OnCloseSortDialog);
                sortOpenButton.changeSortPreset(def.SortPreset.MstGoods);
                CreateGuardList();
                break;
            case def.GoodsType.Accessory:
                sortOpenButton.Setup(PlayerPrefsHelper.SortBuyAccessory, PlayerPrefsHelper.SortBuyAccessoryOrder, OnCloseSortDialog);
                sortOpenButton.changeSortPreset(def.SortPreset.MstGoods);
                CreateAccessoryList();
                break;
            case def.GoodsType.Item:
                // Items have no sort options, so the sort button is hidden and the item list keeps
                // the database order.
                sortOpenButton.gameObject.SetActive(false);
                CreateItemList();
                break;
        }

        // 1 is the top of a ScrollRect, so each rebuilt list starts scrolled up.
        scrollView.verticalNormalizedPosition = 1.0f;
    }

    private void DeleteItemList()
    {
        foreach (Transform obj in scrollView.content.transform)
        {
            // Destroy takes effect at the end of the frame, so the old rows still exist while new
            // ones are added in the same call.
            Destroy(obj.gameObject);
        }
    }

	private void CreateWeaponList()
	{
		var weapons = ShopDatabase.GetWeaponList();

		// An unknown key leaves the database order as is, the default key reverses it, and the two
		// high-price keys share comparePriceHigh.
		switch (PlayerPrefsHelper.SortBuyWeapon)
		{
			case "デフォルト": weapons.Reverse(); break;
			case "価格低": weapons.Sort(Goods.comparePriceLow); break;
			case "価格":
			case "価格高": weapons.Sort(Goods.comparePriceHigh); break;
			case "レア": weapons.Sort(Equipment.compareRare); break;
			case "攻撃力": weapons.Sort(Weapon.compareMaxPower); break;
			case "攻撃回数": weapons.Sort(Weapon.compareAttackCount); break;
			case "命中": weapons.Sort(Weapon.compareHit); break;
		}

		// Order 1 flips whatever order the key produced, e.g. the low-price sort then lists the
		// highest price first.
		if (PlayerPrefsHelper.SortBuyWeaponOrder == 1)
		{
			weapons.Reverse();
		}

		System.DateTime now = GameManager.instance.GetCurrentDateTime();

		foreach (var w in weapons)
		{
			// Goods are listed only while now lies within their start and end times, both ends
			// included. A now before the start or after the end skips the row.
			if (now.CompareTo(w.Start_datetime) < 0 || now.CompareTo(w.End_datetime) > 0)
			{
				continue;
			}

			var obj = Instantiate(BuyCellBtn);
			obj.transform.SetParent(scrollView.content.transform, false);
			obj.SetInformation(w);
		}
	}

    private void CreateGuardList()
	{
		var guards = ShopDatabase.GetGuardList();

		// Same key handling as weapons, with the guard defense and evasion comparers in place of
		// the weapon ones.
		switch (PlayerPrefsHelper.SortBuyGuard)
		{
			case "デフォルト": guards.Reverse(); break;
			case "価格低": guards.Sort(Goods.comparePriceLow); break;
			case "価格":
			case "価格高": guards.Sort(Goods.comparePriceHigh); break;
			case "レア": guards.Sort(Equipment.compareRare); break;
			case "撃剣耐性": guards.Sort(Guard.comparePhysicalDefense); break;
			case "砲撃耐性": guards.Sort(Guard.compareMagicDefense); break;
			case "回避率": guards.Sort(Guard.compareEvasionRate); break;
		}

		if (PlayerPrefsHelper.SortBuyGuardOrder == 1)
		{
			guards.Reverse();
		}

		System.DateTime now = GameManager.instance.GetCurrentDateTime();

		foreach (var g in guards)
		{
			if (now.CompareTo(g.Start_datetime) < 0 || now.CompareTo(g.End_datetime) > 0)
			{
				continue;
			}

			var obj = Instantiate(BuyCellBtn);
			obj.transform.SetParent(scrollView.content.transform, false);
            // Sets unit scale immediately instead of waiting for BuyCellButton.Start.
            obj.transform.localScale = Vector3.one;
			obj.SetInformation(g);
		}
	}

	private void CreateAccessoryList()
	{
		var accessories = ShopDatabase.GetAccessoryList();

		// Same key handling as guards, using the accessory comparers.
		switch (PlayerPrefsHelper.SortBuyAccessory)
		{
			case "デフォルト": accessories.Reverse(); break;
			case "価格低": accessories.Sort(Goods.comparePriceLow); break;
			case "価格":
			case "価格高": accessories.Sort(Goods.comparePriceHigh); break;
			case "レア": accessories.Sort(Equipment.compareRare); break;
			case "撃剣耐性": accessories.Sort(Accessory.comparePhysicalDefense); break;
			case "砲撃耐性": accessories.Sort(Accessory.compareMagicDefense); break;
			case "回避率": accessories.Sort(Accessory.compareEvasionRate); break;
		}

		if (PlayerPrefsHelper.SortBuyAccessoryOrder == 1)
		{
			accessories.Reverse();
		}

		System.DateTime now = GameManager.instance.GetCurrentDateTime();

		foreach (var a in accessories)
		{
			if (now.CompareTo(a.Start_datetime) < 0 || now.CompareTo(a.End_datetime) > 0)
			{
				continue;
			}

			BuyCellButton obj = Instantiate(BuyCellBtn);
			obj.transform.SetParent(scrollView.content.transform, false);
			obj.SetInformation(a);
		}
	}

	private void CreateItemList()
	{
		// There is no sort step, so items appear in database order, filtered by the same time
		// window.
		var items = ShopDatabase.GetItemList();
		System.DateTime now = GameManager.instance.GetCurrentDateTime();

		foreach (var i in items)
		{
			if (now.CompareTo(i.Start_datetime) < 0 || now.CompareTo(i.End_datetime) > 0)
			{
				continue;
			}

			BuyCellButton obj = Instantiate(BuyCellBtn);
			obj.transform.SetParent(scrollView.content.transform, false);
			obj.SetInformation(i);
		}
	}

    public void OnClick_BuyButton(BuyCellButton btn)
    {
        AudioManager.instance.PlayYes();
        // Kept in fields because the confirmation callback takes no arguments.
        itemName = btn.goods.name;
        mst_boltac_shop_id = btn.goods.shop_id;

		bool isHave = false;

		// Only item goods get the 9999 cap and the full-storage exception below.
		if (btn.goods.goodsType == def.GoodsType.Item)
		{
			var itemCount = GoodsDatabase.getItemCount((int)btn.goods.id);

			// For example, 9995 held plus a buy_num of 5 gives 10000, which is refused.
			if (itemCount + btn.goods.buy_num > 9999)
			{
				DialogManager.instance.modalDialog.Message("所持数が9999個を超えて" + System.Environment.NewLine + "購入することは出来ません");
				return;
			}

			if (itemCount != 0)
			{
				// An item already held skips the full-storage check below.
				isHave = true;
			}
		}

        common.Player playerData= PlayerDatabase.GetPlayerData();
        int count = GoodsDatabase.GetStorageCount();
        // Other goods, and items not yet held, are refused once the count reaches
        // max_storage_value.
        if (count >= playerData.max_storage_value && !isHave)
        {
            DialogManager.instance.modalDialog.Message(
                "所持数が最大数に達しています" + System.Environment.NewLine + 
                "これ以上購入することは出来ません");
            return;
        }

        // Compares against the price of a single unit, matching the count of 1 sent in the
        // request.
        if (playerData.game_coin < btn.goods.price) {
            DialogManager.instance.modalDialog.ErrorMessage("銭貨が不足しています");
            return;
        }

        // 在庫が0の時は無制限で購入できる
        if (btn.goods.stock != 0 && btn.goods.buy_num >= btn.goods.stock) {
            DialogManager.instance.modalDialog.ErrorMessage("在庫がありません");
            return;
        }

        // The message uses rich-text size and color tags, with the colour taken from the game-coin
        // setting.
        string text = 
            "この商品を購入します" + System.Environment.NewLine + 
            System.Environment.NewLine;
        text += "<size=36>" + itemName + "</size>" + System.Environment.NewLine + 
            System.Environment.NewLine;
        text += "<color=" + def.GameSystem.GetCoinHtmlString(def.CoinType.game_coin) + ">";
        text += "価格 : 銭貨 " + btn.goods.price.ToCommaFormat() + " 枚";
        text += "</color>" + System.Environment.NewLine + System.Environment.NewLine;
        text += "よろしいですか？";

        // yesnoダイアログ
        DialogManager.instance.modalDialog.Question(
            text, "購入確認",
            OnClick_ExecuteBuyButton);
    }

    public void OnClick_ExecuteBuyButton()
    {

        AudioManager.instance.PlayYes();

        DialogManager.instance.waitDialog.Connecting();

        send.send_BoltacShopBuy json = new send.send_BoltacShopBuy();
        json.mst_boltac_shop_id = mst_boltac_shop_id;
        // Every request buys exactly one unit.
        json.count = 1;

        HttpManager.instance.Post<send.send_BoltacShopBuy>(
            URL.BOLTACSHOP_BUY,
            json,
            BlotacShopBuyCallback);
    }

    public void BlotacShopBuyCallback(string json)
    {
        // Closed before the check, so an error reply does not leave the wait dialog on screen.
        DialogManager.instance.waitDialog.Close();

        response.response_BoltacShopBuy res;
        if (util.ResponseHelper.CheckResponse<response.response_BoltacShopBuy>(
            json, out res, DialogManager.instance.modalDialog,
            false, true) == false) {
            // CheckResponse shows its own dialog on failure.
            return;
        }

        // データベースの反映
        if (!ShopDatabase.Buy(res))
        {
        }

        // Refreshed after applying the reply, so the shown count and remaining stock match the new
        // data.
        UpdateItemCountText();
        // Rebuilds the last selected tab through listType.
        ChangeItemList(listType);

        AudioManager.instance.PlaySE("se_0013");

        DialogManager.instance.modalDialog.Message(
            "<size=36>" + itemName + "</size>" +System.Environment.NewLine + 
            "を購入しました", "購入完了");

    }

    public void OnClick_ReturnButton(string sceneName)
    {
        AudioManager.instance.PlayReturn();
        ChangeSubScene(sceneName);
    }
    public void ChangeSubScene(string sceneName)
    {
        GameManager.instance.ChangeSubScene(sceneName);
    }

    void OnCloseSortDialog(SortParam sortParam)
    {
        // The key is the sort name matched by the Create*List switches, and an order of 1 means
        // reversed.
        string key = sortParam.name;
        int order = sortParam.order;

        // Writes the settings for the current goods type only. Items have no case here, so closing
        // the dialog on that tab changes nothing.
        switch (goodsType)
        {
            case def.GoodsType.Weapon:
                PlayerPrefsHelper.SortBuyWeapon = key;
                PlayerPrefsHelper.SortBuyWeaponOrder = order;
                DeleteItemList();
                CreateWeaponList();
                break;
            case def.GoodsType.Guard:
                PlayerPrefsHelper.SortBuyGuard = key;
                PlayerPrefsHelper.SortBuyGuardOrder = order;
                DeleteItemList();
                CreateGuardList();
                break;
            case def.GoodsType.Accessory:
                PlayerPrefsHelper.SortBuyAccessory = key;
                PlayerPrefsHelper.SortBuyAccessoryOrder = order;
                DeleteItemList();
                CreateAccessoryList();
                break;
            default: break;
        }
    }
}
