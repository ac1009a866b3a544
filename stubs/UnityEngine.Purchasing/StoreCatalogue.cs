// Not Unity IAP: the app store's catalogue, each product's price as the store reports it; the host registers it as it registers assets.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>The products' prices the store holds (a store in US dollars), by product identifier.</summary>
	public static class StoreCatalogue
	{
		static readonly Dictionary<string, decimal> _prices = new Dictionary<string, decimal>();

		/// <summary>Sets a product's price in the store (a second call replaces it).</summary>
		public static void Register(string productId, decimal price)
		{
			_prices[productId] = price;
		}

		/// <summary>The product's metadata: its price, or an empty one when the store holds none.</summary>
		internal static ProductMetadata Metadata(string productId)
		{
			decimal price;
			return _prices.TryGetValue(productId, out price) ? new ProductMetadata("$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), price, "USD") : new ProductMetadata(string.Empty, 0m, string.Empty);
		}
	}
}
