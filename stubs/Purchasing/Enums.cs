// Stand-in for Unity IAP's enums (UnityEngine.Purchasing; the store is not available here): the values the game and
// the billing stand-in use.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		UserCancelled,
		PaymentDeclined,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}
}
