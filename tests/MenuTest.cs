/*
 * Drives the menu scene reached from a fresh launch through the GameTest helpers. Tests tap home
 * buttons, the header's back and home buttons and the Android back key, then check MenuManager's
 * screen stack. AssertShowing ties together the current menu type, the active screen object and a
 * back button shown only off Home. Armory tests read the list from the scroll content's active
 * cards and from the restriction rows. Event tests set the player's level to the second event's
 * unlock level, so its easy Play opens the restrictions popup. Some tests restart and re-enter the
 * menu to check what was saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu as the program reaches it (Start, then Menu): moving between its screens, the armory's
/// categories and equipping, the warehouse's crates, and the stack rules they rest on.
/// </summary>
public class MenuTest : GameTest
{
	/// <summary>
	/// This is a property, so each use reads MenuManager.instance afresh, including after Restart
	/// and EnterMenu.
	/// </summary>
	static MenuManager Menu => MenuManager.instance;

	static UIArmory Armory => (UIArmory)Menu.armory;

	/// <summary>The Android back key, pressed and released.</summary>
	void BackKey()
	{
		// The key is held for half a second of run time and then released, so each call counts as
		// one separate press.
		Input.SetKey(KeyCode.Escape, true);
		Run(0.5f);
		Input.SetKey(KeyCode.Escape, false);
	}

	/// <summary>The items the armory's list shows (its active cards), top to bottom.</summary>
	static PlayerItemData[] ListedItems()
	{
		// Cast enumerates the content's children in sibling order. Inactive cards are skipped, so
		// the array holds only what the list shows.
		return Armory.itemsScroll.scroll.content.Cast<Transform>()
			.Where(card => card.gameObject.activeSelf)
			.Select(card => card.GetComponent<UIScrollItem>().item).ToArray();
	}

	/// <summary>
	/// Index 1 of specialEvents. These tests rely on its easy stage restricting a weapon that the
	/// fresh save has locked.
	/// </summary>
	static SpecialEventData SecondEvent => InventoryData.instance.specialEvents[1];

	/// <summary>A saved player at the second event's level taps its easy Play: the weapon it asks for is
	/// locked, so its restrictions popup shows.</summary>
	UIRestrictionsPopUp PlaySecondEvent()
	{
		// Reaching the unlock level opens the event. The popup then comes from its weapon
		// restriction, not from the level.
		PlayerStats.instance.level = SecondEvent.playerLevelToUnlock;
		UIRestrictionsPopUp popup = TapEventPlay(SecondEvent, info => info.buttonPlayEasy).restrictionsPopup;
		Assert.True(popup.gameObject.activeSelf);
		return popup;
	}

	static void AssertShowing(MenuManager.Type type, UIMenu screen)
	{
		Assert.Equal(type, Menu.GetCurrentMenu());
		Assert.True(screen.gameObject.activeSelf);
		// Home shows no back button and every other screen shows one. The Equal compares those two
		// booleans.
		Assert.Equal(screen == Menu.home, !Menu.header.backButton.gameObject.activeSelf);
	}

	// Jobs ---------------------------------------------------------------------------------------

	[Fact]
	public void HomeButtonsPushTheirScreensAndTheBackButtonPopsToHome()
	{
		EnterMenu();
		AssertShowing(MenuManager.Type.Home, Menu.home);

		// The three arrays are parallel: index i gives a screen, the name of its home button and
		// its menu type.
		UIMenu[] screens = { Menu.campaign, Menu.events, Menu.armory, Menu.warehouse, Menu.blackMarket, Menu.shop };
		string[] buttons = { "ButtonCampaign", "ButtonEvents", "ButtonArmory", "ButtonWarehouse", "ButtonBlackMarket", "ButtonShop" };
		MenuManager.Type[] types = { MenuManager.Type.Campaign, MenuManager.Type.Events, MenuManager.Type.Armory, MenuManager.Type.Warehouse, MenuManager.Type.BlackMarket, MenuManager.Type.Shop };
		for (int i = 0; i < screens.Length; i++)
		{
			Click(Menu.home.transform, buttons[i]);
			AssertShowing(types[i], screens[i]);
			Assert.False(Menu.home.gameObject.activeSelf);

			// A single back tap must return to Home and hide the screen it left.
			Click(Menu.header.backButton);
			AssertShowing(MenuManager.Type.Home, Menu.home);
			Assert.False(screens[i].gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheBackKeyPopsAScreenButNotWhileAnInhibitorShows()
	{
		EnterMenu();
		Click(Menu.home.transform, "ButtonCampaign");

		// The touch blocker, as MenuManager shows it before an offer, holds the back key.
		Menu.touchBlocker.gameObject.SetActive(true);
		BackKey();
		// With the blocker active, the back key changes nothing and Campaign stays showing.
		AssertShowing(MenuManager.Type.Campaign, Menu.campaign);

		Menu.touchBlocker.gameObject.SetActive(false);
		BackKey();
		AssertShowing(MenuManager.Type.Home, Menu.home);
	}

	[Fact]
	public void ACategoryLoadsItsItemsIntoTheArmoryListAndTheRestrictionsAreShown()
	{
		EnterMenu();
		Click(PlaySecondEvent().buttonArmory);
		// Opening the armory from the popup shows the categories first. Picking Trunk hides them
		// and lists every trunk in inventory order.
		Assert.True(Armory.categoriesRoot.gameObject.activeSelf);
		Click(Armory.categoriesRoot, "CategoryTrunk");

		AssertShowing(MenuManager.Type.ArmoryTrunk, Armory);
		Assert.False(Armory.categoriesRoot.gameObject.activeSelf);
		Assert.Equal(InventoryData.instance.trunks.ToArray(), ListedItems());
		// Assert.Single fails unless exactly one restriction row is shown. Its cross icon marks
		// the restriction as unmet.
		UIRestrictionRow row = Assert.Single(Armory.armoryRestrictions.restrictionsContainer.GetComponentsInChildren<UIRestrictionRow>());
		Assert.Same(SecondEvent.restrictions[0], row.restriction);
		Assert.True(row.crossIcon.gameObject.activeSelf);
	}

	[Fact]
	public void AnEventsLockedWeaponLeadsToTheArmoryAndOnceItIsEquippedTheEventPlays()
	{
		EnterMenu();
		UIRestrictionsPopUp popup = PlaySecondEvent();
		// While the weapon is locked, the popup offers no equip button, only the way to the
		// armory.
		Assert.False(popup.buttonEquip.gameObject.activeSelf);
		Click(popup.buttonArmory);
		AssertShowing(MenuManager.Type.Armory, Armory);
		UIRestrictionRow row = Assert.Single(Armory.armoryRestrictions.restrictionsContainer.GetComponentsInChildren<UIRestrictionRow>());
		PlayerItemData weapon = row.restriction.weapon;
		Assert.True(row.crossIcon.gameObject.activeSelf);

		// The player has unlocked the weapon since; equipped, it meets the event's restriction.
		weapon.GetProgress().locked = false;
		Click(Armory.categoriesRoot, "CategoryWeapon");
		// First picks the card holding the restricted weapon, wherever it sits in the list.
		Click(Armory.itemsScroll.scroll.content.GetComponentsInChildren<UIScrollItem>().First(card => card.item == weapon).GetComponent<Button>());
		Click(Armory.itemsRoot.GetComponentInChildren<UIItemInfoPanel>().equipButton.button);
		Assert.Same(weapon, PlayerStats.instance.equippedWeapon.item);
		// The two back taps leave the weapon list and then the armory, landing on the events
		// screen whose info panel is used next.
		Click(Menu.header.backButton);
		Click(Menu.header.backButton);
		UISpecialEventInfoPanel info = ((UIEvents)Menu.events).specialEventInfo;
		Click(info.buttonPlayEasy.button.button);
		RunUntil(() => InScene("Game") && GameManager.instance != null);
		Assert.Same(SecondEvent.stageEasy, GameManager.instance.stage);
	}

	[Fact]
	public void PickingAnItemInTheListAndTappingEquipEquipsAndSavesIt()
	{
		EnterMenu();
		PlayerItemData second = InventoryData.instance.GetItemByIdent("TrunkSecond");
		second.GetProgress().locked = false;
		Click(Menu.home.transform, "ButtonArmory");
		Click(Armory.categoriesRoot, "CategoryTrunk");
		UIItemInfoPanel info = Armory.itemsRoot.GetComponentInChildren<UIItemInfoPanel>();
		// Before any card is picked, the info panel shows no equip button.
		Assert.False(info.equipButton.gameObject.activeSelf);

		// Child 1 is the second card, which must hold TrunkSecond.
		Transform card = Armory.itemsScroll.scroll.content.GetChild(1);
		Assert.Same(second, card.GetComponent<UIScrollItem>().item);
		Click(card.GetComponent<Button>());
		Click(info.equipButton.button);

		Assert.Same(second, PlayerStats.instance.equippedTrunk.item);
		Assert.False(info.equipButton.gameObject.activeSelf);
		Assert.True(info.equippedButton.gameObject.activeSelf);
		// After equipping, the panel swaps Equip for Equipped, and the card shows its equipped
		// mark.
		Assert.True(card.GetComponent<UIScrollItem>().imageEquiped.gameObject.activeSelf);

		// The weapons' list, on the same cards, shows each weapon's ammo.
		Click(Menu.header.backButton);
		Click(Armory.categoriesRoot, "CategoryWeapon");
		Assert.All(Armory.itemsScroll.scroll.content.GetComponentsInChildren<UIScrollItem>(), weaponCard => Assert.True(weaponCard.textAmmo.enabled && weaponCard.imageAmmo.enabled));
		// One more second is run before Restart. After the relaunch, the equipped trunk must still
		// be TrunkSecond.
		Run(1f);
		Restart();
		EnterMenu();
		Assert.Equal("TrunkSecond", PlayerStats.instance.equippedTrunk.item.ident);
	}

	[Fact]
	public void TheWarehouseShowsTheCrateAskedFor()
	{
		EnterMenu();
		UIWarehouse warehouse = (UIWarehouse)Menu.warehouse;
		Click(Menu.home.transform, "ButtonWarehouse");
		Assert.True(warehouse.crateSelect.gameObject.activeSelf);
		Click(warehouse.crateSelect.transform, "Epic");
		AssertShowing(MenuManager.Type.WarehouseCrateShowroom, warehouse);
		// The showroom shows the Epic crate's own sprite, taken from InventoryData.
		Assert.Same(InventoryData.instance.GetCrateByType(CrateData.Type.Epic).sprite, warehouse.crateShowroom.cratePreview.sprite);
		Click(Menu.header.homeButton);

		// The typed showrooms, where the upgrade panel's "find blueprints" links go, choose the crate themselves.
		MenuManager.Type[] types = { MenuManager.Type.WarehouseCrateShowroomClassic, MenuManager.Type.WarehouseCrateShowroomPremium, MenuManager.Type.WarehouseCrateShowroomEpic };
		CrateData.Type[] crates = { CrateData.Type.Classic, CrateData.Type.Premium, CrateData.Type.Epic };
		for (int i = 0; i < types.Length; i++)
		{
			// Each typed showroom is pushed and then popped. The half-second runs give the menu
			// time to switch before the checks.
			Menu.Push(types[i]);
			Run(0.5f);

			AssertShowing(types[i], warehouse);
			Assert.True(warehouse.crateShowroom.gameObject.activeSelf);
			Assert.False(warehouse.crateSelect.gameObject.activeSelf);
			Assert.Equal(crates[i], warehouse.crateShowroom.crateType);
			Assert.Same(InventoryData.instance.GetCrateByType(crates[i]).sprite, warehouse.crateShowroom.cratePreview.sprite);
			Menu.Pop();
			Run(0.5f);
		}
	}

	[Fact]
	public void FormsCloseByTheirCloseButtonOrTheBackKeyAndStayClosed()
	{
		EnterMenu();
		UIEnergyPanel energy = Menu.header.energyPanel;
		Click(Menu.header.transform, "EnergyButton");
		Click(energy.transform, "Close");
		Assert.False(energy.gameObject.activeSelf);
		Click(Menu.home.transform, "ButtonCampaign");
		Click(Object.FindObjectOfType<UIStageButton>().button);
		// The back key closes the stage info form, but Campaign stays on top.
		BackKey();
		Assert.False(((UICampaign)Menu.campaign).stageInfo.gameObject.activeSelf);
		AssertShowing(MenuManager.Type.Campaign, Menu.campaign);
		Click(Menu.header.backButton);
		// The energy panel that was closed earlier does not come back after returning to Home.
		Assert.False(energy.gameObject.activeSelf);

		// The crafting form over an item's form: the back key closes one, then the other.
		CurrencyManager.instance.AddCurrency(CurrencyData.Type.Scrap, 5000);
		Click(Menu.home.transform, "ButtonArmory");
		Click(Armory.categoriesRoot, "CategoryArmor");
		Click(Armory.itemsScroll.scroll.content.GetChild(1).GetComponent<Button>());
		UIItemInfoPanel info = Armory.itemsRoot.GetComponentInChildren<UIItemInfoPanel>();
		Click(info.unlockButton.button);
		Click(info.upgradePanel.findBlueprintsCraft.GetComponent<Button>());
		// The first back press closes only the crafting form, and the second closes the upgrade
		// panel, leaving the armor list.
		BackKey();
		Assert.False(info.upgradePanel.craftingPanel.gameObject.activeSelf);
		Assert.True(info.upgradePanel.gameObject.activeSelf);
		BackKey();
		Assert.False(info.upgradePanel.gameObject.activeSelf);
		AssertShowing(MenuManager.Type.ArmoryArmor, Armory);
	}

	[Fact]
	public void HomesExitPromptCancelsByTheBackKeyAndQuitsOnExit()
	{
		EnterMenu();
		Transform prompt = ((UIHome)Menu.home).androidExitGamePrompt;
		BackKey();
		Assert.True(prompt.gameObject.activeSelf);
		BackKey();
		Assert.False(prompt.gameObject.activeSelf);
		// Cancelling the prompt does not ask the engine to quit.
		Assert.False(Engine.QuitRequested);

		BackKey();
		Click(prompt, "Exit");
		// The quit request shows up through Engine.QuitRequested.
		Assert.True(Engine.QuitRequested);
	}

	// Rules the jobs rest on ---------------------------------------------------------------------

	[Fact]
	public void HomeStaysAtTheBottomOfTheStack()
	{
		EnterMenu();
		// Popping with only Home on the stack leaves Home showing.
		Menu.Pop();
		Run(0.5f);
		AssertShowing(MenuManager.Type.Home, Menu.home);

		// A second tap on a screen's button stacks nothing: one back leads home.
		Click(Menu.home.transform, "ButtonArmory");
		// Pushing Armory while it is already on top must not add a second entry.
		Menu.Push(MenuManager.Type.Armory);
		Run(0.5f);
		Click(Menu.header.backButton);
		AssertShowing(MenuManager.Type.Home, Menu.home);

		// A header message jumps there with Home kept under it; the home button leaves Home alone on the stack.
		Click(Menu.home.transform, "ButtonArmory");
		Click(Armory.categoriesRoot, "CategoryWeapon");
		// ReplaceAll drops Armory and its category but keeps Home beneath Shop.
		Menu.ReplaceAll(MenuManager.Type.Shop);
		Run(0.5f);
		AssertShowing(MenuManager.Type.Shop, Menu.shop);
		Click(Menu.header.homeButton);
		AssertShowing(MenuManager.Type.Home, Menu.home);
		// After the home button, Home is alone on the stack, so this Pop changes nothing.
		Menu.Pop();
		Run(0.5f);
		AssertShowing(MenuManager.Type.Home, Menu.home);
	}

	[Fact]
	public void TheBackKeyTapsTheNewestShownBackButton()
	{
		EnterMenu();
		// On Home it asks whether to leave the game.
		BackKey();
		AssertShowing(MenuManager.Type.Home, Menu.home);
		Assert.True(((UIHome)Menu.home).androidExitGamePrompt.gameObject.activeSelf);

		// Over a screen, a form shown there is closed first.
		Click(Menu.home.transform, "ButtonShop");
		Menu.ShowPrompt("Header", "Description");
		BackKey();
		// The form shown over Shop is closed first while Shop stays, and only the second press
		// goes back to Home.
		Assert.False(Menu.prompt.gameObject.activeSelf);
		AssertShowing(MenuManager.Type.Shop, Menu.shop);
		BackKey();
		AssertShowing(MenuManager.Type.Home, Menu.home);
	}

	[Fact]
	public void AFormStaysWithItsScreenAndGoesWhenTheScreenIsPopped()
	{
		EnterMenu();
		Menu.ShowPrompt("Header", "Description");
		Click(Menu.home.transform, "ButtonCampaign");
		// A prompt shown on Home is hidden while Campaign covers it and shows again once Home is
		// back on top.
		Assert.False(Menu.prompt.gameObject.activeSelf);
		Click(Menu.header.backButton);
		Assert.True(Menu.prompt.gameObject.activeSelf);
		Click(Menu.prompt.transform, "Ok");

		Click(Menu.home.transform, "ButtonCampaign");
		Menu.ShowPrompt("Header", "Description");
		Click(Menu.header.backButton);
		Click(Menu.home.transform, "ButtonCampaign");
		// A prompt shown on Campaign goes with it when Campaign is popped and does not return when
		// Campaign is opened again.
		Assert.False(Menu.prompt.gameObject.activeSelf);
	}

	[Fact]
	public void AfterALevelTheMenuOpensOnceOnTheScreenItWasSentTo()
	{
		// As the victory panel leaves a campaign stage.
		MenuManager.welcomeMenu = MenuManager.Type.Campaign;
		EnterMenu();
		AssertShowing(MenuManager.Type.Campaign, Menu.campaign);
		// welcomeMenu is reset to Home, so only this one entry opens on Campaign.
		Assert.Equal(MenuManager.Type.Home, MenuManager.welcomeMenu);
		Click(Menu.header.backButton);
		AssertShowing(MenuManager.Type.Home, Menu.home);
	}

	[Fact]
	public void TheArmoryKeepsTheStagesRestrictionsUntilLeftAndAWeaponUpgradeReturnsToTheStage()
	{
		EnterMenu();
		Click(PlaySecondEvent().buttonArmory);
		Click(Armory.categoriesRoot, "CategoryWeapon");
		Click(Menu.header.backButton);
		// Inside the armory, the event's restrictions panel outlasts the move from the weapon list
		// back to the categories.
		Assert.True(Armory.armoryRestrictions.gameObject.activeSelf);
		Click(Menu.header.backButton);
		// Leaving the armory clears the static restrictions.
		Assert.Empty(UIArmory.restrictions);
		Click(Menu.header.homeButton);

		// The stage form's weapon button, then the weapon's upgrade: at the end of its stats animation.
		PlayerStats.instance.currencyMoney = 450;
		InventoryData.instance.defaultWeapon.GetProgress().blueprintsCollected = 3;
		Click(Menu.home.transform, "ButtonCampaign");
		Click(Object.FindObjectOfType<UIStageButton>().button);
		Click(((UICampaign)Menu.campaign).stageInfo.transform, "Weapon");
		AssertShowing(MenuManager.Type.ArmoryWeapon, Armory);
		UIItemInfoPanel info = Armory.itemsRoot.GetComponentInChildren<UIItemInfoPanel>();
		Click(info.upgradeCompleteButton.button);
		Click(info.upgradePanel.buttonUpgrade.button);
		// After the upgrade, the menu returns to Campaign on its own and both static flags linking
		// the stage form to the armory are reset.
		RunUntil(() => Menu.GetCurrentMenu() == MenuManager.Type.Campaign);
		AssertShowing(MenuManager.Type.Campaign, Menu.campaign);
		Assert.False(UIArmory.comesFromStagePanelToUpgradeWeapon);
		Assert.Null(UIArmory.stageFromPanel);
	}
}
