/*
 * Covers the screen during the level reset animation and hands control back to the confirm panel
 * when it ends. Closing, skipping and AnimationEnd all hide the stage and call the panel's
 * AnimationEnd, which shows the result dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using def;

namespace LevelReset
{
    public class LevelResetDirectStage : MonoBehaviour
    {
        private const float SKIP_VALID_TIME = 0.5f;   // スキップが有効になる時間

        [SerializeField] LevelResetConfirmPanel confirmPanel;
        [SerializeField] ClickCallback clickCallback;

        private float keepTime;

        #region MonoBehaviour methods

        void Start()
        {
            clickCallback.SetCallback(OnClickSkip);
        }

        private void OnClickSkip()
        {
            // keepTime is set in Open, so clicks within 0.5 seconds of opening are ignored.
            if (UnityEngine.Time.time - keepTime < SKIP_VALID_TIME)
                return;

            AnimationEnd();
        }

        #endregion MonoBehaviour methods

        public void Open()
        {
            keepTime = UnityEngine.Time.time;
            gameObject.SetActive(true);
        }

        public void Close()
        {
            AnimationEnd();
        }

        public void AnimationEnd()
        {
            gameObject.SetActive(false);
            confirmPanel.AnimationEnd();
        }
    }
}
