/*
 * Closes the level-reset stage on a click, but ignores clicks in the first half second after
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using def;

namespace LevelReset
{
    public class LevelResetDirectFrame : MonoBehaviour
    {
        private const float SKIP_VALID_TIME = 0.5f;   // スキップが有効になる時間

        [SerializeField] LevelResetDirectStage DirectStage;
        [SerializeField] ClickCallback clickCallback;

        private float keepTime;

        #region MonoBehaviour methods

        void Start()
        {
            keepTime = UnityEngine.Time.time;
            clickCallback.SetCallback(OnClickSkip);
        }

        private void OnClickSkip()
        {
            // With Start at 10.0, a click at 10.3 gives 0.3 and is ignored, while a click at 10.6
            // closes the stage.
            if (UnityEngine.Time.time - keepTime < SKIP_VALID_TIME)
                return;

            AnimationEnd();
        }

        #endregion MonoBehaviour methods

        /// <summary>
        /// Has no time check, so calling it directly closes at once.
        /// </summary>
        public void AnimationEnd()
        {
            DirectStage.Close();
        }

    }
}
