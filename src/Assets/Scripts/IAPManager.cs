/*
 * Wraps Unity IAP for consumable products and reports results through two caller-supplied
 * delegates. Initialize stores the callbacks, registers each product with its Apple and Google
 * store IDs, and starts UnityPurchasing with this object as the listener. The store then calls
 * OnInitialized or OnInitializeFailed, and both forward the outcome to the initialize callback.
 * Purchase sends a request through the shared controller, and ProcessPurchase or OnPurchaseFailed
 * later reports the result to the purchase callback. Successful purchases stay pending until
 * ConfirmPendingPurchase is called with the product. The controller is static, so a later
 * Initialize reuses it and answers at once.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Every call in this class passes exactly one non-null argument: the full catalog with a null
    /// error on success, or null products with the failure reason.
    /// </summary>
    public delegate void InitializeEvent(Product[] products, InitializationFailureReason? error);
    /// <summary>
    /// Calls follow the same pattern: the purchased product with a null reason on success, or a
    /// null product with the reason on failure.
    /// </summary>
    public delegate void PurchaseEvent(Product product, PurchaseFailureReason? reason);

    static private IAPManager instance;
    /// <summary>
    /// Static and set only in OnInitialized, so non-null means the store has finished initializing,
    /// and Purchase and ConfirmPendingPurchase refuse to run until then.
    /// </summary>
    static IStoreController m_Controller;
    static IAppleExtensions m_AppleExtensions;
    /// <summary>
    /// These are per-instance and replaced on every accepted Initialize call, so the most recent
    /// caller receives all later store events.
    /// </summary>
    private InitializeEvent OnInitializeCallback;
    private PurchaseEvent OnPurchaseCallback;

    private static string GOOGLE_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    /// <summary>
    /// Looks up the scene object lazily and looks again whenever the cached one is null or
    /// destroyed; it returns null if no IAPManager exists.
    /// </summary>
    public static IAPManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<IAPManager>();
            }
            return instance;
        }
    }

    public void Initialize(List<Purchase> consumableProducts, InitializeEvent initializeEvent, PurchaseEvent purchaseEvent)
    {
        // Both callbacks are required; if either is null, nothing is stored or started and no
        // callback ever fires.
        if (initializeEvent == null || purchaseEvent == null)
        {
            return;
        }

        OnInitializeCallback = initializeEvent;
        OnPurchaseCallback = purchaseEvent;

        // Because the controller is static, a repeat call is answered synchronously with the
        // current catalog instead of initializing the store again.
        if (m_Controller != null)
        {
            // Already Initialized.
            OnInitializeCallback(m_Controller.products.all, null);
            return;
        }

        var module = StandardPurchasingModule.Instance();

        var builder = ConfigurationBuilder.Instance(module);
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(GOOGLE_PUBLIC_KEY);

        // load Products(Consumable.)
        AddProduct(builder, ProductType.Consumable, consumableProducts);

        // Start Initialize.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Each Purchase becomes one product under its UnityProductId, with a store ID added only when
    /// that ID is non-empty; an entry with only an Apple ID therefore gets no Google mapping.
    /// </summary>
    private static void AddProduct(ConfigurationBuilder builder, ProductType productType, List<Purchase> products)
    {
        if (products == null) return;
        if (products.Count == 0) return;

        foreach (var p in products)
        {
            var ids = new IDs();
            if (!string.IsNullOrEmpty(p.AppleProductId))
            {
                ids.Add(p.AppleProductId, AppleAppStore.Name);
            }
            if (!string.IsNullOrEmpty(p.GooglePlayProductId))
            {
                ids.Add(p.GooglePlayProductId, GooglePlay.Name);
            }
            builder.AddProduct(p.UnityProductId, productType, ids);
        }
    }

    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_Controller = controller;

        // Receives Apple's Billing Extensions Received
        // Set Deferred Purchase Processing.
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        // Deferred purchases only reach OnDeferred, which logs them; neither callback is invoked
        // for them.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        Debug.Log("Available items:");
        // Only available items are logged, but the callback below still receives the whole
        // catalog, including unavailable products.
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",
                    new[]
                    {
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.transactionID,
                        item.receipt
                    }));
            }
        }

        // load has succeeded. Call Back! Send the catalog items.
        OnInitializeCallback(controller.products.all, null);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("Billing failed to initialize!");
        // Reasons not listed here get only the generic log line above; the callback fires in every
        // case.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;
        }

        OnInitializeCallback(null, error);
    }

    /// <summary>
    /// The result arrives later through ProcessPurchase or OnPurchaseFailed, not as a return value;
    /// an empty payload selects the overload without one.
    /// </summary>
    public void Purchase(string productId, string developerPayload)
    {
        if (string.IsNullOrEmpty(productId) || m_Controller == null)
        {
            Debug.LogError("Purchase Invalid");
            return;
        }
        // Purchase request.
        if (string.IsNullOrEmpty(developerPayload))
        {
            m_Controller.InitiatePurchase(productId);
        }
        else
        {
            m_Controller.InitiatePurchase(productId, developerPayload);
        }
    }

    /// <summary>
    /// The purchase callback runs before this returns, so the caller sees the product, with its
    /// receipt, while the transaction is still unconfirmed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        // Successful purchase processing. Callback! (Include payload.)
        OnPurchaseCallback(e.purchasedProduct, null);

        // Left pending; confirmed later through ConfirmPendingPurchase.
        return PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// The callback gets a null product, so the failed product's ID appears only in the log.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);

        // Purchase failure processing. Callback!
        OnPurchaseCallback(null, r);
    }

    //
    // note: ignore error
    //
    public void ConfirmPendingPurchase(Product product)
    {
        // Without a controller there is nothing to confirm against, so the call is logged and
        // dropped.
        if (product == null || m_Controller == null)
        {
            Debug.LogError("ConfirmPendingPurchase Invalid");
            return;
        }
        m_Controller.ConfirmPendingPurchase(product);
    }

    void OnTransactionsRestored(bool success)
    {
        // The same message is logged whether success is true or false.
        Debug.Log("Transactions restored.");
    }

    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }
}
