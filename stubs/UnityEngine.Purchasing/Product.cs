// Stands in for Unity IAP's Product: a product of the store, with the receipt of its last paid purchase.
namespace UnityEngine.Purchasing
{
	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = StoreCatalogue.Metadata(definition.id);
		}

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }

		/// <summary>True once the store has initialised with this product.</summary>
		public bool availableToPurchase { get; internal set; } = true;

		/// <summary>The receipt of the last paid purchase, else null.</summary>
		public string receipt { get; internal set; }

		/// <summary>The transaction of the last paid purchase, else null.</summary>
		public string transactionID { get; internal set; }
	}
}
