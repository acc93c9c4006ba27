/*
 * Second step of training: lists the training stones usable for the chosen equipment's goods type.
 * Stones whose stat cap the equipment has already reached are shown but made non-interactable.
 * Picking a stone passes the equipment and stone to the confirm panel. After a successful
 * training, the success dialog calls Open(true), which reloads the equipment and rebuilds the
 * list. isExecTraining records that a training happened, so returning refreshes the equipment
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Blacksmith {
	public class BlacksmithStonePanel : MonoBehaviour{
		[Header("Inspectors")]
		[SerializeField]	private SubTitle subTitle;
		[SerializeField]	private ScrollRect						scrollRect;
		[SerializeField]	private BlacksmithEquipmentCellButton	selectBase;
		[SerializeField]	private GameObject						notRequiredText;
		[SerializeField]	private ItemStatus						itemStatus;

		[Header("Prefab")]
		[SerializeField]	private StoneCellButton	stoneCellButton;

		[Header("Panel")]
		[SerializeField]	private BlacksmithEquipmentPanel	equipmentPanel;
		[SerializeField]	private	BlacksmithConfirmPanel		confirmPanel;

		private Equipment equipment;
		private int party_index;
		private def.GoodsType goodsType;
		private TrainingStone selectTrainingStone;
		private int price;
		private bool isExecTraining;

		private List<StoneCellButton> stoneCellButtons = new List<StoneCellButton>();

		private void Start() {
			subTitle.SetInformation("◆鍛錬　<size=24>鍛錬石を選択してください</size>");
		}

		/// <summary>
		/// Destroys the previous cells and rebuilds them. Each stone kind is checked against the
		/// matching cap; for example, a status-up stone on a weapon with IsTrainingMax set becomes
		/// non-interactable. Weapon kinds cast the equipment to Weapon and guard kinds to Guard.
		/// </summary>
		public void CreateStoneList() {
			this.stoneCellButtons.Clear();
			scrollRect.content.DestroyChildren();
			var trainingStones = SupplyDatabase.GetTrainingStoneStacks(goodsType);
			for (var i = 0; i < (trainingStones.Count); i++) {
				var stone = trainingStones[i];
				var isInteractable = true;
				if (stone.kind == TrainingStone.TrainingStoneType.STATUS_UP) {
					if ((equipment as Weapon).IsTrainingMax) {
						isInteractable = false;
					}
				} else if (stone.kind == TrainingStone.TrainingStoneType.GUARD_STATUS_UP) {
					if ((equipment as Guard).IsTrainingMax) {
						isInteractable = false;
					}
				} else if (stone.kind == TrainingStone.TrainingStoneType.OVER_LIMIT_STATUS_UP) {
					if ((equipment as Weapon).IsTrainingMaxLimit) {
						isInteractable = false;
					}
				} else if (stone.kind == TrainingStone.TrainingStoneType.GUARD_OVER_LIMIT) {
					if ((equipment as Guard).IsTrainingMaxLimit) {
						isInteractable = false;
					}
				}
				var newStoneButton = scrollRect.content.InstantiateChild<StoneCellButton>(stoneCellButton.gameObject);
				newStoneButton.Init(this);
				newStoneButton.SetItemStatus(itemStatus);
				newStoneButton.Interactable = isInteractable;
				newStoneButton.SetInformation(stone, -1);
				this.stoneCellButtons.Add(newStoneButton);
			}
			// The empty-list text shows only when this type has no stones.
			notRequiredText.SetActive(trainingStones.Count == 0);
		}

		public void OnClick_TrainingStoneCellButton(TrainingStone ts) {
			util.MonoSingleton<AudioManager>.instance.PlayYes();
			selectTrainingStone = ts;
			Close();
			confirmPanel.SetInformation(equipment, selectTrainingStone);
			confirmPanel.Open();
		}

		/// <summary>
		/// The equipment list is rebuilt only if a training ran during this visit.
		/// </summary>
		public void OnClick_ReturnButton() {
			util.MonoSingleton<AudioManager>.instance.PlayReturn();
			Close();
			equipmentPanel.Open(isExecTraining);
		}

		/// <summary>
		/// Any party_index below -1 keeps the stored value. Open(true) passes -10 for this, because
		/// a reload from the database carries no party index. isExecTraining is cleared for each
		/// new selection.
		/// </summary>
		public void SetInformation(Equipment equipment, int party_index = -1) {
			isExecTraining = false;
			this.equipment = equipment;
			if (party_index >= -1)
			{
				this.party_index = party_index;
			}
			this.goodsType = equipment.goodsType;
			CreateStoneList();
		}

		public void Open(bool isRefresh = false) {
			if (isRefresh) {
				// Reloads the trained equipment by id so the stones' cap checks and the base cell
				// use the new values.
				SetInformation(GoodsDatabase.GetGoods(
					equipment.goodsType, equipment.id
				) as Equipment, -10);
				// Set after SetInformation, which clears the flag, so the return button knows to
				// refresh.
				isExecTraining = true;
			}
			selectBase.DestroyButton();
			selectBase.SetInformation(equipment, false, party_index);
			gameObject.SetActive(true);
		}

		public void Close() {
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Closes and returns to the equipment panel with a list rebuild.
		/// </summary>
		private void OnCloseTrainingMax(int n) {
			Close();
			equipmentPanel.Open(true);
		}
	}
}
