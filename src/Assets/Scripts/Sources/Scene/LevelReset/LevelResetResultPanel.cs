/*
 * Shows a before/after result dialog that scales in and out with iTween, and closes the confirm
 * panel once the dialog has scaled away. Open picks the succeed dialog when the value changed and
 * the failed dialog when it did not. Close must only follow Open, because it animates the dialog
 * that Open chose.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using def;
using util;

namespace LevelReset
{
    public class LevelResetResultPanel : MonoBehaviour
    {
        #region Serialize

        [Header("Inspectors")]
        [SerializeField] GameObject DialogSucceed;
        [SerializeField] GameObject DialogFailed;
        [SerializeField] Text textLabelBefore;
        [SerializeField] Text textLabelAfter;
        [SerializeField] Text textParamBefore;
        [SerializeField] Text textParamAfter;
        [SerializeField] LevelResetConfirmPanel confirmPanel;

        #endregion Serialize

        /// <summary>
        /// Set on the first button press and cleared in Open, so repeated clicks during the close
        /// animation start no second close.
        /// </summary>
        private bool isClickLock;
        private GameObject selectedDialog;

        private Hashtable closeAnimeHash;

        #region MonoBehaviour Methods

        // Use this for initialization
        void Start()
        {
            // The clone is changed instead of the shared close settings, which stay untouched; the
            // added keys make iTween call OnCompleteClose on this object when the scale finishes.
            closeAnimeHash = GameSystem.CLOSE_ANIME_HASH.Clone() as Hashtable;
            closeAnimeHash.Add("oncompletetarget", gameObject);
            closeAnimeHash.Add("oncomplete", "OnCompleteClose");
        }

        #endregion MonoBehaviour Methods

        #region Button

        public void OnClick_Button()
        {
            if (isClickLock)
                return;
            isClickLock = true;
            AudioManager.instance.PlayYes();
            Close();
        }

        #endregion Button

        #region Control

        public void Open(string label, int before, int after)
        {
            isClickLock = false;

            // Equal values show the failed dialog and leave the before/after texts unchanged.
            if (before != after)
            {
                DialogSucceed.SetActive(true);
                DialogFailed.SetActive(false);
                selectedDialog = DialogSucceed;

                textLabelBefore.text = label;
                textLabelAfter.text = label;
                textParamBefore.text = before.ToString();
                textParamAfter.text = after.ToString();
            }
            else
            {
                DialogSucceed.SetActive(false);
                DialogFailed.SetActive(true);
                selectedDialog = DialogFailed;
            }

            gameObject.SetActive(true);
            // Starts from zero scale so the open tween grows the dialog from nothing; Stop cancels
            // any tween still running on it.
            selectedDialog.transform.localScale = new Vector3(0, 0, 0);
            iTween.Stop(selectedDialog);
            iTween.ScaleTo(selectedDialog, GameSystem.OPEN_ANIME_HASH);
        }

        public void Close()
        {
            iTween.Stop(selectedDialog);
            iTween.ScaleTo(selectedDialog, closeAnimeHash);
        }

        /// <summary>
        /// Runs from the iTween completion message set up in Start.
        /// </summary>
        private void OnCompleteClose()
        {
            gameObject.SetActive(false);
            confirmPanel.Close();
        }

        #endregion Control
    }
}
