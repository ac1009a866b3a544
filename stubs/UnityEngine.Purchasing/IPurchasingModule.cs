// Stands in for Unity IAP's IPurchasingModule: a store module handed to the configuration builder.
namespace UnityEngine.Purchasing.Extension
{
	/// <summary>A purchasing module (StandardPurchasingModule).</summary>
	public interface IPurchasingModule
	{
	}
}
