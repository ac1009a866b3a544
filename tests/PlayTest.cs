using System;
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

	/// <summary>Taps the start panel, runs to the base goal and taps through the victory back to the menu.</summary>
	void WinLevel()
	{
		Run(0.6f);
		Click(Find<MissionStartPanelHUD>().GetComponent<Button>());
		RunUntil(() => GameManager.instance.GetCurrentState() == GameManager.State.Play);
		MamboVehicleOnFoot runner = (MamboVehicleOnFoot)Mambo.GetPlayer().vehicle;
		runner.terrainCollider.gameObject.SendMessage("OnTriggerEnter2D", Terrain2D.GetTerrain2D().polygonCollider);
		Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f), true);
		BaseGoal goal = Find<BaseGoal>();
		RunUntil(() => goal.transform.position.x <= runner.transform.position.x);
		Input.SetMouse(Vector3.zero, false);
		goal.gameObject.SendMessage("OnTriggerEnter2D", runner.gunCollider);
	}

	[Fact]
	public void CampaignStagesArePlayedForEnergyAndAVictoryLevelsUpAndTheCampaignTutorialLeadsToTheNextStage()
	{
		EnterMenu();
		Click(MenuManager.instance.home.transform, "ButtonCampaign");
		UIStageButton second = Array.Find(Object.FindObjectsOfType<UIStageButton>(), b => b.stage == Stage(2));
		Assert.False(second.button.IsInteractable());

		PlayStage(Stage(1));
		Assert.Equal(9, PlayerStats.instance.currencyEnergy);
		WinLevel();
		VictoryCampaignHUD victory = null;
		RunUntil(() => (victory = Find<VictoryCampaignHUD>()) != null && victory.nextButton.gameObject.activeInHierarchy);
		Click(victory.nextButton);
		UILevelExperienceRewardPanel experience = Find<UILevelExperienceRewardPanel>();
		RunUntil(() => experience.buttonContinue.gameObject.activeInHierarchy);
		Assert.Equal(3, PlayerStats.instance.level);
		Click(experience.buttonContinue);
		RunUntil(() => InScene("Menu") && MenuManager.instance != null);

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
		Run(0.6f);
		Click(Find<MissionStartPanelHUD>().GetComponent<Button>());
		RunUntil(() => GameManager.instance.GetCurrentState() == GameManager.State.Play);
	}
}
