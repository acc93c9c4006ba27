/*
 * Shows a web page in an in-game web view overlay and reacts to messages the page sends back. Open
 * does nothing but show a connection error when the device is offline; otherwise it activates the
 * dialog, registers the message callback, sizes horizontal margins to the dialog's rect and loads
 * the URL. A "close" message closes the dialog after half a second. Other messages are routed by
 * their first four characters to open a browser URL, compose a support mail filled with player and
 * device details, or change scene, each taking its argument from the first parenthesised part of
 * the message.
 */
namespace Dialog {
    using System;
    using System.Text.RegularExpressions;
    using UnityEngine;
    using UnityEngine.UI;
    using util;

    /// <summary>
    /// WebViewダイアログクラス
    /// </summary>
    public class WebViewDialog : MonoBehaviour {
        /// <summary>
        /// Inspector
        /// </summary>
        [Header("Inspector")]
        [SerializeField]
        private WebViewObject webViewObject;

        /// <summary>
        /// 開始処理
        /// </summary>
        private void Start() {
        }

        /// <summary>
        /// WebViewを開く
        /// </summary>
        /// <param name="url">URL</param>
        public void Open(string url) {
            Debug.Log(url);
            // Returning before SetActive keeps the dialog hidden when there is no network.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                DialogManager.instance.modalDialog.ErrorMessage(ErrorType.ConnectError, false);
                return;
            }

            this.gameObject.SetActive(true);

            this.webViewObject.Init(
                msg => {
                    Debug.Log(msg);
                    if (string.Compare(msg, "close") == 0) {
                        // Invoke looks the method up by name, so this string must stay equal to
                        // the Close method's name.
                        this.Invoke("Close", 0.5f);
                    } else {
                        // The four-character prefix picks the action and the text inside the
                        // parentheses is its argument, e.g. "jump(Home)" calls JumpScene("Home");
                        // unknown prefixes are ignored.
                        switch (msg.Substring(0, 4)) {
                            case "link":
                                this.OpenWeb(GetEnclosedString(msg));
                                break;
                            case "mail":
                                this.OpenMail(GetEnclosedString(msg));
                                break;
                            case "jump":
                                this.JumpScene(GetEnclosedString(msg));
                                break;
                            default:
                                break;
                        }
                    }
                },
                false,
                "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
                null,
                null,
                false);

            int screenWidth = Screen.width;
            int screenHeight = Screen.height;

            Rect rect = this.GetComponent<RectTransform>().rect;
            // The dialog rect's width, scaled to full screen height, is the width the dialog
            // covers, and each side gets half of what is left; e.g. a 1440x1920 screen with a
            // 1080x1920 rect gives 1080 covered and (1440-1080)/2 = 180 per side.
            int margin = (int)((screenWidth - ((rect.size.x * screenHeight) / rect.size.y)) / 2);
            // A screen narrower than the scaled rect gives a negative margin, so it is clamped to
            // 0.
            if (0 > margin) {
                margin = 0;
            }

            // Only left and right are inset; top and bottom stay at 0.
            this.webViewObject.SetMargins(margin, 0, margin, 0);
            this.webViewObject.LoadURL(url);
            this.webViewObject.SetVisibility(true);
        }

        /// <summary>
        /// WebViewを閉じる
        /// </summary>
        public void Close() {
            this.webViewObject.SetVisibility(false);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// WebPageを開く
        /// </summary>
        /// <param name="address">アドレス</param>
        private void OpenWeb(string address) {
            Application.OpenURL(address);
        }

        /// <summary>
        /// メールを開く
        /// </summary>
        /// <param name="address">メールアドレス</param>
        private void OpenMail(string address) {
            string subject = "" + def.GameSystem.ApplicationName + "のお問い合わせ";
            string body = "";
            // Four empty lines at the top leave room for the user's own message above the fixed
            // block.
            for (int i = 0; i < 4; i++) {
                body += System.Environment.NewLine;
            }

            body += "----- 以下の内容は変更しないでください -----" + System.Environment.NewLine;
            // Player details are added only when a login ID is stored; otherwise a "no game data"
            // line is written.
            if (!string.IsNullOrEmpty(PlayerPrefsHelper.LoginID)) {
                DataRow playerData = PlayerDatabase.GetPlayerInfoData();

                body += "名前 : " + playerData["name"].ToString() + System.Environment.NewLine;
                body += "組織 : " + playerData["clan_name"].ToString() + System.Environment.NewLine;
                body += "ソウルID : " + playerData["soul_id"].ToString() + System.Environment.NewLine;
                string[] birth = playerData["birthday"].ToString().Split('-');
                // The birthday string is split on '-', and parts 1 and 2 are read as month and
                // day; int.Parse drops leading zeros, so a value like YYYY-03-07 is written as
                // 3月7日.
                body += "記念日 : " + int.Parse(birth[1]) + "月" + int.Parse(birth[2]) + "日" + System.Environment.NewLine;
            } else {
                body += "ゲームデータなし" + System.Environment.NewLine;
            }

            body += "Version : " + Device.ApplicationVersion + System.Environment.NewLine;
            body += "Device : " + SystemInfo.deviceModel + System.Environment.NewLine;
            body += "OS : " + SystemInfo.operatingSystem + System.Environment.NewLine;

            // Subject and body are percent-encoded so that newlines and Japanese text stay intact
            // inside the mailto URI.
            Application.OpenURL("mailto:" + address + "?subject=" + System.Uri.EscapeDataString(subject) + "&body=" +
                                 System.Uri.EscapeDataString(body));
        }

        /// <summary>
        /// シーン移動(provisional)
        /// </summary>
        /// <param name="address">ターゲットシーン名</param>
        private void JumpScene(string address) {
            // An empty scene name is ignored and the dialog stays open.
            if (string.IsNullOrEmpty(address)) {
                return;
            }

            // The web view is hidden and the dialog closed before the scene change starts.
            this.Close();
            GameManager.instance.ChangeScene(address);
        }

        /// <summary>
        /// 囲みの文字列の取得
        /// </summary>
        /// <param name="str">入力文字列(ex:α(β)</param>
        /// <returns>囲みの文字列(ex:β)</returns>
        private static string GetEnclosedString(string str) {
            // The lazy group captures text from the first "(" to the nearest ")" after it, e.g.
            // "link(abc)" gives "abc"; when nothing matches, the group value is an empty string.
            Regex r = new Regex(@"\((?<value>.*?)\)", RegexOptions.IgnoreCase);
            Match m = r.Match(str);
            return m.Groups["value"].Value;
        }
    }
}
