using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Playing from the menu with taps: the campaign's stages one after the other, and a special event.
/// </summary>
public class PlayTest : GameTest
{
	static StageData Stage(int order)
	{
		return InventoryData.instance.GetRegionByOrder(1).GetStageByOrder(order);
	}

	static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	/// <summary>Taps the start panel, walks the stage's tutorial if it plays one, lands and runs the runner to the base goal, which he touches.</summary>
	void WinLevel()
	{
		Run(0.6f);
		Click(Find<MissionStartPanelHUD>().GetComponent<Button>());
		if (GameManager.instance.IsPlayingTutorial())
		{
			WalkTutorial();
		}
		RunUntil(() => GameManager.instance.GetCurrentState() == GameManager.State.Play);
		Land();
		ReachGoal();
		Input.SetMouse(Vector3.zero, false);
	}

	/// <summary>Wins the campaign stage being played and taps through its victory, experience and rewards back to the
	/// menu; returns the currency rewards shown (a new rank's).</summary>
	List<string> WinCampaignStage()
	{
		WinLevel();
		VictoryCampaignHUD victory = null;
		RunUntil(() => (victory = Find<VictoryCampaignHUD>()) != null && victory.nextButton.gameObject.activeInHierarchy);
		Click(victory.nextButton);
		UILevelExperienceRewardPanel experience = Find<UILevelExperienceRewardPanel>();
		RunUntil(() => experience.buttonContinue.gameObject.activeInHierarchy);
		Click(experience.buttonContinue);
		List<string> currencies = ClaimCurrencies();
		if (UIPendingRewards.instance.blueprintRewardPanel.gameObject.activeInHierarchy)
		{
			ClaimCards(); // 1-1's kill mission, done by the tutorial's targets.
		}
		RunUntil(() => InScene("Menu") && MenuManager.instance != null);
		Run(1.5f);
		return currencies;
	}

	[Fact]
	public void CampaignStagesArePlayedForEnergyAndAVictoryLevelsUpPayingEachRanksGoldAndTheCampaignAndBeltTutorialsFollow()
	{
		EnterMenu();
		Click(MenuManager.instance.home.transform, "ButtonCampaign");
		UIStageButton second = Array.Find(Object.FindObjectsOfType<UIStageButton>(), b => b.stage == Stage(2));
		Assert.False(second.button.IsInteractable());

		PlayStage(Stage(1));
		Assert.Equal(9, PlayerStats.instance.currencyEnergy);
		// Its experience takes the player through ranks 2 and 3, each showing and paying its gold.
		Assert.Equal(new[] { "Gold 10", "Gold 20" }, WinCampaignStage());
		Assert.Equal(3, PlayerStats.instance.level);
		Assert.Equal(5 + 30, PlayerStats.instance.currencyGold); // and the kill mission's 5

		// The campaign tutorial shows over Home: each step's prompt and the button it waits for, ending on the next stage's form.
		UITutorial step = null;
		for (Transform next = MenuManager.instance.tutorialCampaign; next != null; next = step.nextTutorialStep)
		{
			step = next.GetComponent<UITutorial>();
			string prompt = LanguageManager.Instance.GetTextValue(next.name);
			RunUntil(() => step.isActiveAndEnabled && step.textPrompt.text == prompt);
			Click(step.buttonHideSender);
			Assert.False(next.gameObject.activeSelf);
		}
		Assert.False(MenuManager.instance.IsTutorialActive());
		UIStageInfoPanel stageInfo = ((UICampaign)MenuManager.instance.campaign).stageInfo;
		Assert.Same(Stage(2), stageInfo.stage);
		Click(stageInfo.playButton.button.button);
		RunUntil(() => InScene("Game") && GameManager.instance != null);
		Assert.Same(Stage(2), GameManager.instance.stage);
		WinCampaignStage();

		// Level 3 opened the warehouse: the belt's tutorial shows over Home; its crate opens free and the tutorial ends.
		UITutorial belt = MenuManager.instance.tutorialCrateConveyorBelt.GetComponent<UITutorial>();
		RunUntil(() => belt.isActiveAndEnabled);
		Click(belt.buttonHideSender);
		Click(Find<UICrate>().button);
		ClaimCards();
		Assert.False(MenuManager.instance.IsTutorialActive());
		Assert.Equal(MenuManager.Type.Home, MenuManager.instance.GetCurrentMenu());
	}

	[Fact]
	public void AnEventOpensAtItsLevelAndItsStageIsPlayedForItsEnergyAndWinsMysteryPrizes()
	{
		EnterMenu();
		Click(MenuManager.instance.home.transform, "ButtonEvents");
		Assert.False(Find<UISpecialEventButton>().button.IsInteractable());
		Click(MenuManager.instance.header.backButton);
		Click(MenuManager.instance.home.transform, "ButtonCampaign");
		PlayStage(Stage(1));
		WinCampaignStage();

		// Level 3: the event opens; its hard stage wants more DPS than the weapon has, and is played anyway.
		Click(MenuManager.instance.home.transform, "ButtonEvents");
		Click(Find<UISpecialEventButton>().button);
		UISpecialEventInfoPanel info = ((UIEvents)MenuManager.instance.events).specialEventInfo;
		Assert.True(info.restrictionsContainer.GetComponentInChildren<UIRestrictionRow>().tickIcon.gameObject.activeSelf);
		Click(info.buttonPlayHard.button.button);
		Assert.True(info.dpsPopup.gameObject.activeSelf);
		Click(info.dpsPopup.buttonPlay.button.button);
		RunUntil(() => InScene("Game") && GameManager.instance != null);
		StageData hard = InventoryData.instance.specialEvents[0].stageHard;
		Assert.Same(hard, GameManager.instance.stage);
		Assert.Equal(4, PlayerStats.instance.currencyEnergy);

		WinLevel();
		UIBlueprintRewardPanel prizes = null;
		RunUntil(() => (prizes = Find<UIBlueprintRewardPanel>()) != null);
		Run(0.5f);
		int money = PlayerStats.instance.currencyMoney;
		foreach (UIBlueprint card in prizes.scroll.content.GetComponentsInChildren<UIBlueprint>())
		{
			Click(card.transitionButton);
		}
		Assert.Equal(money + 500, PlayerStats.instance.currencyMoney);
		RunUntil(() => prizes.closeButton.gameObject.activeInHierarchy);
		Click(prizes.closeButton);
		RunUntil(() => InScene("Menu") && MenuManager.instance != null);
		Run(1.5f);

		// Too little energy for the hard stage: the energy form opens instead.
		Click(MenuManager.instance.home.transform, "ButtonEvents");
		Click(Find<UISpecialEventButton>().button);
		info = ((UIEvents)MenuManager.instance.events).specialEventInfo;
		Click(info.buttonPlayHard.button.button);
		Click(info.dpsPopup.buttonPlay.button.button);
		Assert.True(MenuManager.instance.header.energyPanel.gameObject.activeSelf);
		Run(2f);
		Assert.True(InScene("Menu"));
	}
}
