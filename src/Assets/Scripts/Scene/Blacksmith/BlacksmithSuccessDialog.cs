/*
 * Shows the result of a training as a before and after pair of equipment cells, with a scale-in
 * and scale-out animation through iTween. After the close animation ends, it closes the confirm
 * panel and reopens the stone panel with a reload.
 */
using System.Collections;
using UnityEngine;

namespace Blacksmith {
	public class BlacksmithSuccessDialog : MonoBehaviour{
		[Header("Inspectors")]
		[SerializeField]	private GameObject							frame;
		[SerializeField]	private BlacksmithEquipmentCellButton 		beforeEquipmentCell;
		[SerializeField]	private BlacksmithEquipmentCellButton		afterEquipmentCell;
		[SerializeField]	private BlacksmithStonePanel				stonePanel;
		[SerializeField]	private BlacksmithConfirmPanel				confirmPanel;

		private bool isClickLock;
		private Hashtable closeAnimeHash;

		/// <summary>
		/// Clones the shared close settings so adding the callback keys does not change the
		/// constant. iTween then calls OnCompleteClose on this object by name when the shrink
		/// finishes.
		/// </summary>
		private void Start() {
			closeAnimeHash = def.GameSystem.CLOSE_ANIME_HASH.Clone() as Hashtable;
			closeAnimeHash.Add("oncompletetarget", gameObject);
			closeAnimeHash.Add("oncomplete", "OnCompleteClose");
		}

		/// <summary>
		/// The lock blocks repeated clicks while the close animation runs. Open clears it.
		/// </summary>
		public void OnClick_Button() {
			if(this.isClickLock) {
				return;
			}
			this.isClickLock = true;
			util.MonoSingleton<AudioManager>.instance.PlayYes();
			Close();
		}

		/// <summary>
		/// The before cell uses the passed equipment and the after cell uses a fresh database read.
		/// A status-up stone highlights the over-limit values; any other stone highlights the
		/// training value and parameter.
		/// </summary>
		public void Open(Equipment beforeEquipment, TrainingStone trainingStone) {
			this.isClickLock = false;
			gameObject.SetActive(true);
			var party_index = PartyDatabase.GetPartyIndex(beforeEquipment.trn_character_stack_id);
			var afterEquipment = GoodsDatabase.GetEquipment(beforeEquipment.id, beforeEquipment.goodsType);
			this.beforeEquipmentCell.DestroyButton();
			this.beforeEquipmentCell.SetInformation(beforeEquipment, false, party_index);
			bool isStatusUp = trainingStone.StoneType == TrainingStone.TrainingStoneType.STATUS_UP;
			this.afterEquipmentCell.DestroyButton();
			this.afterEquipmentCell.IsTrainingValue = !isStatusUp;
			this.afterEquipmentCell.IsTrainingParam = !isStatusUp;
			this.afterEquipmentCell.IsTrainingOverLimit = isStatusUp;
			this.afterEquipmentCell.SetInformation(afterEquipment, false, party_index);
			// Starting from zero scale lets OPEN_ANIME_HASH grow the frame into view.
			frame.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			iTween.Stop(frame);
			iTween.ScaleTo(frame, def.GameSystem.OPEN_ANIME_HASH);
		}

		public void Close() {
			iTween.Stop(frame);
			iTween.ScaleTo(frame, closeAnimeHash);
		}

		private void OnCompleteClose() {
			gameObject.SetActive(false);
			confirmPanel.Close();
			stonePanel.Open(true);
		}
	}
}
