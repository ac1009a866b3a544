// Stands in for Unity IAP's ProductMetadata: the price the store reports (from the store's catalogue, StoreCatalogue).
namespace UnityEngine.Purchasing
{
	/// <summary>Price data from the store.</summary>
	public class ProductMetadata
	{
		internal ProductMetadata(string localizedPriceString, decimal localizedPrice, string isoCurrencyCode)
		{
			this.localizedPriceString = localizedPriceString;
			this.localizedPrice = localizedPrice;
			this.isoCurrencyCode = isoCurrencyCode;
		}

		public string localizedPriceString { get; }
		public decimal localizedPrice { get; }
		public string isoCurrencyCode { get; }
	}
}
