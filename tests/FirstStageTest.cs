using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A new player's first stage from the menu: its tutorial, then the stage played to its goal.
/// Contacts the physics engine would raise are sent as its messages.
/// </summary>
public class FirstStageTest : GameTest
{
	static MamboVehicleOnFoot Runner()
	{
		return (MamboVehicleOnFoot)Mambo.GetPlayer().vehicle;
	}

	/// <summary>A finger on the screen's middle, dy above it (or below), or lifted.</summary>
	static void Finger(bool down, float dy = 0f)
	{
		Input.SetMouse(new Vector3(960f, 540f + dy, 0f), down);
	}

	void Swipe(float dy)
	{
		Finger(true);
		Run(0.1f);
		Finger(true, dy);
		Run(0.1f);
		Finger(false, dy);
	}

	/// <summary>Holds the screen until the runner reaches the next object of that kind, which he touches.</summary>
	void RunTo<T>() where T : Component
	{
		T target = null;
		RunUntil(() => (target = Object.FindObjectOfType<T>()) != null);
		Finger(true);
		RunUntil(() => Mambo.GetPlayer().transform.position.x >= target.transform.position.x);
		Finger(false);
		target.gameObject.SendMessage("OnTriggerEnter2D", Runner().gunCollider);
	}

	/// <summary>Runs until the condition holds; the player's shots touch the enemy they are in.</summary>
	void RunShooting(System.Func<bool> condition)
	{
		RunUntil(() =>
		{
			foreach (Gun shot in Object.FindObjectsOfType<Gun>())
			{
				Enemy enemy = System.Array.Find(Object.FindObjectsOfType<Enemy>(), e => e.GetComponent<Collider2D>().bounds.Contains(shot.transform.position));
				if (!shot.enemyGun && enemy != null)
				{
					shot.gameObject.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
				}
			}
			return condition();
		});
	}

	void Land()
	{
		Runner().terrainCollider.gameObject.SendMessage("OnTriggerEnter2D", Terrain2D.GetTerrain2D().polygonCollider);
	}

	[Fact]
	public void AfterTheTutorialTheStageIsWonAndTheTutorialsKillsAreCounted()
	{
		EnterStage(InventoryData.instance.GetRegionByOrder(1).GetStageByOrder(1));
		Run(0.6f);
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
		RunUntil(() => Runner().animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
		Land();
		RunTo<TutorialPlayerTrigger>();
		Run(0.5f);
		Swipe(140f);
		Land();
		TutorialGun shot = null;
		RunUntil(() => (shot = Object.FindObjectOfType<TutorialGun>()) != null && shot.transform.position.y <= Terrain2D.GetTerrain2D().GetHeight(shot.transform.position.x));
		shot.gameObject.SendMessage("OnTriggerEnter2D", Terrain2D.GetTerrain2D().polygonCollider);
		Swipe(-140f);
		RunTo<BuoyCollider>();
		EnemyTutorialTruck truck = null;
		RunShooting(() => (truck = Object.FindObjectOfType<EnemyTutorialTruck>()) != null);
		Click(CanvasHUD.GetHUD().grenadeButton.button);
		System.Array.Find(Object.FindObjectsOfType<Gun>(), g => g.isGrenadeGun).gameObject.SendMessage("OnTriggerEnter2D", truck.GetComponent<Collider2D>());
		RunUntil(() => GameManager.instance.GetCurrentState() == GameManager.State.Play, 5f);

		RunTo<BaseGoal>();
		Assert.True(GameManager.instance.IsGameFinishedWithVictory());
		Assert.Equal(1, PlayerStats.instance.GetEnemyStatistics(Enemy.Type.ParachutistBullseye).kills);
		Assert.Equal(1, PlayerStats.instance.GetEnemyStatistics(Enemy.Type.TruckSoldierTutorial).kills);
	}
}
