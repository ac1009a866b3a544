using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The secondary missions of region 1's stages from 1-10 on, played from the menu: each met by play
/// and, where it can fail, failed. Contacts the physics engine would raise are sent as its messages.
/// </summary>
public class MissionTest : GameTest
{
	static Mission Mission2()
	{
		return GameManager.instance.subMission1;
	}

	static Mission Mission3()
	{
		return GameManager.instance.subMission2;
	}

	/// <summary>Plays stage 1-order until the runner lands from his parachute.</summary>
	void PlayLanded(int order)
	{
		Play(order);
		RunUntil(() => Runner().animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
		Land();
	}

	/// <summary>Once that many enemies can be shot, taps the grenade button; its blast touches them all.</summary>
	void Grenade(int enemies)
	{
		RunUntil(() => System.Array.FindAll(EnemyManager.instance.GetEnemiesInScene(), e => e.GetComponent<Enemy>().CanBeShot()).Length == enemies);
		Click(CanvasHUD.GetHUD().grenadeButton.button);
		Gun grenade = System.Array.Find(Object.FindObjectsOfType<Gun>(), g => g.isGrenadeGun);
		foreach (GameObject enemy in EnemyManager.instance.GetEnemiesInScene())
		{
			Blast(grenade, enemy);
		}
		Run(0.1f);
	}

	/// <summary>Holds the screen, shoots every enemy down and runs to the goal.</summary>
	void ClearAndReachGoal()
	{
		HoldScreen();
		RunHitting(() => GameManager.instance.mainMission.isComplete);
		ReachGoal();
		Run(0.1f);
	}

	[Fact]
	public void DamageAndCombosAreMetByShotsAndGrenades()
	{
		// A grenade on two jeeps: a combo of 40 damage; a shot at the third makes 50 damage in all.
		PlayLanded(10);
		Grenade(2);
		Assert.True(Mission3().isComplete);
		Assert.False(Mission2().isComplete);
		HoldScreen();
		RunHitting(() => Mission2().isComplete);

		// A grenade on three jeeps: a combo of three.
		PlayLanded(11);
		Grenade(3);
		Assert.True(Mission2().isComplete);
	}

	[Fact]
	public void KillsAreMetByTypeInARowAndAllOrFailedBySparingOne()
	{
		// A grenade on the two soldiers: two soldiers killed, both at once.
		PlayLanded(12);
		Grenade(2);
		Assert.True(Mission2().isComplete);
		Assert.True(Mission3().isComplete);

		// Every jeep shot down: all killed, none spared.
		PlayLanded(13);
		ClearAndReachGoal();
		Assert.True(Mission2().isComplete);
		Assert.False(Mission3().isComplete);
		// The jeeps left to drive away: spared, and not all killed.
		PlayLanded(13);
		RunUntil(() => GameManager.instance.mainMission.isComplete, 60f);
		Assert.True(Mission2().isFailed);
		Assert.True(Mission3().isComplete);
	}

	[Fact]
	public void ConditionsAreMetByACleanRunOrFailedByAJumpAGrenadeShotsDistanceOrAnotherWeapon()
	{
		// Cleared and won on foot with the basic rifle, never hurt, never jumping; on 1-15 two shots dodged in a roll.
		foreach (int order in new[] { 14, 15, 16, 17 })
		{
			PlayLanded(order);
			if (order == 15)
			{
				Swipe(-140f);
				Shoot(Runner().gunCollider, 10);
				Shoot(Runner().gunCollider, 10);
			}
			ClearAndReachGoal();
			Assert.True(Mission2().isComplete && Mission3().isComplete, "stage 1-" + order);
		}

		// A jump, then a grenade.
		PlayLanded(14);
		Swipe(140f);
		Run(0.1f);
		Assert.True(Mission2().isFailed);
		Assert.False(Mission3().isFailed);
		Click(CanvasHUD.GetHUD().grenadeButton.button);
		Assert.True(Mission3().isFailed);

		// Shots that miss, a reload for more, and the jeeps left to go: too many shots, too long a run.
		PlayLanded(16);
		HoldScreen();
		RunUntil(() => Mambo.GetPlayer().body.magazine.numBullets == 0);
		Click(Object.FindObjectOfType<ReloadButtonHUD>().GetComponent<Button>());
		RunUntil(() => GameManager.instance.mainMission.isComplete, 60f);
		ReachGoal();
		Assert.True(Mission2().isFailed && Mission3().isFailed);

		// The veteran rifle, semi-automatic, equipped in the armory.
		EnterMenu();
		PlayerItemData second = InventoryData.instance.weapons[1];
		second.GetProgress().locked = false;
		Click(MenuManager.instance.home.transform, "ButtonArmory");
		UIArmory armory = (UIArmory)MenuManager.instance.armory;
		Click(armory.categoriesRoot, "CategoryWeapon");
		Click(armory.itemsScroll.scroll.content.GetChild(1).GetComponent<Button>());
		Click(armory.itemsRoot.GetComponentInChildren<UIItemInfoPanel>().equipButton.button);
		Play(17);
		Assert.True(Mission2().isFailed && Mission3().isFailed);
	}

	[Fact]
	public void CoinsAndARideAreMetOnTheHorse()
	{
		Play(18);
		RunUntil(() => Mambo.GetPlayer().vehicle.data.type == VehicleData.Type.Horse && !Mambo.GetPlayer().isVehicleTransitioning, 6f);
		Land();
		HoldScreen();
		RunHitting(() => GameManager.instance.mainMission.isComplete);
		Assert.True(Mission3().isComplete);
		ReachGoal();
		Run(0.1f);
		Assert.True(Mission2().isComplete);
	}
}
