// Stands in for Unity IAP's ProductMetadata: the price the store reports (none here: no store is reachable).
namespace UnityEngine.Purchasing
{
	/// <summary>Price data from the store; empty, as no store answers.</summary>
	public class ProductMetadata
	{
		internal ProductMetadata()
		{
		}

		public string localizedPriceString { get; } = string.Empty;
		public decimal localizedPrice { get; }
		public string isoCurrencyCode { get; } = string.Empty;
	}
}
