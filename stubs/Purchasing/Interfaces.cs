// Stand-in for Unity IAP's interfaces (UnityEngine.Purchasing; the store is not available here), with the members
// the game calls.
using System;

namespace UnityEngine.Purchasing
{
	/// <summary>What the game implements to hear from the store.</summary>
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
		void InitiatePurchase(string productId, string payload);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string key);
	}
}
