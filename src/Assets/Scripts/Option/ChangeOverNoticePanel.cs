/*
 * A notice popup that offers to open the change-over panel, with a link that opens a web view.
 * Open and Close scale the frame in and out with iTween. Closing ends by deactivating the object
 * through an iTween completion message.
 */
using Dialog;
using UnityEngine;

namespace Option {
    public class ChangeOverNoticePanel : MonoBehaviour {
        [SerializeField] private OptionChangeOverPanel changeOverPanel;
        [SerializeField] private GameObject frame;
        [SerializeField] private WebViewDialog webViewDialog;

        public ChangeOverNoticePanel() {
        }

        public void Open() {
            gameObject.SetActive(true);
            frame.transform.localScale = new Vector3(0f, 0f, 0f);
            iTween.Stop(frame);
            iTween.ScaleTo(frame, def.GameSystem.OPEN_ANIME_HASH);
        }

        public void Close() {
            // The shared hash is cloned before the completion keys are added, because
            // Hashtable.Add throws on a duplicate key and would fail on a second close.
            var hash = def.GameSystem.CLOSE_ANIME_HASH.Clone() as System.Collections.Hashtable;
            hash.Add("oncompletetarget", gameObject);
            hash.Add("oncomplete", "OnCompleteClose");
            iTween.Stop(frame);
            iTween.ScaleTo(frame, hash);
        }

        public void OnClick_OpenWebView() {
            util.MonoSingleton<AudioManager>.instance.PlayYes();

            webViewDialog.Open(URL.CHANGEOVER);
        }


        public void OnClick_Yes() {
            util.MonoSingleton<AudioManager>.instance.PlayYes();
            Close();

            changeOverPanel.Open();
        }

        public void OnClick_No() {
            util.MonoSingleton<AudioManager>.instance.PlayNo();
            Close();
        }

        private void OnCompleteClose() {
            gameObject.SetActive(false);
        }
    }
}
