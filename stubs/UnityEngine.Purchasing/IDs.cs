// Stands in for Unity IAP's IDs: a product's identifiers per store.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>Store-specific product identifiers, filled with a collection initializer { { id, storeName } }.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

		/// <summary>Sets the product's identifier in each of the named stores.</summary>
		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) _byStore[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _byStore.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
