// Stands in for Unity IAP's StandardPurchasingModule: the module of the app stores; here, no store is reachable.
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// The one module. Purchases are answered unpaid (failed) unless useFakeStoreAlways is set, as a test may do:
	/// then they are paid by a fake store, as Unity IAP's fake store does.
	/// </summary>
	public class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule _instance;

		StandardPurchasingModule()
		{
		}

		/// <summary>When true purchases succeed with a fake receipt (for tests); false by default.</summary>
		public bool useFakeStoreAlways { get; set; }

		public static StandardPurchasingModule Instance()
		{
			if (_instance == null) _instance = new StandardPurchasingModule();
			return _instance;
		}
	}
}
