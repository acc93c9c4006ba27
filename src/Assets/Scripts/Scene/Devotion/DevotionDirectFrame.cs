/*
 * Lets the player skip the devotion animation by clicking, ignoring clicks within half a second of
 * Start, and closes the direct stage when a skip goes through.
 */
using UnityEngine;
using UnityEngine.UI;
using util;

public class DevotionDirectFrame : MonoBehaviour
{
		[SerializeField]
		private Devotion.DevotionDirectStage DirectStage;

		[SerializeField]
		private ClickCallback clickCallback;

		private float keepTime;
		private const float SKIP_VALID_TIME = 0.5f;

		void Start ()
		{
				keepTime = Time.time;
				clickCallback.SetCallback (OnClickSkip);
		}

		private void OnClickSkip ()
		{
				if (Time.time - keepTime < DevotionDirectFrame.SKIP_VALID_TIME) {
						return;
				}
				//クリックできるのはこの先
				AnimationEnd ();
		}

		public void AnimationEnd ()
		{
				DirectStage.Close ();
		}
}
