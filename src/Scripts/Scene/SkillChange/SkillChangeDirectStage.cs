/*
 * Shows the result of a skill operation and then a dialog that reports success or failure. The
 * wording depends on the mode the operation ran in. Open stores the result, the mode and the panel
 * to hide later. Close picks the message. The dialog's callback hides the stored panel, refreshes
 * the base character list and reopens the skill list.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SkillChange
{
	public class SkillChangeDirectStage : MonoBehaviour
	{
		[SerializeField] Image imageCharacter;
		[SerializeField] SkillChangeCharacterSelectPanel characterSelectPanel;
		[SerializeField] SkillChangeSkillSelectPanel skillSelectPanel;

		GameObject confirmPanel;
		int soulResult = 0;
		SkillChangeScene.Status status = SkillChangeScene.Status.SelectBase;


		void Start()
		{
		}

		/// <summary>
		/// soulResult 1 means success and any other value means failure. status is the mode that
		/// was active before the caller reset it. closePanel is the panel to hide once the dialog
		/// is dismissed.
		/// </summary>
		public void Open(common.Character character, int soulResult, SkillChangeScene.Status status, GameObject closePanel)
		{
			AudioManager.instance.PlaySE ("se_0014");

			this.soulResult = soulResult;
			this.status = status;

			this.imageCharacter.sprite = AssetBundleKeeper.GetCharaIcon (character);
			this.gameObject.SetActive (true);

			confirmPanel = closePanel;
		}

		/// <summary>
		/// Delete and Mix have their own messages. Every other status, including SelectAdd, uses
		/// the third pair of messages.
		/// </summary>
		public void Close()
		{
			this.gameObject.SetActive (false);
		
			if ( status == SkillChangeScene.Status.SelectDelete ) {

				if (soulResult == 1) {
					DialogManager.instance.modalDialog.Message ("亡魂は成功しました" + System.Environment.NewLine, "亡魂成功", closeDialogCallback);
				} else {
					DialogManager.instance.modalDialog.Message ("亡魂は失敗しました" + System.Environment.NewLine, "亡魂失敗", closeDialogCallback);
				}

			} else if ( status == SkillChangeScene.Status.SelectMix ) {

				if (soulResult == 1) {
					DialogManager.instance.modalDialog.Message ("昇魂は成功しました" + System.Environment.NewLine, "昇魂成功", closeDialogCallback);
				} else {
					DialogManager.instance.modalDialog.Message ("昇魂は失敗しました" + System.Environment.NewLine, "昇魂失敗", closeDialogCallback);
				}

			} else {
				
				if (soulResult == 1) {
					DialogManager.instance.modalDialog.Message ("入魂は成功しました" + System.Environment.NewLine, "入魂成功", closeDialogCallback);
				} else {
					DialogManager.instance.modalDialog.Message ("入魂は失敗しました" + System.Environment.NewLine, "入魂失敗", closeDialogCallback);
				}
			}
		}

		/// <summary>
		/// Reopening the skill panel rebuilds its list from the scene's current status, which the
		/// confirm panel has already reset to SelectBase.
		/// </summary>
		private void closeDialogCallback( int i )
		{
			confirmPanel.SetActive (false);
			characterSelectPanel.Refresh ();
			skillSelectPanel.Open ();
		}
	}
}
