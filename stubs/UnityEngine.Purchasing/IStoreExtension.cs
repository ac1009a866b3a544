// Stands in for Unity IAP's IStoreExtension: the base of store-specific extensions.
namespace UnityEngine.Purchasing
{
	public interface IStoreExtension
	{
	}
}
