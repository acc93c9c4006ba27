/*
 * Shows one skill slot in the skill list and turns clicks into moves between panels.
 * SetInformation sets up the cell for the scene's current mode. In SelectBase mode the cell's own
 * click is turned off and its add, mix and delete buttons decide the next step. In the other modes
 * a click on the cell picks a material skill. Every click handler writes the chosen skill ID and a
 * new status to SkillChangeScene before closing this list and opening the next panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SkillChange
{
	public class SkillChangeSkillCellButton : MonoBehaviour
	{
		[SerializeField] Sprite[] imageSkillRank;			// 01_c ~ 03_x
		[SerializeField] Image image;   //スキルの背景
		[SerializeField] Button button;
		[SerializeField] Image skillRankIcon;
		[SerializeField] Text skillName;
		[SerializeField] Text skillDescription;			// 説明文
		[SerializeField] Button skillLearnButton;			// 付加
		[SerializeField] Button skillMixButton;   //昇魂
		[SerializeField] Button skillDeleteButton;			// 削除
		[SerializeField] GameObject sceneScript;
		[SerializeField] GameObject skillSelectPanel;
		[SerializeField] GameObject materialCharacterPanel;
		[SerializeField] SkillChangeConfirmPanel skillChangeConfirmPanel;

		/// <summary>
		/// The slot's skill ID, where 0 means an empty or hidden slot. It is stored by
		/// SetInformation and read by the click handlers.
		/// </summary>
		private int skillId;
		private int resultSkillId;

		void Start()
		{

		}

		public void DestroyButton()
		{
			image.raycastTarget = false;				// クリック判定オフ
			button.enabled = false;						// クリック判定オフ
		}

		/// <summary>
		/// In SelectBase mode, an empty slot with no result shows the add button. Every other slot
		/// shows the mix button, which can only be pressed when resultId &gt; 0. In the other modes
		/// a slot with id 0 is hidden completely.
		/// </summary>
		public void SetInformation(int id, int rank, int kind, string title, string description, int resultId = 0)
		{
			SkillChangeScene script = sceneScript.GetComponent<SkillChangeScene> ();

			skillId = id;
			resultSkillId = resultId;

			if (script.status == SkillChangeScene.Status.SelectBase) {
				DestroyButton ();

				// "なし" is the default name the skill list passes when a slot has no skill.
				bool isLearn = (title == "なし" && resultId == 0);

				// スキル付加
				skillLearnButton.interactable = (title == "なし"); // 付加ボタン有効無効化
				skillLearnButton.gameObject.SetActive (isLearn);

				// 昇魂
				skillMixButton.interactable = (resultId > 0); // 昇魂ボタン有効無効化
				skillMixButton.gameObject.SetActive (!isLearn);
			} else {
				if (id == 0) {
					this.gameObject.SetActive (false);
					return;
				}
			}

			// kind 0 means the slot has no skill data, so the rank icon and delete button stay
			// hidden. Rank 1 uses imageSkillRank[0].
			if (kind > 0) {
				skillRankIcon.sprite = imageSkillRank[rank - 1];
				skillRankIcon.gameObject.SetActive (true);

				if (script.status == SkillChangeScene.Status.SelectBase) {
					skillDeleteButton.gameObject.SetActive (true);
				}
			}

			skillName.text = title;
			skillDescription.text = description;
		}

		public void OnClick_ButtonAdd()
		{
			AudioManager.instance.PlayYes ();

			SkillChangeScene script = sceneScript.GetComponent<SkillChangeScene> ();

			// Slot 0 becomes Add (fill an empty slot), and any other slot becomes Mix (upgrade
			// that skill).
			script.SelectBaseSkillId (skillId);

			if (skillId == 0) {
				script.status = SkillChangeScene.Status.SelectAdd;
			} else {
				script.status = SkillChangeScene.Status.SelectMix;
			}

			// スキル選択パネルを閉じる
			skillSelectPanel.GetComponent<SkillChangeSkillSelectPanel> ().Close ();

			// 素材選択パネルを開く
			materialCharacterPanel.GetComponent<SkillChangeMaterialCharacterSelectPanel> ().Open ();
		}

		public void OnClick_ButtonDelete()
		{
			AudioManager.instance.PlayYes ();

			SkillChangeScene script = sceneScript.GetComponent<SkillChangeScene> ();

			script.SelectBaseSkillId (skillId);
			script.status = SkillChangeScene.Status.SelectDelete;

			// スキル選択パネルを閉じる
			skillSelectPanel.GetComponent<SkillChangeSkillSelectPanel> ().Close ();

			// 素材選択パネルを開く
			materialCharacterPanel.GetComponent<SkillChangeMaterialCharacterSelectPanel> ().Open ();
		}

		/// <summary>
		/// Only used for material skill selection. It records both the material skill and the
		/// result that SetInformation received for it.
		/// </summary>
		public void OnClick_Button()
		{
			SkillChangeScene script = sceneScript.GetComponent<SkillChangeScene> ();

			// ベース選択状態なら素材ではない、OnClick_ButtonAddを使う様に
			if (script.status == SkillChangeScene.Status.SelectBase) {
				return;
			}
			AudioManager.instance.PlayYes ();

			script.SelectMaterialSkillId (skillId);
			script.SelecResultSkillId (resultSkillId);

			// スキルパネルを閉じて、確認パネルを開く
			skillSelectPanel.GetComponent<SkillChangeSkillSelectPanel> ().Close ();

			skillChangeConfirmPanel.Open ();
		}
	}
}
