using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level's world: the vehicles, the pick-ups, the special-entity missions, the explosions and
/// the sound, in region 1's stages from 1-5 on, played from the menu. Contacts the physics engine
/// would raise are sent as its messages.
/// </summary>
public class WorldTest : GameTest
{
	static StageData Stage(int order)
	{
		return InventoryData.instance.GetRegionByOrder(1).GetStageByOrder(order);
	}

	static Mambo Player()
	{
		return Mambo.GetPlayer();
	}

	/// <summary>From the menu, plays stage 1-order: taps the start panel; the runner comes down by parachute.</summary>
	void Play(int order)
	{
		Restart();
		EnterCampaignStage(order);
		Run(0.6f);
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
	}

	/// <summary>An enemy's shot of that power touches the player's vehicle.</summary>
	static void ShootPlayer(int firePower)
	{
		Gun shot = Object.Instantiate(GunManager.instance.gunDummy).GetComponent<Gun>();
		shot.enemyGun = true;
		shot.firePower = firePower;
		shot.gameObject.SendMessage("OnTriggerEnter2D", Player().vehicle.GetComponentInChildren<BoxCollider2D>());
	}

	/// <summary>A big player's explosion touches the enemy.</summary>
	static void Blast(GameObject enemy)
	{
		Gun blast = Object.Instantiate(GunManager.instance.gunExplosionBig).GetComponent<Gun>();
		blast.firePower = 1000;
		blast.gameObject.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
	}

	/// <summary>Runs until an enemy of that type can be shot, and blasts it.</summary>
	void BlastNext(Enemy.Type type)
	{
		Enemy enemy = null;
		RunUntil(() => (enemy = System.Array.Find(Object.FindObjectsOfType<Enemy>(), e => e.data.type == type && e.CanBeShot())) != null);
		Blast(enemy.gameObject);
	}

	/// <summary>The vehicle touches the terrain.</summary>
	static void Land()
	{
		Player().vehicle.GetComponentInChildren<MamboTerrainCollider>().gameObject.SendMessage("OnTriggerEnter2D", Terrain2D.GetTerrain2D().polygonCollider);
	}

	static bool Riding(VehicleData.Type type, string state)
	{
		return Player().vehicle.data.type == type && Player().vehicle.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	[Fact]
	public void EachVehicleIsRiddenFromItsStageStartAndLeftOnFoot()
	{
		foreach (int order in new[] { 7, 8, 9, 6 })
		{
			Play(order);
			VehicleData.Type vehicle = Stage(order).startVehicle;
			RunUntil(() => Riding(vehicle, vehicle == VehicleData.Type.IronArmor ? "Fly" : "Run"), 6f);
		}

		// The stage cleared, the rider gets off and runs on.
		foreach (Enemy.Type jeep in new[] { Enemy.Type.Jeep, Enemy.Type.Jeep, Enemy.Type.Jeep })
		{
			BlastNext(jeep);
		}
		RunUntil(() => Riding(VehicleData.Type.OnFoot, "Run"));

		// A lethal hit on the stage's own vehicle ends the game.
		Play(7);
		RunUntil(() => Riding(VehicleData.Type.Horse, "Run"), 6f);
		Land();
		Run(2f);
		ShootPlayer(1000);
		RunUntil(() => GameManager.instance.IsPlayerDead(), 10f);
	}
}
