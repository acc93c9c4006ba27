/*
 * Drives the blacksmith equipment-selection screen. Hovering over a tab switches between weapon,
 * guard and accessory lists. The sort button and the filter group follow the chosen type, and
 * BlacksmithListController fills the scroll list. The shared goodsType field decides which filter
 * list, sort preferences and empty-list text apply. Clicking a cell hides this panel and hands the
 * equipment to BlacksmithStonePanel, which calls Open back to return here. The list is rebuilt
 * through listController.OnInitialize whenever the tab, the sort or a training result changes, and
 * the count it returns decides whether the empty-list text shows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Blacksmith{
	public class BlacksmithEquipmentPanel : MonoBehaviour
	{
		[Header("Inspectors")]
		[SerializeField]	private SubTitle subTitle;
		[SerializeField]	private Text itemCountText;
		[SerializeField]	private string[] tabName;
		[SerializeField]	private GameObject tabLayout;
		[SerializeField]	private ScrollRect scrollRect;
		[SerializeField]	private SortOpenButton sortOpenButton;
		[SerializeField]	private FilterEquipmentButton[] weaponFilterButtons;
		[SerializeField]	private FilterEquipmentButton[] guardFilterButtons;
		[SerializeField]	private FilterEquipmentButton[] accessoryFilterButtons;
		[SerializeField]	private GameObject weaponFilter;
		[SerializeField]	private GameObject guardFilter;
		[SerializeField]	private GameObject accessoryFilter;
		[SerializeField]	private ItemStatus itemStatus;
		[SerializeField]	private GameObject notRequiredTextWeapon;
		[SerializeField]	private GameObject notRequiredTextGuard;
		[SerializeField]	private BlacksmithListController	listController;

		[Header("Panel")]
		[SerializeField]	private BlacksmithStonePanel blacksmithStonePanel;

		[Header("Prefab")]
		[SerializeField]	private TabToggle tabToggle;
		[SerializeField]	private BlacksmithEquipmentCellButton equipmentCellButton;

		/// <summary>
		/// Currently shown tab. Each tab's index is cast straight to this enum, so tab order in
		/// tabName must match the enum values.
		/// </summary>
		private def.GoodsType goodsType;

		/// <summary>
		/// Filter buttons per goods type, filled from the three inspector arrays in Start.
		/// ChangeFilter and RefreshFilter index it with goodsType, so a type missing here would
		/// throw a KeyNotFoundException.
		/// </summary>
		private Dictionary<def.GoodsType, List<FilterEquipmentButton>>	filterButtonDict = new Dictionary<def.GoodsType, List<FilterEquipmentButton>>{ 
			{def.GoodsType.Weapon, new List<FilterEquipmentButton>()},
			{def.GoodsType.Guard, new List<FilterEquipmentButton>()},
			{def.GoodsType.Accessory, new List<FilterEquipmentButton>() },
		};

		/// <summary>
		/// Cells per goods type that RefreshFilter shows or hides by category.
		/// </summary>
		private Dictionary<def.GoodsType, List<BlacksmithEquipmentCellButton>> cellButtons = new Dictionary<def.GoodsType, List<BlacksmithEquipmentCellButton>> {
			{def.GoodsType.Weapon, new List<BlacksmithEquipmentCellButton>() },
			{def.GoodsType.Guard,  new List<BlacksmithEquipmentCellButton>() },
			{def.GoodsType.Accessory, new List<BlacksmithEquipmentCellButton>() },
		};

		private void Start() {
			subTitle.SetInformation("◆鍛錬　<size=24>鍛錬する装備品を選択してください</size>");

			for (int i = 0; i < weaponFilterButtons.Length; i++) { filterButtonDict[def.GoodsType.Weapon].Add(weaponFilterButtons[i]); }
			for (int i = 0; i < guardFilterButtons.Length; i++) { filterButtonDict[def.GoodsType.Guard].Add(guardFilterButtons[i]); }
			for (int i = 0; i < accessoryFilterButtons.Length; i++) { filterButtonDict[def.GoodsType.Accessory].Add(accessoryFilterButtons[i]); }

			// Builds one tab per name. Selection is wired to PointerEnter through the tab's
			// EventTrigger, so tabs switch on hover rather than on click, and the prefab must
			// carry an EventTrigger.
			for (int i = 0; i < tabName.Length; i++) {
				var newTab = Instantiate(tabToggle);
				newTab.name = tabToggle.name + i;
				newTab.SetInformation(i, tabName[i]);
				newTab.transform.SetParent(tabLayout.transform, false);
				var eventTrigger = newTab.GetComponent<EventTrigger>();
				var pointerEntry = new EventTrigger.Entry();
				pointerEntry.eventID = EventTriggerType.PointerEnter;
				pointerEntry.callback.AddListener((eventData) =>{ SelectTab(eventData); });
				eventTrigger.triggers.Add(pointerEntry);
			}

			// Sort settings start from the weapon preferences. SelectTab reapplies the matching
			// preferences on every later switch.
			sortOpenButton.Setup(PlayerPrefsHelper.SortBlacksmithWeapon, PlayerPrefsHelper.SortBlacksmithWeaponOrder, OnCloseSortDialog);
			itemStatus.setCallbackClose(ItemStatusCloseCallback);
			RefreshNotRequiredText(listController.OnInitialize((int)goodsType));
		}

		/// <summary>
		/// Resolves the hovered TabToggle from the pointer data and switches type. Hovering the
		/// current tab again returns early, so no sound plays and the list is not rebuilt.
		/// </summary>
		private void SelectTab(BaseEventData eventData) {
			PointerEventData pointerData = eventData as PointerEventData;
			if (pointerData == null || pointerData.pointerEnter == null) {
				return;
			}
			TabToggle toggle = pointerData.pointerEnter.GetComponentInParent<TabToggle>();
			if (toggle == null) {
				return;
			}
			// Same tab as before, so skip the sound and the list rebuild.
			if (toggle.index == (int)goodsType)
			{
				return;
			}
			util.MonoSingleton<AudioManager>.instance.PlaySelect();
			goodsType = (def.GoodsType)toggle.index;
			switch (goodsType) {
				case def.GoodsType.Weapon:
					weaponFilter.SetActive(true);
					guardFilter.SetActive(false);
					accessoryFilter.SetActive(false);
					// The sort button is rebound to that type's stored sort name and order, and
					// also gets the matching preset.
					sortOpenButton.Setup(PlayerPrefsHelper.SortBlacksmithWeapon, PlayerPrefsHelper.SortBlacksmithWeaponOrder, OnCloseSortDialog);
					sortOpenButton.changeSortPreset(def.SortPreset.TrnWeaponBlacksmith);
					break;
				case def.GoodsType.Guard:
					weaponFilter.SetActive(false);
					guardFilter.SetActive(true);
					accessoryFilter.SetActive(false);
					sortOpenButton.Setup(PlayerPrefsHelper.SortBlacksmithGuard,PlayerPrefsHelper.SortBlacksmithGuardOrder,OnCloseSortDialog);
					sortOpenButton.changeSortPreset(def.SortPreset.TrnGuardBlacksmith);
					break;
				case def.GoodsType.Accessory:
					weaponFilter.SetActive(false);
					guardFilter.SetActive(false);
					accessoryFilter.SetActive(true);
					sortOpenButton.Setup(PlayerPrefsHelper.SortBlacksmithAccessory,PlayerPrefsHelper.SortBlacksmithAccessoryOrder,OnCloseSortDialog);
					sortOpenButton.changeSortPreset(def.SortPreset.TrnAccessoryBlacksmith);
					break;
			}
			RefreshNotRequiredText(listController.OnInitialize((int)goodsType));
		}

		/// <summary>
		/// max is the list size returned by OnInitialize. With any items both empty-list texts are
		/// hidden. With zero items, only the text for the current weapon or guard type is shown,
		/// and the accessory case changes neither text.
		/// </summary>
		private void RefreshNotRequiredText(int max){
			if (max > 0)
			{
				notRequiredTextWeapon.SetActive(false);
				notRequiredTextGuard.SetActive(false);
				return;
			}
			switch (goodsType)
			{
				case def.GoodsType.Weapon:
					notRequiredTextWeapon.SetActive(true);
					notRequiredTextGuard.SetActive(false);
					break;
				case def.GoodsType.Guard:
					notRequiredTextWeapon.SetActive(false);
					notRequiredTextGuard.SetActive(true);
					break;
			}
		}

		/// <summary>
		/// Collects the Category of every button that is on, then shows each cell whose value is in
		/// that set: weapon category for weapons, guard type for guards. For accessories the value
		/// stays -1, so a cell shows only if some active button has Category -1.
		/// </summary>
		private void RefreshFilter() {
			var filterIndices = new List<int>();
			for (var filterButton = 0; filterButton < (filterButtonDict[goodsType].Count); filterButton++) {
				if (filterButtonDict[goodsType][filterButton].IsOn) {
					filterIndices.Add(filterButtonDict[goodsType][filterButton].Category);
				}
			}

			for (var cellButton = 0; cellButton < (cellButtons[goodsType].Count); cellButton++) {
				var target = cellButtons[goodsType][cellButton];
				var equipmentIndex = -1;
				if (goodsType == def.GoodsType.Weapon) {
					equipmentIndex = (target.GetGoods as Weapon).category;
				} else if (goodsType == def.GoodsType.Guard) {
					equipmentIndex = (target.GetGoods as Guard).type;
				}
				target.gameObject.SetActive(filterIndices.IndexOf(equipmentIndex) >= 0);
			}
		}

		/// <summary>
		/// Hides this panel and passes the equipment and its party index to the stone panel.
		/// Open(false) shows that panel without reloading the equipment.
		/// </summary>
		public void OnClick_Cell(Goods goods, int party_index) {
			Close();
			blacksmithStonePanel.SetInformation((Equipment)goods, party_index);
			blacksmithStonePanel.Open(false);
		}

		public void OnClick_Filter(int index) {
			util.MonoSingleton<AudioManager>.instance.PlaySelect();
			ChangeFilter(index);
		}

		/// <summary>
		/// Example with three buttons. If all are on, clicking button 1 leaves only button 1 on. If
		/// only button 1 is on, clicking it turns all of them back on. In any other state, the
		/// clicked button is toggled, so [on, off, off] with a click on 2 becomes [on, off, on].
		/// The new states are applied to the buttons, then RefreshFilter runs.
		/// </summary>
		private void ChangeFilter(int index) {
			var isOnFilter = new bool[filterButtonDict[goodsType].Count];
			var isOnCnt = 0;
			var onIndex = -1;
			for (var i = 0; i < (filterButtonDict[goodsType].Count); i++) {
				var on = filterButtonDict[goodsType][i].IsOn;
				isOnFilter[i] = on;
				if (on) {
					isOnCnt++;
					onIndex = i;
				}
			}

			var isAllFilterOn = isOnCnt == filterButtonDict[goodsType].Count;
			var isSelfFilterOnly = isOnCnt == 1 && onIndex == index;
			if (isAllFilterOn) {
				for (var i = 0; i < isOnFilter.Length; i++) {
					isOnFilter[i] = (i == index);
				}
			} else if (isSelfFilterOnly) {
				for (var i = 0; i < isOnFilter.Length; i++) {
					isOnFilter[i] = true;
				}
			} else {
				isOnFilter[index] = !isOnFilter[index];
			}

			for (var i = 0; i < (filterButtonDict[goodsType].Count); i++) {
				filterButtonDict[goodsType][i].ChangeOnOff(isOnFilter[i]);
			}
			RefreshFilter();
		}

		/// <summary>
		/// isRefresh is true when returning after a training, so the list is rebuilt from fresh
		/// data before it is shown.
		/// </summary>
		public void Open(bool isRefresh = false) {
			gameObject.SetActive(true);
			if (isRefresh) {
				RefreshNotRequiredText(listController.OnInitialize((int)goodsType));
			}
		}

		public void Close() {
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Stores the chosen sort name and order for the current type first. The rebuild that
		/// follows reads these preferences inside GetGoodsList, so the order of these steps
		/// matters.
		/// </summary>
		private void OnCloseSortDialog(SortParam sortParam)
		{
			string sortName = sortParam.name;
			int sortOrder = sortParam.order;
			switch (goodsType)
			{
				case def.GoodsType.Weapon:
					PlayerPrefsHelper.SortBlacksmithWeapon = sortName;
					PlayerPrefsHelper.SortBlacksmithWeaponOrder = sortOrder;
					break;
				case def.GoodsType.Guard:
					PlayerPrefsHelper.SortBlacksmithGuard = sortName;
					PlayerPrefsHelper.SortBlacksmithGuardOrder = sortOrder;
					break;
				case def.GoodsType.Accessory:
					PlayerPrefsHelper.SortBlacksmithAccessory = sortName;
					PlayerPrefsHelper.SortBlacksmithAccessoryOrder = sortOrder;
					break;
			}
			RefreshNotRequiredText(listController.OnInitialize((int)goodsType));
		}

		/// <summary>
		/// Runs only when the game manager reports a lock-status change. It reloads the goods by
		/// id, searches the rows under the scroll content for the first cell with that id, and
		/// rebinds only that cell. Every grandchild of the content is expected to carry a
		/// BlacksmithEquipmentCellButton.
		/// </summary>
		public void ItemStatusCloseCallback(long trn_id) {
			if (!util.MonoSingleton<GameManager>.instance.isChangeLockItemStatus) {
				return;
			}
			Goods goods = GoodsDatabase.GetGoods(goodsType, trn_id);
			foreach (Transform child1 in scrollRect.content) {
				foreach (Transform child2 in child1) {
					BlacksmithEquipmentCellButton cellButton = child2.gameObject.GetComponent<BlacksmithEquipmentCellButton>();
					if (cellButton.GetGoods.id == trn_id) {
						listController.RefreshItem(cellButton, goods);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Plays the return sound and switches to the "Shop" sub scene.
		/// </summary>
		public void OnClick_ReturnButton() {
			util.MonoSingleton<AudioManager>.instance.PlayReturn();
			util.MonoSingleton<GameManager>.instance.ChangeSubScene("Shop");
		}
	}
}
