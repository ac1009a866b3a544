using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A new player's first stage from the menu: its tutorial, then the stage played to its goal.
/// Contacts the physics engine would raise are sent as its messages.
/// </summary>
public class FirstStageTest : GameTest
{
	[Fact]
	public void AfterTheTutorialTheStageIsWonAndTheTutorialsKillsAreCounted()
	{
		EnterStage(InventoryData.instance.GetRegionByOrder(1).GetStageByOrder(1));
		Run(0.6f);
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
		WalkTutorial();

		BaseGoal goal = null;
		RunUntil(() => (goal = Object.FindObjectOfType<BaseGoal>()) != null && Mambo.GetPlayer().transform.position.x >= goal.transform.position.x);
		goal.gameObject.SendMessage("OnTriggerEnter2D", Runner().gunCollider);
		Assert.True(GameManager.instance.IsGameFinishedWithVictory());
		Assert.Equal(1, PlayerStats.instance.GetEnemyStatistics(Enemy.Type.ParachutistBullseye).kills);
		Assert.Equal(1, PlayerStats.instance.GetEnemyStatistics(Enemy.Type.TruckSoldierTutorial).kills);
	}
}
