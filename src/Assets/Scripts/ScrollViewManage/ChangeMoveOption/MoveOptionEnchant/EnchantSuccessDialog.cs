/*
 * Shows the enchantments of an equipment before and after an enchant, using three cells on each
 * side with a scale animation. After the close animation ends, it closes the confirm panel and
 * reopens the jewel panel.
 */
using System.Collections;
using UnityEngine;
using Blacksmith;

namespace NSEnchant
{
	public class EnchantSuccessDialog : MonoBehaviour
	{
		[Header("Inspectors")]
		[SerializeField]	private GameObject				frame;
		[SerializeField]	private EnchantSkillCell[]		beforeEnchantCells;
		[SerializeField]	private EnchantSkillCell[]		afterEnchantCells;
		[SerializeField]	private EnchantJewelPanel		jewelPanel;
		[SerializeField]	private	EnchantConfirmPanel		confirmPanel;
		private bool isClickLock;
		private Hashtable closeAnimeHash;

		/// <summary>
		/// Cloned so the callback keys do not change the shared close settings. iTween calls
		/// OnCompleteClose by name when the close finishes.
		/// </summary>
		private void Start(){
			closeAnimeHash = def.GameSystem.CLOSE_ANIME_HASH.Clone() as Hashtable;
			closeAnimeHash.Add("oncompletetarget", gameObject);
			closeAnimeHash.Add("oncomplete", "OnCompleteClose");
		}

		public void OnClick_Button(){
			if(isClickLock) {
				return;
			}
			this.isClickLock = true;
			util.MonoSingleton<AudioManager>.instance.PlayYes();
			Close();
		}

		/// <summary>
		/// Each cell is first reset to the placeholder text. Each enchant id string is parsed with
		/// int.Parse, which throws on non-numeric text. GetEnchants must hold at least as many
		/// entries as there are cells. An id not found in the master keeps the placeholder.
		/// </summary>
		public void Open(Equipment beforeEquipment){
			this.isClickLock = false;
			gameObject.SetActive(true);
			// The loop is fixed at three, so both cell arrays need at least three entries.
			for (int i = 0; i < 3; i++) {
				beforeEnchantCells[i].SetInformation("なし");
				afterEnchantCells[i].SetInformation("なし");
			}
			var beforeEnchants = beforeEquipment.GetEnchants;
			var beforeEnchantMaster = GoodsDatabase.GetEnchants(beforeEnchants);
			for (var i = 0; i < (beforeEnchantCells.Length); i++) {
				var enchantMstId = int.Parse(beforeEnchants[i]);
				if (beforeEnchantMaster.ContainsKey(enchantMstId)) {
					beforeEnchantCells[i].SetInformation(beforeEnchantMaster[enchantMstId].name);
				}
			}
			// The after state is read from the database by id, so it reflects the completed
			// enchant.
			var afterEquipment = GoodsDatabase.GetEquipment(beforeEquipment.id, beforeEquipment.goodsType);
			var afterEnchants = afterEquipment.GetEnchants;
			var afterEnchantMaster = GoodsDatabase.GetEnchants(afterEnchants);
			for (var i = 0; i < (afterEnchantCells.Length); i++) {
				var enchantMstId = int.Parse(afterEnchants[i]);
				if (afterEnchantMaster.ContainsKey(enchantMstId)) {
					afterEnchantCells[i].SetInformation(afterEnchantMaster[enchantMstId].name);
				}
			}
			frame.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			iTween.Stop(frame);
			iTween.ScaleTo(frame, def.GameSystem.OPEN_ANIME_HASH);
		}

		public void Close(){
			iTween.Stop(frame);
			iTween.ScaleTo(frame, closeAnimeHash);
		}

		/// <summary>
		/// Runs from the iTween close callback, so the panels change only after the animation has
		/// finished.
		/// </summary>
		private void OnCompleteClose(){
			gameObject.SetActive(false);
			confirmPanel.Close();
			jewelPanel.Open(true, false);
		}
	
	
	}
}
