/*
 * Exercises spending in the Menu scene by tapping through it like a player. Helpers at the bottom
 * walk from Home to the armory, shop, black market or warehouse and return the screen they open.
 * Tests first set money, gold, scrap, levels and item progress on PlayerStats and InventoryData.
 * After tapping, they assert on balances, item progress, pending rewards and which menu or form is
 * open. Crate, crafted and bought blueprints arrive as pending rewards, so tests claim them with
 * ClaimCards and expect pendingRewards to be empty afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's spending jobs (upgrades and skins, currency conversion, crafting, black market, shop,
/// crates), each reached as a player reaches it: the Menu scene's buttons, screens and forms, on the
/// host's data.
/// </summary>
public class SpendingTest : GameTest
{
	/// <summary>
	/// Read on each access, so after Restart it returns the new scene's menu.
	/// </summary>
	static MenuManager Menu => MenuManager.instance;

	static PlayerStats Player => PlayerStats.instance;

	static UICurrencyConversionPanel Conversion => CurrencyManager.instance.currencyConversionPanel;

	static UIShopPopup ShopPopup => CurrencyManager.instance.shopPopup;

	static PlayerItemData Item(string ident) => InventoryData.instance.GetItemByIdent(ident);

	// Jobs ---------------------------------------------------------------------------------------

	[Fact]
	public void AnItemUpgradesWithItsBlueprintsAndPriceShowsItsStatsByNameAndKeepsTheSkinChosen()
	{
		EnterMenu();
		// With 500 money and 4 blueprints, the upgrade to level 2 takes 3 blueprints and 450
		// money. That leaves 1 blueprint and 50 money and records 450 as money spent.
		PlayerItemData armor = Item("ArmorDefault");
		Player.currencyMoney = 500;
		armor.GetProgress().blueprintsCollected = 4;

		UIItemInfoPanel info = SelectItem(armor);
		// The first stat bar names its stat, which is Health for this armor.
		Assert.Equal("Health", info.stats.GetComponentInChildren<UIStatBar>().statName.text);
		// Chooses the second skin and equips it; after a restart, the equipped armor's skin must
		// be ArmorDefaultSkinRed.
		Click(info.skinButtonContainer.GetChild(1).GetComponent<Button>());
		Click(info.equipButton.button);
		UIItemUpgradePanel panel = OpenUpgrade(info);
		Click(panel.buttonUpgrade.button);

		Assert.Equal(2, armor.GetProgress().level);
		Assert.Equal(1, armor.GetProgress().blueprintsCollected);
		Assert.Equal(50, Player.currencyMoney);
		Assert.Equal(450, Player.playerStatistics.moneySpent);
		Assert.False(panel.buttonUpgrade.gameObject.activeSelf);
		// The skin is read after a restart, so it must have been saved.
		Restart();
		EnterMenu();
		Assert.Equal("ArmorDefaultSkinRed", Player.GetEquipmentByEquippedItem(Item("ArmorDefault")).skin.ident);
	}

	[Fact]
	public void WithTooLittleMoneyTheUpgradeOffersAConversionOfTheGoldRoundedUpAndSendsToTheShopWhenGoldIsShort()
	{
		EnterMenu();
		PlayerItemData armor = Item("ArmorDefault");
		// 100 money against the 450 price makes the upgrade unaffordable, so the Upgrade tap opens
		// the conversion form instead.
		Player.currencyMoney = 100;
		Player.currencyGold = 20;
		armor.GetProgress().blueprintsCollected = 3;
		UIItemUpgradePanel panel = OpenItem(armor);

		// Closed, the conversion spends nothing.
		Click(panel.buttonUpgrade.button);
		Assert.True(Conversion.gameObject.activeSelf);
		Click(Conversion.transform, "Close");
		Assert.False(Conversion.gameObject.activeSelf);
		// Closing the conversion leaves blueprints, money and gold untouched.
		Assert.Equal(3, armor.GetProgress().blueprintsCollected);

		// 450 money at 20 a gold piece: 22.5, so 23 gold.
		Click(panel.buttonUpgrade.button);
		Assert.Equal(23, Conversion.currencyFromQuantity);
		// 20 gold is 3 short of the 23 needed, so the conversion opens the shop popup and nothing
		// changes.
		Click(Conversion.buttonCurrency.button);
		Assert.True(ShopPopup.gameObject.activeSelf);
		Assert.Equal(20, Player.currencyGold);
		Assert.Equal(100, Player.currencyMoney);
		Assert.Equal(1, armor.GetProgress().level);

		// With 30 gold, the conversion pays 23 and leaves 7. The 460 money it gives makes 560, and
		// the upgrade takes 450, leaving 110.
		Player.currencyGold = 30;
		Click(panel.buttonUpgrade.button);
		Click(Conversion.buttonCurrency.button);
		Assert.Equal(7, Player.currencyGold);
		Assert.Equal(100 + 23 * 20 - 450, Player.currencyMoney);
		Assert.Equal(2, armor.GetProgress().level);
	}

	[Fact]
	public void CraftingTheBlueprintsALockedItemLacksSpendsScrapShowsThemAndItsUnlockTakesThem()
	{
		EnterMenu();
		// 6000 scrap crafts the 5 missing blueprints and leaves 1000, so the craft costs 5000.
		CurrencyManager.instance.AddCurrency(CurrencyData.Type.Scrap, 6000);

		UIItemUpgradePanel panel = OpenItem(Item("ArmorSecond"));
		Click(panel.findBlueprintsCraft.GetComponent<Button>());
		Click(panel.craftingPanel.buttonBuy.button);
		// A second for the crafted cards to appear before they are claimed.
		Run(1f);
		ClaimCards();

		Assert.Equal(1000, Player.currencyScrap);
		Assert.Empty(Player.pendingRewards);
		Assert.Equal(5, Item("ArmorSecond").GetProgress().blueprintsCollected);
		// Claiming the unlock form unlocks the item and uses up its 5 blueprints.
		Click(UIPendingRewards.instance.unlockItemPanel.transform, "Claim");
		Assert.False(Item("ArmorSecond").GetProgress().locked);
		Assert.Equal(0, Item("ArmorSecond").GetProgress().blueprintsCollected);
	}

	[Fact]
	public void BlackMarketOffersAreBoughtAndThePaidRefreshGivesNewOnes()
	{
		EnterMenu();
		// At the market's unlock level, with 10000 money and 20 gold, the first unsold offer costs
		// 1000 money per blueprint; for example, 3 blueprints cost 3000.
		Player.level = UIBlackMarket.unlockLevel;
		Player.currencyMoney = 10000;
		Player.currencyGold = 20;

		UIBlackMarket market = OpenBlackMarket();
		UIBlueprintShopItem tile = Tiles(market).First(t => !t.blackMarketBlueprint.sold);
		PlayerStats.BlackMarketBlueprint offer = tile.blackMarketBlueprint;
		int bought = offer.numBlueprints;
		Click(tile.button);
		// Buying marks the offer sold, gives its blueprints to the item and closes the item's
		// panel.
		Click(tile.shopItemPanel.buyButton.button);

		Assert.True(offer.sold);
		Assert.Equal(bought, Item(offer.itemIdent).GetProgress().blueprintsCollected);
		Assert.Equal(10000 - 1000 * bought, Player.currencyMoney);
		Assert.False(tile.shopItemPanel.gameObject.activeSelf);

		// The paid refresh costs all 20 gold and closes its form. It replaces the bought offer,
		// and the six tiles then show the player's offers in the same order.
		Click(market.transform, "RefreshButton");
		Click(market.buttonRefreshBuy.button);
		Assert.Equal(0, Player.currencyGold);
		Assert.False(market.refreshItemsPanel.gameObject.activeSelf);
		Assert.DoesNotContain(offer, Player.blackMarketBlueprints);
		Assert.Equal(Player.blackMarketBlueprints, Tiles(market).Select(t => t.blackMarketBlueprint));
	}

	[Fact]
	public void TheShopListsItsProductsWithPricesAndAPurchaseFailsUnpaid()
	{
		EnterMenu();
		UIShop shop = OpenShop();
		UIShopItem[] items = shop.scroll.content.GetComponentsInChildren<UIShopItem>();
		// Titles and footers are compared in scroll order; the pack's footer invites a look
		// instead of showing a price.
		Assert.Equal(new[] { "Starter pack", "100 Gold", "550 Gold", "2000 Money" }, items.Select(i => i.textTitle.text));
		Assert.Equal(new[] { "See what's included", "$0.99", "$4.99", "$0.99" }, items.Select(i => i.textFooter.text));

		// Tapping a gold product tries one purchase. The starter pack then opens its info form at
		// $2.99, and its buy button tries a second purchase.
		Click(items[1].button);
		Click(items[0].button);
		UIPackShopInfo info = shop.packShopInfo;
		Assert.Equal("$2.99", info.buyButton.normalText.text);
		Click(info.buyButton.button);

		// Both purchases fail. The failure is logged twice, nothing is granted, the form stays
		// open and no loading screen covers it.
		Assert.True(info.gameObject.activeSelf);
		Assert.False(LoadingScreenManager.instance.panel.gameObject.activeSelf);
		Assert.Equal(2, log.Count(m => m == "[IAPManager] OnPurchaseFailed"));
		Assert.Equal(0, Player.currencyGold);
		Assert.Empty(Player.pendingRewards);
		Assert.Empty(Player.purchasedIAPs);
		Click(info.transform, "Close");
		Assert.False(info.gameObject.activeSelf);
	}

	[Fact]
	public void ThePackOfferedOnHomeLeadsToTheShop()
	{
		SceneManager.LoadScene("Start");
		// The wait also covers the starter-pack offer form, which Home opens on its own at start.
		RunUntil(() => InScene("Menu") && Menu != null && Menu.packShopInfoPanel.gameObject.activeSelf);
		UIPackShopInfo offer = Menu.packShopInfoPanel;
		Assert.Equal("Starter pack", offer.textPackHeader.text);
		// The more-packs button closes the offer and switches to the shop.
		Click(offer.morePacksButton.button);

		Assert.False(offer.gameObject.activeSelf);
		Assert.Equal(MenuManager.Type.Shop, Menu.GetCurrentMenu());
	}

	[Fact]
	public void TheLimitedPackIsOfferedAtItsRankForItsWindowUnpaidAndGoesWithItsLastChance()
	{
		// Set before EnterMenu, so the developer screen is there for the level-up.
		Environment.SetEnvironmentVariable("GAME_DEVELOPMENT_BUILD", "1");
		EnterMenu();
		IAPData pack = InventoryData.instance.iaps.Find(iap => iap.isLimitedTimeOffer);
		// A saved player a rank below the pack's levels up on the developer screen; the level-up offers it.
		Player.level = pack.playerLevelToUnlock - 1;
		LevelUpOnTheDeveloperScreen();
		UIPackShopInfo offer = Menu.packShopInfoPanel;
		// The level-up opens this pack's form with a two-day countdown and only the offer's buy
		// button. Its purchase fails and buys nothing.
		RunUntil(() => offer.gameObject.activeSelf);
		Assert.Same(pack, offer.packData);
		Assert.Equal("Offer ends in 2 days", offer.limitedTimeOfferLeftText.text);
		Assert.False(offer.buyButton.gameObject.activeSelf);
		Click(offer.buyButtonOffer.button);
		Assert.True(offer.gameObject.activeSelf);
		Assert.Contains("[IAPManager] OnPurchaseFailed", log);
		Assert.Empty(Player.purchasedIAPs);
		Click(offer.transform, "Close");

		// The header's message leads to the shop, whose card counts down.
		UIMessage message = Menu.header.messagesScroll.scroll.content.GetComponentsInChildren<UIMessage>().Single(m => m.textMessage.text == "Special offers available!");
		Click(message.GetComponent<Button>());
		// The shop's card for the same pack shows the same countdown.
		UIShopItem card = ((UIShop)Menu.shop).scroll.content.GetComponentsInChildren<UIShopItem>().Single(item => item.data == pack);
		Assert.Equal("Offer ends in 2 days", card.limitedTimeOfferLeftText.text);

		// The window over (the player's saved timer ran out), the next start offers it a last time; declined, it is gone.
		Player.SetDateTrigger(pack.ident, DateTime.Now.AddSeconds(-1));
		log.Clear();
		Player.Save();
		RunUntil(() => log.Contains("[SaveGameManager] Local data saved"));
		Restart();
		EnterMenu();
		// The next start shows the offer as Last chance, with a prompt for this pack.
		// NotInterested removes every limited offer from the shop.
		Assert.Equal("Last chance!", Menu.packShopInfoPanel.limitedTimeOfferLeftText.text);
		UIPackShopLastChancePrompt lastChance = Menu.packShopInfoPanel.lastChancePrompt;
		Assert.Equal(pack.ident, lastChance.iap.ident);
		Click(lastChance.transform, "NotInterested");
		Assert.DoesNotContain(OpenShop().scroll.content.GetComponentsInChildren<UIShopItem>(), item => item.data.isLimitedTimeOffer);
	}

	[Fact]
	public void APaidPacksRewardsAreShownOneAfterAnotherAndApplied()
	{
		EnterMenu();
		UIShop shop = OpenShop();
		UIShopItem pack = shop.scroll.content.GetComponentInChildren<UIShopItem>();
		Click(pack.button);
		// The fake store is on only around the purchase tap. The finally block switches it off and
		// resets the paid-session flag even when the tap throws, so neither carries into later
		// tests.
		StandardPurchasingModule.Instance().useFakeStoreAlways = true;
		try
		{
			Click(shop.packShopInfo.buyButton.button);
		}
		finally
		{
			StandardPurchasingModule.Instance().useFakeStoreAlways = false;
			SaveGameManager.isJustPaidSession = false;
		}
		// A paid pack closes its form and records PackStarter as purchased.
		Assert.False(shop.packShopInfo.gameObject.activeSelf);
		Assert.Contains("PackStarter", Player.purchasedIAPs);

		// The rewards come one after another, each with its own Claim: 100 gold, then 1000 money,
		// then cards giving 3 WeaponSecond blueprints. The shop card then shows sold out.
		UICurrencyRewardPanel currency = UIPendingRewards.instance.currencyRewardPanel;
		Click(currency.transform, "Claim");
		Assert.Equal(100, Player.currencyGold);
		Click(currency.transform, "Claim");
		Assert.Equal(1000, Player.currencyMoney);
		ClaimCards();
		Assert.Equal(3, Item("WeaponSecond").GetProgress().blueprintsCollected);
		Assert.Empty(Player.pendingRewards);
		Assert.True(pack.soldOut.gameObject.activeSelf);
	}

	[Fact]
	public void ACrateBoughtWithGoldOpensShowsItsCardsAndReturnsAndASecondOneToo()
	{
		EnterMenu();
		Player.currencyGold = 200;

		UICrateShowroom showroom = OpenClassicShowroom();
		// A running sum of the blueprints the openings showed; after each crate, every item's
		// collected blueprints must add up to it.
		int shown = 0;
		// Two classic crates use up the 200 gold, so each costs 100.
		for (int crate = 1; crate <= 2; crate++)
		{
			Click(showroom.buyButton.button);
			Assert.Equal(MenuManager.Type.WarehouseCrateOpening, Menu.GetCurrentMenu());
			// Buying switches to crate opening; once the cards are claimed, the menu is back at
			// the showroom.
			shown += OpenCrate(showroom.crateOpening);

			Assert.Equal(MenuManager.Type.WarehouseCrateShowroom, Menu.GetCurrentMenu());
			Assert.Equal(shown, InventoryData.instance.GetAllPlayerItems().Sum(i => i.GetProgress().blueprintsCollected));
			Assert.Empty(Player.pendingRewards);
		}
		Assert.Equal(0, Player.currencyGold);
	}

	[Fact]
	public void TheBeltsFreeCrateStartsItsTimerThenTheNextCostsGold()
	{
		EnterMenu();
		Player.currencyGold = 25;
		// At the warehouse's level the belt shows on Home.
		Player.level = InventoryData.instance.GetCrateByType(CrateData.Type.Classic).playerLevelToUnlock;
		Click(Menu.home.transform, "ButtonShop");
		Click(Menu.header.backButton);
		UICrateConveyorBelt belt = ((UIHome)Menu.home).crateConveyorBelt.GetComponent<UICrateConveyorBelt>();
		Button crate = belt.container1.GetComponent<Button>();

		// The belt's first crate opens for free. Gold stays 25, Home shows again and the timer
		// reads just under an hour.
		Click(crate);
		OpenCrate(belt.crateOpening);
		Assert.Equal(MenuManager.Type.Home, Menu.GetCurrentMenu());
		Assert.Equal(25, Player.currencyGold);
		Assert.True(belt.remainingRoot.gameObject.activeSelf);
		Assert.StartsWith("Next\n00:59:", belt.remainingText.text);

		// Tapped again while the timer runs, the crate asks for gold. Paying takes 10, leaving 15,
		// and moves to crate opening.
		Click(crate);
		Click(belt.payPrompt.GetComponentInChildren<Button>());
		Assert.Equal(15, Player.currencyGold);
		Assert.Equal(MenuManager.Type.WarehouseCrateOpening, Menu.GetCurrentMenu());
	}

	[Fact]
	public void ACratesBlueprintsForItemsAtTheirLastLevelTurnIntoScrapAndTheRewardsSaySo()
	{
		EnterMenu();
		Player.currencyGold = 100;
		// Every item is unlocked and at its max level, so no crate blueprint can be added to an
		// item.
		foreach (PlayerItemData item in InventoryData.instance.GetAllPlayerItems())
		{
			item.GetProgress().locked = false;
			item.GetProgress().level = item.maxLevel;
		}

		UICrateShowroom showroom = OpenClassicShowroom();
		Click(showroom.buyButton.button);
		int shown = OpenCrate(showroom.crateOpening);

		// Each blueprint shown becomes 250 scrap; for example, 4 blueprints give 1000.
		Assert.Equal(250 * shown, Player.currencyScrap);
		Assert.Equal("Maximum blueprints reached. Extra blueprints turn into <color=#B2B2B2FF>Scrap</color>.", UIPendingRewards.instance.blueprintRewardPanel.maxBlueprintsReached.text.text);
		Assert.Equal(MenuManager.Type.WarehouseCrateShowroom, Menu.GetCurrentMenu());
		Assert.Empty(Player.pendingRewards);
	}

	// Rules the jobs rest on ---------------------------------------------------------------------

	[Fact]
	public void AGoldPriceTheBalanceCannotPayOpensTheShopPopupAndSpendsNothing()
	{
		EnterMenu();
		// 99 gold is just below the classic crate's price, so the shop popup opens instead of a
		// conversion and nothing is spent.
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
		// With no scrap ever collected, the craft button is hidden.
		Assert.False(panel.findBlueprintsCraft.gameObject.activeSelf);

		// 4999 scrap is enough for crafting to be offered but one short of its full price of 5
		// times scrapPrice, so the buy button is disabled.
		CurrencyManager.instance.AddCurrency(CurrencyData.Type.Scrap, 4999);
		// Going Home and back to the item refreshes the same upgrade form that panel still refers
		// to.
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
		Player.currencyMoney = 10000;
		// The market is opened once first, so the player has offers to overwrite.
		OpenBlackMarket();
		Click(Menu.header.backButton);

		// Saved offers: more blueprints than the armor's last levels take, and some for an item at its
		// last level; the tutorial offer is free.
		Item("HeadDefault").GetProgress().level = 3;
		List<PlayerStats.BlackMarketBlueprint> offers = Player.blackMarketBlueprints;
		offers[0] = new PlayerStats.BlackMarketBlueprint { itemIdent = "ArmorDefault", numBlueprints = 12 };
		offers[1] = new PlayerStats.BlackMarketBlueprint { itemIdent = "HeadDefault", numBlueprints = 2 };
		offers[2] = new PlayerStats.BlackMarketBlueprint { itemIdent = "HeadSecond", numBlueprints = 2, isTutorial = true };

		// On reopening, the 12 armor blueprints are capped at 9 and priced 9000, 1000 each. The
		// head's offer is marked sold, and the tutorial offer's 2 blueprints cost nothing.
		UIBlueprintShopItem[] tiles = Tiles(OpenBlackMarket());
		Assert.Equal(9, offers[0].numBlueprints);
		Assert.Equal(9000, tiles[0].blueprintContainer.GetComponentInChildren<UIBlueprint>().price.quantity);
		Assert.True(offers[1].sold);
		Click(tiles[2].button);
		Click(tiles[2].shopItemPanel.buyButton.button);
		Assert.Equal(10000, Player.currencyMoney);
		Assert.Equal(2, Item("HeadSecond").GetProgress().blueprintsCollected);
		// Buying the capped offer takes 9000 of the 10000 money.
		Click(tiles[0].button);
		Click(tiles[0].shopItemPanel.buyButton.button);
		Assert.Equal(1000, Player.currencyMoney);
		Assert.Equal(9, Item("ArmorDefault").GetProgress().blueprintsCollected);
	}

	// The player's taps --------------------------------------------------------------------------

	/// <summary>The armory's way to an item's details: its category, its card.</summary>
	UIItemInfoPanel SelectItem(PlayerItemData item)
	{
		UIArmory armory = (UIArmory)Menu.armory;
		// The path runs from Home's armory button to the category named Category plus the item's
		// type, then to the item's card in the scroll.
		Click(Menu.home.transform, "ButtonArmory");
		Click(armory.categoriesRoot, "Category" + item.GetItemType());
		Click(armory.itemsScroll.scroll.content.GetComponentsInChildren<UIScrollItem>().First(card => card.item == item).GetComponent<Button>());
		return armory.itemsRoot.GetComponentInChildren<UIItemInfoPanel>();
	}

	/// <summary>The item details' blueprint button, to the upgrade form.</summary>
	UIItemUpgradePanel OpenUpgrade(UIItemInfoPanel info)
	{
		// Taps the first active button among unlock, incomplete upgrade and complete upgrade, in
		// that order; First throws if none of them is active.
		Click(new[] { info.unlockButton, info.upgradeUncompleteButton, info.upgradeCompleteButton }.First(b => b.gameObject.activeSelf).button);
		return info.upgradePanel;
	}

	UIItemUpgradePanel OpenItem(PlayerItemData item)
	{
		return OpenUpgrade(SelectItem(item));
	}

	UIShop OpenShop()
	{
		Click(Menu.home.transform, "ButtonShop");
		return (UIShop)Menu.shop;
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
		// Chooses the classic crate in the warehouse's selection.
		Click(warehouse.crateSelect.transform, "Classic");
		return warehouse.crateShowroom;
	}

	/// <summary>Taps the crate the opening shows and claims its cards; returns the blueprints they showed.</summary>
	int OpenCrate(UICrateOpening opening)
	{
		Click(opening.container.GetComponentInChildren<UICrate>().button);
		// Passes on ClaimCards's count of the blueprints shown.
		return ClaimCards();
	}

	static UIBlueprintShopItem[] Tiles(UIBlackMarket market)
	{
		// The six tiles in market order, which the tests match against blackMarketBlueprints by
		// index.
		return new[] { market.item1, market.item2, market.item3, market.item4, market.item5, market.item6 };
	}
}
