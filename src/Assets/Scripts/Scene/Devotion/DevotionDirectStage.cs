/*
 * Holds the stat label and the old and new values from a devotion result while the direct
 * animation plays. When closed or when the animation ends, it hides itself and opens the result
 * panel with those values.
 */
using UnityEngine;

namespace Devotion {
		public class DevotionDirectStage : MonoBehaviour
		{
				[SerializeField]
				private DevotionResultPanel ResultDevotionSeedPanel;

				private string label;
				private int before;
				private int after;

				public void Open (string label, int before, int after)
				{
						this.label = label;
						this.before = before;
						this.after = after;
						gameObject.SetActive (true);
				}

				public void Close ()
				{
						AnimationEnd ();
				}

				public void AnimationEnd ()
				{
						gameObject.SetActive (false);
						ResultDevotionSeedPanel.Open (label, before, after);
				}
		}
}
