/*
 * Checks the game's hooks to outside services by their visible effects. Each test reaches the
 * menu, sets player state directly, then taps buttons or pauses the app. It asserts on
 * PlayerStats, player preferences, open panels and lines written to the test log. Notifications
 * are seen only through [LocalNotification] log lines; ScheduledTime parses their due time back
 * into a DateTime. Ad and video availability is switched with SetAvailableForTest, and the
 * developer screen needs GAME_DEVELOPMENT_BUILD set before a restart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of the game's classes for outside services: the free-crate notification on pause, the
/// energy panel's rewarded video and gold refill, the settings with the developer screen, the review
/// form; then the rules they rest on, and the store's refusal of a product it does not hold.
/// </summary>
public class ServicesTest : GameTest
{
	// Jobs ---------------------------------------------------------------------------------------

	[Fact]
	public void PausingWithAFreeCrateOnCooldownSchedulesItsReminderAndResumingClearsIt()
	{
		StartGame();
		CrateData classic = InventoryData.instance.GetCrateByType(CrateData.Type.Classic);
		// Raises the player to the classic crate's unlock level and restarts its free-crate timer,
		// so a reminder is due while the app is paused.
		PlayerStats.instance.level = classic.playerLevelToUnlock;
		classic.ResetTimeForNextFreeCrate();
		log.Clear();

		Engine.ApplicationPause(true);
		// Exactly one notification is scheduled. It carries the localized free-crate text and is
		// due 240 minutes ahead; the one-minute margin either side allows for time passing during
		// the test.
		string scheduled = Assert.Single(log, IsScheduled);
		Assert.Contains(LanguageManager.Instance.GetTextValue("NotificationFreeCrate"), scheduled);
		Assert.InRange(ScheduledTime(scheduled), DateTime.Now.AddMinutes(239), DateTime.Now.AddMinutes(241));

		Engine.ApplicationPause(false);
		// Resuming clears that one notification, and the last log line says so.
		Assert.Equal("[LocalNotification] Cleared 1 scheduled notifications", log.Last());
	}

	[Fact]
	public void TurningNotificationsOffInTheSettingsCancelsTheReminderAndPausingSchedulesNone()
	{
		EnterMenu();
		CrateData classic = InventoryData.instance.GetCrateByType(CrateData.Type.Classic);
		PlayerStats.instance.level = classic.playerLevelToUnlock;
		classic.ResetTimeForNextFreeCrate();
		// The toggle starts on. One pause-and-resume cycle first schedules a reminder and clears
		// it; the log is then cleared, so only the toggle's effects are checked.
		Toggle toggle = OpenSettings().transform.Find("Notifications").GetComponent<Toggle>();
		Assert.True(toggle.isOn);
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		log.Clear();

		// Setting isOn runs the toggle's handler: the Notifications preference turns off and
		// pending notifications are cleared. A later pause then schedules none.
		toggle.isOn = false;
		Assert.False(PlayerPrefsHelper.GetBool(PlayerPrefsHelper.PrefType.Notifications));
		Assert.Contains(log, line => line.StartsWith("[LocalNotification] Cleared"));
		Engine.ApplicationPause(true);
		Assert.DoesNotContain(log, IsScheduled);
	}

	[Fact]
	public void TheSettingsShowTheVersionAnswerRestoreUnpaidAndKeepTheVibrationChoice()
	{
		EnterMenu();
		UISettings settings = OpenSettings();
		Assert.Equal(Application.version, settings.textVersion.text);
		// Restore purchases is answered with the localized unavailable prompt, which its Ok button
		// closes.
		Click(settings.transform, "RestorePurchases");
		Assert.Equal(LanguageManager.Instance.GetTextValue("RestorePurchasesUnavailable"), MenuManager.instance.prompt.textDescription.text);
		Click(MenuManager.instance.prompt.transform, "Ok");
		Toggle vibration = settings.transform.Find("Vibration").GetComponent<Toggle>();
		Assert.True(vibration.isOn);
		vibration.isOn = false;
		Click(settings.transform, "Close");
		Assert.False(settings.gameObject.activeSelf);

		// The vibration choice must survive a restart, both on the toggle and in the player
		// preferences.
		Restart();
		EnterMenu();
		Assert.False(OpenSettings().transform.Find("Vibration").GetComponent<Toggle>().isOn);
		Assert.False(PlayerPrefsHelper.GetBool(PlayerPrefsHelper.PrefType.Vibration));
	}

	[Fact]
	public void OnlyADevelopmentBuildsSettingsOpenTheDeveloperScreenAndItsConsole()
	{
		EnterMenu();
		// Without GAME_DEVELOPMENT_BUILD, the developer button is hidden.
		Assert.False(OpenSettings().buttonDeveloper.gameObject.activeSelf);

		// Set before Restart, so the new start reads it and the developer button shows.
		Environment.SetEnvironmentVariable("GAME_DEVELOPMENT_BUILD", "1");
		Restart();
		EnterMenu();
		UISettings settings = OpenSettings();
		Click(settings.buttonDeveloper);
		UIDeveloper developer = settings.panelDeveloper.GetComponent<UIDeveloper>();
		Assert.Equal(PlayerStats.instance.currencyGold.ToString(), developer.inputFieldGold.text);
		// The gold field shows the current gold; typing 500 and tapping SetGold makes 500 the
		// player's gold.
		developer.inputFieldGold.text = "500";
		Click(developer.transform, "SetGold");
		Assert.Equal(500, PlayerStats.instance.currencyGold);

		Click(developer.transform, "OpenConsole");
		UIDeveloperConsole console = developer.console.GetComponent<UIDeveloperConsole>();
		// The console lists log lines, such as the local save made at startup.
		Assert.Contains("[SaveGameManager] Local data saved", console.textConsole.text);
		Click(console.transform, "Close");
		// Closing the console leaves the settings form open.
		Assert.True(settings.gameObject.activeSelf);
	}

	[Fact]
	public void AtItsLevelTheReviewFormShowsAndAGoodVoteOpensTheStorePage()
	{
		Environment.SetEnvironmentVariable("GAME_DEVELOPMENT_BUILD", "1");
		EnterMenu();
		// The level-up from the developer screen takes the player to level 2, where the review
		// form shows within a second.
		LevelUpOnTheDeveloperScreen();
		UIReviewGamePanelInteractive review = MenuManager.instance.reviewGamePanel;
		Run(1f);
		Assert.True(review.gameObject.activeSelf);
		Assert.Equal(2, PlayerStats.instance.level);

		// Vote stays disabled until a star is chosen. Four stars count as a good vote: the store
		// page opens, the game is marked reviewed and the form closes.
		Assert.False(review.buttonVote.IsInteractable());
		Click(review.transform, "Star4");
		Click(review.buttonVote);
		Assert.Contains("Application.OpenURL: market://details?id=" + Application.identifier, log);
		Assert.True(PlayerStats.instance.gameReviewed);
		Assert.False(review.gameObject.activeSelf);
	}

	[Fact]
	public void TheMenuShowsAnInterstitialOnlyWhenTheAdNetworkHasOne()
	{
		// The first start logs no interstitial, since the ad network offers none.
		StartGame();
		Assert.DoesNotContain(log, line => line.StartsWith("[AdInterstitialManager] Would show"));

		// Once an ad is marked available, loading Menu again logs a static interstitial within a
		// tenth of a second.
		AdInterstitialManager.instance.SetAvailableForTest(true);
		SceneManager.LoadScene("Menu");
		Run(0.1f);
		Assert.Contains("[AdInterstitialManager] Would show a Static interstitial", log);
	}

	[Fact]
	public void AnEnergyVideoGrantsNothingWithoutAnAdNetworkAndFillsEnergyWhenItPlays()
	{
		EnterMenu();
		// Adds the negative of the current energy, which brings energy to zero.
		CurrencyManager.instance.AddCurrency(CurrencyData.Type.Energy, -PlayerStats.instance.currencyEnergy);
		Click(UIHeader.instance.transform, "EnergyButton");
		UIEnergyPanel panel = UIHeader.instance.energyPanel;
		Assert.True(panel.videoButton.gameObject.activeSelf);
		List<int> completed = new List<int>();
		// Collects each reward-success event, so the number of completed videos can be counted.
		EventManager.instance.onVideoRewardSuccessEvent.AddListener(completed.Add);

		// With no video available, the tap grants nothing: no event fires and energy stays at
		// zero.
		Click(panel.videoButton.button);
		Run(0.5f);
		Assert.Empty(completed);
		Assert.Equal(0, PlayerStats.instance.currencyEnergy);

		// With a video available, one tap completes it once and raises energy from zero to the
		// panel's videoEnergy.
		VideoRewardManager.instance.SetAvailableForTest(true);
		Click(panel.videoButton.button);
		Run(0.5f);
		Assert.Single(completed);
		Assert.Equal(panel.videoEnergy, PlayerStats.instance.currencyEnergy);
	}

	[Fact]
	public void AnEnergyRefillCostsItsGold()
	{
		EnterMenu();
		CurrencyManager.instance.AddCurrency(CurrencyData.Type.Energy, -PlayerStats.instance.currencyEnergy);
		// From zero energy, the buy button refills energy to maxEnergy for 20 gold, taking 25 down
		// to 5.
		PlayerStats.instance.currencyGold = 25;
		Click(UIHeader.instance.transform, "EnergyButton");
		UIEnergyPanel panel = UIHeader.instance.energyPanel;

		Click(panel.buyButton.button);
		Assert.Equal(PlayerStats.instance.maxEnergy, PlayerStats.instance.currencyEnergy);
		Assert.Equal(5, PlayerStats.instance.currencyGold);
	}

	// Rules --------------------------------------------------------------------------------------

	[Fact]
	public void TheReminderNeedsACooldownAndWaitsForTheSlowestUnlockedCrate()
	{
		StartGame();
		// The premium crate's level: the epic crate (960 minutes) is still locked.
		PlayerStats.instance.level = InventoryData.instance.GetCrateByType(CrateData.Type.Premium).playerLevelToUnlock;
		// With no crate timer running, a pause schedules nothing.
		log.Clear();
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Assert.DoesNotContain(log, IsScheduled);

		// After every crate's timer is restarted, the reminder is due in about 480 minutes, the
		// slowest unlocked crate's wait. The epic crate's 960 minutes are not used while it is
		// locked.
		foreach (CrateData crate in InventoryData.instance.crates)
		{
			crate.ResetTimeForNextFreeCrate();
		}
		Engine.ApplicationPause(true);
		Assert.InRange(ScheduledTime(Assert.Single(log, IsScheduled)), DateTime.Now.AddMinutes(479), DateTime.Now.AddMinutes(481));
	}

	[Fact]
	public void TheStoreRefusesAProductItDoesNotHoldWithoutCoveringTheScreen()
	{
		StartGame();
		List<IAPManager.IAPPurchase> answers = new List<IAPManager.IAPPurchase>();
		EventManager.instance.onIAPPurchaseEvent.AddListener(answers.Add);

		// BuyProductID returns false for an ident the store lacks. No purchase event follows, and
		// the loading screen stays hidden.
		Assert.False(IAPManager.instance.BuyProductID("NoSuchPack"));
		Run(0.5f);
		Assert.Empty(answers);
		Assert.False(LoadingScreenManager.instance.panel.gameObject.activeSelf);
	}

	// Helpers ------------------------------------------------------------------------------------

	void StartGame()
	{
		// Waits only for the Menu scene, not for a save.
		SceneManager.LoadScene("Start");
		RunUntil(() => InScene("Menu"));
	}

	UISettings OpenSettings()
	{
		// After the settings button is tapped, the settings form is found under the menu's forms
		// root.
		Click(MenuManager.instance.home.transform, "ButtonSettings");
		return MenuManager.instance.formsRoot.GetComponentInChildren<UISettings>();
	}

	static bool IsScheduled(string line)
	{
		// Only scheduling lines match; clearing lines start with Cleared.
		return line.StartsWith("[LocalNotification] Scheduled");
	}

	/// <summary>When the logged notification is due.</summary>
	static DateTime ScheduledTime(string line)
	{
		// Takes the stamp after " at ": a four-digit year, month, day, hours, minutes and seconds,
		// ending in Z. A line without that stamp makes ParseExact throw a FormatException.
		string at = Regex.Match(line, @" at (\d{4}-\d\d-\d\d \d\d:\d\d:\d\dZ)").Groups[1].Value;
		return DateTime.ParseExact(at, "yyyy-MM-dd HH:mm:ss'Z'", CultureInfo.InvariantCulture);
	}
}
