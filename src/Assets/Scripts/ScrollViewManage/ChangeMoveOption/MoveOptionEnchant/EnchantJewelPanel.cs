/*
 * Second step of enchanting: lists the jewels that can be used on the equipment chosen in
 * EnchantEquipmentPanel, then passes the chosen jewel to EnchantConfirmPanel. Returning reopens
 * the equipment panel. That panel's list is refreshed only if Open was called with a refresh since
 * the last SetInformation, which is how isExecEnchant tracks that an enchant has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace NSEnchant
{
	public class EnchantJewelPanel : MonoBehaviour
	{
		[Header("Inspectors")]
		[SerializeField] private SubTitle subTitle = null;
		[SerializeField] private ScrollRect scrollRect = null;
		[SerializeField] private BlacksmithEquipmentCellButton selectBase = null;
		[SerializeField] private GameObject notRequiredText = null;
		[SerializeField] private ItemStatus itemStatus = null;

		[Header("Prefab")]
		[SerializeField] private JewelCellButton jewelCellButton = null;

		[Header("Panel")]
		[SerializeField] private EnchantEquipmentPanel equipmentPanel = null;
		[SerializeField] private EnchantConfirmPanel confirmPanel = null;

		private Equipment equipment;
		private int party_index;
		private Jewel selectJewel;
		private int price;
		private bool isExecEnchant;
		private List<JewelCellButton> jewelCellButtons = new List<JewelCellButton>();

		private void Start()
		{
			this.subTitle.SetInformation("◆改良　<size=24>勾玉を選択してください</size>");
		}

		public void CreateStoneList()
		{
			this.jewelCellButtons.Clear();
			// Empties the tracked buttons and the content children before rebuilding, so repeated
			// calls do not pile up cells.
			this.scrollRect.content.DestroyChildren();

			List<Jewel> jewelList = SupplyDatabase.GetJewelStacks(this.equipment);
			for (var i = 0; i < jewelList.Count; ++i)
			{
                Jewel jewelStack = jewelList[i];
				JewelCellButton jewelCell = this.scrollRect.content.InstantiateChild<JewelCellButton>(this.jewelCellButton.gameObject, string.Empty);
				jewelCell.Init(this);
				jewelCell.SetItemStatus(this.itemStatus);
				jewelCell.SetInformation(jewelStack);
				this.jewelCellButtons.Add(jewelCell);
			}
			// Shows the empty text only when SupplyDatabase returns no jewel stacks for this
			// equipment.
			this.notRequiredText.SetActive(jewelList.Count == 0);
		}

		public void OnClick_JewelCellButton(Jewel jewel)
		{
			AudioManager.instance.PlayYes();
			this.selectJewel = jewel;
			Close();
			this.confirmPanel.SetInformation(this.equipment, this.selectJewel);
			this.confirmPanel.Open();
		}

		/// <summary>
		/// Passing isExecEnchant makes the equipment list reload only when this panel has come back
		/// from an enchant.
		/// </summary>
		public void OnClick_ReturnButton()
		{
			AudioManager.instance.PlayReturn();
			Close();
			this.equipmentPanel.Open(this.isExecEnchant);
		}

#region UIAnime
		public void SetInformation(Equipment equipment, int party_index = -1)
		{
			this.isExecEnchant = false;
			this.equipment = equipment;
			// A value below -1 leaves the stored party_index unchanged. The refresh path uses -10
			// for this, while the default -1 is stored.
			if (party_index >= -1)
				this.party_index = party_index;
			CreateStoneList();
		}

		public void Open(bool isRefresh = false, bool isFromEquipment = false)
		{
			if (isRefresh)
			{
				// Loads the item again by type and id, so the panel shows its state after the
				// enchant. SetInformation clears isExecEnchant, which is why it is set only after
				// this call.
				SetInformation(GoodsDatabase.GetGoods(this.equipment.goodsType, this.equipment.id) as Equipment, -10);
				this.isExecEnchant = true;
			}
			// The base equipment cell is reset and then filled with the current equipment and its
			// party index.
			this.selectBase.DestroyButton();
			this.selectBase.SetInformation(this.equipment, false, this.party_index);

			// Coming from the equipment list scrolls the jewel list to the top. A refresh keeps
			// the current scroll position.
			if (isFromEquipment)
				this.scrollRect.verticalNormalizedPosition = 1f;

			this.gameObject.SetActive(true);
		}

		public void Close()
		{
			this.gameObject.SetActive(false);
		}
#endregion UIAnime

		private void OnCloseTrainingMax(int n)
		{
			Close();
			this.equipmentPanel.Open(true);
		}
	}
} // NSEnchant
