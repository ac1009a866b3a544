// Stands in for Unity IAP's ConfigurationBuilder: the products the game asks the store for.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public class ConfigurationBuilder
	{
		internal readonly StandardPurchasingModule module;
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder(StandardPurchasingModule module)
		{
			this.module = module;
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder(first as StandardPurchasingModule ?? StandardPurchasingModule.Instance());
		}

		/// <summary>Adds a product (a second one with the same identifier replaces the first).</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}
}
