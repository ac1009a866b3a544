/*
 * Wraps Unity IAP in a singleton that survives scene loads. InitializeUnityPurchases registers
 * every IAPData in InventoryData as a consumable keyed by its ident, with its Apple and Google
 * store IDs mapped to that ident. The store answers asynchronously through OnInitialized or
 * OnInitializeFailed. Until OnInitialized stores the controller, the price getters return their
 * fallbacks and BuyProductID and RestorePurchases return false. A purchase shows the loading
 * screen. Its outcome, in ProcessPurchase or OnPurchaseFailed, is broadcast as an IAPPurchase
 * through EventManager, and the loading screen is hidden again.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using SmartLocalization;

public class IAPManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Event payload: ident is the product definition id, which is the IAPData ident it was
	/// registered under, and success tells the two store callbacks apart.
	/// </summary>
	public class IAPPurchase
	{
		public string ident;
		public bool success;
	}


	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject.
	/// </summary>
	public static IAPManager instance = null;

	private IStoreController _controller;
	private IExtensionProvider _extensions;
	private string _lastReceipt;
	private string _lastTransaction;

	/// <summary>
	/// Set before the store has answered and never cleared, so after OnInitializeFailed a second
	/// call still returns early.
	/// </summary>
	private bool _unityPurchasesInitialized;

	/// <summary>
	/// Both values come from the most recent ProcessPurchase and stay null until one arrives; a
	/// failed purchase leaves them unchanged.
	/// </summary>
	public string lastReceipt { get { return _lastReceipt; } }
	public string lastTransaction { get { return _lastTransaction; } }

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		// Only the registered object clears the static, so destroying a duplicate does not null
		// the live instance.
		if (instance == this)
		{
			instance = null;
		}
	}

	public void InitializeUnityPurchases()
	{
		if (_unityPurchasesInitialized)
			return;
		_unityPurchasesInitialized = true;

		Debug.Log("[IAPManager] Initializing unity purchases...");

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (IAPData data in InventoryData.instance.iaps)
		{
			// The first argument is the id that WithID looks up later, so callers pass the IAPData
			// ident, not a store-specific product ID.
			builder.AddProduct(data.ident, ProductType.Consumable, new IDs()
			{
				{ data.iosProductId, AppleAppStore.Name },
				{ data.androidProductId, GooglePlay.Name },
			});
		}

		// Returns before the store responds; the result comes back through this object's
		// IStoreListener methods.
		UnityPurchasing.Initialize(this, builder);
	}

	public string GetProductLocalizedPrice(string productId)
	{
		if (IsInitialized())
		{
			Product product = _controller.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				return product.metadata.localizedPriceString;
			}
		}
		// Shown when the store is not ready, the ident is unknown, or the product is not
		// purchasable.
		return LanguageManager.Instance.GetTextValue("IAPNotAvailable");
	}

	public decimal GetProductQuantityPrice(string productId)
	{
		if (IsInitialized())
		{
			Product product = _controller.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				return product.metadata.localizedPrice;
			}
		}
		// Zero covers the same unavailable cases as the localized text above.
		return new decimal(0);
	}

	public string GetProductSymbolPrice(string productId)
	{
		if (IsInitialized())
		{
			Product product = _controller.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				return product.metadata.isoCurrencyCode;
			}
		}
		return string.Empty;
	}

	public RealCurrency GetDeltaDNACurrency(string productId)
	{
		// Reads through the static instance. If the product is unavailable, the currency code is
		// empty and the amount is 0.
		string isoCurrencySymbol = instance.GetProductSymbolPrice(productId);
		decimal realCurrencyAmount = instance.GetProductQuantityPrice(productId);
		return new RealCurrency(productId, isoCurrencySymbol, realCurrencyAmount);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("[IAPManager] OnInitialized");

		// Storing both references is what makes IsInitialized return true.
		_controller = controller;
		_extensions = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Only logged, so the controller stays null and every lookup keeps returning its fallback.
		Debug.Log("[IAPManager] OnInitializeFailed");
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.Log("[IAPManager] ProcessPurchase");

		_lastReceipt = e.purchasedProduct.receipt;
		_lastTransaction = e.purchasedProduct.transactionID;

		IAPPurchase purchased = new IAPPurchase();
		purchased.ident = e.purchasedProduct.definition.id;
		purchased.success = true;

		// Set only here on a successful purchase.
		SaveGameManager.isJustPaidSession = true;
		EventManager.instance.onIAPPurchaseEvent.Invoke(purchased);
		LoadingScreenManager.instance.HideLoading();

		// Complete tells Unity IAP the transaction is finished, so it is not handed back to
		// ProcessPurchase again; whatever the listeners grant must be done by the time Invoke
		// returns.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		Debug.Log("[IAPManager] OnPurchaseFailed");

		IAPPurchase purchased = new IAPPurchase();
		// The failure reason p is not passed on; listeners only see success = false.
		purchased.ident = i.definition.id;
		purchased.success = false;

		EventManager.instance.onIAPPurchaseEvent.Invoke(purchased);
		LoadingScreenManager.instance.HideLoading();
	}

	private bool IsInitialized()
	{
		return _controller != null && _extensions != null;
	}

	/// <summary>
	/// True means the store purchase flow was started, not that it succeeded. The result arrives
	/// later in ProcessPurchase or OnPurchaseFailed, and both hide the loading screen shown here.
	/// </summary>
	public bool BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = _controller.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("[IAPManager] BuyProductID Purchasing... '{0}'", product.definition.id));

				LoadingScreenManager.instance.ShowLoading();
				_controller.InitiatePurchase(product);

				return true;
			}
			Debug.Log("[IAPManager] BuyProductID wrong productId");

			return false;
		}
		Debug.Log("[IAPManager] BuyProductID not initialized");

		return false;
	}

	public bool RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("[IAPManager] RestorePurchases FAIL. Not initialized.");
			return false;
		}
		// Restore runs only in iPhone and macOS players; every other platform returns false
		// without showing the loading screen.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("[IAPManager] RestorePurchases started ...");

			LoadingScreenManager.instance.ShowLoading();

			var apple = _extensions.GetExtension<IAppleExtensions>();
			// Restored items arrive through ProcessPurchase like new purchases; this callback only
			// ends the wait.
			apple.RestoreTransactions((result) =>
			{
				Debug.Log("[IAPManager] RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				LoadingScreenManager.instance.HideLoading();
			});
			return true;
		}
		else
		{
			Debug.Log("[IAPManager] RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			return false;
		}
	}
}
