/*
 * Shows a staging panel after an enchant, then hands the stored equipment to the success dialog
 * when the panel ends or is skipped. Open records the time, so skip clicks in the first half
 * second do nothing.
 */
using UnityEngine;

namespace NSEnchant
{
	public class EnchantDirectStage : MonoBehaviour
	{
		private const float SKIP_VALID_TIME = 0.5f;

		[SerializeField] private GameObject directStagePanel = null;
		[SerializeField] private EnchantSuccessDialog successDialog = null;
		[SerializeField] private ClickCallback clickCallback = null;

		private Equipment equipment = null;
		private float keepTime = 0f;

		private void Start()
		{
			clickCallback.SetCallback(OnClickSkip);
		}

		private void OnClickSkip()
		{
			// Drops early skips: if the panel opened at 10.0, a click at 10.3 is ignored and a
			// click at 10.6 goes on to AnimationEnd.
			if (Time.time - this.keepTime < SKIP_VALID_TIME)
				return;

			AnimationEnd();
		}

		public void Open(Equipment equipment)
		{
			this.equipment = equipment;
			this.keepTime = Time.time;
			directStagePanel.SetActive(true);
		}

		public void Close()
		{
            directStagePanel.SetActive(false);
		}

		public void AnimationEnd()
		{
			Close();
			successDialog.Open(equipment);
		}
	}
} // NSEnchant
