// Stands in for Unity IAP's IExtensionProvider: gives the store-specific extensions.
namespace UnityEngine.Purchasing
{
	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}
}
