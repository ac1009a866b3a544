using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts as a fresh run of the game on its own data folder, with the
/// host's assets and scenes registered, and fails on any exception the game logs.
/// </summary>
public abstract partial class GameTest : IDisposable
{
	protected readonly string dataDir;
	protected readonly List<string> log = new List<string>();
	readonly List<string> _exceptions = new List<string>();

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", null);
		Environment.SetEnvironmentVariable("GAME_DEVELOPMENT_BUILD", null);
		Application.logMessageReceived += OnLog;
		Restart();
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Engine.Reset();
	}

	void OnLog(string message, string stackTrace, LogType type)
	{
		log.Add(message);
		if (type == LogType.Exception)
		{
			_exceptions.Add(message + "\n" + stackTrace);
		}
	}

	/// <summary>What a new start of the program has: no objects, no loaded player, the same disk.</summary>
	protected void Restart()
	{
		Engine.Reset();
		// What scenes hand on to the next one (the stage to play, the menu screen to open).
		GameManager.loadingStage = null;
		MenuManager.welcomeMenu = MenuManager.Type.Home;
		UICampaign.welcomeStage = null;
		UICampaign.welcomeRegion = null;
		UICampaign.autoFocusRegion = true;
		UIArmory.restrictions.Clear();
		PlayerStats.showWarehouseTutorial = false;
		ResetStatic(typeof(PlayerStats), "_instance");
		ResetStatic(typeof(InventoryData), "_instance");
		ResetStatic(typeof(InventoryData), "_allItems");
		ResetStatic(typeof(SaveGame.StorageUtils), "remoteStorage");
		ResetStatic(typeof(SaveGame.StorageUtils), "_isRemoteStorageInitialized");
		ResetStatic(typeof(MenuManager), "_didShowSessionIAPPack");
		GameWorld.Register();
	}

	static void ResetStatic(Type type, string field)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	/// <summary>Runs frames of 1/30 s until the condition holds; fails after the given seconds. Each frame
	/// also gives a millisecond of real time to the game's worker threads (the save's cipher).</summary>
	protected void RunUntil(Func<bool> condition, float seconds = 30f)
	{
		for (float t = 0f; !condition(); t += 1f / 30f)
		{
			Assert.True(t < seconds, "timed out");
			Engine.Frame(1f / 30f);
			Assert.Empty(_exceptions);
			System.Threading.Thread.Sleep(1);
		}
	}

	/// <summary>Runs frames of 1/30 s for the given seconds of game time.</summary>
	protected void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += 1f / 30f)
		{
			Engine.Frame(1f / 30f);
		}
		Assert.Empty(_exceptions);
	}

	/// <summary>Starts the program and runs until the menu shows its first screen and, once a session, the
	/// pack it offers; closes the offer.</summary>
	protected void EnterMenu()
	{
		SceneManager.LoadScene("Start");
		RunUntil(() => InScene("Menu") && MenuManager.instance != null);
		Run(2f);
		if (MenuManager.instance.packShopInfoPanel.gameObject.activeSelf)
		{
			Click(MenuManager.instance.packShopInfoPanel.transform, "Close");
		}
	}

	/// <summary>Starts the program and, from the menu's Home, enters the campaign stage: Campaign, then the stage.</summary>
	protected void EnterStage(StageData stage)
	{
		EnterMenu();
		Click(MenuManager.instance.home.transform, "ButtonCampaign");
		PlayStage(stage);
	}

	/// <summary>From a new start, enters region 1's stage of that order, the ones before it (or the first ones, up to won) won by a saved player.</summary>
	protected void EnterCampaignStage(int order, int won = 0)
	{
		EnterMenu();
		foreach (StageData stage in InventoryData.instance.GetRegionByOrder(1).stages)
		{
			stage.GetCampaignProgress().mission1Completed |= stage.campaign.order < Math.Max(order, won + 1);
		}
		log.Clear();
		PlayerStats.instance.Save();
		RunUntil(() => log.Contains("[SaveGameManager] Local data saved"));
		EnterStage(InventoryData.instance.GetRegionByOrder(1).GetStageByOrder(order));
	}

	/// <summary>On the Campaign screen, taps the stage's button and its form's Play; runs until the level is loaded.</summary>
	protected void PlayStage(StageData stage)
	{
		Click(Array.Find(UnityEngine.Object.FindObjectsOfType<UIStageButton>(), b => b.stage == stage).button);
		Click(((UICampaign)MenuManager.instance.campaign).stageInfo.playButton.button.button);
		RunUntil(() => InScene("Game") && GameManager.instance != null);
	}

	/// <summary>Reveals each card the rewards show, taps Ok on the note of blueprints turned into scrap, then closes them; returns the blueprints the cards showed.</summary>
	protected int ClaimCards()
	{
		UIBlueprintRewardPanel panel = UIPendingRewards.instance.blueprintRewardPanel;
		RunUntil(() => panel.gameObject.activeInHierarchy);
		Run(0.5f);
		UIBlueprint[] cards = panel.scroll.content.GetComponentsInChildren<UIBlueprint>();
		foreach (UIBlueprint card in cards)
		{
			Click(card.transitionButton);
		}
		RunUntil(() => panel.closeButton.gameObject.activeInHierarchy);
		if (panel.maxBlueprintsReached.gameObject.activeSelf)
		{
			Click(panel.maxBlueprintsReached.transform, "Ok");
		}
		Click(panel.closeButton);
		return cards.Sum(card => card.blueprint.quantity);
	}

	/// <summary>Taps Claim on each currency reward the rewards show in turn; returns what they showed.</summary>
	protected List<string> ClaimCurrencies()
	{
		UICurrencyRewardPanel panel = UIPendingRewards.instance.currencyRewardPanel;
		List<string> shown = new List<string>();
		while (panel.gameObject.activeInHierarchy)
		{
			RunUntil(() => panel.graphicsRoot.gameObject.activeSelf);
			shown.Add(panel.rewardQuantityText.text);
			Click(panel.transform, "Claim");
			Run(0.1f);
		}
		return shown;
	}

	/// <summary>In a development build, from Home: Settings, the developer screen's LevelUp, the experience's Continue and
	/// the new rank's gold claimed.</summary>
	protected void LevelUpOnTheDeveloperScreen()
	{
		Click(MenuManager.instance.home.transform, "ButtonSettings");
		UISettings settings = MenuManager.instance.formsRoot.GetComponentInChildren<UISettings>();
		Click(settings.buttonDeveloper);
		Click(settings.panelDeveloper, "LevelUp");
		UILevelExperienceRewardPanel experience = null;
		RunUntil(() => (experience = UnityEngine.Object.FindObjectOfType<UILevelExperienceRewardPanel>()) != null && experience.buttonContinue.gameObject.activeInHierarchy);
		Click(experience.buttonContinue);
		ClaimCurrencies();
	}

	/// <summary>A tap on a button (it must be on screen and interactable), then half a second of the game.</summary>
	protected void Click(Button button)
	{
		Assert.True(button.gameObject.activeInHierarchy && button.IsInteractable(), button.name + " cannot be tapped");
		button.onClick.Invoke();
		Run(0.5f);
	}

	protected void Click(Transform parent, string buttonName)
	{
		Click(parent.Find(buttonName).GetComponent<Button>());
	}

	protected static bool InScene(string name)
	{
		return SceneManager.GetActiveScene().name == name;
	}
}
