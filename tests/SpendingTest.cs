using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's spending jobs (upgrades, currency conversion, crafting, black market, shop packs,
/// crates), each reached as a player reaches it: the Menu scene's buttons, screens and forms, on the
/// game's data shaped for these jobs.
/// </summary>
public class SpendingTest : GameTest
{
	const string PACK = "PackStarter";

	static MenuManager Menu => MenuManager.instance;

	static PlayerStats Player => PlayerStats.instance;

	static UICurrencyConversionPanel Conversion => CurrencyManager.instance.currencyConversionPanel;

	static UIShopPopup ShopPopup => CurrencyManager.instance.shopPopup;

	static PlayerItemData Item(string ident) => InventoryData.instance.GetItemByIdent(ident);

	public SpendingTest()
	{
		ShapeData();
	}

	// Jobs ---------------------------------------------------------------------------------------

	[Fact]
	public void UpgradingAnItemSpendsItsPriceAndBlueprintsAndRaisesItsLevel()
	{
		EnterMenu();
		PlayerItemData armor = Item("ArmorDefault");
		Player.currencyMoney = 500;
		armor.GetProgress().blueprintsCollected = 4;

		UIItemUpgradePanel panel = OpenItem(armor);
		Click(panel.buttonUpgrade.button);

		Assert.Equal(2, armor.GetProgress().level);
		Assert.Equal(1, armor.GetProgress().blueprintsCollected);
		Assert.Equal(100, Player.currencyMoney);
		Assert.Equal(400, Player.playerStatistics.moneySpent);
		Assert.False(panel.buttonUpgrade.gameObject.activeSelf);
	}

	[Fact]
	public void WithTooLittleMoneyTheUpgradeOffersAConversionAndClosingItSpendsNothing()
	{
		EnterMenu();
		PlayerItemData armor = Item("ArmorDefault");
		Player.currencyMoney = 100;
		Player.currencyGold = 50;
		armor.GetProgress().blueprintsCollected = 3;

		UIItemUpgradePanel panel = OpenItem(armor);
		Click(panel.buttonUpgrade.button);
		Assert.True(Conversion.gameObject.activeSelf);
		Click(Conversion.transform, "Close");

		Assert.False(Conversion.gameObject.activeSelf);
		Assert.Equal(1, armor.GetProgress().level);
		Assert.Equal(3, armor.GetProgress().blueprintsCollected);
		Assert.Equal(100, Player.currencyMoney);
		Assert.Equal(50, Player.currencyGold);
	}

	[Fact]
	public void CraftingTheBlueprintsALockedItemLacksSpendsScrapAndQueuesThem()
	{
		EnterMenu();
		CurrencyManager.instance.AddCurrency(CurrencyData.Type.Scrap, 6000);

		UIItemUpgradePanel panel = OpenItem(Item("ArmorSecond"));
		Click(panel.findBlueprintsCraft.GetComponent<Button>());
		Click(panel.craftingPanel.buttonBuy.button);

		Assert.Equal(1000, Player.currencyScrap);
		PlayerStats.PendingReward reward = Assert.Single(Player.pendingRewards);
		Assert.Equal("ArmorSecond", reward.itemIdent);
		Assert.Equal(5, reward.quantity);
	}

	[Fact]
	public void BuyingABlackMarketOfferSpendsItsPriceAndAddsItsBlueprints()
	{
		EnterMenu();
		Player.level = UIBlackMarket.unlockLevel;
		Player.currencyMoney = 10000;

		UIBlueprintShopItem tile = Tiles(OpenBlackMarket()).First(t => !t.blackMarketBlueprint.sold);
		PlayerStats.BlackMarketBlueprint offer = tile.blackMarketBlueprint;
		int bought = offer.numBlueprints;
		Click(tile.button);
		Click(tile.shopItemPanel.buyButton.button);

		Assert.True(offer.sold);
		Assert.Equal(bought, Item(offer.itemIdent).GetProgress().blueprintsCollected);
		Assert.Equal(10000 - 1000 * bought, Player.currencyMoney);
		Assert.False(tile.shopItemPanel.gameObject.activeSelf);
	}

	[Fact]
	public void AShopPackIsGrantedOnlyWhenTheStorePays()
	{
		EnterMenu();
		Player.currencyGold = 5;
		Player.currencyMoney = 50;

		Click(Menu.home.transform, "ButtonShop");
		UIShop shop = (UIShop)Menu.shop;
		Click(shop.scroll.content.GetComponentInChildren<UIShopItem>().button);
		UIPackShopInfo info = shop.packShopInfo;
		Click(info.buyButton.button);

		Assert.True(info.gameObject.activeSelf);
		Assert.False(LoadingScreenManager.instance.panel.gameObject.activeSelf);
		Assert.Empty(Player.pendingRewards);
		Assert.Empty(Player.purchasedIAPs);

		StandardPurchasingModule.Instance().useFakeStoreAlways = true;
		try
		{
			Click(info.buyButton.button);
		}
		finally
		{
			StandardPurchasingModule.Instance().useFakeStoreAlways = false;
			SaveGameManager.isJustPaidSession = false;
		}
		Assert.False(info.gameObject.activeSelf);
		Assert.Contains(PACK, Player.purchasedIAPs);
		ClaimCurrencyRewards();

		Assert.Equal(105, Player.currencyGold);
		Assert.Equal(1050, Player.currencyMoney);
		Assert.Empty(Player.pendingRewards);
	}

	[Fact]
	public void ConveyorBeltCratesOpenFreeThenForGoldAddingTheirBlueprintsAsPendingRewards()
	{
		EnterMenu();
		Player.currencyGold = 25;
		UICrateConveyorBelt belt = ((UIHome)Menu.home).crateConveyorBelt.GetComponent<UICrateConveyorBelt>();
		Button crate = belt.container1.GetComponent<Button>();

		Click(crate);
		Assert.Equal(25, Player.currencyGold);
		Assert.Equal(3, Player.GetBlueprintPendingRewards().Select(r => r.itemIdent).Distinct().Count());
		Assert.Equal(MenuManager.Type.WarehouseCrateOpening, Menu.GetCurrentMenu());

		// Back home, as the opening does once its rewards were shown.
		Menu.Pop();
		Run(0.5f);
		Click(crate);
		Click(belt.payPrompt.GetComponentInChildren<Button>());
		Assert.Equal(15, Player.currencyGold);
		Assert.Equal(6, Player.GetBlueprintPendingRewards().Count);
	}

	[Fact]
	public void AShowroomCrateBoughtWithGoldAddsItsBlueprintsAsPendingRewards()
	{
		EnterMenu();
		Player.currencyGold = 150;

		UICrateShowroom showroom = OpenClassicShowroom();
		Click(showroom.buyButton.button);

		Assert.Equal(50, Player.currencyGold);
		Assert.Equal(3, Player.GetBlueprintPendingRewards().Count);
		Assert.Equal(CrateData.Type.Classic, showroom.crateOpening.crateType);
		Assert.Equal(MenuManager.Type.WarehouseCrateOpening, Menu.GetCurrentMenu());
	}

	// Rules the jobs rest on ---------------------------------------------------------------------

	[Fact]
	public void AConversionAsksTheGoldRoundedUpAndSendsToTheShopWhenGoldIsShort()
	{
		EnterMenu();
		PlayerItemData armor = Item("ArmorDefault");
		armor.GetStats(2).upgradePrice = new CurrencyPrice(CurrencyData.Type.Money, 410);
		Player.currencyMoney = 100;
		Player.currencyGold = 20;
		armor.GetProgress().blueprintsCollected = 3;
		UIItemUpgradePanel panel = OpenItem(armor);

		// 410 money at 20 a gold piece: 20.5, so 21 gold.
		Click(panel.buttonUpgrade.button);
		Assert.Equal(21, Conversion.currencyFromQuantity);
		Click(Conversion.buttonCurrency.button);
		Assert.True(ShopPopup.gameObject.activeSelf);
		Assert.Equal(20, Player.currencyGold);
		Assert.Equal(100, Player.currencyMoney);
		Assert.Equal(1, armor.GetProgress().level);

		Player.currencyGold = 30;
		Click(panel.buttonUpgrade.button);
		Click(Conversion.buttonCurrency.button);
		Assert.Equal(9, Player.currencyGold);
		Assert.Equal(100 + 21 * 20 - 410, Player.currencyMoney);
		Assert.Equal(2, armor.GetProgress().level);
	}

	[Fact]
	public void AGoldPriceTheBalanceCannotPayOpensTheShopPopupAndSpendsNothing()
	{
		EnterMenu();
		Player.currencyGold = 99;

		UICrateShowroom showroom = OpenClassicShowroom();
		Click(showroom.buyButton.button);

		Assert.True(ShopPopup.gameObject.activeSelf);
		Assert.False(Conversion.gameObject.activeSelf);
		Assert.Equal(99, Player.currencyGold);
		Assert.Empty(Player.pendingRewards);
		Assert.Equal(MenuManager.Type.WarehouseCrateShowroom, Menu.GetCurrentMenu());
	}

	[Fact]
	public void CraftingIsOfferedOnceScrapWasCollectedAndCanBePaidOnlyInFull()
	{
		EnterMenu();
		PlayerItemData item = Item("ArmorSecond");

		UIItemUpgradePanel panel = OpenItem(item);
		Assert.False(panel.findBlueprintsCraft.gameObject.activeSelf);

		CurrencyManager.instance.AddCurrency(CurrencyData.Type.Scrap, 4999);
		Click(Menu.header.homeButton);
		OpenItem(item);
		Click(panel.findBlueprintsCraft.GetComponent<Button>());
		Assert.Equal(5 * item.scrapPrice, panel.craftingPanel.buttonBuy.textAndPriceVerticalPrice.price.quantity);
		Assert.False(panel.craftingPanel.buttonBuy.button.interactable);
	}

	[Fact]
	public void BlackMarketOffersAreCappedAtTheBlueprintsAnItemCanStillTakeAndPricedPerBlueprint()
	{
		EnterMenu();
		Player.level = UIBlackMarket.unlockLevel;
		Player.currencyMoney = 5000;
		OpenBlackMarket();
		Click(Menu.header.backButton);

		// Saved offers: more blueprints than the armor's last level takes, and some for an item that
		// takes none; the tutorial offer is free.
		List<PlayerStats.BlackMarketBlueprint> offers = Player.blackMarketBlueprints;
		offers[0] = new PlayerStats.BlackMarketBlueprint { itemIdent = "ArmorDefault", numBlueprints = 5 };
		offers[1] = new PlayerStats.BlackMarketBlueprint { itemIdent = "HeadDefault", numBlueprints = 2 };
		offers[2] = new PlayerStats.BlackMarketBlueprint { itemIdent = "HeadSecond", numBlueprints = 2, isTutorial = true };

		UIBlueprintShopItem[] tiles = Tiles(OpenBlackMarket());
		Assert.Equal(3, offers[0].numBlueprints);
		Assert.Equal(3000, tiles[0].blueprintContainer.GetComponentInChildren<UIBlueprint>().price.quantity);
		Assert.True(offers[1].sold);
		Click(tiles[2].button);
		Click(tiles[2].shopItemPanel.buyButton.button);
		Assert.Equal(5000, Player.currencyMoney);
		Assert.Equal(2, Item("HeadSecond").GetProgress().blueprintsCollected);
		Click(tiles[0].button);
		Click(tiles[0].shopItemPanel.buyButton.button);
		Assert.Equal(2000, Player.currencyMoney);
		Assert.Equal(3, Item("ArmorDefault").GetProgress().blueprintsCollected);
	}

	// The player, the data and the taps ----------------------------------------------------------

	/// <summary>
	/// The game's data as these jobs need it (its assets would hold it): money converts at 20 a gold
	/// piece, the default armor has a second level, the crates loot up to rare items and their belt
	/// waits an hour, the campaign's missions exist, and the shop sells a one-time pack.
	/// </summary>
	static void ShapeData()
	{
		InventoryData inv = InventoryData.instance;
		inv.GetCurrencyByType(CurrencyData.Type.Money).goldConversion = 20;

		PlayerItemData armor = inv.armors[0];
		PlayerItemData.PlayerItemLevelStats level2 = new PlayerItemData.PlayerItemLevelStats();
		level2.blueprints = 3;
		level2.upgradePrice = new CurrencyPrice(CurrencyData.Type.Money, 400);
		armor.stats.Add(level2);
		armor.maxLevel = 2;

		foreach (CrateData crate in inv.crates)
		{
			crate.maxRarityLoot = RarityData.Type.Rare;
			crate.conveyorBeltIntervalInMinutes = 60;
		}
		foreach (StageData stage in inv.regions.SelectMany(r => r.stages))
		{
			stage.campaign.mission1 = new StageMission();
			stage.campaign.mission2 = new StageMission();
			stage.campaign.mission3 = new StageMission();
		}

		IAPData starter = ScriptableObject.CreateInstance<IAPData>();
		starter.ident = PACK;
		starter.keyName = PACK;
		starter.iapType = IAPData.Type.Pack;
		starter.canBePurchasedMultipleTimes = false;
		starter.pack.gold = 100;
		starter.pack.money = 1000;
		GameObject icon = Engine.CreatePrefab("PackIcon");
		icon.AddComponent<Image>();
		starter.iconPrefab = icon.transform;
		inv.iaps.Add(starter);
	}

	/// <summary>The armory's way to an item's upgrade form: its category, its card, its blueprint button.</summary>
	UIItemUpgradePanel OpenItem(PlayerItemData item)
	{
		UIArmory armory = (UIArmory)Menu.armory;
		Click(Menu.home.transform, "ButtonArmory");
		Click(armory.categoriesRoot, "Category" + item.GetItemType());
		Click(armory.itemsScroll.scroll.content.GetComponentsInChildren<UIScrollItem>().First(card => card.item == item).GetComponent<Button>());
		UIItemInfoPanel info = armory.itemsRoot.GetComponentInChildren<UIItemInfoPanel>();
		Click(new[] { info.unlockButton, info.upgradeUncompleteButton, info.upgradeCompleteButton }.First(b => b.gameObject.activeSelf).button);
		return info.upgradePanel;
	}

	UIBlackMarket OpenBlackMarket()
	{
		Click(Menu.home.transform, "ButtonBlackMarket");
		return (UIBlackMarket)Menu.blackMarket;
	}

	UICrateShowroom OpenClassicShowroom()
	{
		UIWarehouse warehouse = (UIWarehouse)Menu.warehouse;
		Click(Menu.home.transform, "ButtonWarehouse");
		Click(warehouse.crateSelect.transform, "Classic");
		return warehouse.crateShowroom;
	}

	/// <summary>Claims each currency reward the rewards panel shows, until it has closed.</summary>
	void ClaimCurrencyRewards()
	{
		UICurrencyRewardPanel currency = UIPendingRewards.instance.currencyRewardPanel;
		Assert.True(currency.gameObject.activeSelf);
		while (currency.gameObject.activeSelf)
		{
			Click(currency.transform, "Claim");
		}
		RunUntil(() => !UIPendingRewards.instance.gameObject.activeSelf);
	}

	static UIBlueprintShopItem[] Tiles(UIBlackMarket market)
	{
		return new[] { market.item1, market.item2, market.item3, market.item4, market.item5, market.item6 };
	}
}
