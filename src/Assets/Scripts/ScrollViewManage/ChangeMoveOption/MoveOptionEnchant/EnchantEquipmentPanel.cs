/*
 * Lists the player's equipment for enchanting in one tab per goods type and passes a picked item
 * to the jewel panel. Start builds the tabs from tabName and wires PointerDown on each to
 * SelectTab. The goodsType field then decides which filter group, which saved sort settings and
 * which empty-list text are shown. Sort changes are saved per type and the list is rebuilt through
 * EnchantListController. When the item status dialog closes, only the cell whose item changed is
 * refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace NSEnchant
{
	public class EnchantEquipmentPanel : MonoBehaviour
	{
		[Header("Inspectors")]
		[SerializeField] private SubTitle subTitle = null;
		[SerializeField] private string[] tabName = null;
		[SerializeField] private GameObject tabLayout = null;
		[SerializeField] private ScrollRect scrollRect = null;
		[SerializeField] private SortOpenButton sortOpenButton = null;
		[SerializeField] private FilterEquipmentButton[] weaponFilterButtons = null;
		[SerializeField] private FilterEquipmentButton[] guardFilterButtons = null;
		[SerializeField] private FilterEquipmentButton[] accessoryFilterButtons = null;
		[SerializeField] private GameObject weaponFilter = null;
		[SerializeField] private GameObject guardFilter = null;
		[SerializeField] private GameObject accessoryFilter = null;
		[SerializeField] private ItemStatus itemStatus = null;
		[SerializeField] private GameObject notRequiredTextWeapon = null;
		[SerializeField] private GameObject notRequiredTextGuard = null;
		[SerializeField] private GameObject notRequiredTextAccessory = null;
		[SerializeField] private EnchantListController listController = null;

		[Header("Panel")]
		[SerializeField] private EnchantJewelPanel jewelPanel = null;

		[Header("Prefab")]
		[SerializeField] private TabToggle tabToggle = null;

		/// <summary>
		/// Current tab. It starts at the enum's default value, which is the type that Start loads
		/// first, and a tab index is cast straight to this type.
		/// </summary>
		private def.GoodsType goodsType;

		/// <summary>
		/// Filter buttons grouped by goods type. Start fills them from the three inspector arrays.
		/// </summary>
		private Dictionary<def.GoodsType, List<FilterEquipmentButton>> filterButtonDict = new Dictionary<def.GoodsType, List<FilterEquipmentButton>>
		{
			{ def.GoodsType.Weapon, new List<FilterEquipmentButton>() },
			{ def.GoodsType.Guard, new List<FilterEquipmentButton>() },
			{ def.GoodsType.Accessory, new List<FilterEquipmentButton>() }
		};

		private void Start()
		{
			subTitle.SetInformation("◆改良　<size=24>改良する装備品を選択してください</size>");

			for (int i = 0; i < this.weaponFilterButtons.Length; ++i)
			    this.filterButtonDict[def.GoodsType.Weapon].Add(this.weaponFilterButtons[i]);
			for (int i = 0; i < this.guardFilterButtons.Length; ++i)
			    this.filterButtonDict[def.GoodsType.Guard].Add(this.guardFilterButtons[i]);
			for (int i = 0; i < this.accessoryFilterButtons.Length; ++i)
			    this.filterButtonDict[def.GoodsType.Accessory].Add(this.accessoryFilterButtons[i]);

			// Tab i gets index i, and SelectTab casts that index to def.GoodsType, so tabName
			// order must follow the enum's value order.
			for (int i = 0; i < this.tabName.Length; ++i)
			{
				var tabToggle = Instantiate(this.tabToggle);
				tabToggle.name = this.tabToggle.name + i;
				tabToggle.SetInformation(i, tabName[i]);
				tabToggle.transform.SetParent(this.tabLayout.transform, false);

				var eventTrigger = tabToggle.GetComponent<EventTrigger>();
				// PointerDown is used instead of a click, so a tab switches as soon as it is
				// pressed.
				var entry = new EventTrigger.Entry(){ eventID = EventTriggerType.PointerDown };
				entry.callback.AddListener((eventData) => { SelectTab(eventData); });
				eventTrigger.triggers.Add(entry);
			}

			// Start always sets up the weapon sort settings, whatever the current tab.
			this.sortOpenButton.Setup(PlayerPrefsHelper.SortEnchantWeapon, PlayerPrefsHelper.SortEnchantWeaponOrder, OnCloseSortDialog);
			this.itemStatus.setCallbackClose(ItemStatusCloseCallback);

			// Passes the item count that OnInitialize returns, so the empty-list text does not
			// depend on how many scroll children exist yet.
			this.RefreshNotRequiredText(this.listController.OnInitialize((int)this.goodsType));
		}

		private void SelectTab(BaseEventData eventData)
		{
			var tabToggle = eventData.selectedObject.GetComponent<TabToggle>();
			if (tabToggle == null) return;
			// Pressing the tab that is already open does nothing, which avoids a sound and a list
			// rebuild.
			if (tabToggle.index == (int)this.goodsType) return;

			AudioManager.instance.PlaySelect();

			this.goodsType = (def.GoodsType)tabToggle.index;
			// Each case shows only its own filter group and points the sort button at that type's
			// saved sort key, order and preset.
			switch (this.goodsType)
			{
				case def.GoodsType.Weapon:
					this.weaponFilter.SetActive(true);
					this.guardFilter.SetActive(false);
					this.accessoryFilter.SetActive(false);
					this.sortOpenButton.Setup(PlayerPrefsHelper.SortEnchantWeapon, PlayerPrefsHelper.SortEnchantWeaponOrder, OnCloseSortDialog);
					this.sortOpenButton.changeSortPreset(def.SortPreset.TrnWeaponBlacksmith);
					break;
				case def.GoodsType.Guard:
					this.weaponFilter.SetActive(false);
					this.guardFilter.SetActive(true);
					this.accessoryFilter.SetActive(false);
					this.sortOpenButton.Setup(PlayerPrefsHelper.SortEnchantGuard, PlayerPrefsHelper.SortEnchantGuardOrder, OnCloseSortDialog);
					this.sortOpenButton.changeSortPreset(def.SortPreset.TrnGuardBlacksmith);
					break;
				case def.GoodsType.Accessory:
					this.weaponFilter.SetActive(false);
					this.guardFilter.SetActive(false);
					this.accessoryFilter.SetActive(true);
					this.sortOpenButton.Setup(PlayerPrefsHelper.SortEnchantAccessory, PlayerPrefsHelper.SortEnchantAccessoryOrder, OnCloseSortDialog);
					this.sortOpenButton.changeSortPreset(def.SortPreset.TrnAccessoryBlacksmith);
					break;
			}

			// After the list is rebuilt, the empty-list text is judged by the scroll content's
			// child count, not by the returned count.
			this.listController.OnInitialize(tabToggle.index);
			this.RefreshNotRequiredText();
		}

		/// <summary>
		/// With max -1 the method counts active content children. Any other value is treated as an
		/// item count, so 0 shows the text and 12 hides it. Only the current type's text can be
		/// visible.
		/// </summary>
		private void RefreshNotRequiredText(int max = -1)
		{
			bool isActive;
			if (max == -1)
				isActive = this.scrollRect.content.GetChildren(false).Length == 0;
			else
				isActive = max == 0;

			switch (this.goodsType)
			{
				case def.GoodsType.Weapon:
					this.notRequiredTextWeapon.SetActive(isActive);
					this.notRequiredTextGuard.SetActive(false);
					this.notRequiredTextAccessory.SetActive(false);
					break;
				case def.GoodsType.Guard:
					this.notRequiredTextWeapon.SetActive(false);
					this.notRequiredTextGuard.SetActive(isActive);
					this.notRequiredTextAccessory.SetActive(false);
					break;
				case def.GoodsType.Accessory:
					this.notRequiredTextWeapon.SetActive(false);
					this.notRequiredTextGuard.SetActive(false);
					this.notRequiredTextAccessory.SetActive(isActive);
					break;
			}
		}

		/// <summary>
		/// Closes this panel and opens the jewel panel for the chosen item. The goods is cast to
		/// Equipment, and the flags mean no refresh and a scroll reset to the top.
		/// </summary>
		public void OnClick_Cell(Goods goods, int party_index)
		{
			Close();
			this.jewelPanel.SetInformation((Equipment)goods, party_index);
			this.jewelPanel.Open(false, true);
		}

		public void OnClick_Filter(int index)
		{
		}

		/// <summary>
		/// A refresh is asked for when returning after an enchant, so the list reloads for the
		/// current tab.
		/// </summary>
		public void Open(bool isRefresh = false)
		{
			this.gameObject.SetActive(true);
			if (isRefresh)
				this.listController.OnInitialize((int)this.goodsType);
		}

		public void Close()
		{
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// Saves the chosen sort name and order under the current tab's keys. OnInitialize then
		/// rebuilds the list, because GetGoodsList reads those same keys.
		/// </summary>
		private void OnCloseSortDialog(SortParam sortParam)
		{
			var sortProp = sortParam.name;
			var order = sortParam.order;

			switch (this.goodsType)
			{
				case def.GoodsType.Weapon:
					PlayerPrefsHelper.SortEnchantWeapon = sortProp;
					PlayerPrefsHelper.SortEnchantWeaponOrder = order;
					break;
				case def.GoodsType.Guard:
					PlayerPrefsHelper.SortEnchantGuard = sortProp;
					PlayerPrefsHelper.SortEnchantGuardOrder = order;
					break;
				case def.GoodsType.Accessory:
					PlayerPrefsHelper.SortEnchantAccessory = sortProp;
					PlayerPrefsHelper.SortEnchantAccessoryOrder = order;
					break;
			}

			this.listController.OnInitialize((int)this.goodsType);
		}

		/// <summary>
		/// Does nothing unless the game manager flags a lock change. Otherwise it reloads the item
		/// by id and refreshes only the matching cell.
		/// </summary>
		public void ItemStatusCloseCallback(long trn_id)
		{
			if (!GameManager.instance.isChangeLockItemStatus)
				return;
			var goods = GoodsDatabase.GetGoods(goodsType, trn_id);

			// Scroll content children are rows, and each row holds cell buttons. The search stops
			// at the first cell whose goods id matches.
			foreach (Transform row in scrollRect.content)
			{
				foreach (Transform cell in row)
				{
					var button = cell.gameObject.GetComponent<BlacksmithEquipmentCellButton>();
					if (button.GetGoods.id == trn_id)
					{
						this.listController.RefreshItem(button, goods);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Leaves by switching the game manager to the "Shop" sub scene.
		/// </summary>
		public void OnClick_ReturnButton()
		{
			AudioManager.instance.PlayReturn();
            GameManager.instance.ChangeSubScene("Shop");
        }
	}
} // NSEnchant
