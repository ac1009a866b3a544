/*
 * Builds the menu scene's object tree in code and sets every component field and button listener
 * before any of it wakes. Build drives everything else: it makes a standalone CurrencyManager and
 * an inactive canvas, then calls the header, form, screen, tutorial, currency and reward builders.
 * Each builder creates child objects through the Node, Hidden, Add, Label and Picture helpers and
 * returns the component it made, so Build can store it on MenuManager or UICanvasMenu. Some
 * builders need what earlier ones returned, so the order of calls in Build matters. The prefab
 * builders make detached template objects that screens, scrolls and forms hold in their prefab
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Menu" scene made in code, as Unity would load it: the currency manager and the menu canvas,
/// with MenuManager, the header, the seven screens, the forms, the tutorials, the pending rewards,
/// the loading cover and the screen transitions. The canvas is built switched off and switched on
/// at the end, so every field is set before the objects wake, as when a scene loads.
/// </summary>
public static partial class MenuScene
{
	/// <summary>
	/// Every object made here is a new GameObject, so a second call builds a second, independent
	/// menu tree and a second CurrencyManager.
	/// </summary>
	public static void Build()
	{
		// The currency manager sits on its own root object outside the canvas, so it is active
		// from the start. Its shop popup and conversion panel fields stay unset until
		// BuildCurrencyPanels fills them near the end of Build.
		CurrencyManager currencyManager = new GameObject("CurrencyManager").AddComponent<CurrencyManager>();

		GameObject canvas = new GameObject("CanvasMenu", typeof(RectTransform));
		canvas.SetActive(false);
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1920f, 1080f);
		canvas.AddComponent<Canvas>();
		Transform root = canvas.transform;

		// MenuManager sits on the canvas object itself, so it shares the canvas's activation and
		// wakes only when the canvas is switched on.
		MenuManager menu = canvas.AddComponent<MenuManager>();
		menu.minLevelForShowingReview = new[] { 2, 4 };
		// "Menus" holds the seven screens, each built inactive. "Forms" holds the pop-up forms,
		// and MenuManager keeps that node as formsRoot.
		Transform menus = Node(root, "Menus");
		// The header is built before BuildForms because BuildForms writes menu.header.energyPanel.
		// Swapping these calls would make that write go through a null header.
		menu.header = BuildHeader(root, menu);
		Transform forms = Node(root, "Forms");
		menu.formsRoot = forms;
		BuildForms(forms, menu);
		// The warehouse is built here and only stored on menu further down. It comes before the
		// home screen because the home's crate conveyor belt takes the warehouse's crate opening
		// component.
		UIWarehouse warehouse = BuildWarehouse(menus);
		menu.home = BuildHome(menus, menu, warehouse.crateOpening);
		// Settings receives the forms root and the finished home screen, so it has to come after
		// BuildHome has set menu.home.
		Settings(forms, (UIHome)menu.home);
		menu.campaign = BuildCampaign(menus, forms);
		menu.events = BuildEvents(menus, forms);
		menu.armory = BuildArmory(menus, forms);
		menu.warehouse = warehouse;
		menu.blackMarket = BuildBlackMarket(menus, forms);
		// BuildShop takes menu.packShopInfoPanel, which BuildForms set above, so the forms must
		// already be built when the shop is made.
		menu.shop = BuildShop(menus, menu.packShopInfoPanel);
		BuildTutorials(root, menu);
		// CloseButtons runs after every screen and the tutorials have added their forms, so the
		// forms root is complete when it is called.
		CloseButtons(forms);

		// The fade screen, touch blocker and screen animations are direct children of the canvas
		// root, not of Menus or Forms.
		menu.fadeScreen = Add<FadeScreen>(root, "FadeScreen");
		menu.fadeScreen.fadeImage = Picture(menu.fadeScreen.transform, "FadeImage");
		// The touch blocker covers the wait before an offer opens; the back key waits too.
		menu.touchBlocker = Hidden(root, "TouchBlocker");
		menu.touchBlocker.gameObject.AddComponent<AndroidBackButtonInhibitor>();
		// A pushed screen slides in from the right, a popped one from the left.
		menu.animationIn = ScreenAnimation(root, "AnimationIn", 1920f);
		// The out animation mirrors the in one: it starts at -1920, one canvas width to the left,
		// and both end at x = 0.
		menu.animationOut = ScreenAnimation(root, "AnimationOut", -1920f);

		// The currency panels go under the canvas root rather than the forms root. Because they
		// are added after all the screens, they are later siblings and are drawn above them.
		BuildCurrencyPanels(root, currencyManager);
		// What the store's purchases cover the screen with while they wait.
		LoadingScreenManager loading = Add<LoadingScreenManager>(root, "LoadingScreen");
		// The loading panel starts inactive under an active LoadingScreenManager object. The
		// manager therefore wakes with the canvas while its panel stays hidden.
		loading.panel = Hidden(loading.transform, "Panel");

		// UICanvasMenu reads the armory's item scroll back from the armory screen, so BuildArmory
		// must have run before this point.
		UICanvasMenu canvasMenu = canvas.AddComponent<UICanvasMenu>();
		canvasMenu.armoryItemsScroll = ((UIArmory)menu.armory).itemsScroll;
		canvasMenu.pendingRewards = BuildPendingRewards(root);

		// Switching the canvas on wakes only objects whose own active flag is on. Every screen,
		// form and panel made with Hidden stays inactive and wakes the first time something
		// activates it.
		canvas.SetActive(true);
	}

	// Screens -----------------------------------------------------------------------------------

	static UIHome BuildHome(Transform menus, MenuManager menu, UICrateOpening crateOpening)
	{
		UIHome home = Hidden<UIHome>(menus, "Home");
		Transform t = home.transform;
		// Each home button pushes its matching MenuManager type. The shop button needs no badge or
		// lock, so its transform is not kept.
		Transform campaign = MenuButton(t, "ButtonCampaign", menu, MenuManager.Type.Campaign);
		Transform events = MenuButton(t, "ButtonEvents", menu, MenuManager.Type.Events);
		Transform armory = MenuButton(t, "ButtonArmory", menu, MenuManager.Type.Armory);
		Transform warehouse = MenuButton(t, "ButtonWarehouse", menu, MenuManager.Type.Warehouse);
		Transform blackMarket = MenuButton(t, "ButtonBlackMarket", menu, MenuManager.Type.BlackMarket);
		MenuButton(t, "ButtonShop", menu, MenuManager.Type.Shop);
		// Notification badges go on the armory and warehouse buttons, and level locks on the
		// events, warehouse and black market buttons. Each is a child of its button, so it moves
		// and hides with it.
		home.notificationArmory = Notification(armory);
		home.notificationWarehouse = Notification(warehouse);
		home.lockedByLevelSpecialEvents = LockedByLevel(events);
		home.lockedByLevelWarehouse = LockedByLevel(warehouse);
		home.lockedByLevelBlackMarket = LockedByLevel(blackMarket);
		// The belt is handed the warehouse's crate opening, built earlier. A tap on the home
		// screen can thus act on the opening that lives on the warehouse screen.
		home.crateConveyorBelt = ConveyorBelt(t, crateOpening).transform;
		home.androidExitGamePrompt = ExitPrompt(home);
		// The back key on Home asks whether to leave the game.
		BackKeyButton(t, "AndroidExitGameButton").onClick.AddPersistentListener(home.OnAndroidExitGameButtonClicked);
		return home;
	}

	static UICampaign BuildCampaign(Transform menus, Transform forms)
	{
		UICampaign campaign = Hidden<UICampaign>(menus, "Campaign");
		UIRegionsScroll regions = Add<UIRegionsScroll>(campaign.transform, "RegionsScroll");
		// Scroll puts Viewport and Content under the scroll object. The horizontal layout goes on
		// Content, where the region entries are laid out side by side.
		regions.scroll = Scroll(regions.transform);
		regions.scrollHorizontalLayout = regions.scroll.content.gameObject.AddComponent<HorizontalLayoutGroup>();
		regions.regionExpandablePrefab = RegionExpandablePrefab();
		// The stage info panel is made under the forms root, not inside the campaign screen. The
		// same component is stored twice: as the scroll's stagePanel and as the campaign's
		// stageInfo.
		regions.stagePanel = StageInfoPanel(forms);
		campaign.regionsScroll = regions;
		campaign.stageInfo = regions.stagePanel;
		return campaign;
	}

	static UIEvents BuildEvents(Transform menus, Transform forms)
	{
		UIEvents events = Hidden<UIEvents>(menus, "Events");
		UISpecialEventsScroll scroll = Add<UISpecialEventsScroll>(events.transform, "EventsScroll");
		scroll.scroll = Scroll(scroll.transform);
		scroll.scrollHorizontalLayout = scroll.scroll.content.gameObject.AddComponent<HorizontalLayoutGroup>();
		scroll.specialEventButtonPrefab = SpecialEventButtonPrefab();
		// As with the campaign, the info panel lives under the forms root, and one component is
		// referenced by both the scroll and the events screen.
		scroll.specialEventInfoPanel = SpecialEventInfoPanel(forms);
		events.scroll = scroll;
		events.specialEventInfo = scroll.specialEventInfoPanel;
		return events;
	}

	static UIArmory BuildArmory(Transform menus, Transform forms)
	{
		UIArmory armory = Hidden<UIArmory>(menus, "Armory");
		Transform t = armory.transform;

		armory.categoriesRoot = Node(t, "Categories");
		// Nine category buttons, one per listed item type, named from the enum value, for example
		// CategoryWeapon or CategoryHead. Each records its type in itemType, and no click listener
		// is added here.
		foreach (PlayerItemData.Type type in new[] { PlayerItemData.Type.Weapon, PlayerItemData.Type.Trunk, PlayerItemData.Type.Armor,
			PlayerItemData.Type.Legs, PlayerItemData.Type.Boots, PlayerItemData.Type.Bandana, PlayerItemData.Type.Glasses,
			PlayerItemData.Type.Grenade, PlayerItemData.Type.Head })
		{
			UIArmoryCategoryButton category = Add<UIArmoryCategoryButton>(armory.categoriesRoot, "Category" + type);
			category.button = category.gameObject.AddComponent<Button>();
			category.itemType = type;
		}

		armory.itemsRoot = Node(t, "Items");
		armory.itemsScroll = ItemsScroll(armory.itemsRoot);
		// The returned info panel is used only to set its upgradePanel, and no armory field holds
		// it. The upgrade form itself goes under the forms root.
		ItemInfoPanel(armory.itemsRoot).upgradePanel = ItemUpgradePanel(forms);

		armory.armoryRestrictions = Add<UIArmoryRestrictions>(t, "Restrictions");
		armory.armoryRestrictions.restrictionsContainer = Node(armory.armoryRestrictions.transform, "Rows");
		// The restriction row template is a detached prefab. Only the restrictions component holds
		// it, next to the Rows container.
		armory.armoryRestrictions.restrictionRowPrefab = RestrictionRowPrefab();
		return armory;
	}

	static UIWarehouse BuildWarehouse(Transform menus)
	{
		UIWarehouse warehouse = Hidden<UIWarehouse>(menus, "Warehouse");
		Transform t = warehouse.transform;

		// The crate opening is made first among the warehouse's three parts, because both the
		// showroom and the home's conveyor belt point at it.
		UICrateOpening opening = Add<UICrateOpening>(t, "CrateOpening");
		opening.container = Node(opening.transform, "Container");
		opening.textRoot = Node(opening.transform, "Text");
		// The opening and the showroom both start on the Classic crate type.
		opening.crateType = CrateData.Type.Classic;

		UICrateShowroom showroom = Add<UICrateShowroom>(t, "CrateShowroom");
		Transform s = showroom.transform;
		showroom.blueprintPrefab = BlueprintPrefab();
		showroom.scroll = Add<ScrollRectBlueprintShowRoom>(s, "Loot");
		showroom.scroll.scroll = Scroll(showroom.scroll.transform);
		showroom.scroll.layout = showroom.scroll.scroll.content.gameObject.AddComponent<HorizontalLayoutGroup>();
		// The loot scroll shares the showroom's blueprint prefab object instead of building a
		// second one.
		showroom.scroll.blueprintPrefab = showroom.blueprintPrefab;
		showroom.crateType = CrateData.Type.Classic;
		showroom.crateOpening = opening;
		showroom.crateName = Label(s, "CrateName");
		showroom.textNumBlueprints = Label(s, "NumBlueprints");
		showroom.textRarity = Label(s, "Rarity");
		showroom.cratePreview = Picture(s, "CratePreview");
		showroom.buyButton = FormButton(s, "BuyButton", UIFormButton.ButtonType.TextAndPriceVertical);
		// The buy button reports through spendCallback, while the video button uses its plain
		// Button click. The two paths reach different showroom handlers.
		showroom.buyButton.spendCallback.AddPersistentListener(showroom.OnBuyCrate);
		showroom.videoButton = FormButton(s, "VideoButton", UIFormButton.ButtonType.Text);
		showroom.videoButton.button.onClick.AddPersistentListener(showroom.OnPlayVideoButtonClick);
		showroom.videoButtonFooterText = Label(s, "VideoFooter");
		showroom.orText = Label(s, "Or");
		showroom.nextVideo = Node(s, "NextVideo");
		showroom.nextVideoFooterText = Label(s, "NextVideoFooter");

		UICrateSelect select = Add<UICrateSelect>(t, "CrateSelect");
		// The selector holds the showroom it drives, and each of its three buttons calls its own
		// handler on the selector.
		select.showroom = showroom;
		Add<Button>(select.transform, "Classic").onClick.AddPersistentListener(select.OnClassicButtonClick);
		Add<Button>(select.transform, "Premium").onClick.AddPersistentListener(select.OnPremiumButtonClick);
		Add<Button>(select.transform, "Epic").onClick.AddPersistentListener(select.OnEpicButtonClick);

		warehouse.crateSelect = select;
		warehouse.crateShowroom = showroom;
		warehouse.crateOpening = opening;
		return warehouse;
	}

	static UIBlackMarket BuildBlackMarket(Transform menus, Transform forms)
	{
		UIBlackMarket market = Hidden<UIBlackMarket>(menus, "BlackMarket");
		Transform t = market.transform;
		// One blueprint prefab and one item panel are made once and shared by all six offers.
		UIBlueprint blueprint = BlueprintPrefab();
		UIBlueprintShopItemPanel itemPanel = BlackMarketItemPanel(forms);
		UIBlueprintShopItem[] items = new UIBlueprintShopItem[6];
		for (int i = 0; i < items.Length; i++)
		{
			// Offers are named Item1 to Item6 from i + 1, so index 0 becomes Item1 and is stored
			// as item1 below.
			items[i] = Add<UIBlueprintShopItem>(t, "Item" + (i + 1));
			items[i].uiBlueprintPrefab = blueprint;
			items[i].blueprintContainer = Node(items[i].transform, "Blueprint");
			items[i].shopItemPanel = itemPanel;
			items[i].button = items[i].gameObject.AddComponent<Button>();
			// Each offer gets its own Button plus an Image on the same object, stored as
			// buttonRaycast. That Image gives the offer area a graphic that can receive taps.
			items[i].buttonRaycast = items[i].gameObject.AddComponent<Image>();
			items[i].button.onClick.AddPersistentListener(items[i].OnClick);
		}
		market.item1 = items[0];
		market.item2 = items[1];
		market.item3 = items[2];
		market.item4 = items[3];
		market.item5 = items[4];
		market.item6 = items[5];
		market.textRemainingTime = Label(t, "RemainingTime");
		Add<Button>(t, "RefreshButton").onClick.AddPersistentListener(market.OnButtonRefreshClick);
		// The refresh form lives under the forms root and points back at the market, so each of
		// the two can reach the other.
		market.refreshItemsPanel = Hidden<UIBlackMarketRefreshItemsPanel>(forms, "BlackMarketRefresh");
		market.refreshItemsPanel.blackMarket = market;
		// The refresh form's gold button, priced by the market.
		market.buttonRefreshBuy = FormButton(market.refreshItemsPanel.transform, "Buy", UIFormButton.ButtonType.TextAndPriceHorizontal);
		// A completed gold spend calls the refresh form's handler, not a handler on the market.
		market.buttonRefreshBuy.spendCallback.AddPersistentListener(market.refreshItemsPanel.OnRefreshItemBought);
		market.refreshAnimation = Add<CanvasAnimation>(t, "RefreshAnimation");
		market.refreshAnimation.target_manual = Node(t, "Items").gameObject;
		return market;
	}

	static UIShop BuildShop(Transform menus, UIPackShopInfo packShopInfo)
	{
		UIShop shop = Hidden<UIShop>(menus, "Shop");
		// The shop needs only its scroll, a card template and the pack info form made by
		// BuildForms. No shop cards are built here.
		shop.scroll = Scroll(shop.transform);
		// The card template is stored by its Transform, so the UIShopItem component has to be
		// reached through that object.
		shop.currencyShopItemPrefab = ShopItemPrefab().transform;
		shop.packShopInfo = packShopInfo;
		return shop;
	}

	// Header, forms, tutorials --------------------------------------------------------------------

	static UIHeader BuildHeader(Transform root, MenuManager menu)
	{
		UIHeader header = Add<UIHeader>(root, "Header");
		Transform t = header.transform;
		// The CanvasGroup sits on the header object, so its settings cover every child, buttons
		// and messages included.
		header.canvasGroup = header.gameObject.AddComponent<CanvasGroup>();
		header.dummyBar = (RectTransform)Node(t, "DummyBar");
		header.navigationText = Label(t, "Navigation");
		header.backButton = BackKeyButton(t, "BackButton");
		header.backButton.onClick.AddPersistentListener(header.OnButtonBackClick);
		// Only the back button is given a UISoundClick here, set to the ButtonBack sound.
		header.backButton.gameObject.AddComponent<UISoundClick>().soundType = UISoundClick.Type.ButtonBack;
		header.homeButton = Add<Button>(t, "HomeButton");
		// The home button calls ReplaceAll with Home, while the gold button calls Push with Shop.
		// Both pass the enum as an int from a lambda that captures menu.
		header.homeButton.onClick.AddPersistentListener(() => menu.ReplaceAll((int)MenuManager.Type.Home));
		Add<Button>(t, "EnergyButton").onClick.AddPersistentListener(header.OnEnergyButtonClicked);
		header.addGoldButton = Add<Button>(t, "AddGoldButton");
		header.addGoldButton.onClick.AddPersistentListener(() => menu.Push((int)MenuManager.Type.Shop));
		header.swallowTouches = Hidden(t, "SwallowTouches");
		header.messageSpecialOfferSprite = GameScene.BlankSprite();
		// The upgrade message template is a detached prefab object stored by its Transform.
		header.messageUpgradeWeaponTransformPrefab = Prefab("MessageUpgradeWeapon").transform;

		UIMessagesScroll messages = Add<UIMessagesScroll>(t, "Messages");
		messages.scroll = Scroll(messages.transform);
		// The messages scroll holds three templates: a text message and two image messages, plain
		// and featured. MessagePrefab adds the Image child only to the image kinds.
		messages.messagePrefab = MessagePrefab<UIMessage>("Message");
		messages.messageImagePrefab = MessagePrefab<UIMessageImage>("MessageImage");
		messages.messageImageFeaturedPrefab = MessagePrefab<UIMessageImage>("MessageImageFeatured");
		header.messagesScroll = messages;
		return header;
	}

	/// <summary>
	/// The forms MenuManager names, under the forms root (the screens add theirs). The forms no job
	/// of the menu opens yet are there with their component and no content.
	/// </summary>
	static void BuildForms(Transform f, MenuManager menu)
	{
		menu.prompt = Hidden<UIPrompt>(f, "Prompt");
		menu.prompt.textHeader = Label(menu.prompt.transform, "Header");
		menu.prompt.textDescription = Label(menu.prompt.transform, "Description");
		// The prompt's Ok button is also its back key target, and it calls PopForm on the prompt.
		BackKeyButton(menu.prompt.transform, "Ok").onClick.AddPersistentListener(menu.prompt.PopForm);

		menu.allowNotificationsPanel = Hidden<UIAllowNotifications>(f, "AllowNotifications");
		// Allow calls the panel's own handler, while Close, the back key target, only pops the
		// form.
		Add<Button>(menu.allowNotificationsPanel.transform, "Allow").onClick.AddPersistentListener(menu.allowNotificationsPanel.OnAllowButtonClick);
		BackKeyButton(menu.allowNotificationsPanel.transform, "Close").onClick.AddPersistentListener(menu.allowNotificationsPanel.PopForm);

		// The energy form is stored on the header rather than on the menu, so the menu reaches it
		// only through menu.header.
		menu.header.energyPanel = EnergyPanel(f);
		menu.packShopInfoPanel = PackShopInfo(f);
		menu.reviewGamePanel = ReviewForm(f);
		menu.statHelp = Hidden<UIStatHelp>(f, "StatHelp");
		menu.itemBlueprintHelp = Hidden<UIItemBlueprintHelp>(f, "ItemBlueprintHelp");
	}

	/// <summary>The energy form the header's energy button opens: buy and video buttons, reload time and texts.</summary>
	static UIEnergyPanel EnergyPanel(Transform forms)
	{
		UIEnergyPanel panel = Hidden<UIEnergyPanel>(forms, "EnergyPanel");
		Transform t = panel.transform;
		// The buy button answers through its spend callback, and the video button through its
		// plain click.
		panel.buyButton = FormButton(t, "Buy", UIFormButton.ButtonType.TextAndPriceHorizontal);
		panel.buyButton.spendCallback.AddPersistentListener(panel.OnFillEnergyBought);
		panel.videoButton = FormButton(t, "Video", UIFormButton.ButtonType.Text);
		panel.videoButton.button.onClick.AddPersistentListener(panel.OnButtonVideoClicked);
		panel.timeRoot = Node(t, "Time");
		panel.timeText = Label(panel.timeRoot, "Text");
		panel.gainEnergyText = Label(t, "Gain");
		// The refill costs 20 gold as built. Changing that price means changing this
		// CurrencyPrice.
		panel.fillEnergyPrice = new CurrencyPrice(CurrencyData.Type.Gold, 20);
		return panel;
	}

	/// <summary>The pack form the shop's packs open: the pack's icon, its contents in rows and the buy buttons; and the
	/// prompt its close opens at an offer's last chance (Interested, Not interested or the back key).</summary>
	static UIPackShopInfo PackShopInfo(Transform forms)
	{
		UIPackShopInfo info = Hidden<UIPackShopInfo>(forms, "PackShopInfo");
		Transform t = info.transform;
		info.previewIconContainer = Node(t, "Preview");
		info.textPackHeader = Label(t, "Header");
		info.packRowsContainer = Node(t, "Rows");
		info.packRowPrefab = PackRowPrefab();
		// The normal and offer buy buttons both call the same OnBuyButtonClicked.
		info.buyButton = FormButton(t, "Buy", UIFormButton.ButtonType.Text);
		info.buyButton.button.onClick.AddPersistentListener(info.OnBuyButtonClicked);
		info.buyButtonOffer = FormButton(t, "BuyOffer", UIFormButton.ButtonType.Text);
		info.buyButtonOffer.button.onClick.AddPersistentListener(info.OnBuyButtonClicked);
		info.buyButtonOfferOriginalPriceText = Label(t, "OriginalPrice");
		info.buyButtonOfferOffQuantityText = Label(t, "OffQuantity");
		info.buyButtonOfferOffText = Label(t, "Off");
		info.morePacksButton = FormButton(t, "MorePacks", UIFormButton.ButtonType.Text);
		info.morePacksButton.button.onClick.AddPersistentListener(info.OnShowMoreOffersButtonClicked);
		info.limitedTimeOfferRoot = Node(t, "LimitedTimeOffer");
		info.limitedTimeOfferLeftText = Label(info.limitedTimeOfferRoot, "Left");
		// The last chance prompt is a separate form under the forms root. It is linked back to the
		// pack form through packShopInfo, so its two answers can act on that form.
		info.lastChancePrompt = Hidden<UIPackShopLastChancePrompt>(forms, "PackShopLastChance");
		info.lastChancePrompt.packShopInfo = info;
		Add<Button>(info.lastChancePrompt.transform, "Interested").onClick.AddPersistentListener(info.lastChancePrompt.OnInterestedButtonClicked);
		// Not interested is the back key target, so the Android back key gives the same answer as
		// tapping it.
		BackKeyButton(info.lastChancePrompt.transform, "NotInterested").onClick.AddPersistentListener(info.lastChancePrompt.OnNotInterestedButtonClicked);
		return info;
	}

	/// <summary>The armory's item form, with its "find blueprints" section and the crafting form it opens.</summary>
	static UIItemUpgradePanel ItemUpgradePanel(Transform forms)
	{
		UIItemUpgradePanel panel = Hidden<UIItemUpgradePanel>(forms, "ItemUpgrade");
		Transform t = panel.transform;
		panel.header = ItemHeader(t);
		panel.stats = ItemStats(t);
		panel.blueprint = Card(t);
		panel.blueprintCollected = Add<UIBlueprintCollectedText>(t, "BlueprintsCollected");
		// The Text goes on the collected-text object itself and is stored in its text field.
		panel.blueprintCollected.text = panel.blueprintCollected.gameObject.AddComponent<Text>();
		panel.slider = Add<UIUpgradeSlider>(t, "UpgradeSlider");
		panel.slider.slider = Add<Slider>(panel.slider.transform, "Slider");
		panel.buttonUpgrade = FormButton(t, "Upgrade", UIFormButton.ButtonType.TextAndPriceVertical);
		// The upgrade button takes two listeners: a click calls OnUpgradeButtonClicked, and a
		// completed spend calls OnUpgradeBought.
		panel.buttonUpgrade.button.onClick.AddPersistentListener(panel.OnUpgradeButtonClicked);
		panel.buttonUpgrade.spendCallback.AddPersistentListener(panel.OnUpgradeBought);
		panel.itemUpgradedContainer = Node(t, "Upgraded");
		panel.itemUpgradedTextPrefab = Prefab("ItemUpgradedText").transform;

		panel.findBlueprintsRoot = Node(t, "FindBlueprints");
		panel.findBlueprintsLeftText = Label(panel.findBlueprintsRoot, "Left");
		panel.findBlueprintsNoLocationText = Label(panel.findBlueprintsRoot, "NoLocation");
		Transform buttons = panel.findBlueprintsButtonContainer = Node(panel.findBlueprintsRoot, "Buttons");
		// Each blueprint source is an empty node: stage, three crate kinds, black market and pack.
		// Craft below is the only one given a Button and a listener here.
		panel.findBlueprintsStage = Node(buttons, "Stage");
		panel.findBlueprintsCrateClassic = Node(buttons, "CrateClassic");
		panel.findBlueprintsCratePremium = Node(buttons, "CratePremium");
		panel.findBlueprintsCrateEpic = Node(buttons, "CrateEpic");
		panel.findBlueprintsBlackMarket = Node(buttons, "BlackMarket");
		panel.findBlueprintsPack = Node(buttons, "Pack");
		Button craft = Add<Button>(buttons, "Craft");
		craft.onClick.AddPersistentListener(panel.OnFindBlueprintCraftClicked);
		panel.findBlueprintsCraft = craft.transform;
		panel.findBlueprintsSlotsRoot = Node(panel.findBlueprintsRoot, "Slots");
		// Three slot nodes, Slot0 to Slot2. No field keeps them, so they are known only by their
		// place under Slots.
		for (int i = 0; i < 3; i++)
		{
			Node(panel.findBlueprintsSlotsRoot, "Slot" + i);
		}

		// The crafting form is a sibling form under the forms root, and only the upgrade panel
		// holds it, through craftingPanel.
		UICraftingPanel crafting = Hidden<UICraftingPanel>(forms, "Crafting");
		crafting.uiBlueprint = Card(crafting.transform);
		crafting.buttonBuy = FormButton(crafting.transform, "Craft", UIFormButton.ButtonType.TextAndPriceHorizontal);
		crafting.buttonBuy.spendCallback.AddPersistentListener(crafting.OnBlueprintsCrafted);
		crafting.imageIconBlueprint = Picture(crafting.transform, "IconBlueprint");
		crafting.textBlueprintDescription = Label(crafting.transform, "Description");
		crafting.canvasGroup = crafting.gameObject.AddComponent<CanvasGroup>();
		panel.craftingPanel = crafting;
		return panel;
	}

	/// <summary>The form a black market offer opens: the item's card, header and stats, and the buy button.</summary>
	static UIBlueprintShopItemPanel BlackMarketItemPanel(Transform forms)
	{
		UIBlueprintShopItemPanel panel = Hidden<UIBlueprintShopItemPanel>(forms, "BlackMarketItem");
		Transform t = panel.transform;
		// The item form gets its own blueprint card copy, header and stats, built by the same
		// helpers as the upgrade form's parts.
		panel.uiBlueprint = Card(t);
		panel.header = ItemHeader(t);
		panel.stats = ItemStats(t);
		panel.buyButton = FormButton(t, "Buy", UIFormButton.ButtonType.TextAndPriceVertical);
		panel.buyButton.spendCallback.AddPersistentListener(panel.DidBuyItem);
		panel.rootDescription = Node(t, "Description");
		panel.imageIconBlueprint = Picture(panel.rootDescription, "IconBlueprint");
		panel.textBlueprintDescription = Label(panel.rootDescription, "Text");
		panel.textBlueprintsLeft = Label(t, "BlueprintsLeft");
		return panel;
	}

	/// <summary>What CurrencyManager opens when a price is more than the player has: gold to convert, or the shop.</summary>
	static void BuildCurrencyPanels(Transform root, CurrencyManager currencyManager)
	{
		UIShopPopup shopPopup = Hidden<UIShopPopup>(root, "ShopPopup");
		// The shop popup is fixed to gold. The conversion panel keeps a reference to it below.
		shopPopup.currencyType = CurrencyData.Type.Gold;
		shopPopup.title = Label(shopPopup.transform, "Title");
		shopPopup.description = Label(shopPopup.transform, "Description");
		BackKeyButton(shopPopup.transform, "Close").onClick.AddPersistentListener(shopPopup.OnCloseButtonClick);
		Add<Button>(shopPopup.transform, "Accept").onClick.AddPersistentListener(shopPopup.OnAcceptButtonClick);

		UICurrencyConversionPanel conversion = Hidden<UICurrencyConversionPanel>(root, "CurrencyConversion");
		conversion.title = Label(conversion.transform, "Title");
		conversion.description = Label(conversion.transform, "Description");
		conversion.buttonCurrency = FormButton(conversion.transform, "Accept", UIFormButton.ButtonType.TextAndPriceHorizontal);
		conversion.buttonCurrency.button.onClick.AddPersistentListener(conversion.OnAcceptButtonClick);
		BackKeyButton(conversion.transform, "Close").onClick.AddPersistentListener(conversion.OnCloseButtonClick);
		conversion.shopPopup = shopPopup;

		// These two assignments fill the manager fields left empty when the manager was created at
		// the start of Build.
		currencyManager.shopPopup = shopPopup;
		currencyManager.currencyConversionPanel = conversion;
	}

	/// <summary>
	/// The rewards shown on entering the menu (after a level, a crate...), one panel after the other;
	/// off until UICanvasMenu shows them.
	/// </summary>
	public static UIPendingRewards BuildPendingRewards(Transform root)
	{
		UIPendingRewards rewards = Hidden<UIPendingRewards>(root, "PendingRewards");
		Transform t = rewards.transform;
		// Once a panel was shown, the rewards switch off after a short pause; the animation sits
		// beside them, so showing them again does not replay it.
		rewards.hideAnimation = StillAnimation(Node(root, "PendingRewardsHide"));
		rewards.hideAnimation.target_manual = rewards.gameObject;
		rewards.hideAnimation.deactivateOnFinish = true;

		// Four reward panels follow, each inactive under the rewards object: level experience,
		// currency, blueprints and unlocked item.
		UILevelExperienceRewardPanel experience = Hidden<UILevelExperienceRewardPanel>(t, "LevelExperience");
		Transform e = experience.transform;
		experience.rangeImage = Picture(e, "Range");
		experience.rangeLevelText = Label(e, "Level");
		experience.rangeNameText = Label(e, "Name");
		experience.rangeNextText = Label(e, "Next");
		experience.rangeSlider = Add<Slider>(e, "Slider");
		experience.rangeGlow = Picture(e, "Glow");
		experience.buttonClose = Add<Button>(e, "Close");
		// Close and Continue both call OnButtonContinueClick, so either button ends the experience
		// panel the same way.
		experience.buttonClose.onClick.AddPersistentListener(experience.OnButtonContinueClick);
		experience.buttonContinue = Add<Button>(e, "Continue");
		experience.buttonContinue.onClick.AddPersistentListener(experience.OnButtonContinueClick);
		experience.levelUpContainer = Hidden(e, "LevelUp");
		experience.levelUpRangeImage = Picture(experience.levelUpContainer, "Range");
		experience.levelUpRangeText = Label(experience.levelUpContainer, "Text");
		// The level-up animation sits on the inactive level-up container and switches that
		// container off again when it finishes.
		experience.levelUpAnimation = StillAnimation(experience.levelUpContainer);
		experience.levelUpAnimation.deactivateOnFinish = true;
		experience.audioSourceUpgrade = experience.gameObject.AddComponent<AudioSource>();
		rewards.levelExperienceRewardPanel = experience;

		UICurrencyRewardPanel currency = Hidden<UICurrencyRewardPanel>(t, "CurrencyReward");
		Transform c = currency.transform;
		currency.graphicsRoot = Node(c, "Graphics");
		currency.glowStar1 = Picture(currency.graphicsRoot, "GlowStar1");
		currency.glowStar2 = Picture(currency.graphicsRoot, "GlowStar2");
		currency.glowText = Picture(currency.graphicsRoot, "GlowText");
		currency.rewardIcon = Picture(currency.graphicsRoot, "Icon");
		currency.rewardQuantityText = Label(currency.graphicsRoot, "Quantity");
		currency.rewardFlash = Hidden(c, "Flash");
		// The popup animation is attached to Graphics, apart from the Flash and Claim children.
		currency.popupAnimation = StillAnimation(currency.graphicsRoot);
		Add<Button>(c, "Claim").onClick.AddPersistentListener(currency.OnClickButtonClaim);
		rewards.currencyRewardPanel = currency;

		UIBlueprintRewardPanel blueprints = Hidden<UIBlueprintRewardPanel>(t, "BlueprintReward");
		Transform b = blueprints.transform;
		// The cards scroll is built on a Cards child rather than on the panel, so the panel's own
		// object gets no ScrollRect.
		blueprints.scroll = Scroll(Node(b, "Cards"));
		blueprints.scrollLayout = blueprints.scroll.content.gameObject.AddComponent<HorizontalLayoutGroup>();
		blueprints.blueprintPrefab = BlueprintPrefab();
		blueprints.closeScreenButton = Add<Button>(b, "CloseScreen");
		blueprints.closeScreenButton.onClick.AddPersistentListener(blueprints.OnClickButtonClose);
		blueprints.closeButton = Add<Button>(b, "Close");
		// CloseScreen and Close share OnClickButtonClose.
		blueprints.closeButton.onClick.AddPersistentListener(blueprints.OnClickButtonClose);
		blueprints.tapToClaimRoot = Node(b, "TapToClaim");
		blueprints.tapToClaimText = Label(blueprints.tapToClaimRoot, "Text");
		blueprints.chooseCardsRoot = Node(b, "ChooseCards");
		blueprints.chooseCardsText = Label(blueprints.chooseCardsRoot, "Text");
		blueprints.misteryPrizeRoot = Node(b, "MisteryPrize");
		blueprints.shuffleGlow = Hidden(b, "ShuffleGlow");
		blueprints.stashRoot = Node(b, "Stash");
		// MaxBlueprintsReached receives the same card prefab that the cards scroll uses.
		blueprints.maxBlueprintsReached = MaxBlueprintsReached(b, blueprints.blueprintPrefab);
		blueprints.fastShop = Hidden<UIFastShop>(b, "FastShop");
		rewards.blueprintRewardPanel = blueprints;

		UIUnlockItemPanel unlock = Hidden<UIUnlockItemPanel>(t, "UnlockItem");
		Transform u = unlock.transform;
		unlock.graphicsRoot = Node(u, "Graphics");
		unlock.glowStar1 = Picture(unlock.graphicsRoot, "GlowStar1");
		unlock.glowStar2 = Picture(unlock.graphicsRoot, "GlowStar2");
		unlock.glowText = Picture(unlock.graphicsRoot, "GlowText");
		unlock.itemIcon = Picture(unlock.graphicsRoot, "Icon");
		unlock.itemNameText = Label(unlock.graphicsRoot, "Name");
		unlock.rewardFlash = Hidden(u, "Flash");
		unlock.spriteNewItems = GameScene.BlankSprite();
		// As on the currency panel, the popup animation is attached to the Graphics node.
		unlock.popupAnimation = StillAnimation(unlock.graphicsRoot);
		Add<Button>(u, "Claim").onClick.AddPersistentListener(unlock.OnClickButtonClaim);
		rewards.unlockItemPanel = unlock;
		return rewards;
	}

	/// <summary>An animation that moves nothing (its target rests at the origin), off until the game plays it.</summary>
	public static CanvasAnimation StillAnimation(Component target)
	{
		// Unlike Add, this puts the animation on the target's own object. A disabled component
		// gets no Update or OnEnable until code sets enabled again.
		CanvasAnimation animation = target.gameObject.AddComponent<CanvasAnimation>();
		animation.enabled = false;
		return animation;
	}

	static CanvasAnimation ScreenAnimation(Transform root, string name, float fromX)
	{
		CanvasAnimation animation = Add<CanvasAnimation>(root, name);
		// For AnimationIn, fromX is 1920, so the position runs from (1920, 0, 0), one canvas width
		// to the right, to the origin.
		animation.initial_Position = new Vector3(fromX, 0f, 0f);
		animation.target_Position = Vector3.zero;
		// The animation object starts inactive and does nothing until something switches it on.
		animation.gameObject.SetActive(false);
		return animation;
	}

	// Parts of the screens ----------------------------------------------------------------------

	/// <summary>A home button that pushes its screen, wired as the scene wires it.</summary>
	static Transform MenuButton(Transform parent, string name, MenuManager menu, MenuManager.Type type)
	{
		Button button = Add<Button>(parent, name);
		// The lambda captures this call's menu and type, so each button pushes its own screen,
		// passed as the type's int value.
		button.onClick.AddPersistentListener(() => menu.Push((int)type));
		return button.transform;
	}

	/// <summary>A button the Android back key taps while it shows (the newest shown first).</summary>
	static Button BackKeyButton(Transform parent, string name)
	{
		Button button = Add<Button>(parent, name);
		button.gameObject.AddComponent<AndroidBackButtonBinding>();
		return button;
	}

	static UINotification Notification(Transform parent)
	{
		UINotification notification = Add<UINotification>(parent, "Notification");
		// The Glow, New and Upgrade images sit under one Notification object on the given parent.
		notification.imageGlow = Picture(notification.transform, "Glow");
		notification.imageNew = Picture(notification.transform, "New");
		notification.imageUpgrade = Picture(notification.transform, "Upgrade");
		return notification;
	}

	static UILockedByLevel LockedByLevel(Transform parent)
	{
		UILockedByLevel locked = Add<UILockedByLevel>(parent, "LockedByLevel");
		// The unlock text is the only part of the lock overlay.
		locked.unlockText = Label(locked.transform, "Text");
		return locked;
	}

	/// <summary>The home's crate belt: a tap on the first crate opens it in the warehouse, or shows its pay prompt.</summary>
	static UICrateConveyorBelt ConveyorBelt(Transform parent, UICrateOpening crateOpening)
	{
		UICrateConveyorBelt belt = Add<UICrateConveyorBelt>(parent, "CrateConveyorBelt");
		Transform t = belt.transform;
		// Only the first crate slot is a Button. Crate2 and Crate3 are plain nodes, so taps reach
		// the belt only through Crate1.
		Button crate = Add<Button>(t, "Crate1");
		crate.onClick.AddPersistentListener(belt.OnCrateButtonClicked);
		belt.container1 = crate.transform;
		belt.container2 = Node(t, "Crate2");
		belt.container3 = Node(t, "Crate3");
		belt.rootPrompt = Node(t, "Prompt");
		belt.freePrompt = Node(belt.rootPrompt, "Free");
		belt.payPrompt = Node(belt.rootPrompt, "Pay");
		// The pay prompt has its own button and price, while the free prompt is a bare node.
		Add<Button>(belt.payPrompt, "PayButton").onClick.AddPersistentListener(belt.OnPromptButtonClicked);
		belt.payPrice = CurrencyPrice(belt.payPrompt);
		belt.remainingRoot = Node(t, "Remaining");
		belt.remainingText = Label(belt.remainingRoot, "Text");
		belt.remainingAdditive = Node(t, "RemainingAdditive");
		belt.arrowsAdditive = Node(t, "ArrowsAdditive");
		belt.getItNowButton = Node(t, "GetItNow");
		belt.slider = Add<Slider>(t, "Slider");
		belt.crateOpening = crateOpening;
		return belt;
	}

	/// <summary>A scroll view: a ScrollRect with its viewport and content.</summary>
	static ScrollRect Scroll(Transform parent)
	{
		// An object may already carry a ScrollRect; if so it is reused rather than having a second
		// one added. Either way, the scroll gets a new Viewport and Content.
		ScrollRect scroll = parent.GetComponent<ScrollRect>();
		if (scroll == null)
		{
			scroll = parent.gameObject.AddComponent<ScrollRect>();
		}
		scroll.viewport = (RectTransform)Node(parent, "Viewport");
		// Content is placed under Viewport, which is the nesting the ScrollRect's viewport and
		// content fields expect.
		scroll.content = (RectTransform)Node(scroll.viewport, "Content");
		return scroll;
	}

	/// <summary>The armory's item list: a snapping scroll whose pool makes the item cards.</summary>
	static UIItemsScroll ItemsScroll(Transform parent)
	{
		UIItemsScroll items = Add<UIItemsScroll>(parent, "ItemsScroll");
		Transform t = items.transform;
		items.scrollSnap = Add<ScrollRectSnap>(t, "Scroll");
		// The snap component has its own Scroll child, and Scroll puts or reuses the ScrollRect on
		// that child.
		items.scroll = Scroll(items.scrollSnap.transform);
		// The list is vertical only: horizontal movement is switched off and the content gets a
		// vertical layout.
		items.scroll.horizontal = false;
		items.contentLayout = items.scroll.content.gameObject.AddComponent<VerticalLayoutGroup>();
		// The pool sits on the items object, not on the scroll. It is told which scroll to fill
		// and which card template to use.
		items.scrollPool = items.gameObject.AddComponent<ScrollPool>();
		items.scrollPool.scroll = items.scroll;
		items.scrollPool.scrollItemPrefab = ScrollItemPrefab().transform;
		items.selectionFrame = (RectTransform)Node(t, "SelectionFrame");
		items.backButton = (RectTransform)Node(t, "BackButton");
		return items;
	}

	/// <summary>The selected item's details, with its equip button.</summary>
	static UIItemInfoPanel ItemInfoPanel(Transform parent)
	{
		UIItemInfoPanel info = Add<UIItemInfoPanel>(parent, "ItemInfo");
		info.contentRoot = Node(info.transform, "Content");
		Transform c = info.contentRoot;
		info.header = ItemHeader(c);
		// The uncomplete, complete and unlock buttons all call OnBlueprintButtonClick, and the
		// Equipped button gets no listener here.
		info.upgradeUncompleteButton = FormButton(c, "UpgradeUncomplete", UIFormButton.ButtonType.Text);
		info.upgradeUncompleteButton.button.onClick.AddPersistentListener(info.OnBlueprintButtonClick);
		info.upgradeCompleteButton = FormButton(c, "UpgradeComplete", UIFormButton.ButtonType.TextFeatured);
		info.upgradeCompleteButton.button.onClick.AddPersistentListener(info.OnBlueprintButtonClick);
		info.unlockButton = FormButton(c, "Unlock", UIFormButton.ButtonType.Text);
		info.unlockButton.button.onClick.AddPersistentListener(info.OnBlueprintButtonClick);
		info.equipButton = FormButton(c, "Equip", UIFormButton.ButtonType.Text);
		info.equipButton.button.onClick.AddPersistentListener(info.OnEquipButtonClick);
		info.equippedButton = FormButton(c, "Equipped", UIFormButton.ButtonType.Text);
		UIBlueprintCollectedText collected = Add<UIBlueprintCollectedText>(c, "BlueprintsCollected");
		collected.text = collected.gameObject.AddComponent<Text>();
		// blueprintsCollected is a list with a single entry, the text made just above.
		info.blueprintsCollected = new List<UIBlueprintCollectedText> { collected };
		info.stats = ItemStats(c);
		info.maxStatsText = Label(c, "MaxStats");
		info.description = Label(c, "Description");
		info.skinButtonPrefab = SkinButtonPrefab();
		info.skinButtonContainer = Node(c, "Skins");
		return info;
	}

	static UIItemHeader ItemHeader(Transform parent)
	{
		UIItemHeader header = Add<UIItemHeader>(parent, "Header");
		Transform t = header.transform;
		header.itemName = Label(t, "Name");
		header.ammoName = Label(t, "Ammo");
		header.magazineName = Label(t, "Magazine");
		header.subTypeName = Label(t, "SubType");
		header.description = Label(t, "Description");
		header.ammoImage = Picture(t, "AmmoIcon");
		header.magazineImage = Picture(t, "MagazineIcon");
		// Level stars, level bars and the DPS block each come from their own helper, so every
		// header gets fresh templates.
		header.level = ItemLevel(t);
		header.levelBars = ItemLevelBars(t);
		header.dps = Dps(t);
		header.magazineSpriteClip = GameScene.BlankSprite();
		header.magazineSpriteInternal = GameScene.BlankSprite();
		return header;
	}

	static UIItemLevel ItemLevel(Transform parent)
	{
		UIItemLevel level = Add<UIItemLevel>(parent, "Level");
		// A new star template is made on each call, detached from the scene, and only the level
		// component holds it.
		GameObject star = Prefab("Star");
		UIItemStar itemStar = star.AddComponent<UIItemStar>();
		itemStar.starOff = Picture(star.transform, "Off");
		itemStar.starOn = Picture(star.transform, "On");
		itemStar.starGlow = Picture(star.transform, "Glow");
		itemStar.halo = Node(star.transform, "Halo");
		level.starPrefab = itemStar;
		return level;
	}

	static UIItemLevelBars ItemLevelBars(Transform parent)
	{
		UIItemLevelBars bars = Add<UIItemLevelBars>(parent, "LevelBars");
		// container points at the LevelBars object itself rather than at a child.
		bars.container = bars.transform;
		GameObject bar = Prefab("LevelBar");
		UILevelBar levelBar = bar.AddComponent<UILevelBar>();
		levelBar.image = bar.AddComponent<Image>();
		levelBar.enabledColor = Color.white;
		levelBar.disabledColor = Color.black;
		bars.barPrefab = levelBar;
		return bars;
	}

	static UIDps Dps(Transform parent)
	{
		UIDps dps = Add<UIDps>(parent, "Dps");
		// The background Image goes on the Dps object itself, with three Text children under it.
		dps.backgroundImage = dps.gameObject.AddComponent<Image>();
		dps.headerText = Label(dps.transform, "Header");
		dps.valueText = Label(dps.transform, "Value");
		dps.upgradeText = Label(dps.transform, "Upgrade");
		return dps;
	}

	/// <summary>A character preview: a base image with a layer per equipment slot.</summary>
	static UIPreview Preview(Transform parent, string name)
	{
		UIPreview preview = Add<UIPreview>(parent, name);
		Transform t = preview.transform;
		preview.canvasGroup = preview.gameObject.AddComponent<CanvasGroup>();
		preview.baseImage = Picture(t, "Base");
		// Only the base image is given a sprite. The ribbon and the eight slot layers start with
		// none.
		preview.baseImage.sprite = GameScene.BlankSprite();
		preview.ribbonImage = Picture(t, "Ribbon");
		preview.weaponPreviewImage = Picture(t, "Weapon");
		preview.bandanaPreviewImage = Picture(t, "Bandana");
		preview.glassesPreviewImage = Picture(t, "Glasses");
		preview.trunkPreviewImage = Picture(t, "Trunk");
		preview.armorPreviewImage = Picture(t, "Armor");
		preview.legsPreviewImage = Picture(t, "Legs");
		preview.bootsPreviewImage = Picture(t, "Boots");
		preview.headPreviewImage = Picture(t, "Head");
		// listenToScroll is switched off for every preview made here.
		preview.listenToScroll = false;
		return preview;
	}

	/// <summary>An item's stat bars and their upgrade sound.</summary>
	static UIItemStats ItemStats(Transform parent)
	{
		UIItemStats stats = Add<UIItemStats>(parent, "Stats");
		// Each call builds a new stat bar template for this stats block.
		stats.barPrefab = StatBarPrefab();
		stats.audioSourceUpgrade = stats.gameObject.AddComponent<AudioSource>();
		return stats;
	}

	/// <summary>A blueprint card placed in a form.</summary>
	static UIBlueprint Card(Transform parent)
	{
		// BlueprintPrefab builds a new detached template on each call, and Instantiate clones it
		// under the parent. The rename drops the "(Clone)" suffix Unity gives copies, so the card
		// is named Blueprint.
		UIBlueprint card = Object.Instantiate(BlueprintPrefab(), parent);
		card.name = "Blueprint";
		return card;
	}

	/// <summary>
	/// A form button with all five layouts, as the prefab has them; the type picks the one shown.
	/// </summary>
	static UIFormButton FormButton(Transform parent, string name, UIFormButton.ButtonType type)
	{
		UIFormButton button = Add<UIFormButton>(parent, name);
		Transform t = button.transform;
		button.type = type;
		// GetComponent takes whatever Button is already on the button's object; none is added
		// here.
		button.button = button.GetComponent<Button>();
		// The featured image and the click sound go on the button object itself.
		button.featuredButtonImage = button.gameObject.AddComponent<Image>();
		button.featuredButtonSprite = GameScene.BlankSprite();
		button.soundClick = button.gameObject.AddComponent<UISoundClick>();
		button.normalRoot = Node(t, "Normal");
		button.normalText = Label(button.normalRoot, "Text");
		button.iconRoot = Node(t, "Icon");
		button.iconText = Label(button.iconRoot, "Text");
		button.icon = Picture(button.iconRoot, "Icon");
		button.textAndPriceVerticalRoot = Node(t, "TextAndPriceVertical");
		button.textAndPriceVerticalText = Label(button.textAndPriceVerticalRoot, "Text");
		// Three of the five layouts carry a price, each with its own Price child built by
		// CurrencyPrice.
		button.textAndPriceVerticalPrice = CurrencyPrice(button.textAndPriceVerticalRoot);
		button.textAndPriceHorizontalRoot = Node(t, "TextAndPriceHorizontal");
		button.textAndPriceHorizontalText = Label(button.textAndPriceHorizontalRoot, "Text");
		button.textAndPriceHorizontalPrice = CurrencyPrice(button.textAndPriceHorizontalRoot);
		button.noTextAndPriceRoot = Node(t, "NoTextAndPrice");
		button.noTextAndPricePrice = CurrencyPrice(button.noTextAndPriceRoot);
		button.shining = Node(t, "Shining");
		return button;
	}

	static UICurrencyPrice CurrencyPrice(Transform parent)
	{
		UICurrencyPrice price = Add<UICurrencyPrice>(parent, "Price");
		// A price is a Quantity text and a currency Icon under a Price node.
		price.quantityText = Label(price.transform, "Quantity");
		price.icon = Picture(price.transform, "Icon");
		return price;
	}

	// Prefabs -----------------------------------------------------------------------------------

	static UIRegionExpandable RegionExpandablePrefab()
	{
		// Three templates nest here: the region entry holds a region button template and a stage
		// button template.
		GameObject prefab = Prefab("RegionExpandable");
		UIRegionExpandable region = prefab.AddComponent<UIRegionExpandable>();
		region.regionHorizontalLayout = prefab.AddComponent<HorizontalLayoutGroup>();
		region.regionContainer = Node(prefab.transform, "Region");
		region.stagesContainer = Node(prefab.transform, "Stages");
		region.stagesHorizontalLayout = region.stagesContainer.gameObject.AddComponent<HorizontalLayoutGroup>();

		GameObject buttonPrefab = Prefab("RegionButton");
		UIRegionButton button = buttonPrefab.AddComponent<UIRegionButton>();
		Transform b = buttonPrefab.transform;
		button.button = buttonPrefab.AddComponent<Button>();
		button.button.onClick.AddPersistentListener(button.OnClick);
		button.canvasGroup = buttonPrefab.AddComponent<CanvasGroup>();
		button.previewContainer = Node(b, "Preview");
		// The ComingSoon template is another detached prefab, stored by its Transform.
		button.comingSoonPrefab = Prefab("ComingSoon").transform;
		button.textRegionNumber = Label(b, "Number");
		button.textRegionName = Label(b, "Name");
		button.regionStarsText = Add<UIRegionStarsText>(b, "Stars");
		button.regionStarsText.textNumStars = button.regionStarsText.gameObject.AddComponent<Text>();
		button.footer = Node(b, "Footer");
		button.unlockAnimation = Hidden(b, "UnlockAnimation");
		button.lockedRoot = Node(b, "Locked");
		button.textLocked = Label(button.lockedRoot, "Text");
		// The fade animation goes on the region button's own object and starts disabled.
		button.fadeAnimation = StillAnimation(button);
		region.regionButtonPrefab = button;

		GameObject stagePrefab = Prefab("StageButton");
		UIStageButton stage = stagePrefab.AddComponent<UIStageButton>();
		Transform s = stagePrefab.transform;
		stage.button = stagePrefab.AddComponent<Button>();
		stage.button.onClick.AddPersistentListener(stage.OnClick);
		stage.canvasGroup = stagePrefab.AddComponent<CanvasGroup>();
		stage.buttonText = Label(s, "Text");
		stage.regionBackground = Picture(s, "Background");
		// The stage background gets its own material built on Unity's UI/Default shader, rather
		// than sharing the default material used by UI graphics.
		stage.regionBackground.material = new Material(Shader.Find("UI/Default"));
		stage.stageIcon = Picture(s, "Icon");
		stage.star1 = Picture(s, "Star1");
		stage.star2 = Picture(s, "Star2");
		stage.star3 = Picture(s, "Star3");
		stage.lockImage = Picture(s, "Lock");
		// starOn and starOff both get blank sprites.
		stage.starOn = GameScene.BlankSprite();
		stage.starOff = GameScene.BlankSprite();
		region.stageButtonPrefab = stage;
		return region;
	}

	static UISpecialEventButton SpecialEventButtonPrefab()
	{
		GameObject prefab = Prefab("SpecialEventButton");
		UISpecialEventButton button = prefab.AddComponent<UISpecialEventButton>();
		Transform t = prefab.transform;
		button.button = prefab.AddComponent<Button>();
		// The event button's click goes to its own OnClick.
		button.button.onClick.AddPersistentListener(button.OnClick);
		button.canvasGroup = prefab.AddComponent<CanvasGroup>();
		button.previewContainer = Node(t, "Preview");
		button.textEventName = Label(t, "Name");
		button.headerRoot = Node(t, "Header");
		button.lockedRoot = Node(t, "Locked");
		button.textLocked = Label(button.lockedRoot, "Text");
		return button;
	}

	/// <summary>An item card of the armory's list: its texts, badges and a preview per item kind.</summary>
	static UIScrollItem ScrollItemPrefab()
	{
		GameObject prefab = Prefab("ScrollItem");
		UIScrollItem item = prefab.AddComponent<UIScrollItem>();
		Transform t = prefab.transform;
		item.canvasGroup = prefab.AddComponent<CanvasGroup>();
		// The card's background Image and its Button sit on the card object itself, and the Button
		// calls the card's OnClick.
		item.imageButtonBackground = prefab.AddComponent<Image>();
		prefab.AddComponent<Button>().onClick.AddPersistentListener(item.OnClick);
		item.textName = Label(t, "Name");
		item.textAmmo = Label(t, "Ammo");
		item.textSubtype = Label(t, "Subtype");
		item.textUpgradeBlueprints = Label(t, "UpgradeBlueprints");
		item.imageBackgroundGlow = Picture(t, "Glow");
		item.imageSelected = Picture(t, "Selected");
		item.imageEquiped = Picture(t, "Equipped");
		item.imageCanEquip = Picture(t, "CanEquip");
		item.imageAmmo = Picture(t, "AmmoIcon");
		item.levelContainer = ItemLevel(t);
		item.levelBars = ItemLevelBars(t);
		item.dps = Dps(t);
		item.notification = Notification(t);
		item.blueprintsLocked = Node(t, "BlueprintsLocked");
		item.blueprintsUpgradeComplete = Node(t, "BlueprintsComplete");
		item.blueprintsUpgradeUncomplete = Node(t, "BlueprintsUncomplete");
		item.blueprintsUpgradeMax = Node(t, "BlueprintsMax");
		item.weaponPreview = Picture(t, "WeaponPreview");
		// Only the weapon preview image gets an Outline.
		item.previewOutline = item.weaponPreview.gameObject.AddComponent<Outline>();
		// The six wearable kinds get full character previews, while grenade and head get plain
		// images.
		item.bandanaPreview = Preview(t, "BandanaPreview");
		item.glassesPreview = Preview(t, "GlassesPreview");
		item.trunkPreview = Preview(t, "TrunkPreview");
		item.armorPreview = Preview(t, "ArmorPreview");
		item.legsPreview = Preview(t, "LegsPreview");
		item.bootsPreview = Preview(t, "BootsPreview");
		item.grenadePreview = Picture(t, "GrenadePreview");
		item.headPreview = Picture(t, "HeadPreview");
		return item;
	}

	/// <summary>A shop offer's card; a tap opens the offer.</summary>
	static UIShopItem ShopItemPrefab()
	{
		GameObject prefab = Prefab("ShopItem");
		UIShopItem item = prefab.AddComponent<UIShopItem>();
		Transform t = prefab.transform;
		item.button = prefab.AddComponent<Button>();
		// The card's Button calls its own OnClick.
		item.button.onClick.AddPersistentListener(item.OnClick);
		item.itemIconContainer = Node(t, "Icon");
		item.textTitle = Label(t, "Title");
		item.textSubtitle = Label(t, "Subtitle");
		item.textFooter = Label(t, "Footer");
		item.soldOut = Node(t, "SoldOut");
		item.oneTimeBonusRoot = Node(t, "OneTimeBonus");
		item.oneTimeQuantityText = Label(item.oneTimeBonusRoot, "Quantity");
		item.limitedTimeOfferRoot = Node(t, "LimitedTimeOffer");
		item.limitedTimeOfferLeftText = Label(item.limitedTimeOfferRoot, "Left");
		return item;
	}

	/// <summary>A row of a pack's or an event's contents: a blueprint or a currency.</summary>
	public static UIPackShopRow PackRowPrefab()
	{
		GameObject rowPrefab = Prefab("PackRow");
		UIPackShopRow row = rowPrefab.AddComponent<UIPackShopRow>();
		row.rowIcon = Picture(rowPrefab.transform, "Icon");
		row.rowDescription = Label(rowPrefab.transform, "Description");
		// One Button fills both rowButton and button through the chained assignment.
		row.rowButton = row.button = rowPrefab.AddComponent<Button>();
		return row;
	}

	static UIStatBar StatBarPrefab()
	{
		GameObject prefab = Prefab("StatBar");
		UIStatBar bar = prefab.AddComponent<UIStatBar>();
		Transform t = prefab.transform;
		bar.statName = Label(t, "Name");
		bar.statIcon = Picture(t, "Icon");
		// There are two Buttons, one on the icon and one on the whole bar, and neither gets a
		// listener here.
		bar.statIconButton = bar.statIcon.gameObject.AddComponent<Button>();
		bar.statContainerButton = prefab.AddComponent<Button>();
		bar.maxText = Label(t, "Max");
		bar.maxSlider = Add<Slider>(t, "MaxSlider");
		bar.nextUpgradeSymbol = Node(t, "NextSymbol");
		bar.nextUpgradeText = Label(t, "Next");
		bar.nextUpgradeSlider = Add<Slider>(t, "NextSlider");
		bar.currentText = Label(t, "Current");
		bar.currentSlider = Add<Slider>(t, "CurrentSlider");
		bar.upgradeScaleEffect = Add<TweenScaleLoop>(t, "UpgradeEffect");
		return bar;
	}

	static UISkinButton SkinButtonPrefab()
	{
		GameObject prefab = Prefab("SkinButton");
		UISkinButton skin = prefab.AddComponent<UISkinButton>();
		// The Button sits on the skin button's own object and calls OnButtonClick.
		prefab.AddComponent<Button>().onClick.AddPersistentListener(skin.OnButtonClick);
		skin.colorImage = Picture(prefab.transform, "Color");
		skin.outline = Picture(prefab.transform, "Outline");
		return skin;
	}

	static UIRestrictionRow RestrictionRowPrefab()
	{
		GameObject prefab = Prefab("RestrictionRow");
		UIRestrictionRow row = prefab.AddComponent<UIRestrictionRow>();
		Transform t = prefab.transform;
		row.rowIcon = Picture(t, "Icon");
		row.tickIcon = Picture(t, "Tick");
		row.crossIcon = Picture(t, "Cross");
		row.rowDescription = Label(t, "Description");
		row.metCanvasGroup = prefab.AddComponent<CanvasGroup>();
		// The blink animation sits on the row's own object, starts disabled and is set to loop.
		row.metBlinkAnimation = StillAnimation(row);
		row.metBlinkAnimation.loop = true;
		return row;
	}

	/// <summary>A blueprint card, as the warehouse showroom and the black market show them.</summary>
	static UIBlueprint BlueprintPrefab()
	{
		GameObject prefab = Prefab("Blueprint");
		UIBlueprint card = prefab.AddComponent<UIBlueprint>();
		Transform t = prefab.transform;
		// The Animator is added with no controller set here.
		card.animator = prefab.AddComponent<Animator>();
		card.itemType = Label(t, "Type");
		card.itemName = Label(t, "Name");
		card.itemImage = Picture(t, "Image");
		card.headerBackgroundImage = Picture(t, "HeaderBackground");
		card.backgroundImage = Picture(t, "Background");
		card.glowBackground = Picture(t, "GlowBackground");
		card.effectsRawImage = Add<RawImage>(t, "Effects");
		card.rarityRoot = Node(t, "Rarity");
		card.rarityGlowImage = Picture(card.rarityRoot, "Glow");
		card.rarityText = Label(card.rarityRoot, "Text");
		card.upgradeArrow = Node(t, "UpgradeArrow");
		card.claimedRoot = Node(t, "Claimed");
		card.soldOutRoot = Node(t, "SoldOut");
		card.maxReachedRoot = Node(t, "MaxReached");
		card.maxReachedScrapCurrencyPrice = CurrencyPrice(card.maxReachedRoot);
		card.videoButton = FormButton(t, "VideoButton", UIFormButton.ButtonType.Text);
		card.videoButton.button.onClick.AddPersistentListener(card.OnVideoButtonClicked);

		card.transitionRoot = Node(t, "Transition");
		card.transitionBackgroundMask = Node(card.transitionRoot, "Mask");
		card.transitionFadeInAnimation = Node(card.transitionRoot, "FadeIn");
		card.transitionScaleAnimation = Node(card.transitionRoot, "Scale");
		// The Button on the transition root calls the card's OnButtonClicked.
		card.transitionButton = card.transitionRoot.gameObject.AddComponent<Button>();
		card.transitionButton.onClick.AddPersistentListener(card.OnButtonClicked);
		card.glowFrame = Picture(card.transitionRoot, "GlowFrame");
		card.glowBar = Picture(card.transitionRoot, "GlowBar");
		card.discoverPriceRoot = Node(card.transitionRoot, "DiscoverPrice");
		card.discoverPrice = CurrencyPrice(card.discoverPriceRoot);
		card.touchReceiver = Node(t, "TouchReceiver");

		card.multiBlueprintInfoRoot = Node(t, "MultiInfo");
		card.multiBlueprintNumText = Label(card.multiBlueprintInfoRoot, "Num");
		card.multiBlueprintBackgroundRoot = Node(t, "MultiBackground");
		// The two multi-blueprint backgrounds are stored in order, Back1 then Back2.
		card.multiBlueprintBackgroundImages = new[] { Picture(card.multiBlueprintBackgroundRoot, "Back1"), Picture(card.multiBlueprintBackgroundRoot, "Back2") };

		card.footerRoot = Node(t, "Footer");
		card.footerInfoRoot = Node(card.footerRoot, "Info");
		card.footerInfoIconBlueprint = Picture(card.footerInfoRoot, "IconBlueprint");
		card.footerInfoIconCurrency = Picture(card.footerInfoRoot, "IconCurrency");
		card.footerInfoText = Label(card.footerInfoRoot, "Text");
		card.footerPriceRoot = Node(card.footerRoot, "Price");
		card.currencyPrice = CurrencyPrice(card.footerPriceRoot);

		// Five rarity colour holders are created with their default values.
		card.rarityCurrencyColor = new UIBlueprint.UIBlueprintRarityColor();
		card.rarityCommonColor = new UIBlueprint.UIBlueprintRarityColor();
		card.rarityRareColor = new UIBlueprint.UIBlueprintRarityColor();
		card.rarityEpicColor = new UIBlueprint.UIBlueprintRarityColor();
		card.rarityLegendaryColor = new UIBlueprint.UIBlueprintRarityColor();
		return card;
	}

	static T MessagePrefab<T>(string name) where T : UIMessage
	{
		GameObject prefab = Prefab(name);
		T message = prefab.AddComponent<T>();
		prefab.AddComponent<Button>().onClick.AddPersistentListener(message.OnButtonClicked);
		message.textMessage = Label(prefab.transform, "Text");
		message.previewContainer = Node(prefab.transform, "Preview");
		// The pattern check adds the Image child only when T is UIMessageImage or derives from it.
		// A plain UIMessage gets no Image.
		if (message is UIMessageImage image)
		{
			image.image = Picture(prefab.transform, "Image");
		}
		return message;
	}

	// Helpers -----------------------------------------------------------------------------------

	/// <summary>A UI object (with a RectTransform) under the parent.</summary>
	static Transform Node(Transform parent, string name)
	{
		// Passing typeof(RectTransform) gives the object a RectTransform from the start. SetParent
		// with false keeps its local position, rotation and scale as they are instead of changing
		// them to hold a world position.
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go.transform;
	}

	static Transform Hidden(Transform parent, string name)
	{
		Transform node = Node(parent, name);
		// The object is switched off before any component is added to it by the callers.
		node.gameObject.SetActive(false);
		return node;
	}

	static T Add<T>(Transform parent, string name) where T : Component
	{
		return Node(parent, name).gameObject.AddComponent<T>();
	}

	/// <summary>A component on an object that starts switched off (a screen or a form, until shown).</summary>
	static T Hidden<T>(Transform parent, string name) where T : Component
	{
		// Components added to the inactive object get no Awake until the object is first
		// activated.
		return Hidden(parent, name).gameObject.AddComponent<T>();
	}

	static Text Label(Transform parent, string name)
	{
		return Add<Text>(parent, name);
	}

	static Image Picture(Transform parent, string name)
	{
		return Add<Image>(parent, name);
	}

	static GameObject Prefab(string name)
	{
		GameObject prefab = Engine.CreatePrefab(name);
		// Adding a RectTransform turns the object's Transform into one, so the template itself is
		// a UI object like the Node children added under it.
		prefab.AddComponent<RectTransform>();
		return prefab;
	}
}
