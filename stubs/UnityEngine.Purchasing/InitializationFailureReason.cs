// Stands in for Unity IAP's InitializationFailureReason.
namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason
	{
		NoProductsAvailable = 1
	}
}
