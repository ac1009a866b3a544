/*
 * Gives the whole game one shared set of UnityEvents, grouped by screen, game, player, level,
 * stage, item, blueprint and shop, which code raises with Invoke and listens to with AddListener.
 * The instance property builds the hub on first read, and Awake keeps a single copy alive across
 * scene loads, so scene and lazily made copies resolve to one object. Besides the events it keeps
 * two lists for the Escape key: bindings, asked in turn when the key goes down, and inhibitors,
 * any one of which blocks that dispatch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The game's event hub. Created on the first read of instance and kept across scenes. Also
/// dispatches the Android back button (Escape) to the newest registered binding.
/// </summary>
public class EventManager : MonoBehaviour
{
	private static EventManager _instance = null;

	public static EventManager instance
	{
		get
		{
			// Unity's overloaded equality also treats a destroyed hub as null here, so a read
			// after the hub is gone builds a fresh one.
			if (_instance == null)
			{
				GameObject go = new GameObject("EventManager");
				// AddComponent runs Awake at once while _instance is still null, so Awake claims
				// the slot before this assignment sets the same value.
				_instance = go.AddComponent<EventManager>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	[Header("Screens")]
	public UnityEvent onFadeIn = new UnityEvent();
	public UnityEvent onFadeOut = new UnityEvent();
	public UnityEvent onPendingRewardsClosed = new UnityEvent();
	public UnityEvent onLevelExperiencePanelClosed = new UnityEvent();
	public UnityEvent onCurrencyRewardPanelClosed = new UnityEvent();
	public UnityEvent onBlueprintRewardPanelClosed = new UnityEvent();
	public UnityEvent onUnlockItemPanelClosed = new UnityEvent();
	public UnityEvent onUpgradeItemAnimationPanelClosed = new UnityEvent();
	public UnityEvent onUpgradeItemStatsAnimationFinished = new UnityEvent();
	public UnityEvent onCrateAnimationStart = new UnityEvent();
	public UnityEvent onCrateAnimationFlash = new UnityEvent();
	public UnityEvent onCrateAnimationFinish = new UnityEvent();
	public UnityEvent onConversationFinished = new UnityEvent();

	[Header("Game")]
	public UnityEvent onGameStart = new UnityEvent();
	public UnityEvent onGameVictory = new UnityEvent();
	public UnityEvent onGameFail = new UnityEvent();
	public UnityEvent onGamePreDie = new UnityEvent();
	public UnityEvent onTutorialStart = new UnityEvent();
	public UnityEvent onTutorialFinish = new UnityEvent();
	public UnityEvent onSecondChanceAccepted = new UnityEvent();
	public UnityEvent onSecondChanceRefused = new UnityEvent();
	public UnityEvent onMissionTimeExpired = new UnityEvent();
	public UnityEvent onBulletTimeEffects = new UnityEvent();

	[Header("Player")]
	public UnityEvent<bool> onVehicleChangedEvent = new UnityEvent<bool>();
	public UnityEvent onVehicleJump = new UnityEvent();
	public UnityEvent onVehicleRoll = new UnityEvent();
	public UnityEvent onMamboBodyInitialized = new UnityEvent();
	public UnityEvent onWeaponChange = new UnityEvent();
	public UnityEvent onPowerUpChange = new UnityEvent();
	public UnityEvent onGrenadeButtonClick = new UnityEvent();
	public UnityEvent onReloadButtonClick = new UnityEvent();

	[Header("Level")]
	public UnityEvent onEnemySquadronCleared = new UnityEvent();
	public UnityEvent onConvoyExploded = new UnityEvent();
	public UnityEvent onBuoyPick = new UnityEvent();
	public UnityEvent onTutorialPlayerTriggerEnter = new UnityEvent();
	public UnityEvent onEnemyTutorialBullseyeDestroyed = new UnityEvent();
	public UnityEvent onEnemyTutorialTruckDestroyed = new UnityEvent();

	[Header("Stages")]
	public UnityEvent<StageData> onStageSelected = new UnityEvent<StageData>();
	public UnityEvent<StageData> onStagePlayBought = new UnityEvent<StageData>();
	public UnityEvent<StageData> onStagePlayNotEnoughDPS = new UnityEvent<StageData>();
	public UnityEvent<StageData> onStagePlayNotMetRestrictions = new UnityEvent<StageData>();
	public UnityEvent<RegionData> onRegionSelected = new UnityEvent<RegionData>();
	public UnityEvent<SpecialEventData> onSpecialEventSelected = new UnityEvent<SpecialEventData>();

	[Header("Items")]
	public UnityEvent<PlayerItemData> onItemScrollSelected = new UnityEvent<PlayerItemData>();
	public UnityEvent<UIScrollItem> onItemScrollClicked = new UnityEvent<UIScrollItem>();
	public UnityEvent<PlayerItemData.Type> onItemSubScrollSelected = new UnityEvent<PlayerItemData.Type>();
	public UnityEvent<PlayerItemData.PlayerItemSkin> onItemSkinSelected = new UnityEvent<PlayerItemData.PlayerItemSkin>();
	public UnityEvent<PlayerItemData> onItemEquipped = new UnityEvent<PlayerItemData>();
	public UnityEvent<PlayerItemData> onItemUpgraded = new UnityEvent<PlayerItemData>();
	public UnityEvent<PlayerItemData> onPlayerItemUnlockedEvent = new UnityEvent<PlayerItemData>();

	[Header("Blueprints")]
	public UnityEvent<Blueprint> onBlueprintRewardCollected = new UnityEvent<Blueprint>();
	public UnityEvent<Blueprint> onBlueprintDiscovered = new UnityEvent<Blueprint>();
	public UnityEvent<Blueprint> onBlueprintCraftedEvent = new UnityEvent<Blueprint>();
	public UnityEvent<PlayerStats.BlackMarketBlueprint> onBlackMarketBlueprintBoughtEvent = new UnityEvent<PlayerStats.BlackMarketBlueprint>();
	public UnityEvent<CurrencyPrice> onNotEnoughCurrencyToDiscoverBlueprint = new UnityEvent<CurrencyPrice>();

	[Header("Shop")]
	public UnityEvent<IAPManager.IAPPurchase> onIAPPurchaseEvent = new UnityEvent<IAPManager.IAPPurchase>();
	public UnityEvent<IAPData> onIAPPackClickedEvent = new UnityEvent<IAPData>();
	public UnityEvent<int> onVideoRewardSuccessEvent = new UnityEvent<int>();
	public UnityEvent<CurrencyData.Type> onCurrencyChanged = new UnityEvent<CurrencyData.Type>();
	public UnityEvent<bool> onCurrencyConversionPanelClosedEvent = new UnityEvent<bool>();

	/// <summary>
	/// Kept in registration order, so the last entry is the newest binding and is asked first.
	/// </summary>
	private List<AndroidBackButtonBinding> _androidBackButtonBindings = new List<AndroidBackButtonBinding>();
	/// <summary>
	/// Only the count is read when the key is pressed; what each inhibitor is does not matter.
	/// </summary>
	private List<Transform> _androidBackButtonInhibitors = new List<Transform>();

	void Awake()
	{
		// A second copy, such as one placed in a later scene, destroys its whole GameObject,
		// taking any other components on it too.
		if (_instance == null || _instance == this)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		// Only the live hub clears the reference; if a destroyed duplicate cleared it, the next
		// read would build a second hub while the first still exists.
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// On the back key, unless an inhibitor is registered, the bindings are asked newest first
	/// until one handles the press.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && _androidBackButtonInhibitors.Count == 0)
		{
			// The loop walks backwards, so with bindings [menu, popup] the popup is asked first,
			// and the menu is asked only if the popup returns false. If none returns true, the
			// press is dropped.
			for (int i = _androidBackButtonBindings.Count - 1; i >= 0; i--)
			{
				if (_androidBackButtonBindings[i].OnAndroidBackButtonClicked())
				{
					break;
				}
			}
		}
	}

	public void AddAndroidBackButtonBinding(AndroidBackButtonBinding binding)
	{
		// Removing first moves an already registered binding to the end, making it newest again
		// without adding a duplicate; removing one that is absent does nothing.
		_androidBackButtonBindings.Remove(binding);
		_androidBackButtonBindings.Add(binding);
	}

	public void RemoveAndroidBackButtonBinding(AndroidBackButtonBinding binding)
	{
		_androidBackButtonBindings.Remove(binding);
	}

	public void AddAndroidBackButtonInhibitor(Transform inhibitor)
	{
		// The same remove-then-add keeps each inhibitor at most once, so one
		// RemoveAndroidBackButtonInhibitor call clears it however often it was added.
		_androidBackButtonInhibitors.Remove(inhibitor);
		_androidBackButtonInhibitors.Add(inhibitor);
	}

	public void RemoveAndroidBackButtonInhibitor(Transform inhibitor)
	{
		_androidBackButtonInhibitors.Remove(inhibitor);
	}
}
