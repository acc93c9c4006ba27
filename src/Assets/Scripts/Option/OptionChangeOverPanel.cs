/*
 * Shows the player a change-over password fetched from the server and lets them copy it. Open and
 * the change-over button both post an empty SendBase to the change-over URL behind the wait
 * dialog. PlayerChangeOverCallback closes that dialog and writes the returned password into
 * passwordText, which OnClick_CopyButton then copies to the system clipboard.
 */
using UnityEngine;
using util;
using UnityEngine.UI;

namespace Option
{
    public class OptionChangeOverPanel : MonoBehaviour
    {
        [Header("Inscpector")]
        [SerializeField]
        Text passwordText = default;

        [SerializeField]
        Button button = default;

        [SerializeField]
        Text buttonText = default;

        [SerializeField]
        Text descriptionText = default;

        public void Open()
        {
            AudioManager.instance.PlayYes();
            gameObject.SetActive(true);
            // Clears any earlier password so nothing stale shows while the new request is pending.
            passwordText.text = string.Empty;

            // API
            var send = new send.SendBase();
            DialogManager.instance.waitDialog.Connecting();
            HttpManager.instance.Post<send.SendBase>(URL.PLAYER_CHANGEOVER, send, PlayerChangeOverCallback);

        }

        public void Close()
        {
            AudioManager.instance.PlayReturn();
            gameObject.SetActive(false);
        }

        public void OnClick_ChangeOverButton()
        {
            AudioManager.instance.PlayYes();
            var send = new send.SendBase();
            DialogManager.instance.waitDialog.Connecting();
            HttpManager.instance.Post<send.SendBase>(URL.PLAYER_CHANGEOVER, send, PlayerChangeOverCallback);
        }

        public void PlayerChangeOverCallback(string json)
        {
            DialogManager.instance.waitDialog.Close();

            response.response_PlayerChangeOver res;
            // When the check fails, the password text keeps its previous value, which after Open
            // is empty.
            if (ResponseHelper.CheckResponse(json, out res, DialogManager.instance.modalDialog))
            {
                passwordText.text = res.trn_change_over.password;

                Debug.Log(res.trn_change_over.password);
            }
        }

        public void OnClick_CopyButton()
        {
            AudioManager.instance.PlayYes();
            // Copies whatever the label shows, so pressing before a response arrives copies an
            // empty string.
            GUIUtility.systemCopyBuffer = passwordText.text;
            var message = System.Environment.NewLine + "引き継ぎIDをコピーしました" + System.Environment.NewLine;
            DialogManager.instance.modalDialog.Message(message, string.Empty);
        }
    }
}
