/*
 * Lets the player skip the skill change result animation by clicking, once 0.5 seconds have passed
 * since this component started. Both a click and the animation end close the result stage in the
 * same way.
 */
using UnityEngine;

namespace SkillChange
{
	public class SkillChangeDirecrframe : MonoBehaviour
	{
		[SerializeField] SkillChangeDirectStage DirectStage;
		[SerializeField] ClickCallback clickCallback;
		float keepTime;
		const float SKIP_VALID_TIME = 0.5f;


		void Start()
		{
			// Example: if Start runs at 10.0s, a click at 10.3s is ignored, and a click at 10.6s
			// closes the stage.
			keepTime = Time.time;
			clickCallback.SetCallback( OnClickSkip );
		}

		void OnClickSkip()
		{
			if (Time.time - keepTime < SKIP_VALID_TIME)
				return;

			AnimationEnd ();
		}

		public void AnimationEnd()
		{
			DirectStage.Close ();
		}
	}
}
