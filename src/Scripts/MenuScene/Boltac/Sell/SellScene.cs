/*
 * Runs the sell screen. It builds one tab per goods category, keeps an ordered list of selected
 * goods ids capped at 20, and shows the running total. It then carries a sale through a confirm
 * dialog, an HTTP post and a local database delete. A tapped cell calls OnClick_CellButton, which
 * edits selectGoods; RefreshSelected then renumbers every visible cell and recomputes the price
 * through listController. OnClick_SellButton snapshots goodsList and price, and the confirm dialog
 * then calls ExecSell. SellCallback deletes the sold goods locally, and OnCloseDialog resets the
 * screen. Sort and lock changes made in other panels come back through callbacks that reload or
 * patch the list.
 */
using Sell;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SellScene : MonoBehaviour
{
	/// <summary>
	/// The refusal message in OnClick_CellButton spells out 20 as text, so changing this value
	/// requires changing that message too.
	/// </summary>
	private const int SELECT_MAX = 20;

	[Header("Inspector")]
	[SerializeField]
	private SubTitle subTitle;

	[SerializeField]
	private Text itemCountText;

	[SerializeField]
	private string[] tabName;

	[SerializeField]
	private GameObject tabLayout;

	[SerializeField]
	private ScrollRect scrollRect;

	[SerializeField]
	private Text sellMoneyText;

	[SerializeField]
	private Button sellButton;

	[SerializeField]
	private SortOpenButton sortOpenButton;

	[SerializeField]
	private SellListController listController;

	[Header("Prefab")]
	[SerializeField]
	private TabToggle tabToggle;

	[SerializeField]
	private ItemStatus itemStatus;

	private int selectedCount;

	/// <summary>
	/// Set in OnClick_SellButton and reused in the success message after the server replies.
	/// </summary>
	private long price;

	/// <summary>
	/// The current tab; a tab's index is used directly as the GoodsType value. It stays at its
	/// default 0 until a different tab is chosen.
	/// </summary>
	private def.GoodsType goodsType;

	/// <summary>
	/// Snapshot taken when the confirm dialog opens; ExecSell sends exactly this list.
	/// </summary>
	private List<Goods> goodsList = new List<Goods>();

	/// <summary>
	/// Ordered trn ids; an id's position plus one is the number shown on its cell.
	/// </summary>
	private List<long> selectGoods = new List<long>();

	public int SelectedCount
	{
		get
		{
			return selectedCount;
		}
	}

	/// <summary>
	/// Each tab is named after the prefab plus its index and gets a PointerDown trigger that calls
	/// SelectTab. The first list uses tab 0 with the weapon sort settings.
	/// </summary>
	private void Start()
	{
		util.MonoSingleton<GameManager>.instance.InitMenuScene();
		subTitle.SetInformation("◆売却　<size=24>売却する品を選択してください</size>");
		UpdateItemCountText();
		sellMoneyText.text = "0";
		for (int i = 0; i < tabName.Length; i++)
		{
			TabToggle tabToggle = UnityEngine.Object.Instantiate(this.tabToggle);
			tabToggle.name = this.tabToggle.name + i;
			tabToggle.SetInformation(i, tabName[i]);
			tabToggle.transform.SetParent(tabLayout.transform, false);
			EventTrigger component = tabToggle.GetComponent<EventTrigger>();
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerDown;
			entry.callback.AddListener(delegate(BaseEventData eventData)
			{
				SelectTab(eventData);
			});
			component.triggers.Add(entry);
		}
		sortOpenButton.Setup(PlayerPrefsHelper.SortSellWeapon, PlayerPrefsHelper.SortSellWeaponOrder, OnCloseSortDialog);
		itemStatus.setCallbackClose(ItemStatusCloseCallback);
		listController.OnInitialize(0);
	}

	private void SelectTab(BaseEventData eventData)
	{
		// The tab is found through the event's selectedObject; if that object has no TabToggle,
		// the press is ignored.
		TabToggle component = eventData.selectedObject.GetComponent<TabToggle>();
		if (component == null)
		{
			return;
		}
		// Pressing the current tab again does nothing: no sound and no reload.
		if (component.index == (int)goodsType)
		{
			return;
		}
		util.MonoSingleton<AudioManager>.instance.PlaySelect();
		goodsType = (def.GoodsType)component.index;
		switch (goodsType)
		{
		case def.GoodsType.Weapon:
			sortOpenButton.Setup(PlayerPrefsHelper.SortSellWeapon, PlayerPrefsHelper.SortSellWeaponOrder, OnCloseSortDialog);
			sortOpenButton.changeSortPreset(def.SortPreset.TrnWeapons);
			break;
		case def.GoodsType.Guard:
			sortOpenButton.Setup(PlayerPrefsHelper.SortSellGuard, PlayerPrefsHelper.SortSellGuardOrder, OnCloseSortDialog);
			sortOpenButton.changeSortPreset(def.SortPreset.TrnGoods);
			break;
		case def.GoodsType.Accessory:
			sortOpenButton.Setup(PlayerPrefsHelper.SortSellAccessory, PlayerPrefsHelper.SortSellAccessoryOrder, OnCloseSortDialog);
			sortOpenButton.changeSortPreset(def.SortPreset.TrnGoods);
			break;
		case def.GoodsType.Item:
			sortOpenButton.Setup(PlayerPrefsHelper.SortSellItem, PlayerPrefsHelper.SortSellItemOrder, OnCloseSortDialog);
			sortOpenButton.changeSortPreset(def.SortPreset.TrnItems);
			break;
		}
		// The selection is cleared because its ids belong to the previous category and could not
		// be found in the new list.
		listController.OnInitialize(component.index);
		selectGoods.Clear();
		RefreshSelected();
	}

	/// <summary>
	/// The label turns red once the stored count reaches the limit, for example at 100/100, and is
	/// white below it.
	/// </summary>
	private void UpdateItemCountText()
	{
		common.Player playerData = PlayerDatabase.GetPlayerData();
		int storageCount = GoodsDatabase.GetStorageCount();
		itemCountText.text = "所持数　" + storageCount + "/" + playerData.max_storage_value;
		if (storageCount >= playerData.max_storage_value)
		{
			itemCountText.color = Color.red;
		}
		else
		{
			itemCountText.color = Color.white;
		}
	}

	public int GetSelectListIndex(long trn_id)
	{
		return selectGoods.IndexOf(trn_id);
	}

	/// <summary>
	/// Toggles the id. Removing always works, but adding is refused once 20 ids are held. The
	/// refusal comes before the list is changed, so the screen is not redrawn.
	/// </summary>
	public void OnClick_CellButton(long trn_id)
	{
		util.MonoSingleton<AudioManager>.instance.PlaySelect();
		int index = selectGoods.IndexOf(trn_id);
		if (index < 0)
		{
			if (selectGoods.Count >= SELECT_MAX)
			{
				util.MonoSingleton<DialogManager>.instance.modalDialog.Message("一度に20個までしか" + Environment.NewLine + "選択できません");
				return;
			}
			selectGoods.Add(trn_id);
		}
		else
		{
			selectGoods.Remove(trn_id);
		}
		RefreshSelected();
	}

	/// <summary>
	/// The sell button is enabled only while at least one id is selected. Numbers are recomputed
	/// from list positions: with A, B and C selected, removing B makes C show 2.
	/// </summary>
	private void RefreshSelected()
	{
		sellButton.interactable = selectGoods.Count > 0;
		foreach (Transform item in scrollRect.content)
		{
			foreach (Transform item2 in item)
			{
				SellCellButton component = item2.gameObject.GetComponent<SellCellButton>();
				component.SetSelectNum(selectGoods.IndexOf(component.TrnID));
			}
		}
		RefreshPrice();
	}

	private void RefreshPrice()
	{
		sellMoneyText.text = listController.GetTotalGoodsPrice(selectGoods).ToCommaFormat();
	}

	/// <summary>
	/// goodsList is rebuilt in selection order from the current category. The confirm text lists
	/// each name inside a size tag and then the total in the coin colour. price is computed here,
	/// separately from the running total on screen.
	/// </summary>
	public void OnClick_SellButton()
	{
		util.MonoSingleton<AudioManager>.instance.PlayYes();
		string text = "これらのアイテムを売却します" + Environment.NewLine + Environment.NewLine + "<size=26>";
		goodsList.Clear();
		price = 0L;
		goodsList = listController.GetGoodsList(selectGoods);
		foreach (Goods goods in goodsList)
		{
			switch (goods.goodsType)
			{
			case def.GoodsType.Weapon:
				text = text + (goods as Weapon).Name + Environment.NewLine;
				price += (goods as Weapon).Sale_price;
				break;
			case def.GoodsType.Guard:
				text = text + (goods as Guard).Name + Environment.NewLine;
				price += (goods as Guard).Sale_price;
				break;
			case def.GoodsType.Accessory:
				text = text + goods.name + Environment.NewLine;
				price += (goods as Accessory).sale_price;
				break;
			case def.GoodsType.Item:
				text = text + (goods as Item).NameAndCount + Environment.NewLine;
				price += (goods as Item).Sale_price;
				break;
			}
		}
		text = text + "</size>" + Environment.NewLine;
		text = text + "<color=" + def.GameSystem.GetCoinHtmlString(def.CoinType.game_coin) + ">";
		text = text + "合計 : 銭貨 " + price.ToCommaFormat() + " 枚";
		text = text + "</color>" + Environment.NewLine + Environment.NewLine;
		text += "よろしいですか？";
		util.MonoSingleton<DialogManager>.instance.modalDialog.Question(text, "売却確認", ExecSell);
	}

	/// <summary>
	/// Sends whatever goodsList the last OnClick_SellButton built, so it must only run as the
	/// confirm dialog's answer.
	/// </summary>
	public void ExecSell()
	{
		util.MonoSingleton<AudioManager>.instance.PlayYes();
		util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();
		send.send_BoltacShopSell param = new send.send_BoltacShopSell(goodsList);
		util.MonoSingleton<HttpManager>.instance.Post<send.send_BoltacShopSell>(URL.BOLTACSHOP_SELL, param, SellCallback);
	}

	private void SellCallback(string json)
	{
		Debug.Log(json);
		util.MonoSingleton<DialogManager>.instance.waitDialog.Close();
		response.response_BoltacShopSell response;
		// If the response check fails, nothing else runs here, and the selection and list stay as
		// they were.
		if (util.ResponseHelper.CheckResponse(json, out response, util.MonoSingleton<DialogManager>.instance.modalDialog))
		{
			// If the local delete fails, a write error is shown and the screen is not refreshed.
			if (!GoodsDatabase.Delete(response))
			{
				util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
				return;
			}
			UpdateItemCountText();
			util.MonoSingleton<AudioManager>.instance.PlaySE("se_0013", 0f);
			util.MonoSingleton<DialogManager>.instance.modalDialog.Message("売却しました\n\n<color=" + def.GameSystem.GetCoinHtmlString(def.CoinType.game_coin) + ">合計 : 銭貨 " + price.ToCommaFormat() + " 枚</color>", "売却完了", OnCloseDialog);
		}
	}

	/// <summary>
	/// Runs after the success message closes. The selection is emptied and the category is
	/// reloaded, so sold goods disappear and the count label is updated.
	/// </summary>
	private void OnCloseDialog(int n)
	{
		selectGoods.Clear();
		listController.OnInitialize((int)goodsType);
		RefreshSelected();
		UpdateItemCountText();
	}

	public void OnClick_ReturnButton(string sceneName)
	{
		util.MonoSingleton<AudioManager>.instance.PlayReturn();
		ChangeSubScene(sceneName);
	}

	public void ChangeSubScene(string sceneName)
	{
		util.MonoSingleton<GameManager>.instance.ChangeSubScene(sceneName);
	}

	/// <summary>
	/// Saves the chosen sort name and order for the current tab only, then reloads. The selection
	/// is kept, and each cell restores its number by asking GetSelectListIndex during the reload.
	/// </summary>
	private void OnCloseSortDialog(SortParam sortParam)
	{
		string name = sortParam.name;
		int order = sortParam.order;
		switch (goodsType)
		{
		case def.GoodsType.Weapon:
			PlayerPrefsHelper.SortSellWeapon = name;
			PlayerPrefsHelper.SortSellWeaponOrder = order;
			break;
		case def.GoodsType.Guard:
			PlayerPrefsHelper.SortSellGuard = name;
			PlayerPrefsHelper.SortSellGuardOrder = order;
			break;
		case def.GoodsType.Accessory:
			PlayerPrefsHelper.SortSellAccessory = name;
			PlayerPrefsHelper.SortSellAccessoryOrder = order;
			break;
		case def.GoodsType.Item:
			PlayerPrefsHelper.SortSellItem = name;
			PlayerPrefsHelper.SortSellItemOrder = order;
			break;
		}
		listController.OnInitialize((int)goodsType);
	}

	/// <summary>
	/// Acts only when GameManager reports a lock change. The goods is reloaded from the database,
	/// and both the visible cell and the controller's list are updated. If the goods is now locked,
	/// its id is dropped from the selection. The search stops at the first cell with the id, and a
	/// goods with no visible cell is not updated.
	/// </summary>
	public void ItemStatusCloseCallback(long trn_id)
	{
		if (util.MonoSingleton<GameManager>.instance.isChangeLockItemStatus)
		{
			Goods goods = GoodsDatabase.GetGoods(goodsType, trn_id);
			foreach (Transform item in scrollRect.content)
			{
				foreach (Transform item2 in item)
				{
					SellCellButton component = item2.gameObject.GetComponent<SellCellButton>();
					if (component.GetGoods().id == trn_id)
					{
						component.SetInformation(goods);
						listController.UpdateGoodsList(goods);
						if (component.IsLock)
						{
							selectGoods.Remove(trn_id);
						}
						RefreshSelected();
						return;
					}
				}
			}
		}
	}
}
