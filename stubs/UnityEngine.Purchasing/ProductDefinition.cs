// Stands in for Unity IAP's ProductDefinition: a product's identifier and type.
namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		/// <summary>The store-independent identifier.</summary>
		public string id { get; }

		public ProductType type { get; }
	}
}
