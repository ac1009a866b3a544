using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's spending jobs (upgrades, currency conversion, crafting, black market, shop packs,
/// crates), each through the game's own panels. A test loads the player as Startup does, then adds
/// to the menu the panels its job reaches, built as their scene would hold them.
/// </summary>
public class SpendingTest : GameTest
{
	const string PACK = "PackStarter";

	Transform _canvas;
	MenuManager _menu;
	UIPendingRewards _rewards;
	UICurrencyRewardPanel _currencyReward;
	Button _claimCurrency;
	UICurrencyConversionPanel _conversion;
	Button _closeConversion;
	UIShopPopup _shopPopup;
	LoadingScreenManager _loading;

	static PlayerStats Player => PlayerStats.instance;

	static PlayerItemData Item(string ident) => InventoryData.instance.GetItemByIdent(ident);

	// Jobs ---------------------------------------------------------------------------------------

	[Fact]
	public void UpgradingAnItemSpendsItsPriceAndBlueprintsAndRaisesItsLevel()
	{
		EnterMenu();
		UIItemUpgradePanel panel = UpgradePanel();
		ShowPanels();
		PlayerItemData armor = Item("ArmorDefault");
		Player.currencyMoney = 500;
		armor.GetProgress().blueprintsCollected = 4;

		OpenItem(panel, armor);
		Click(panel.buttonUpgrade.button);
		Run(0.1f);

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
		UIItemUpgradePanel panel = UpgradePanel();
		ShowPanels();
		PlayerItemData armor = Item("ArmorDefault");
		Player.currencyMoney = 100;
		Player.currencyGold = 50;
		armor.GetProgress().blueprintsCollected = 3;

		OpenItem(panel, armor);
		Click(panel.buttonUpgrade.button);
		Assert.True(_conversion.gameObject.activeSelf);
		Click(_closeConversion);
		Run(0.1f);

		Assert.False(_conversion.gameObject.activeSelf);
		Assert.Equal(1, armor.GetProgress().level);
		Assert.Equal(3, armor.GetProgress().blueprintsCollected);
		Assert.Equal(100, Player.currencyMoney);
		Assert.Equal(50, Player.currencyGold);
	}

	[Fact]
	public void CraftingTheBlueprintsALockedItemLacksSpendsScrapAndQueuesThem()
	{
		EnterMenu();
		UIItemUpgradePanel panel = UpgradePanel();
		ShowPanels();
		CurrencyManager.instance.AddCurrency(CurrencyData.Type.Scrap, 6000);

		OpenItem(panel, Item("ArmorSecond"));
		Click(panel.findBlueprintsCraft.GetComponent<Button>());
		Run(0.1f);
		Click(panel.craftingPanel.buttonBuy.button);
		Run(0.1f);

		Assert.Equal(1000, Player.currencyScrap);
		PlayerStats.PendingReward reward = Assert.Single(Player.pendingRewards);
		Assert.Equal("ArmorSecond", reward.itemIdent);
		Assert.Equal(5, reward.quantity);
	}

	[Fact]
	public void BuyingABlackMarketOfferSpendsItsPriceAndAddsItsBlueprints()
	{
		EnterMenu();
		UIBlackMarket market = BlackMarket();
		ShowPanels();
		Player.level = UIBlackMarket.unlockLevel;
		Player.currencyMoney = 10000;

		market.Show(MenuManager.Type.BlackMarket, false);
		Run(0.1f);
		// An armor piece, head... (a weapon's stat bars are not built here).
		UIBlueprintShopItem tile = Tiles(market).First(t => !t.blackMarketBlueprint.sold && !(Item(t.blackMarketBlueprint.itemIdent) is WeaponData));
		PlayerStats.BlackMarketBlueprint offer = tile.blackMarketBlueprint;
		int bought = offer.numBlueprints;
		Click(tile.button);
		Run(0.1f);
		Click(tile.shopItemPanel.buyButton.button);
		Run(0.1f);

		Assert.True(offer.sold);
		Assert.Equal(bought, Item(offer.itemIdent).GetProgress().blueprintsCollected);
		Assert.Equal(10000 - 1000 * bought, Player.currencyMoney);
		Assert.False(tile.shopItemPanel.gameObject.activeSelf);
	}

	[Fact]
	public void AShopPackIsGrantedOnlyWhenTheStorePays()
	{
		EnterMenu();
		UIShop shop = Shop();
		ShowPanels();
		Player.currencyGold = 5;
		Player.currencyMoney = 50;

		shop.Show(MenuManager.Type.Shop, false);
		Run(0.1f);
		Click(shop.scroll.content.GetComponentInChildren<UIShopItem>().button);
		UIPackShopInfo info = shop.packShopInfo;
		Click(info.buyButton.button);
		Run(0.1f);

		Assert.True(info.gameObject.activeSelf);
		Assert.False(_loading.panel.gameObject.activeSelf);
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
		UICrateConveyorBelt belt = ConveyorBelt();
		ShowPanels();
		Player.currencyGold = 25;
		Button crate = belt.container1.GetComponent<Button>();

		Click(crate);
		Run(0.1f);
		Assert.Equal(25, Player.currencyGold);
		Assert.Equal(3, Player.GetBlueprintPendingRewards().Select(r => r.itemIdent).Distinct().Count());
		Assert.Equal(MenuManager.Type.WarehouseCrateOpening, _menu.GetCurrentMenu());

		Click(crate);
		Click(belt.payPrompt.GetComponentInChildren<Button>());
		Run(0.1f);
		Assert.Equal(15, Player.currencyGold);
		Assert.Equal(6, Player.GetBlueprintPendingRewards().Count);
	}

	[Fact]
	public void AShowroomCrateBoughtWithGoldAddsItsBlueprintsAsPendingRewards()
	{
		EnterMenu();
		UICrateShowroom showroom = Showroom();
		ShowPanels();
		Player.currencyGold = 150;

		showroom.gameObject.SetActive(true);
		Run(0.1f);
		Click(showroom.buyButton.button);
		Run(0.1f);

		Assert.Equal(50, Player.currencyGold);
		Assert.Equal(3, Player.GetBlueprintPendingRewards().Count);
		Assert.Equal(CrateData.Type.Classic, showroom.crateOpening.crateType);
		Assert.Equal(MenuManager.Type.WarehouseCrateOpening, _menu.GetCurrentMenu());
	}

	// Rules the jobs rest on ---------------------------------------------------------------------

	[Fact]
	public void AConversionAsksTheGoldRoundedUpAndSendsToTheShopWhenGoldIsShort()
	{
		EnterMenu();
		UIItemUpgradePanel panel = UpgradePanel();
		ShowPanels();
		PlayerItemData armor = Item("ArmorDefault");
		armor.GetStats(2).upgradePrice = new CurrencyPrice(CurrencyData.Type.Money, 410);
		Player.currencyMoney = 100;
		Player.currencyGold = 20;
		armor.GetProgress().blueprintsCollected = 3;
		OpenItem(panel, armor);

		// 410 money at 20 a gold piece: 20.5, so 21 gold.
		Click(panel.buttonUpgrade.button);
		Assert.Equal(21, _conversion.currencyFromQuantity);
		Click(_conversion.buttonCurrency.button);
		Run(0.1f);
		Assert.True(_shopPopup.gameObject.activeSelf);
		Assert.Equal(20, Player.currencyGold);
		Assert.Equal(100, Player.currencyMoney);
		Assert.Equal(1, armor.GetProgress().level);

		Player.currencyGold = 30;
		Click(panel.buttonUpgrade.button);
		Click(_conversion.buttonCurrency.button);
		Run(0.1f);
		Assert.Equal(9, Player.currencyGold);
		Assert.Equal(100 + 21 * 20 - 410, Player.currencyMoney);
		Assert.Equal(2, armor.GetProgress().level);
	}

	[Fact]
	public void AGoldPriceTheBalanceCannotPayOpensTheShopPopupAndSpendsNothing()
	{
		EnterMenu();
		UICrateShowroom showroom = Showroom();
		ShowPanels();
		Player.currencyGold = 99;

		showroom.gameObject.SetActive(true);
		Run(0.1f);
		Click(showroom.buyButton.button);
		Run(0.1f);

		Assert.True(_shopPopup.gameObject.activeSelf);
		Assert.False(_conversion.gameObject.activeSelf);
		Assert.Equal(99, Player.currencyGold);
		Assert.Empty(Player.pendingRewards);
		Assert.Equal(MenuManager.Type.Home, _menu.GetCurrentMenu());
	}

	[Fact]
	public void CraftingIsOfferedOnceScrapWasCollectedAndCanBePaidOnlyInFull()
	{
		EnterMenu();
		UIItemUpgradePanel panel = UpgradePanel();
		ShowPanels();
		PlayerItemData item = Item("ArmorSecond");

		OpenItem(panel, item);
		Assert.False(panel.findBlueprintsCraft.gameObject.activeSelf);

		CurrencyManager.instance.AddCurrency(CurrencyData.Type.Scrap, 4999);
		panel.PopForm();
		OpenItem(panel, item);
		Click(panel.findBlueprintsCraft.GetComponent<Button>());
		Run(0.1f);
		Assert.Equal(5 * item.scrapPrice, panel.craftingPanel.buttonBuy.textAndPriceVerticalPrice.price.quantity);
		Assert.False(panel.craftingPanel.buttonBuy.button.interactable);
	}

	[Fact]
	public void BlackMarketOffersAreCappedAtTheBlueprintsAnItemCanStillTakeAndPricedPerBlueprint()
	{
		EnterMenu();
		UIBlackMarket market = BlackMarket();
		ShowPanels();
		Player.level = UIBlackMarket.unlockLevel;
		Player.currencyMoney = 5000;
		market.Show(MenuManager.Type.BlackMarket, false);
		Run(0.1f);
		market.Hide();

		// Saved offers: more blueprints than the armor's last level takes, and some for an item that
		// takes none; the tutorial offer is free.
		List<PlayerStats.BlackMarketBlueprint> offers = Player.blackMarketBlueprints;
		offers[0] = new PlayerStats.BlackMarketBlueprint { itemIdent = "ArmorDefault", numBlueprints = 5 };
		offers[1] = new PlayerStats.BlackMarketBlueprint { itemIdent = "HeadDefault", numBlueprints = 2 };
		offers[2] = new PlayerStats.BlackMarketBlueprint { itemIdent = "HeadSecond", numBlueprints = 2, isTutorial = true };
		market.Show(MenuManager.Type.BlackMarket, false);
		Run(0.1f);

		UIBlueprintShopItem[] tiles = Tiles(market);
		Assert.Equal(3, offers[0].numBlueprints);
		Assert.Equal(3000, tiles[0].blueprintContainer.GetComponentInChildren<UIBlueprint>().price.quantity);
		Assert.True(offers[1].sold);
		Click(tiles[2].button);
		Run(0.1f);
		Click(tiles[2].shopItemPanel.buyButton.button);
		Run(0.1f);
		Assert.Equal(5000, Player.currencyMoney);
		Assert.Equal(2, Item("HeadSecond").GetProgress().blueprintsCollected);
		Click(tiles[0].button);
		Run(0.1f);
		Click(tiles[0].shopItemPanel.buyButton.button);
		Run(0.1f);
		Assert.Equal(2000, Player.currencyMoney);
		Assert.Equal(3, Item("ArmorDefault").GetProgress().blueprintsCollected);
	}

	// The player and the data ---------------------------------------------------------------------

	/// <summary>
	/// The game's data as these jobs need it (its assets would hold it): money converts at 20 a gold
	/// piece, the default armor has a second level, the crates loot up to rare items and have their
	/// belt prefab, the campaign's missions exist, and the shop sells a one-time pack.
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
			crate.conveyorBelt = Engine.CreatePrefab("ConveyorBeltCrate").transform;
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

	/// <summary>Starts the game as a player does and waits for the menu; then builds the menu's shared parts.</summary>
	void EnterMenu()
	{
		ShapeData();
		SceneManager.LoadScene("Start");
		RunUntil(() => InScene("Menu"));
		_canvas = new GameObject("SpendingCanvas", typeof(RectTransform)).transform;
		_canvas.gameObject.SetActive(false);
		MenuParts();
	}

	/// <summary>Switches the built panels on, as the scene's objects come to life.</summary>
	void ShowPanels()
	{
		_canvas.gameObject.SetActive(true);
		Run(0.1f);
	}

	/// <summary>What the armory does when an item is picked: the upgrade form opens on it.</summary>
	void OpenItem(UIItemUpgradePanel panel, PlayerItemData item)
	{
		panel.item = item;
		panel.PushForm();
		Run(0.1f);
	}

	/// <summary>A tap on a button: it must be on screen and interactable.</summary>
	static void Click(Button button)
	{
		Assert.True(button.gameObject.activeInHierarchy && button.IsInteractable(), button.name + " cannot be tapped");
		button.onClick.Invoke();
	}

	/// <summary>Claims each currency reward the rewards panel shows, until it has closed.</summary>
	void ClaimCurrencyRewards()
	{
		Assert.True(_currencyReward.gameObject.activeSelf);
		while (_currencyReward.gameObject.activeSelf)
		{
			Click(_claimCurrency);
			Run(0.6f);
		}
		RunUntil(() => !_rewards.gameObject.activeSelf);
	}

	static UIBlueprintShopItem[] Tiles(UIBlackMarket market)
	{
		return new[] { market.item1, market.item2, market.item3, market.item4, market.item5, market.item6 };
	}

	// The menu's panels, as the Menu scene holds them ---------------------------------------------

	/// <summary>
	/// What every spending panel leans on: the screen stack, the header, the pending rewards, the
	/// loading cover, and the conversion panel and shop popup hung on the menu's CurrencyManager.
	/// </summary>
	void MenuParts()
	{
		// The screen stack only: its menus are the Menu scene's, so it is kept disabled and only
		// records the screens pushed.
		_menu = Add<MenuManager>(_canvas, "MenuManager");
		_menu.enabled = false;
		_menu.fadeScreen = Add<FadeScreen>(_menu.transform, "Fade");
		_menu.fadeScreen.fadeImage = Add<Image>(_menu.fadeScreen.transform, "FadeImage");

		UIHeader header = Add<UIHeader>(_canvas, "Header");
		header.canvasGroup = header.gameObject.AddComponent<CanvasGroup>();
		header.swallowTouches = Node(header.transform, "SwallowTouches");
		header.messagesScroll = Add<UIMessagesScroll>(header.transform, "Messages");
		header.messagesScroll.scroll = Scroll(header.messagesScroll.transform);
		UIMessage message = Prefab<UIMessage>("Message");
		message.textMessage = Add<Text>(message.transform, "Text");
		message.previewContainer = Node(message.transform, "Preview");
		header.messagesScroll.messagePrefab = message;
		header.messageUpgradeWeaponTransformPrefab = Engine.CreatePrefab("UpgradeWeaponMessage").transform;

		_rewards = Add<UIPendingRewards>(_canvas, "PendingRewards");
		_currencyReward = Add<UICurrencyRewardPanel>(_rewards.transform, "CurrencyReward");
		_currencyReward.gameObject.SetActive(false);
		_currencyReward.graphicsRoot = Node(_currencyReward.transform, "Graphics");
		_currencyReward.glowStar1 = Add<Image>(_currencyReward.graphicsRoot, "GlowStar1");
		_currencyReward.glowStar2 = Add<Image>(_currencyReward.graphicsRoot, "GlowStar2");
		_currencyReward.glowText = Add<Image>(_currencyReward.graphicsRoot, "GlowText");
		_currencyReward.rewardIcon = Add<Image>(_currencyReward.graphicsRoot, "Icon");
		_currencyReward.rewardQuantityText = Add<Text>(_currencyReward.graphicsRoot, "Quantity");
		_currencyReward.popupAnimation = Add<CanvasAnimation>(_currencyReward.graphicsRoot, "Popup");
		_currencyReward.rewardFlash = Node(_currencyReward.transform, "Flash");
		_claimCurrency = Tap(_currencyReward.graphicsRoot, "Claim", _currencyReward.OnClickButtonClaim);
		_rewards.currencyRewardPanel = _currencyReward;
		_rewards.unlockItemPanel = UnlockItemPanel(_rewards.transform);
		_rewards.hideAnimation = Add<CanvasAnimation>(_canvas, "PendingRewardsHide");
		_rewards.hideAnimation.enabled = false;
		_rewards.hideAnimation.target_manual = _rewards.gameObject;
		_rewards.hideAnimation.deactivateOnFinish = true;

		_loading = Add<LoadingScreenManager>(_canvas, "LoadingScreen");
		_loading.panel = Node(_loading.transform, "Panel");
		_loading.panel.gameObject.SetActive(false);

		_shopPopup = Add<UIShopPopup>(_canvas, "ShopPopup");
		_shopPopup.gameObject.SetActive(false);
		_shopPopup.currencyType = CurrencyData.Type.Gold;
		_shopPopup.title = Add<Text>(_shopPopup.transform, "Title");
		_shopPopup.description = Add<Text>(_shopPopup.transform, "Description");

		_conversion = Add<UICurrencyConversionPanel>(_canvas, "CurrencyConversion");
		_conversion.gameObject.SetActive(false);
		_conversion.title = Add<Text>(_conversion.transform, "Title");
		_conversion.description = Add<Text>(_conversion.transform, "Description");
		_conversion.buttonCurrency = FormButton(_conversion.transform, "Accept", UIFormButton.ButtonType.TextAndPriceVertical);
		_conversion.buttonCurrency.button.onClick.AddPersistentListener(_conversion.OnAcceptButtonClick);
		_closeConversion = Tap(_conversion.transform, "Close", _conversion.OnCloseButtonClick);
		_conversion.shopPopup = _shopPopup;

		CurrencyManager.instance.currencyConversionPanel = _conversion;
		CurrencyManager.instance.shopPopup = _shopPopup;
	}

	static UIUnlockItemPanel UnlockItemPanel(Transform parent)
	{
		UIUnlockItemPanel panel = Add<UIUnlockItemPanel>(parent, "UnlockItem");
		panel.gameObject.SetActive(false);
		panel.graphicsRoot = Node(panel.transform, "Graphics");
		panel.glowStar1 = Add<Image>(panel.graphicsRoot, "GlowStar1");
		panel.glowStar2 = Add<Image>(panel.graphicsRoot, "GlowStar2");
		panel.glowText = Add<Image>(panel.graphicsRoot, "GlowText");
		panel.itemIcon = Add<Image>(panel.graphicsRoot, "Icon");
		panel.itemNameText = Add<Text>(panel.graphicsRoot, "Name");
		panel.popupAnimation = Add<CanvasAnimation>(panel.graphicsRoot, "Popup");
		panel.rewardFlash = Node(panel.transform, "Flash");
		return panel;
	}

	/// <summary>The armory's item form, with its "find blueprints" section and the crafting form it opens.</summary>
	UIItemUpgradePanel UpgradePanel()
	{
		UIItemUpgradePanel panel = Add<UIItemUpgradePanel>(_canvas, "ItemUpgrade");
		panel.gameObject.SetActive(false);
		Transform t = panel.transform;
		panel.header = Header(t);
		panel.stats = Stats(t);
		panel.blueprint = Card(Add<UIBlueprint>(t, "Blueprint"));
		panel.blueprintCollected = Add<UIBlueprintCollectedText>(t, "Collected");
		panel.blueprintCollected.text = Add<Text>(panel.blueprintCollected.transform, "Text");
		panel.slider = Add<UIUpgradeSlider>(t, "UpgradeSlider");
		panel.slider.slider = Add<Slider>(panel.slider.transform, "Slider");
		panel.buttonUpgrade = FormButton(t, "Upgrade", UIFormButton.ButtonType.TextAndPriceVertical);
		panel.buttonUpgrade.button.onClick.AddPersistentListener(panel.OnUpgradeButtonClicked);
		panel.buttonUpgrade.spendCallback.AddPersistentListener(panel.OnUpgradeBought);
		panel.itemUpgradedContainer = Node(t, "Upgraded");
		panel.itemUpgradedTextPrefab = Engine.CreatePrefab("ItemUpgradedText").transform;

		panel.findBlueprintsRoot = Node(t, "FindBlueprints");
		panel.findBlueprintsLeftText = Add<Text>(panel.findBlueprintsRoot, "Left");
		panel.findBlueprintsNoLocationText = Add<Text>(panel.findBlueprintsRoot, "NoLocation");
		Transform buttons = panel.findBlueprintsButtonContainer = Node(panel.findBlueprintsRoot, "Buttons");
		panel.findBlueprintsStage = Node(buttons, "Stage");
		panel.findBlueprintsCrateClassic = Node(buttons, "CrateClassic");
		panel.findBlueprintsCratePremium = Node(buttons, "CratePremium");
		panel.findBlueprintsCrateEpic = Node(buttons, "CrateEpic");
		panel.findBlueprintsBlackMarket = Node(buttons, "BlackMarket");
		panel.findBlueprintsPack = Node(buttons, "Pack");
		panel.findBlueprintsCraft = Tap(buttons, "Craft", panel.OnFindBlueprintCraftClicked).transform;
		panel.findBlueprintsSlotsRoot = Node(panel.findBlueprintsRoot, "Slots");
		for (int i = 0; i < 3; i++)
		{
			Node(panel.findBlueprintsSlotsRoot, "Slot" + i);
		}

		UICraftingPanel crafting = Add<UICraftingPanel>(_canvas, "Crafting");
		crafting.gameObject.SetActive(false);
		crafting.uiBlueprint = Card(Add<UIBlueprint>(crafting.transform, "Blueprint"));
		crafting.buttonBuy = FormButton(crafting.transform, "Craft", UIFormButton.ButtonType.TextAndPriceHorizontal);
		crafting.buttonBuy.spendCallback.AddPersistentListener(crafting.OnBlueprintsCrafted);
		crafting.imageIconBlueprint = Add<Image>(crafting.transform, "IconBlueprint");
		crafting.textBlueprintDescription = Add<Text>(crafting.transform, "Description");
		crafting.canvasGroup = crafting.gameObject.AddComponent<CanvasGroup>();
		panel.craftingPanel = crafting;
		return panel;
	}

	/// <summary>The black market's six tiles and the offer form they open.</summary>
	UIBlackMarket BlackMarket()
	{
		Transform t = Node(_canvas, "BlackMarket");
		t.gameObject.SetActive(false);
		t.gameObject.AddComponent<UIVisibility>();
		UIBlackMarket market = t.gameObject.AddComponent<UIBlackMarket>();
		market.textRemainingTime = Add<Text>(t, "RemainingTime");
		market.buttonRefreshBuy = FormButton(t, "Refresh", UIFormButton.ButtonType.TextAndPriceVertical);
		market.refreshAnimation = Add<CanvasAnimation>(t, "RefreshAnimation");

		UIBlueprintShopItemPanel offer = Add<UIBlueprintShopItemPanel>(_canvas, "BlackMarketOffer");
		offer.gameObject.SetActive(false);
		offer.uiBlueprint = Card(Add<UIBlueprint>(offer.transform, "Blueprint"));
		offer.header = Header(offer.transform);
		offer.stats = Stats(offer.transform);
		offer.buyButton = FormButton(offer.transform, "Buy", UIFormButton.ButtonType.TextAndPriceVertical);
		offer.buyButton.spendCallback.AddPersistentListener(offer.DidBuyItem);
		offer.rootDescription = Node(offer.transform, "Description");
		offer.imageIconBlueprint = Add<Image>(offer.rootDescription, "IconBlueprint");
		offer.textBlueprintDescription = Add<Text>(offer.rootDescription, "Text");
		offer.textBlueprintsLeft = Add<Text>(offer.transform, "BlueprintsLeft");

		UIBlueprint card = Card(Prefab<UIBlueprint>("BlueprintCard"));
		UIBlueprintShopItem[] tiles = new UIBlueprintShopItem[6];
		for (int i = 0; i < tiles.Length; i++)
		{
			UIBlueprintShopItem tile = tiles[i] = Add<UIBlueprintShopItem>(t, "Item" + (i + 1));
			tile.uiBlueprintPrefab = card;
			tile.blueprintContainer = Node(tile.transform, "Container");
			tile.shopItemPanel = offer;
			tile.button = tile.gameObject.AddComponent<Button>();
			tile.button.onClick.AddPersistentListener(tile.OnClick);
			tile.buttonRaycast = Add<Image>(tile.transform, "Raycast");
		}
		market.item1 = tiles[0];
		market.item2 = tiles[1];
		market.item3 = tiles[2];
		market.item4 = tiles[3];
		market.item5 = tiles[4];
		market.item6 = tiles[5];
		return market;
	}

	/// <summary>The shop's list of offers, its offer card prefab and the pack form.</summary>
	UIShop Shop()
	{
		UIShop shop = Add<UIShop>(_canvas, "Shop");
		shop.gameObject.SetActive(false);
		shop.scroll = Scroll(shop.transform);

		UIShopItem card = Prefab<UIShopItem>("ShopItem");
		Transform c = card.transform;
		card.button = card.gameObject.AddComponent<Button>();
		card.button.onClick.AddPersistentListener(card.OnClick);
		card.itemIconContainer = Node(c, "Icon");
		card.textTitle = Add<Text>(c, "Title");
		card.textSubtitle = Add<Text>(c, "Subtitle");
		card.textFooter = Add<Text>(c, "Footer");
		card.soldOut = Node(c, "SoldOut");
		card.oneTimeBonusRoot = Node(c, "OneTimeBonus");
		card.oneTimeQuantityText = Add<Text>(card.oneTimeBonusRoot, "Quantity");
		card.limitedTimeOfferRoot = Node(c, "LimitedTimeOffer");
		card.limitedTimeOfferLeftText = Add<Text>(card.limitedTimeOfferRoot, "Left");
		shop.currencyShopItemPrefab = c;

		UIPackShopInfo info = Add<UIPackShopInfo>(_canvas, "PackShopInfo");
		info.gameObject.SetActive(false);
		Transform t = info.transform;
		info.previewIconContainer = Node(t, "Preview");
		info.textPackHeader = Add<Text>(t, "Header");
		info.packRowsContainer = Node(t, "Rows");
		UIPackShopRow row = Prefab<UIPackShopRow>("PackRow");
		row.rowIcon = Add<Image>(row.transform, "Icon");
		row.rowDescription = Add<Text>(row.transform, "Description");
		row.rowButton = row.button = row.gameObject.AddComponent<Button>();
		info.packRowPrefab = row;
		info.buyButton = FormButton(t, "Buy", UIFormButton.ButtonType.Text);
		info.buyButton.button.onClick.AddPersistentListener(info.OnBuyButtonClicked);
		info.buyButtonOffer = FormButton(t, "BuyOffer", UIFormButton.ButtonType.Text);
		info.buyButtonOfferOriginalPriceText = Add<Text>(t, "OriginalPrice");
		info.buyButtonOfferOffQuantityText = Add<Text>(t, "OffQuantity");
		info.buyButtonOfferOffText = Add<Text>(t, "Off");
		info.morePacksButton = FormButton(t, "MorePacks", UIFormButton.ButtonType.Text);
		info.limitedTimeOfferRoot = Node(t, "LimitedTimeOffer");
		info.limitedTimeOfferLeftText = Add<Text>(info.limitedTimeOfferRoot, "Left");
		shop.packShopInfo = info;
		return shop;
	}

	/// <summary>The warehouse's conveyor belt: a tap on the first crate opens it, or its pay prompt.</summary>
	UICrateConveyorBelt ConveyorBelt()
	{
		UICrateConveyorBelt belt = Add<UICrateConveyorBelt>(_canvas, "ConveyorBelt");
		Transform t = belt.transform;
		belt.container1 = Tap(t, "Crate1", belt.OnCrateButtonClicked).transform;
		belt.container2 = Node(t, "Crate2");
		belt.container3 = Node(t, "Crate3");
		belt.rootPrompt = Node(t, "Prompt");
		belt.freePrompt = Node(belt.rootPrompt, "Free");
		belt.payPrompt = Node(belt.rootPrompt, "Pay");
		Tap(belt.payPrompt, "PayButton", belt.OnPromptButtonClicked);
		belt.payPrice = Price(belt.payPrompt);
		belt.remainingRoot = Node(t, "Remaining");
		belt.remainingText = Add<Text>(belt.remainingRoot, "Text");
		belt.remainingAdditive = Node(t, "RemainingAdditive");
		belt.arrowsAdditive = Node(t, "ArrowsAdditive");
		belt.getItNowButton = Node(t, "GetItNow");
		belt.slider = Add<Slider>(t, "Slider");
		belt.crateOpening = CrateOpening();
		return belt;
	}

	/// <summary>The warehouse's showroom of the classic crate.</summary>
	UICrateShowroom Showroom()
	{
		UICrateShowroom showroom = Add<UICrateShowroom>(_canvas, "CrateShowroom");
		showroom.gameObject.SetActive(false);
		Transform t = showroom.transform;
		showroom.crateType = CrateData.Type.Classic;
		showroom.scroll = Add<ScrollRectBlueprintShowRoom>(t, "Loot");
		showroom.scroll.scroll = Scroll(showroom.scroll.transform);
		showroom.scroll.blueprintPrefab = Card(Prefab<UIBlueprint>("BlueprintCard"));
		showroom.crateOpening = CrateOpening();
		showroom.crateName = Add<Text>(t, "Name");
		showroom.textNumBlueprints = Add<Text>(t, "NumBlueprints");
		showroom.textRarity = Add<Text>(t, "Rarity");
		showroom.cratePreview = Add<Image>(t, "Preview");
		showroom.buyButton = FormButton(t, "Buy", UIFormButton.ButtonType.TextAndPriceVertical);
		showroom.buyButton.spendCallback.AddPersistentListener(showroom.OnBuyCrate);
		showroom.videoButton = FormButton(t, "Video", UIFormButton.ButtonType.Text);
		showroom.videoButtonFooterText = Add<Text>(t, "VideoFooter");
		showroom.orText = Add<Text>(t, "Or");
		showroom.nextVideo = Node(t, "NextVideo");
		showroom.nextVideoFooterText = Add<Text>(showroom.nextVideo, "Footer");
		return showroom;
	}

	/// <summary>The warehouse's crate opening screen, off until the warehouse shows it.</summary>
	UICrateOpening CrateOpening()
	{
		UICrateOpening opening = Add<UICrateOpening>(_canvas, "CrateOpening");
		opening.gameObject.SetActive(false);
		return opening;
	}

	// Parts ---------------------------------------------------------------------------------------

	static Transform Node(Transform parent, string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go.transform;
	}

	static T Add<T>(Transform parent, string name) where T : Component
	{
		return Node(parent, name).gameObject.AddComponent<T>();
	}

	static T Prefab<T>(string name) where T : Component
	{
		GameObject go = Engine.CreatePrefab(name);
		go.AddComponent<RectTransform>();
		return go.AddComponent<T>();
	}

	/// <summary>A button wired, as the scene does, to the given call.</summary>
	static Button Tap(Transform parent, string name, UnityAction onClick)
	{
		Button button = Add<Button>(parent, name);
		button.onClick.AddPersistentListener(onClick);
		return button;
	}

	static ScrollRect Scroll(Transform parent)
	{
		ScrollRect scroll = Add<ScrollRect>(parent, "Scroll");
		scroll.viewport = (RectTransform)Node(scroll.transform, "Viewport");
		scroll.content = (RectTransform)Node(scroll.viewport, "Content");
		return scroll;
	}

	static UICurrencyPrice Price(Transform parent)
	{
		UICurrencyPrice price = Add<UICurrencyPrice>(parent, "Price");
		price.quantityText = Add<Text>(price.transform, "Quantity");
		price.icon = Add<Image>(price.transform, "Icon");
		return price;
	}

	/// <summary>A UIFormButton with its Button and the roots, texts and prices of every layout.</summary>
	static UIFormButton FormButton(Transform parent, string name, UIFormButton.ButtonType type)
	{
		Transform t = Node(parent, name);
		Button button = t.gameObject.AddComponent<Button>();
		UIFormButton form = t.gameObject.AddComponent<UIFormButton>();
		form.type = type;
		form.button = button;
		form.featuredButtonImage = t.gameObject.AddComponent<Image>();
		form.soundClick = t.gameObject.AddComponent<UISoundClick>();
		form.normalRoot = Node(t, "Normal");
		form.normalText = Add<Text>(form.normalRoot, "Text");
		form.iconRoot = Node(t, "Icon");
		form.iconText = Add<Text>(form.iconRoot, "Text");
		form.icon = Add<Image>(form.iconRoot, "Image");
		form.textAndPriceVerticalRoot = Node(t, "TextAndPriceVertical");
		form.textAndPriceVerticalText = Add<Text>(form.textAndPriceVerticalRoot, "Text");
		form.textAndPriceVerticalPrice = Price(form.textAndPriceVerticalRoot);
		form.textAndPriceHorizontalRoot = Node(t, "TextAndPriceHorizontal");
		form.textAndPriceHorizontalText = Add<Text>(form.textAndPriceHorizontalRoot, "Text");
		form.textAndPriceHorizontalPrice = Price(form.textAndPriceHorizontalRoot);
		form.noTextAndPriceRoot = Node(t, "NoTextAndPrice");
		form.noTextAndPricePrice = Price(form.noTextAndPriceRoot);
		form.shining = Node(t, "Shining");
		return form;
	}

	/// <summary>A blueprint card with the parts it draws an item or currency card with.</summary>
	static UIBlueprint Card(UIBlueprint card)
	{
		Transform t = card.transform;
		card.animator = card.gameObject.AddComponent<Animator>();
		card.itemType = Add<Text>(t, "ItemType");
		card.itemName = Add<Text>(t, "ItemName");
		card.itemImage = Add<Image>(t, "ItemImage");
		card.backgroundImage = Add<Image>(t, "Background");
		card.glowBackground = Add<Image>(t, "GlowBackground");
		card.glowFrame = Add<Image>(t, "GlowFrame");
		card.glowBar = Add<Image>(t, "GlowBar");
		card.effectsRawImage = Add<RawImage>(t, "Effects");
		card.rarityRoot = Node(t, "Rarity");
		card.upgradeArrow = Node(t, "UpgradeArrow");
		card.soldOutRoot = Node(t, "SoldOut");
		card.discoverPriceRoot = Node(t, "DiscoverPrice");
		card.multiBlueprintBackgroundRoot = Node(t, "MultiBackground");
		card.multiBlueprintBackgroundImages = new Image[0];
		card.multiBlueprintInfoRoot = Node(t, "MultiInfo");
		card.multiBlueprintNumText = Add<Text>(card.multiBlueprintInfoRoot, "Num");
		card.footerRoot = Node(t, "Footer");
		card.footerInfoRoot = Node(card.footerRoot, "Info");
		card.footerInfoIconBlueprint = Add<Image>(card.footerInfoRoot, "IconBlueprint");
		card.footerInfoIconCurrency = Add<Image>(card.footerInfoRoot, "IconCurrency");
		card.footerPriceRoot = Node(card.footerRoot, "Price");
		card.currencyPrice = Price(card.footerPriceRoot);
		card.rarityCurrencyColor = new UIBlueprint.UIBlueprintRarityColor();
		card.rarityCommonColor = new UIBlueprint.UIBlueprintRarityColor();
		card.rarityRareColor = new UIBlueprint.UIBlueprintRarityColor();
		card.rarityEpicColor = new UIBlueprint.UIBlueprintRarityColor();
		card.rarityLegendaryColor = new UIBlueprint.UIBlueprintRarityColor();
		return card;
	}

	/// <summary>An item's header: name, stars, level bars, and the weapon's ammo, magazine and DPS.</summary>
	static UIItemHeader Header(Transform parent)
	{
		UIItemHeader header = Add<UIItemHeader>(parent, "Header");
		Transform t = header.transform;
		header.itemName = Add<Text>(t, "Name");
		header.subTypeName = Add<Text>(t, "SubType");
		header.description = Add<Text>(t, "Description");
		header.ammoName = Add<Text>(t, "Ammo");
		header.ammoImage = Add<Image>(t, "AmmoImage");
		header.magazineName = Add<Text>(t, "Magazine");
		header.magazineImage = Add<Image>(t, "MagazineImage");
		header.dps = Add<UIDps>(t, "Dps");
		header.dps.valueText = Add<Text>(header.dps.transform, "Value");
		header.dps.upgradeText = Add<Text>(header.dps.transform, "Upgrade");

		header.level = Add<UIItemLevel>(t, "Stars");
		UIItemStar star = Prefab<UIItemStar>("Star");
		star.starOff = Add<Image>(star.transform, "Off");
		star.starOn = Add<Image>(star.transform, "On");
		star.starGlow = Add<Image>(star.transform, "Glow");
		star.halo = Node(star.transform, "Halo");
		header.level.starPrefab = star;

		header.levelBars = Add<UIItemLevelBars>(t, "LevelBars");
		header.levelBars.container = Node(header.levelBars.transform, "Bars");
		UILevelBar bar = Prefab<UILevelBar>("LevelBar");
		bar.image = bar.gameObject.AddComponent<Image>();
		header.levelBars.barPrefab = bar;
		return header;
	}

	/// <summary>An item's stat bars (the items here have no stats to draw) and their upgrade sound.</summary>
	static UIItemStats Stats(Transform parent)
	{
		UIItemStats stats = Add<UIItemStats>(parent, "Stats");
		stats.audioSourceUpgrade = stats.gameObject.AddComponent<AudioSource>();
		return stats;
	}
}
