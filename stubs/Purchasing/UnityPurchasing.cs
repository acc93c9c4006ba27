// Stand-in for Unity IAP's UnityPurchasing (UnityEngine.Purchasing; the store is not available here): a billing
// stand-in. Initialize offers the products asked for; every purchase is declined (PaymentDeclined, nothing paid),
// on a later frame as a store answers. Only a test's own call to StoreStandIn.PayNextPurchase makes one purchase pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		/// <summary>On the next frame: OnInitialized with the products asked for, or OnInitializeFailed when none.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = new List<Product>();
			foreach (ProductDefinition definition in builder.products)
			{
				products.Add(new Product(definition) { availableToPurchase = true });
			}
			PluginRunner.NextFrame(() =>
			{
				if (products.Count == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				listener.OnInitialized(new StoreController(listener, products.ToArray()), new ExtensionProvider());
			});
		}
	}

	/// <summary>The billing stand-in's switch for tests (not a Unity type).</summary>
	public static class StoreStandIn
	{
		internal static string nextReceipt;

		/// <summary>Makes the next InitiatePurchase pay: ProcessPurchase gets the product with this receipt.
		/// For tests only; nothing else turns it on.</summary>
		public static void PayNextPurchase(string receiptJson)
		{
			nextReceipt = receiptJson;
		}
	}

	class StoreController : IStoreController
	{
		readonly IStoreListener listener;
		readonly List<Product> pending = new List<Product>();

		public ProductCollection products { get; private set; }

		public StoreController(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			products = new ProductCollection(all);
		}

		public void InitiatePurchase(string productId)
		{
			InitiatePurchase(productId, null);
		}

		public void InitiatePurchase(string productId, string payload)
		{
			Product product = Array.Find(products.all, p => p.definition.id == productId);
			string receipt = StoreStandIn.nextReceipt;
			StoreStandIn.nextReceipt = null;
			PluginRunner.NextFrame(() =>
			{
				if (product == null)
				{
					listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
				}
				else if (receipt == null)
				{
					Debug.Log("Store stand-in: purchase of " + productId + " declined");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
				else
				{
					product.receipt = receipt;
					product.transactionID = Guid.NewGuid().ToString("N");
					if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
					{
						pending.Add(product);
					}
				}
			});
		}

		public void ConfirmPendingPurchase(Product product)
		{
			pending.Remove(product);
		}
	}

	class ExtensionProvider : IExtensionProvider, IAppleExtensions
	{
		Action<Product> deferredListener;

		public T GetExtension<T>()
		{
			return (T)(object)this;
		}

		public void RegisterPurchaseDeferredListener(Action<Product> callback)
		{
			deferredListener = callback;
		}
	}
}
