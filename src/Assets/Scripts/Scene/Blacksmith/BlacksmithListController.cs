/*
 * Feeds the blacksmith equipment list to an InfiniteScroll. OnInitialize loads and sorts the goods
 * of one type. For weapons and guards it keeps only items whose IsTraining is true. It then sizes
 * the content and rebinds the existing rows. OnUpdateItem binds a row index to its goods, adding
 * the party index and sortie flag looked up from the party and character databases. RefreshItem
 * rebinds one cell after its goods change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Blacksmith{
	[RequireComponent(typeof(InfiniteScroll))]
	public class BlacksmithListController : UIBehaviour, IInfiniteScrollSetup {
		[Header("Inspector")]
		[SerializeField]	private ScrollRect scrollView;
		[SerializeField]	private BlacksmithEquipmentPanel equipmentPanel;
		private int max;
		private bool isInitialize;
		/// <summary>
		/// Character stack id to party index, used to show which party an item's holder belongs to.
		/// </summary>
		private Dictionary<long, int> belongParties;
		private List<long> sorties;
		private List<Goods> goodsList = new List<Goods>();

		protected override void Start() {
			belongParties = PartyDatabase.GetAllPartyMembers();
			sorties = CharacterDatabase.GetSortieIDs();
		}

		/// <summary>
		/// Returns the number of listed items, which the panel uses to decide on the empty-list
		/// text. The view is reset to the top, and the existing children are rebound by sibling
		/// order. For example, child 0 shows goodsList[0].
		/// </summary>
		public int OnInitialize(int goodsType) {
			this.goodsList = this.GetGoodsList((def.GoodsType)goodsType);
			switch ((def.GoodsType)goodsType)
			{
			case def.GoodsType.Weapon:
				this.goodsList.RemoveAll((Goods w) => !(w as Weapon).IsTraining);
				break;
			case def.GoodsType.Guard:
				this.goodsList.RemoveAll((Goods g) => !(g as Guard).IsTraining);
				break;
			}
			this.max = this.goodsList.Count;
			this.OnPostSetupItems();
			this.scrollView.verticalNormalizedPosition = 1f;
			int itemIndex = 0;
			foreach (Transform child in this.scrollView.content)
			{
				this.OnUpdateItem(itemIndex, child.gameObject);
				itemIndex++;
			}
			return this.max;
		}

		/// <summary>
		/// The listener and the lookups are set up only on the first call, so OnUpdateItem is never
		/// registered twice. The lookups exist even if this runs before Start. The content height
		/// is itemScale times max; for example, 100 × 12 items gives 1200.
		/// </summary>
		public void OnPostSetupItems() {
			InfiniteScroll infiniteScroll = GetComponent<InfiniteScroll>();
			if (!isInitialize) {
				infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
				belongParties = PartyDatabase.GetAllPartyMembers();
				sorties = CharacterDatabase.GetSortieIDs();
				isInitialize = true;
			}
			GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
			RectTransform rectTransform = GetComponent<RectTransform>();
			Vector2 sizeDelta = rectTransform.sizeDelta;
			sizeDelta.y = infiniteScroll.itemScale * (float)max;
			rectTransform.sizeDelta = sizeDelta;
		}

		/// <summary>
		/// Indices outside 0..max-1 hide the row. A row inside that range stays active only when
		/// its local y is at or below zero. Every cell inside the row is bound to the same goods,
		/// with party index -1 when the holder is in no party.
		/// </summary>
		public void OnUpdateItem(int itemCount, GameObject obj) {
			if (itemCount < 0 || itemCount >= max) {
				obj.SetActive(false);
				return;
			}
			obj.SetActive(obj.transform.localPosition.y <= 0f);
			foreach (Transform child in obj.transform) {
				BlacksmithEquipmentCellButton cellButton = child.gameObject.GetComponent<BlacksmithEquipmentCellButton>();
				cellButton.Init(equipmentPanel);
				Goods goods = goodsList[itemCount];
				int party_index = -1;
				long trn_character_stack_id = (goods as Equipment).trn_character_stack_id;
				if (belongParties.ContainsKey(trn_character_stack_id)){
					party_index = belongParties[trn_character_stack_id];
				}
				cellButton.SetInformation(goods, sorties.Contains(trn_character_stack_id), party_index);
			}
		}

		/// <summary>
		/// Replaces the first list entry with the same id, so later scroll updates show the new
		/// data. The button is rebound even if no entry matched.
		/// </summary>
		public void RefreshItem(BlacksmithEquipmentCellButton button, Goods goods) {
			for (int i = 0; i < goodsList.Count; i++) {
				if(goodsList[i].id != goods.id) {
					continue;
				}
				goodsList[i] = goods;
				break;
			}
			button.Init(equipmentPanel);
			int party_index = -1;
			long trn_character_stack_id = (goods as Equipment).trn_character_stack_id;
			if (belongParties.ContainsKey(trn_character_stack_id))
			{
				party_index = belongParties[trn_character_stack_id];
			}
			button.SetInformation(goods, sorties.Contains(trn_character_stack_id), party_index);
		}

		/// <summary>
		/// sortOrder defaults to 1, and a value of 1 reverses the sorted list at the end. The party
		/// sort returns early with the database's own ordering and skips that reversal. Accessories
		/// and unrecognised sort names stay in database order, reversed when the order is 1.
		/// </summary>
		private List<Goods> GetGoodsList(def.GoodsType goodsType) {
			int sortOrder = 1;
			goodsList = GoodsDatabase.GetGoodsStacks(goodsType, true);
			switch (goodsType)
			{
				case def.GoodsType.Weapon:
					sortOrder = PlayerPrefsHelper.SortBlacksmithWeaponOrder;
					switch (PlayerPrefsHelper.SortBlacksmithWeapon)
					{
						case "部隊":
							goodsList = GoodsDatabase.GetPartySortEquipments(goodsType, sortOrder);
							return goodsList;
						case "デフォルト":
							goodsList.Sort(Equipment.compareMstIdTraining);
							break;
						case "レア":
							goodsList.Sort(Equipment.compareRare);
							break;
						case "攻撃力":
							goodsList.Sort(Weapon.compareMaxPower);
							break;
						case "攻撃回数":
							goodsList.Sort(Weapon.compareAttackCount);
							break;
						case "命中":
							goodsList.Sort(Weapon.compareHit);
							break;
						case "入手":
							goodsList.Sort(Goods.compareTrnId);
							break;
						case "鍛錬":
							goodsList.Sort(Equipment.compareTraining);
							break;
						case "鍛錬最大":
							goodsList.Sort(Weapon.compareOverLimit);
							break;
						case "改良":
							goodsList.Sort(Equipment.compareEnchant);
							break;
					}
					break;
				case def.GoodsType.Guard:
					sortOrder = PlayerPrefsHelper.SortBlacksmithGuardOrder;
					switch (PlayerPrefsHelper.SortBlacksmithGuard)
					{
						case "部隊":
							goodsList = GoodsDatabase.GetPartySortEquipments(goodsType, sortOrder);
							return goodsList;
						case "デフォルト":
							goodsList.Sort(Equipment.compareMstIdTraining);
							break;
						case "レア":
							goodsList.Sort(Equipment.compareRare);
							break;
						case "撃剣耐性":
							goodsList.Sort(Guard.comparePhysicalDefense);
							break;
						case "砲撃耐性":
							goodsList.Sort(Guard.compareMagicDefense);
							break;
						case "回避率":
							goodsList.Sort(Guard.compareEvasionRate);
							break;
						case "入手":
							goodsList.Sort(Goods.compareTrnId);
							break;
						case "鍛錬":
							goodsList.Sort(Equipment.compareTraining);
							break;
						case "鍛錬最大":
							goodsList.Sort(Guard.compareOverLimit);
							break;
						case "改良":
							goodsList.Sort(Equipment.compareEnchant);
							break;
					}
					break;
			}
			if (sortOrder == 1) {
				goodsList.Reverse();
			}
			return goodsList;
		}
	
	}
}
