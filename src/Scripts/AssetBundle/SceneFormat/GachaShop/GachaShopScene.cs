/*
 * Runs the gacha shop menu: plays its music, shows a badge count and, on the purchase button, asks
 * the server for the payment status. PaymentStatus parses that reply; any notice is shown first,
 * and the purchase screen opens only while the status is not closed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GachaShopScene : MonoBehaviour
{
    [Header("Inspector")]
    [SerializeField] string sceneName;
    [SerializeField] common.Navigator navigator;
    [SerializeField] GameObject gachashopFukidashi;
    [SerializeField] Text gachashopCount;
    [Header("Prefab")]
    [SerializeField] SceneTitle sceneTitle;

    void Awake()
    {
        GameManager.instance.InitMenuScene();
    }

    void Start()
    {
        AudioManager.instance.PlayBGM("gachashop");
        sceneTitle.SetInformation(sceneName);

        int count = MenuManager.instance.UpdateGachashopCount();
        gachashopFukidashi.SetActive(count > 0);
        // The badge is hidden at zero and its text capped, so 150 shows as 99.
        gachashopCount.text = count > 99 ? "99" : count.ToString();

        SetNavigator();
    }

    public void ChangeSubScene(string sceneName)
    {
        AudioManager.instance.PlayYes();
        GameManager.instance.ChangeSubScene(sceneName);
    }

    void SetNavigator()
    {
        navigator.SetInformation();
    }

    public void OnClickPurchaseButton()
    {
        DialogManager.instance.waitDialog.Loading();
        HttpManager.instance.Post(URL.PAYMENT_STATUS, new send.SendBase(), OnReceivedPaymentStatus);
    }

    void OnReceivedPaymentStatus(string json)
    {
        DialogManager.instance.waitDialog.Close();

        // An empty or unparsable reply yields a default status and opens Purchase directly.
        PaymentStatus status = PaymentStatus.CreateFromJson(json);
        if (string.IsNullOrEmpty(status.notice_text))
        {
            if (status.IsOpened)
            {
                ChangeSubScene("Purchase");
            }
            return;
        }

        // The browser button is set up only when an anchor is given, before the notice appears.
        if (!string.IsNullOrEmpty(status.notice_anchor))
        {
            DialogManager.instance.modalDialog.ShowBrowserButton(status.notice_anchor, status.notice_href);
        }

        // Without a callback the notice just closes; when purchases are open, closing it leads to
        // the purchase screen.
        Action<int> onClose = null;
        if (status.IsOpened)
        {
            // 掲載されていてある場合でも、表示後に次の画面への遷移はしたい
            onClose = x => 
            {
                ChangeSubScene("Purchase");
            };
        }
        DialogManager.instance.modalDialog.Message(status.notice_text, "お知らせ", onClose);
    }

    [Serializable]
    public class PaymentStatus
    {
        /// <summary>
        /// Defaults to "open", so a reply without a status field counts as open; only the exact
        /// value "closed" blocks purchases.
        /// </summary>
        public string status = "open";
        public string notice_text;
        public string notice_anchor;
        public string notice_href;

        public bool IsOpened { get { return status != "closed"; } }

        /// <summary>
        /// JsonUtility throws ArgumentException on malformed JSON; that and a null result both fall
        /// back to a new default instance, open with no notice.
        /// </summary>
        public static PaymentStatus CreateFromJson(string json)
        {
            PaymentStatus obj = null;
            try
            {
                obj = UnityEngine.JsonUtility.FromJson<PaymentStatus>(json);
            }
            catch (ArgumentException ex)
            {
                Debug.LogError("invalid json: " + json + Environment.NewLine + ex.ToString());
            }
            return obj != null ? obj : new PaymentStatus();
        }
    }
}
