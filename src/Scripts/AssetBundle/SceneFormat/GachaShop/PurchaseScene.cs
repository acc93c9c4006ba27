/*
 * Runs the in-app coin purchase screen. Start loads the item list and initialises IAPManager,
 * whose callbacks build one cell per item and report each purchase result. A tapped cell opens
 * PurchaseVerificationPanel, whose confirm starts the store purchase; the product is queued in
 * pendingProdcutList, its receipt is sent to the server for the current platform, and only after
 * the reply is it confirmed to the store, Adjust notified and the next queued product processed.
 * The product field holds the purchase under verification, so only one verification runs at a
 * time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;
using com.adjust.sdk;

public class PurchaseScene : MonoBehaviour
{
    [Header("Inspector")]
    [SerializeField] ScrollRect scrollView;
    [SerializeField] Dialog.WebViewDialog webViewDialog;
    [SerializeField] PurchaseCell purchaseCell;
    [Header("Panel")]
    [SerializeField] PurchaseVerificationPanel verificationPanel;
    [Header("Prefab")]
    [SerializeField] SubTitle subTitle;

    List<Purchase> purchaseList;//アイテムリスト
    List<Product> pendingProdcutList;

    Product product;
    bool isLock = false;

    string PEPPER_ANDROID = "YOUR_ANDROID_PEPPER";
    string PEPPER_IOS = "YOUR_IOS_PEPPER";
    string ADJUST_PURCHASE_TOKEN = "YOUR_ADJUST_EVENT_TOKEN";

    void Start()
    {
        GameManager.instance.InitMenuScene();

        subTitle.SetInformation("◆金貨購入　<size=24>金貨を購入することができます</size>");
        purchaseList = GachaShopDatabase.GetPurchaseList();

        // Without a network the screen stops after the error, so IAP is not initialised and no
        // cells are built.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //接続エラー
            DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.ConnectError, false);
            return;
        }

        pendingProdcutList = new List<Product>();

        IAPManager.Instance.Initialize(purchaseList, InitializeCallback, PurchaseCallback);
    }

    void InitializeCallback(Product[] products, InitializationFailureReason? error)
    {
        if (error != null)
        {
            // The numeric failure reason is shown to the player.
            DialogManager.instance.modalDialog.ErrorMessage("初期化に失敗しました(" + (int)error + ")");
            Debug.LogError("InitializeCallback : " + error + "(" + (int)error + ")");
            return;
        }
        foreach (Purchase p in purchaseList)
        {
            PurchaseCell bell = Instantiate(purchaseCell);
            bell.transform.SetParent(scrollView.content.transform, false);
            bell.SetInformation(p);
        }
    }

    public void OnClick_PurchaseCell(PurchaseCell cell)//Unity inspectorに登録済み
    {
        AudioManager.instance.PlayYes();
        verificationPanel.Open(cell.purchase);
        // Opening a cell clears the lock, so the next confirm tap can start a purchase.
        isLock = false;
    }

    public void OnClick_Purchase(PurchaseVerificationPanel panel)
    {
        AudioManager.instance.PlayYes();
        // Repeated confirm taps do nothing until a cell is opened again.
        if (isLock) return;
        isLock = true;

        Debug.Log("OnClick_Purchase");
        string hash = string.Empty;

        // On Android the purchase carries a hash of the hashed Android pepper joined with the
        // login ID; elsewhere the empty string is passed.
        if (Application.platform == RuntimePlatform.Android)
        {
            hash = util.HashMake.SHA256(util.HashMake.SHA256(PEPPER_ANDROID) + PlayerPrefsHelper.LoginID);
        }

        Debug.Log(panel.purchase.UnityProductId);
        IAPManager.Instance.Purchase(panel.purchase.UnityProductId, hash);
    }

    void PurchaseCallback(Product p, PurchaseFailureReason? reason)
    {
        Debug.Log("PurchaseCallback");
        if (reason != null)
        {
            // Any failure closes the panel; only failures other than a user cancel show an error.
            if (reason != PurchaseFailureReason.UserCancelled && reason != null)
            {
                DialogManager.instance.modalDialog.ErrorMessage("購入に失敗しました(" + (int)reason + ")");
                Debug.LogError("PurchaseCallback : " + reason + "(" + (int)reason + ")");
            }
            verificationPanel.Close();
            return;
        }
        // A product arriving while another is in the list stays queued;
        // PaymentVerifyReceiptCallback later passes pendingProdcutList[0] back here, which is
        // already listed and so skips this block.
        if (pendingProdcutList.Contains(p) == false)
        {
            pendingProdcutList.Add(p);
            if (pendingProdcutList.Count > 1)
            {
                //requestによる通信に不備があるため、２度目以降の決済は無視する。消費者が支払ったお金はStoreに払い戻される
                Debug.Log("Many Product!! : " + pendingProdcutList.Count);
                verificationPanel.Close();
                return;
            }
        }

        // PaymentVerifyReceiptCallback confirms and logs whatever this field holds.
        product = p;

        // The receipt carries Store, TransactionID and Payload; the store-specific data sits in
        // Payload.
        Receipt r = JsonUtility.FromJson<Receipt>(product.receipt);
        Debug.Log("Store         : " + r.Store);
        Debug.Log("TransactionID : " + r.TransactionID);
        Debug.Log("Payload       : " + r.Payload);

        if (Application.platform == RuntimePlatform.Android)
        {
            DialogManager.instance.waitDialog.Connecting();
            send.ReceiptAndroid receipt = JsonUtility.FromJson<send.ReceiptAndroid>(r.Payload);
            send.send_PaymentVerifyReceiptAndroid send = new send.send_PaymentVerifyReceiptAndroid();
            send.signed_data = receipt.json;
            send.signature = receipt.signature;
            Debug.Log("signed_data : " + send.signed_data);
            Debug.Log("signature   : " + send.signature);
            HttpManager.instance.Post(URL.PAYMENT_VERIFYRECIEPT_AND, send, PaymentVerifyReceiptCallback);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DialogManager.instance.waitDialog.Connecting();
            send.send_PaymentVerifyReceiptiOS send = new send.send_PaymentVerifyReceiptiOS();
            send.receipt = r.Payload;
            // The iOS confirmation code hashes the hashed iOS pepper, the login ID and the
            // transaction ID, so it differs per purchase.
            send.confirmation_code = util.HashMake.SHA256(util.HashMake.SHA256(PEPPER_IOS) + PlayerPrefsHelper.LoginID + r.TransactionID);
            Debug.Log("receipt             : " + send.receipt);
            HttpManager.instance.Post(URL.PAYMENT_VERIFYRECIEPT_IOS, send, PaymentVerifyReceiptCallback);
        }
        else
        {
            // With no server check, the purchase is confirmed at once and dropped from the queue.
            Debug.LogError("Verify Receipt Not Supported");
            IAPManager.Instance.ConfirmPendingPurchase(product);
            pendingProdcutList.Remove(product);
            verificationPanel.Close();
        }
    }

    public void PaymentVerifyReceiptCallback(string json)
    {
        DialogManager.instance.waitDialog.Close();
        verificationPanel.Close();
        Debug.Log("PaymentVerifyReceiptCallback");
        Debug.Log(json);

        response.response_PaymentVerifyReceipt res;
        if (!util.ResponseHelper.CheckResponse<response.response_PaymentVerifyReceipt>(json, out res, DialogManager.instance.modalDialog))
        {
            // For these four codes the purchase is still confirmed and dequeued below; any other
            // failure returns, leaving the product unconfirmed at the head of the queue.
            if (res.message.code == 194 || res.message.code == 204 || res.message.code == 192 || res.message.code == 202)
            {
                Debug.LogError("Receipt Error : " + res.message.code);
            }
            else
            {
                Debug.LogError(res.message.message);
                return;
            }
        }

        Debug.Log("Payment Success : " + string.Join(" - ", new string[] { product.metadata.localizedTitle, product.metadata.localizedDescription, product.metadata.isoCurrencyCode, product.metadata.localizedPrice.ToString(), product.metadata.localizedPriceString, product.transactionID, product.receipt }));
        IAPManager.Instance.ConfirmPendingPurchase(product);
        pendingProdcutList.Remove(product);
        // Revenue goes to Adjust only for non-sandbox charges, using the store's local price and
        // currency code.
        if (res.charge_status.is_sandbox != 1)
        {
            AdjustEvent evEvent = new AdjustEvent(ADJUST_PURCHASE_TOKEN);
            evEvent.setRevenue((double)product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
            Adjust.trackEvent(evEvent);
        }
        MenuManager.instance.UpdateUserData();
        // The next queued product, if any, goes back through PurchaseCallback.
        if(pendingProdcutList.Count!=0)
            PurchaseCallback(pendingProdcutList[0], null);
    }

    public void OnClick_ReturnButton(string nextScene)
    {
        AudioManager.instance.PlayReturn();
        ChangeSubScene(nextScene);
    }

    public void ChangeSubScene(string nextScene)
    {
        GameManager.instance.ChangeSubScene(nextScene);
    }

    public void OnClick_WebView()//Unity inspectorに登録済み
    {
        AudioManager.instance.PlayYes();
        webViewDialog.Open(URL.TOKUSHOHO);
    }
}
