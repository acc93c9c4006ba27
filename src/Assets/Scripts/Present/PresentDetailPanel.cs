/*
 * Shows one present or message in a popup frame that grows and shrinks with iTween. Present and
 * Message both fill the texts through SetText, choose which buttons show, then call Open. The
 * accept button and the close button both tween the frame shut. The tween's completion calls
 * OnCompleteClose, which hides the panel and runs the callback given to Message, if there is one.
 * isClickLock stops a second tap from starting another close while one is running.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Present {
    /// <summary>
    /// 贈物・メッセージの詳細パネル
    /// </summary>
    public class PresentDetailPanel : MonoBehaviour {
        [Header("Inspector")]
        [SerializeField] private GameObject frame;
        [SerializeField] private Text titleText;
        [SerializeField] private Text contextText;
        [SerializeField] private Text itemText;
        [SerializeField] private GameObject presentButtons;  // 受け取る・やめる（贈物）
        [SerializeField] private Button yesButton;           // 受け取る
        [SerializeField] private GameObject closeButton;     // 閉じる（メッセージ）
        [SerializeField] private PresentScene presentScene;

        private Hashtable closeAnimeHash;
        private Action closeCallback;
        private bool isClickLock;

        private void Start() {
            // Clones the shared close settings, so the completion target and callback name added
            // next go only into this panel's copy and leave the shared table unchanged.
            closeAnimeHash = def.GameSystem.CLOSE_ANIME_HASH.Clone() as Hashtable;
            closeAnimeHash.Add("oncompletetarget", gameObject);
            closeAnimeHash.Add("oncomplete", "OnCompleteClose");
        }

        /// <summary>
        /// 贈物の詳細を開く（受け取る・やめる）
        /// </summary>
        public void Present(response.MessageBox box, response.MessageDetail detail) {
            SetText(box, detail);
            presentButtons.SetActive(true);
            closeButton.SetActive(false);
            // 受け取り済みなら受け取れない
            yesButton.interactable = (def.PresentStatus)detail.view_flg != def.PresentStatus.Received;
            Open(null);
        }

        /// <summary>
        /// メッセージの詳細を開く（閉じる）
        /// </summary>
        /// <param name="onClose">閉じたあとに呼ぶ（新規メッセージの場合）</param>
        public void Message(response.MessageBox box, response.MessageDetail detail, Action onClose = null) {
            SetText(box, detail);
            presentButtons.SetActive(false);
            closeButton.SetActive(true);
            Open(onClose);
        }

        private void SetText(response.MessageBox box, response.MessageDetail detail) {
            titleText.text = RichTextChanger.Change(box.title);
            contextText.text = RichTextChanger.Change(detail.context);

            // 添付アイテム
            StringBuilder sb = new StringBuilder();
            if (detail.item != null) {
                foreach (var item in detail.item) {
                    // Newlines go only between entries, so two attachments give two lines with no
                    // trailing break.
                    if (sb.Length > 0) sb.Append("\n");
                    sb.Append(item.name).Append("×").Append(item.count.ToCommaFormat());
                }
            }
            itemText.text = sb.ToString();
            // With no attachments the item text is hidden instead of being shown empty.
            itemText.gameObject.SetActive(sb.Length > 0);
        }

        private void Open(Action onClose) {
            // Every open clears the lock, so the buttons work again after the last close.
            isClickLock = false;
            closeCallback = onClose;
            gameObject.SetActive(true);

            // Starts from zero scale and stops any running tween, so a panel reopened while it is
            // still closing grows from nothing.
            frame.transform.localScale = new Vector3(0f, 0f, 0f);
            iTween.Stop(frame);
            iTween.ScaleTo(frame, def.GameSystem.OPEN_ANIME_HASH);
        }

        private void Close() {
            iTween.Stop(frame);
            iTween.ScaleTo(frame, closeAnimeHash);
        }

        // 閉じる完了後コールバック
        private void OnCompleteClose() {
            gameObject.SetActive(false);
            if (closeCallback != null) {
                // The field is cleared before the call, so a callback that reopens the panel with
                // a new callback does not have that new one wiped afterwards.
                Action callback = closeCallback;
                closeCallback = null;
                callback();
            }
        }

        // 受け取るボタン
        public void OnClick_YesButton() {
            // Taps are ignored while a close is running or when the present was already received.
            if (isClickLock || !yesButton.interactable) return;
            isClickLock = true;
            Close();
            presentScene.OnClick_YesButton();
        }

        // やめる・閉じるボタン
        public void OnClick_CloseButton() {
            if (isClickLock) return;
            isClickLock = true;
            util.MonoSingleton<AudioManager>.instance.PlayReturn();
            Close();
        }
    }
}
