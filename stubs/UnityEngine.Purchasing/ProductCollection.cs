// Stands in for Unity IAP's ProductCollection: the store controller's products.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ProductCollection
	{
		readonly List<Product> _products;

		internal ProductCollection(List<Product> products)
		{
			_products = products;
		}

		/// <summary>The product with that identifier, or null.</summary>
		public Product WithID(string id)
		{
			foreach (Product p in _products)
				if (p.definition.id == id) return p;
			return null;
		}
	}
}
