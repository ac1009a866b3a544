// Stands in for Unity IAP's UnityPurchasing: starts the store and calls the listener back.
namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		/// <summary>
		/// Initialises the store with the builder's products and calls the listener back at once: OnInitialized with
		/// a controller holding those products, or OnInitializeFailed(NoProductsAvailable) when the builder has none.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new StoreController(listener, builder);
			listener.OnInitialized(store, store);
		}
	}
}
