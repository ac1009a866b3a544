// Stands in for Unity IAP's store controller: purchases answered unpaid, or paid by a fake store when a test sets useFakeStoreAlways.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>The store after initialisation: its products, purchases and the App Store extension.</summary>
	internal sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener _listener;
		readonly StandardPurchasingModule _module;

		internal StoreController(IStoreListener listener, ConfigurationBuilder builder)
		{
			_listener = listener;
			_module = builder.module;
			var list = new List<Product>();
			foreach (ProductDefinition definition in builder.products) list.Add(new Product(definition));
			products = new ProductCollection(list);
		}

		public ProductCollection products { get; }

		/// <summary>Unpaid: OnPurchaseFailed(PaymentDeclined). With the fake store: a receipt, then ProcessPurchase.</summary>
		public void InitiatePurchase(Product product)
		{
			if (!_module.useFakeStoreAlways)
			{
				Debug.Log("[Store] Purchase of '" + product.definition.id + "' not paid");
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			product.transactionID = Guid.NewGuid().ToString("N");
			product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
			_listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T extension ? extension : default;
		}

		/// <summary>No store answers, so nothing is restored: the callback gets false.</summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}
}
