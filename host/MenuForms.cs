using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The Menu scene's forms and overlays beyond the screens: the forms' close buttons, the settings
/// with the developer screen, the review form, Home's exit prompt and the tutorials.
/// </summary>
public static partial class MenuScene
{
	/// <summary>The close button of each form that has no other way back; the back key taps it while the form shows.</summary>
	static void CloseButtons(Transform forms)
	{
		foreach (string name in new[] { "EnergyPanel", "BlackMarketItem", "BlackMarketRefresh", "ItemUpgrade", "Crafting", "StageInfo", "SpecialEventInfo" })
		{
			UIForm form = forms.Find(name).GetComponent<UIForm>();
			BackKeyButton(form.transform, "Close").onClick.AddPersistentListener(form.PopForm);
		}
		UIPackShopInfo pack = forms.Find("PackShopInfo").GetComponent<UIPackShopInfo>();
		BackKeyButton(pack.transform, "Close").onClick.AddPersistentListener(pack.OnCloseButtonClicked);
	}

	/// <summary>The note over the reward cards that a blueprint turned into scrap: its text, the card and Ok (or the back key).</summary>
	static UIMaxBlueprintsReached MaxBlueprintsReached(Transform rewards, UIBlueprint blueprintPrefab)
	{
		UIMaxBlueprintsReached note = Hidden<UIMaxBlueprintsReached>(rewards, "MaxBlueprintsReached");
		note.text = Label(note.transform, "Text");
		note.blueprintContainer = Node(note.transform, "Blueprint");
		note.blueprintPrefab = blueprintPrefab;
		BackKeyButton(note.transform, "Ok").onClick.AddPersistentListener(() => note.gameObject.SetActive(false));
		return note;
	}

	/// <summary>Home's question whether to leave the game: Cancel (or the back key) closes it, Exit quits.</summary>
	static Transform ExitPrompt(UIHome home)
	{
		Transform prompt = Hidden(home.transform, "AndroidExitGamePrompt");
		BackKeyButton(prompt, "Cancel").onClick.AddPersistentListener(() => prompt.gameObject.SetActive(false));
		Add<Button>(prompt, "Exit").onClick.AddPersistentListener(home.OnAndroidExitGameConfirmButtonClicked);
		return prompt;
	}

	/// <summary>
	/// The settings form Home's settings button opens: version and user id, restore purchases, cloud
	/// sync, contact, the preference toggles and the developer screen's button.
	/// </summary>
	static void Settings(Transform forms, UIHome home)
	{
		UISettings settings = Hidden<UISettings>(forms, "Settings");
		Transform t = settings.transform;
		Add<Button>(home.transform, "ButtonSettings").onClick.AddPersistentListener(settings.PushForm);
		BackKeyButton(t, "Close").onClick.AddPersistentListener(settings.PopForm);
		settings.textVersion = Label(t, "Version");
		settings.textUserId = Label(t, "UserId");
		Add<Button>(t, "CopyUserId").onClick.AddPersistentListener(settings.OnCopyUserIdToClipboardButtonClicked);
		Add<Button>(t, "RestorePurchases").onClick.AddPersistentListener(settings.OnRestorePurchasesButtonClicked);
		Add<Button>(t, "SyncCloud").onClick.AddPersistentListener(settings.OnSyncCloudDataButtonClicked);
		Add<Button>(t, "ContactUs").onClick.AddPersistentListener(settings.OnContactUsButtonClicked);
		Add<UIPlayerPrefToggleLocalNotification>(t, "Notifications").pref = PlayerPrefsHelper.PrefType.Notifications;
		Add<UIPlayerPrefToggle>(t, "Vibration").pref = PlayerPrefsHelper.PrefType.Vibration;
		settings.buttonDeveloper = Add<Button>(t, "Developer");
		settings.buttonDeveloper.onClick.AddPersistentListener(settings.OnDeveloperButtonClicked);
		settings.panelDeveloper = Developer(t);
	}

	/// <summary>
	/// The developer screen (development builds): fields with their set buttons, the screen's actions
	/// and its console, each closed by its close button. The tests of cloud sign-in and notifications
	/// open scenes this build does not hold, so they have no button.
	/// </summary>
	static Transform Developer(Transform settings)
	{
		UIDeveloper developer = Hidden<UIDeveloper>(settings, "DeveloperPanel");
		Transform t = developer.transform;
		developer.inputFieldMoney = Add<InputField>(t, "Money");
		developer.inputFieldGold = Add<InputField>(t, "Gold");
		developer.inputFieldScraps = Add<InputField>(t, "Scraps");
		developer.inputFieldEnergy = Add<InputField>(t, "Energy");
		developer.inputFieldLevel = Add<InputField>(t, "Level");
		UnityAction[] actions = { developer.OnSetMoneyButtonClicked, developer.OnSetGoldButtonClicked, developer.OnSetScrapsButtonClicked,
			developer.OnSetEnergyButtonClicked, developer.OnSetLevelButtonClicked, developer.OnClearDataButtonClicked,
			developer.OnLevelUpButtonClicked, developer.OnFillExpButtonClicked, developer.OnCompleteCurrentRegionButtonClicked,
			developer.OnCompleteCurrentRegionButLastStageButtonClicked, developer.OnCompleteCurrentStageButtonClicked,
			developer.OnAskNotificationPermissionsButtonClicked, developer.OnUnlockAllItemsButtonClicked, developer.OnTestMisteryPrizeButtonClicked,
			developer.OnShowRateDialogButtonClicked, developer.OnOpenConsoleButtonClicked, developer.OnResetIAPsOfferTimeButtonClicked,
			developer.OnReloadMenuButtonClicked, developer.OnShowStaticInterstitialButtonClicked, developer.OnShowVideoInterstitialButtonClicked };
		foreach (UnityAction action in actions)
		{
			// Named after its method: "OnSetGoldButtonClicked" is the button "SetGold".
			Add<Button>(t, action.Method.Name.Substring(2).Replace("ButtonClicked", "")).onClick.AddPersistentListener(action);
		}
		BackKeyButton(t, "Close").onClick.AddPersistentListener(() => t.gameObject.SetActive(false));

		UIDeveloperConsole console = Hidden<UIDeveloperConsole>(settings, "Console");
		console.textConsole = Label(console.transform, "Text");
		Add<Button>(console.transform, "Clear").onClick.AddPersistentListener(console.OnClearButtonClicked);
		Add<Button>(console.transform, "CheckStages").onClick.AddPersistentListener(console.OnCheckStagesButtonClicked);
		BackKeyButton(console.transform, "Close").onClick.AddPersistentListener(() => console.gameObject.SetActive(false));
		developer.console = console.transform;
		return t;
	}

	/// <summary>The review form: five stars to tap, Vote (on once a star is tapped), the arrow that points at the stars, and Later.</summary>
	static UIReviewGamePanelInteractive ReviewForm(Transform forms)
	{
		UIReviewGamePanelInteractive review = Hidden<UIReviewGamePanelInteractive>(forms, "ReviewGame");
		Transform t = review.transform;
		review.spriteStarOff = GameScene.BlankSprite();
		review.spriteStarOn = GameScene.BlankSprite();
		Image[] stars = new Image[5];
		for (int i = 0; i < stars.Length; i++)
		{
			int numStars = i + 1;
			stars[i] = Picture(t, "Star" + numStars);
			stars[i].gameObject.AddComponent<Button>().onClick.AddPersistentListener(() => review.OnStarButtonClicked(numStars));
		}
		review.imageStar1 = stars[0];
		review.imageStar2 = stars[1];
		review.imageStar3 = stars[2];
		review.imageStar4 = stars[3];
		review.imageStar5 = stars[4];
		review.buttonVote = Add<Button>(t, "Vote");
		review.buttonVote.onClick.AddPersistentListener(review.OnReviewButtonClicked);
		review.helpArrow = Node(t, "HelpArrow");
		BackKeyButton(t, "Later").onClick.AddPersistentListener(review.PopForm);
		return review;
	}

	/// <summary>
	/// The tutorials: chains of steps, each off until the step before it ends. The first step of each,
	/// which MenuManager turns on over Home, is in the tutorials container; a later step that works on
	/// a screen is on that screen, so it starts once the screen shows. The back key waits while a step
	/// shows.
	/// </summary>
	static void BuildTutorials(Transform root, MenuManager menu)
	{
		Transform c = menu.tutorialsContainer = Node(root, "Tutorials");
		Transform home = menu.home.transform;
		UIRegionsScroll regions = ((UICampaign)menu.campaign).regionsScroll;
		UIArmory armory = (UIArmory)menu.armory;
		Button weapons = armory.categoriesRoot.Find("CategoryWeapon").GetComponent<Button>();
		UIItemInfoPanel info = armory.itemsRoot.GetComponentInChildren<UIItemInfoPanel>(true);
		UIWarehouse warehouse = (UIWarehouse)menu.warehouse;
		UIBlackMarket market = (UIBlackMarket)menu.blackMarket;

		// After the first stage: Campaign, the first region, its second stage.
		UITutorial stage = Step(regions.transform.parent, "TutorialCampaignStage", null, null);
		UITutorialCampaignStage stageStep = stage.gameObject.AddComponent<UITutorialCampaignStage>();
		stageStep.tutorial = stage;
		stageStep.regionsScroll = regions;
		UITutorial region = Step(regions.transform.parent, "TutorialCampaignRegion", null, stage.transform);
		UITutorialCampaignRegion regionStep = region.gameObject.AddComponent<UITutorialCampaignRegion>();
		regionStep.tutorial = region;
		regionStep.regionsScroll = regions;
		UITutorial campaign = Step(c, "TutorialCampaign", HomeButton(home, "ButtonCampaign"), region.transform);
		campaign.gameObject.AddComponent<UITutorialCampaignStart>();
		menu.tutorialCampaign = campaign.transform;

		// A weapon that can be upgraded: Armory, weapons, the weapon's upgrade, Upgrade, its new stats.
		UITutorial stats = Step(c, "TutorialWeaponUpgradeStats", null, null);
		stats.enabled = true;
		UITutorialWeaponUpgradeShowStats statsStep = stats.gameObject.AddComponent<UITutorialWeaponUpgradeShowStats>();
		statsStep.tutorial = stats;
		statsStep.upgradeItemPanel = info.upgradePanel.transform;
		UITutorial upgrade = Step(c, "TutorialWeaponUpgradeUpgrade", info.upgradePanel.buttonUpgrade.button, stats.transform);
		UITutorial item = Step(armory.transform, "TutorialWeaponUpgradeItem", info.upgradeCompleteButton.button, upgrade.transform);
		UITutorial category = Step(armory.transform, "TutorialWeaponUpgradeCategory", weapons, item.transform);
		UITutorialWeaponUpgradeSelectWeaponCategory categoryStep = category.gameObject.AddComponent<UITutorialWeaponUpgradeSelectWeaponCategory>();
		categoryStep.tutorial = category;
		categoryStep.categoriesRoot = armory.categoriesRoot;
		menu.tutorialWeaponUpgrade = Step(c, "TutorialWeaponUpgrade", HomeButton(home, "ButtonArmory"), category.transform).transform;

		// Weapons that lack blueprints: Armory, weapons, one such weapon, its blueprints, crafting them.
		UITutorial craft = Step(c, "TutorialScrapsCraft", info.upgradePanel.findBlueprintsCraft.GetComponent<Button>(), null);
		UITutorial open = Step(armory.transform, "TutorialScrapsOpenPanel", null, craft.transform);
		UITutorialScrapsOpenPanelButton openStep = open.gameObject.AddComponent<UITutorialScrapsOpenPanelButton>();
		openStep.tutorial = open;
		openStep.upgradeButton = info.upgradeUncompleteButton.button;
		openStep.unlockButton = info.unlockButton.button;
		UITutorial pick = Step(armory.transform, "TutorialScrapsScroll", null, open.transform);
		UITutorialScrapsScroll pickStep = pick.gameObject.AddComponent<UITutorialScrapsScroll>();
		pickStep.tutorial = pick;
		pickStep.scroll = armory.itemsScroll;
		UITutorial scrapsCategory = Step(armory.transform, "TutorialScrapsCategory", weapons, pick.transform);
		menu.tutorialScraps = Step(c, "TutorialScraps", HomeButton(home, "ButtonArmory"), scrapsCategory.transform).transform;

		// The belt's first crate, free once the warehouse opens.
		Button beltCrate = ((UIHome)menu.home).crateConveyorBelt.GetComponent<UICrateConveyorBelt>().container1.GetComponent<Button>();
		menu.tutorialCrateConveyorBelt = Step(c, "TutorialCrateConveyorBelt", beltCrate, null).transform;

		// The warehouse: Warehouse, the classic crate, the notifications question, opening it, back home.
		UITutorial goHome = Step(c, "TutorialWarehouseGoHome", menu.header.homeButton, null);
		goHome.gameObject.AddComponent<UITutorialWarehouseGoHome>();
		UITutorial buy = Step(warehouse.transform, "TutorialWarehouseBuy", warehouse.crateShowroom.buyButton.button, goHome.transform);
		UITutorialWarehouseAskNotifications ask = Hidden<UITutorialWarehouseAskNotifications>(warehouse.transform, "TutorialWarehouseAskNotifications");
		ask.gameObject.AddComponent<AndroidBackButtonInhibitor>();
		ask.crateShowroom = warehouse.crateShowroom.transform;
		ask.formAskNotifications = menu.allowNotificationsPanel.transform;
		ask.nextTutorialStep = buy.transform;
		Button classic = warehouse.crateSelect.transform.Find("Classic").GetComponent<Button>();
		UITutorial select = Step(warehouse.transform, "TutorialWarehouseClassic", classic, ask.transform);
		menu.tutorialWarehouse = Step(c, "TutorialWarehouse", HomeButton(home, "ButtonWarehouse"), select.transform).transform;

		// The premium crate: Warehouse, the premium crate, opening it.
		UITutorial premiumBuy = Step(warehouse.transform, "TutorialPremiumCrateBuy", warehouse.crateShowroom.buyButton.button, null);
		Button premium = warehouse.crateSelect.transform.Find("Premium").GetComponent<Button>();
		UITutorial premiumSelect = Step(warehouse.transform, "TutorialPremiumCrateSelect", premium, premiumBuy.transform);
		menu.tutorialPremiumCrate = Step(c, "TutorialPremiumCrate", HomeButton(home, "ButtonWarehouse"), premiumSelect.transform).transform;

		// The black market: Black market, the free offer it makes, taking it.
		UITutorial take = Step(c, "TutorialBlackMarketBuy", market.item1.shopItemPanel.buyButton.button, null);
		UITutorial offer = Step(market.transform, "TutorialBlackMarketSelect", null, take.transform);
		UITutorialBlackMarketSelectBlueprint offerStep = offer.gameObject.AddComponent<UITutorialBlackMarketSelectBlueprint>();
		offerStep.tutorial = offer.transform;
		offerStep.tutorialStep = offer;
		offerStep.blackMarket = market;
		menu.tutorialBlackMarket = Step(c, "TutorialBlackMarket", HomeButton(home, "ButtonBlackMarket"), offer.transform).transform;
	}

	static Button HomeButton(Transform home, string name)
	{
		return home.Find(name).GetComponent<Button>();
	}

	/// <summary>
	/// A tutorial step, off until turned on: its prompt (the text of its name) and the button it waits
	/// for, brought in front and pulsing. A step without a button is started by its helper, which
	/// picks the button once its screen shows.
	/// </summary>
	static UITutorial Step(Transform parent, string name, Button target, Transform next)
	{
		UITutorial step = Hidden<UITutorial>(parent, name);
		step.gameObject.AddComponent<AndroidBackButtonInhibitor>();
		step.targetContainer = Node(step.transform, "Target");
		step.textPrompt = Label(step.transform, "Prompt");
		step.useTextLocalization = true;
		step.textLocalizationKey = name;
		step.nextTutorialStep = next;
		step.hideOnButtonClick = true;
		step.buttonHideSender = target;
		step.targetInFront = target != null ? target.transform : null;
		step.enabled = target != null;
		return step;
	}
}
