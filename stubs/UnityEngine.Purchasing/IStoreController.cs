// Stands in for Unity IAP's IStoreController: the products and the purchase call.
namespace UnityEngine.Purchasing
{
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
}
