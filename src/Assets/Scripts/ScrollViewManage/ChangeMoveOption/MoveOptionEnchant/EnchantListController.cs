/*
 * Fills EnchantEquipmentPanel's scroll list through InfiniteScroll. OnInitialize loads and sorts
 * one goods type, sizes the content from the item count, and rebinds the existing rows.
 * InfiniteScroll then calls OnUpdateItem for each row index as the view scrolls. Party membership
 * and sortie ids are read once in Start and are used to mark each cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace NSEnchant
{
	[RequireComponent(typeof(InfiniteScroll))]
	public class EnchantListController : UIBehaviour, IInfiniteScrollSetup
	{
		[Header("Inspector")]
		[SerializeField] private ScrollRect scrollView = null;
		[SerializeField] private EnchantEquipmentPanel equipmentPanel = null;

		private List<Goods> goodsList = new List<Goods>();
		private int max;
		private bool isInitialize;
		/// <summary>
		/// Maps a character stack id to a party index. It is cached in Start and is not reloaded by
		/// OnInitialize or RefreshItem.
		/// </summary>
		private Dictionary<long, int> belongParties;
		private List<long> sorties;

		protected override void Start()
		{
			this.belongParties = PartyDatabase.GetAllPartyMembers();
			this.sorties = CharacterDatabase.GetSortieIDs();
		}

		/// <summary>
		/// Returns the item count, which EnchantEquipmentPanel uses to decide whether to show its
		/// empty text. Existing children are rebound by sibling order, with the first child as
		/// index 0.
		/// </summary>
		public int OnInitialize(int goodsType)
		{
			this.goodsList = this.GetGoodsList((def.GoodsType)goodsType);
			this.max = this.goodsList.Count;
			OnPostSetupItems();
			this.scrollView.verticalNormalizedPosition = 1f;
			int itemIndex = 0;
			foreach (Transform child in this.scrollView.content)
			{
				OnUpdateItem(itemIndex, child.gameObject);
				++itemIndex;
			}
			return this.max;
		}

		public void OnPostSetupItems()
		{
			var infiniteScroll = this.GetComponent<InfiniteScroll>();
			// The listener is added only once, so calling this on every tab change does not
			// register OnUpdateItem twice.
			if (!this.isInitialize)
			{
				infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
				this.isInitialize = true;
			}
			this.GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
			RectTransform rect = this.GetComponent<RectTransform>();
			var sizeDelta = rect.sizeDelta;
			// Content height is row height times item count. For example, an itemScale of 100 with
			// 12 items gives 1200.
			sizeDelta.y = infiniteScroll.itemScale * this.max;
			rect.sizeDelta = sizeDelta;
		}

		public void OnUpdateItem(int itemCount, GameObject obj)
		{
			// Indexes outside 0 to max-1 hide the row, so extra pooled rows stay blank when the
			// list is short.
			if (itemCount < 0 || itemCount >= this.max)
			{
				obj.SetActive(false);
				return ;
			}

			// A row is active only at or below the content's top edge, meaning a local y of 0 or
			// less.
			obj.SetActive(obj.transform.localPosition.y <= 0);
			// Every child cell in the row is bound to goodsList[itemCount]. The cell is marked as
			// sortied if its character stack id is in sorties, and it gets a party index if that
			// id is in belongParties, otherwise -1.
			foreach (Transform child in obj.transform)
			{
				var button = child.gameObject.GetComponent<BlacksmithEquipmentCellButton>();
				button.Init(this.equipmentPanel);
				var goods = goodsList[itemCount];
				int party_index = -1;
				var member_id = (goods as Equipment).trn_character_stack_id;
				if (belongParties.ContainsKey(member_id))
					party_index = belongParties[member_id];

				button.SetInformation(goods, sorties.Contains(member_id), party_index);
			}
		}

		/// <summary>
		/// Replaces the first list entry with the same id, so later scrolling shows the new data,
		/// and then rebinds only the given button.
		/// </summary>
		public void RefreshItem(BlacksmithEquipmentCellButton button, Goods goods)
		{
			for (int i = 0; i < this.goodsList.Count; ++i)
			{
				if (this.goodsList[i].id != goods.id)
					continue;

				this.goodsList[i] = goods;
				break;
			}

			button.Init(this.equipmentPanel);
			int party_index = -1;
			var member_id = (goods as Equipment).trn_character_stack_id;
			if (this.belongParties.ContainsKey(member_id))
				party_index = this.belongParties[member_id];

			button.SetInformation(goods, this.sorties.Contains(member_id), party_index);
		}

		/// <summary>
		/// Reads the saved sort name and order for the type and sorts GetGoodsStacks' result with
		/// the matching comparer. An unknown name keeps the database order. The accessory switch
		/// has no training cases.
		/// </summary>
		private List<Goods> GetGoodsList(def.GoodsType goodsType)
		{
			var order = 1;
			this.goodsList = GoodsDatabase.GetGoodsStacks(goodsType, true);
			switch (goodsType)
			{
				case def.GoodsType.Weapon:
					order = PlayerPrefsHelper.SortEnchantWeaponOrder;
					switch (PlayerPrefsHelper.SortEnchantWeapon)
					{
						// Party sort returns at once with the list built by GoodsDatabase for the
						// given order, so the reversal below is skipped.
						case "部隊":
							this.goodsList = GoodsDatabase.GetPartySortEquipments(goodsType, order);
							return this.goodsList;

						case "デフォルト": this.goodsList.Sort(Equipment.compareMstIdTraining); break;
						case "レア": this.goodsList.Sort(Equipment.compareRare); break;
						case "攻撃力": this.goodsList.Sort(Weapon.compareMaxPower); break;
						case "攻撃回数": this.goodsList.Sort(Weapon.compareAttackCount); break;
						case "命中": this.goodsList.Sort(Weapon.compareHit); break;
						case "入手": this.goodsList.Sort(Goods.compareTrnId); break;
						case "鍛錬": this.goodsList.Sort(Equipment.compareTraining); break;
						case "鍛錬最大": this.goodsList.Sort(Weapon.compareOverLimit); break;
						case "改良": this.goodsList.Sort(Equipment.compareEnchant); break;
					}
					break;

				case def.GoodsType.Guard:
					order = PlayerPrefsHelper.SortEnchantGuardOrder;
					switch (PlayerPrefsHelper.SortEnchantGuard)
					{
						case "部隊":
							this.goodsList = GoodsDatabase.GetPartySortEquipments(goodsType, order);
							return this.goodsList;

						case "デフォルト": this.goodsList.Sort(Equipment.compareMstIdTraining); break;
						case "レア": this.goodsList.Sort(Equipment.compareRare); break;
						case "撃剣耐性": this.goodsList.Sort(Guard.comparePhysicalDefense); break;
						case "砲撃耐性": this.goodsList.Sort(Guard.compareMagicDefense); break;
						case "回避率": this.goodsList.Sort(Guard.compareEvasionRate); break;
						case "入手": this.goodsList.Sort(Goods.compareTrnId); break;
						case "鍛錬": this.goodsList.Sort(Equipment.compareTraining); break;
						case "鍛錬最大": this.goodsList.Sort(Guard.compareOverLimit); break;
						case "改良": this.goodsList.Sort(Equipment.compareEnchant); break;
					}
					break;

				case def.GoodsType.Accessory:
					order = PlayerPrefsHelper.SortEnchantAccessoryOrder;
					switch (PlayerPrefsHelper.SortEnchantAccessory)
					{
						case "部隊":
							this.goodsList = GoodsDatabase.GetPartySortEquipments(goodsType, order);
							return this.goodsList;

						case "デフォルト": this.goodsList.Sort(Equipment.compareMstIdTraining); break;
						case "レア": this.goodsList.Sort(Equipment.compareRare); break;
						case "撃剣耐性": this.goodsList.Sort(Accessory.comparePhysicalDefense); break;
						case "砲撃耐性": this.goodsList.Sort(Accessory.compareMagicDefense); break;
						case "回避率": this.goodsList.Sort(Accessory.compareEvasionRate); break;
						case "入手": this.goodsList.Sort(Goods.compareTrnId); break;
						case "改良": this.goodsList.Sort(Equipment.compareEnchant); break;
					}
					break;
			}

			// Order 1 reverses the comparer's result. Any other value keeps it as it is.
			if (order == 1)
				this.goodsList.Reverse();

			return this.goodsList;
		}
	}
} // NSEnchant
