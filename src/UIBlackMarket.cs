/*
 * Shows six blueprint offers from the player's black-market list, with a countdown to the next
 * automatic refresh and a paid refresh. On enable it lets the player stats apply any due refresh,
 * fills the list if it is empty, saves, and binds the six item widgets. A coroutine then polls
 * every tenth of a second to refresh the offers when due and redraw the countdown. A bought
 * blueprint reported by event, and a refresh bought through the refresh panel, both re-run
 * UpdateItems. UpdateItems caps each offer by what its item can still use and pushes the offers
 * into the widgets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SmartLocalization;

[RequireComponent(typeof(UIVisibility))]
public class UIBlackMarket : UIMenu
{
	public UIBlueprintShopItem item1;
	public UIBlueprintShopItem item2;
	public UIBlueprintShopItem item3;
	public UIBlueprintShopItem item4;
	public UIBlueprintShopItem item5;
	public UIBlueprintShopItem item6;
	public Text textRemainingTime;
	public UIBlackMarketRefreshItemsPanel refreshItemsPanel;
	public UIFormButton buttonRefreshBuy;
	public CanvasAnimation refreshAnimation;

	private UIBlueprintShopItem[] _items;
	/// <summary>
	/// The refresh price is shown on the buy button and reported to analytics after a paid refresh.
	/// </summary>
	private CurrencyPrice _refreshPrice = new CurrencyPrice(CurrencyData.Type.Gold, 20);

	/// <summary>
	/// Static, so the level is shared by every instance. IsUnlocked compares the player's level
	/// against it, so a level of 4 or more unlocks the market.
	/// </summary>
	public static int unlockLevel = 4;

	public static bool IsUnlocked()
	{
		return PlayerStats.instance.level >= unlockLevel;
	}

	private void Start()
	{
		DeltaDNAManager.SendFTUE("Tutorial_Blackmarket");
	}
	
	private void OnEnable()
	{
		EventManager.instance.onBlackMarketBlueprintBoughtEvent.AddListener(OnBlackMarketBlueprintBoughtEvent);

		PlayerStats playerStats = PlayerStats.instance;
		playerStats.CheckBlackMarketBlueprintsRefresh();
		if(playerStats.blackMarketBlueprints.Count == 0) 
		{
			playerStats.RefreshBlackMarketBlueprints();
		}

		// Opening the market clears the tutorial flag and persists it together with any refresh
		// done just above.
		PlayerStats.showBlackMarketTutorial = false;
		playerStats.Save(false);

		buttonRefreshBuy.SetPrice(_refreshPrice);

		if(_items == null)
		{
			// The field order decides which list entry each widget shows: entry 0 goes to item1
			// and so on.
			_items = new UIBlueprintShopItem[] { item1, item2, item3, item4, item5, item6 };
		}
		UpdateItems();

		StartCoroutine(RemainingTimeCoroutine());
	}

	private void OnDisable()
	{
		EventManager.instance.onBlackMarketBlueprintBoughtEvent.RemoveListener(OnBlackMarketBlueprintBoughtEvent);
	}

	private void OnBlackMarketBlueprintBoughtEvent(PlayerStats.BlackMarketBlueprint blackMarketBlueprint)
	{
		UpdateItems();
	}

	public void OnButtonRefreshClick()
	{
		refreshItemsPanel.PushForm();
	}

	// Called from UIBlackMarketRefreshItemsPanel
	public void OnRefreshItemBought()
	{
		PlayerStats.instance.RefreshBlackMarketBlueprints();
		UpdateItems();
		refreshAnimation.Play();

		DeltaDNAManager.SendBlackMarketRefreshPurchaseEvent(_refreshPrice.GetDeltaDNAVirtualCurrency());
	}

	private IEnumerator RemainingTimeCoroutine()
	{
		while(true)
		{
			PlayerStats stats = PlayerStats.instance;
			if(stats.CheckBlackMarketBlueprintsRefresh())
			{
				UpdateItems();
				refreshAnimation.Play();
			}

			System.TimeSpan remainingTime = stats.GetRemainingTimeForRefreshingBlackMarketBlueprints();
			// Rebuilding from Hours, Minutes and Seconds drops whole days and fractions of a
			// second, so 1 day 2 h 3 min 4.5 s is shown as 02:03:04.
			System.TimeSpan formattedSpan = new System.TimeSpan(remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
			textRemainingTime.text = formattedSpan.ToString();

			yield return new WaitForSeconds(0.1f);
		}
	}

	private void UpdateItems()
	{
		List<PlayerStats.BlackMarketBlueprint> blackMarketBlueprints = PlayerStats.instance.blackMarketBlueprints;

		// Update remaining blueprints in black market blueprints list.
		for(int i = 0; i < blackMarketBlueprints.Count; ++i)
		{
			PlayerStats.BlackMarketBlueprint blackMarketBlueprint = blackMarketBlueprints[i];
			PlayerItemData item = InventoryData.instance.GetItemByIdent(blackMarketBlueprint.itemIdent);
			if(item != null)
			{
				// Do not buy more blueprints than available for upgrade of this player item.
				blackMarketBlueprint.numBlueprints = Mathf.Min(blackMarketBlueprint.numBlueprints, item.GetRemainingBlueprintsForMaxUpgrade());

				// Mark as sold if not available
				if(blackMarketBlueprint.numBlueprints == 0)
				{
					blackMarketBlueprint.sold = true;
				}
			}
		}

		// Update list
		if(blackMarketBlueprints.Count == _items.Length)
		{
			for(int i = 0; i < _items.Length; ++i)
			{
				_items[i].blackMarketBlueprint = blackMarketBlueprints[i];
				_items[i].UpdateInfo();
			}
		}
	}
}
