using UnityEngine;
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

	/// <summary>Once a change of vehicle and its slow motion are over, an enemy's shot of that power touches the player's vehicle.</summary>
	void ShootPlayer(int firePower)
	{
		RunUntil(() => !Player().isVehicleTransitioning && !GameManager.instance.IsBulletTimeEnabled(), 5f);
		Run(0.5f);
		Shoot(Player().vehicle.GetComponentInChildren<BoxCollider2D>(), firePower);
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

	/// <summary>Breaks the next surprise box; the player touches the pick-up it drops.</summary>
	void PickUp<T>() where T : Item
	{
		BlastNext(Enemy.Type.SurpriseBoxWood);
		Run(0.1f);
		Object.FindObjectOfType<T>().gameObject.SendMessage("OnTriggerEnter2D", Player().vehicle.GetComponentInChildren<BoxCollider2D>());
		Run(0.1f);
	}

	/// <summary>Runs until the condition holds, blasting every enemy that can be shot and picking up every defuser.</summary>
	void ClearUntil(System.Func<bool> condition)
	{
		RunUntil(() =>
		{
			foreach (GameObject enemy in EnemyManager.instance.GetEnemiesInScene())
			{
				if (enemy.GetComponent<Enemy>().CanBeShot())
				{
					Blast(enemy);
				}
			}
			foreach (ItemDefuser defuser in Object.FindObjectsOfType<ItemDefuser>())
			{
				defuser.gameObject.SendMessage("OnTriggerEnter2D", Player().vehicle.GetComponentInChildren<BoxCollider2D>());
			}
			return condition();
		});
	}

	static Mission MainMission()
	{
		return GameManager.instance.mainMission;
	}

	static bool Riding(VehicleData.Type type, string state)
	{
		return Player().vehicle.data.type == type && Player().vehicle.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	[Fact]
	public void EachVehicleIsRiddenFromAPickUpOrItsStageStartAndLeftOnFoot()
	{
		// The horse from a surprise box: a lethal hit throws the rider off, who runs on.
		Play(5);
		PickUp<ItemVehicle>();
		RunUntil(() => Riding(VehicleData.Type.Horse, "Run"), 1f);
		Land();
		ShootPlayer(1000);
		RunUntil(() => Riding(VehicleData.Type.OnFoot, "Run"), 1f);

		foreach (int order in new[] { 7, 8, 9, 6 })
		{
			Play(order);
			VehicleData.Type vehicle = Stage(order).startVehicle;
			RunUntil(() => Riding(vehicle, vehicle == VehicleData.Type.IronArmor ? "Fly" : "Run"), 6f);
		}

		// A lethal hit on the stage's own vehicle ends the game and goes back to the menu.
		Play(8);
		RunUntil(() => Riding(VehicleData.Type.IronArmor, "Fly"), 6f);
		ShootPlayer(1000);
		RunUntil(() => GameManager.instance.IsPlayerDead(), 10f);
		RunUntil(() => InScene("Menu"), 20f);
	}

	[Fact]
	public void DefuserConvoyPrisonerAndPursuitMissionsAreMetOrFailed()
	{
		// Defusers: met with both taken once the stage is clear; failed when the boxes go by.
		Play(5);
		ClearUntil(() => MainMission().isComplete);
		Assert.Equal(2, GameManager.instance.defusers);
		Play(5);
		RunUntil(() => MainMission().isFailed, 60f);

		// The convoy: met when the stage is clear with the convoy whole, and the rider gets off.
		Play(6);
		ClearUntil(() => MainMission().isComplete);
		RunUntil(() => Riding(VehicleData.Type.OnFoot, "Run"), 1f);
		Assert.NotNull(PlayerExtension.GetPlayerExtension());
		// Failed when enemy shots blow it up.
		Play(6);
		Convoy convoy = null;
		RunUntil(() => (convoy = Object.FindObjectOfType<Convoy>()) != null && convoy.healthBar != null);
		for (int i = 0; i < 5; i++)
		{
			Shoot(convoy.GetComponent<Collider2D>(), 1);
			Run(0.2f);
		}
		Assert.True(MainMission().isFailed);
		Assert.Null(PlayerExtension.GetPlayerExtension());

		// Prisoners: met when their truck is broken; failed when it drives away.
		Play(7);
		ClearUntil(() => MainMission().isComplete);
		Assert.Equal(1, GameManager.instance.prisonersReleased);
		Play(7);
		RunUntil(() => MainMission().isFailed, 60f);

		// A pursuit: the target comes once the distance is run, and is met when it is destroyed.
		Play(8);
		HoldScreen();
		ClearUntil(() => MainMission().isComplete);
		Assert.True(Terrain2D.GetTerrain2D().distance >= 15f);
		Assert.Null(EnemyManager.instance.GetPursuitTarget());
	}

	[Fact]
	public void EachPickUpComesOutOfASurpriseBoxAndTakesEffect()
	{
		Play(5);
		MamboBody body = Player().body;
		PickUp<ItemVehicle>();
		Assert.Equal(VehicleData.Type.Horse, Player().vehicle.data.type);
		ShootPlayer(10);
		HealthBar health = Player().vehicle.GetHealthBar();
		Assert.Equal(20, health.health);
		PickUp<ItemHealth>();
		Assert.Equal(21, health.health);
		PickUp<ItemHealth>();
		Assert.Equal(25, health.health);
		Click(CanvasHUD.GetHUD().grenadeButton.button);
		RunUntil(() => body.grenadeSlot.numGrenades == 2, 1f);
		PickUp<ItemGrenade>();
		Assert.Equal(3, body.grenadeSlot.numGrenades);
		PickUp<ItemFastShots>();
		Assert.True(body.IsPowerUpEnabled(MamboBody.MamboBodyPowerUpType.FastShots));
		PickUp<ItemInfiniteAmmo>();
		Assert.True(body.IsPowerUpEnabled(MamboBody.MamboBodyPowerUpType.InfiniteAmmo));
		PickUp<ItemWeapon>();
		Assert.Equal("RocketLauncher", body.weaponData.ident);
		PickUp<ItemWeapon>();
		Assert.Equal("FlameThrower", body.weaponData.ident);
		Assert.Equal(10, body.magazine.numBullets);
		PickUp<ItemDefuser>();
		PickUp<ItemDefuser>();
		Assert.Equal(2, GameManager.instance.defusers);

		// Time is added to a stage against the clock.
		Play(9);
		PickUp<ItemTime>();
		Assert.Equal(65f, GameManager.instance.missionRemainingTime + GameManager.instance.elapsedPlayedTime, 2);
	}

	[Fact]
	public void BlastsMarkTheTerrainOrSplashTheWater()
	{
		Play(9);
		BlastNext(Enemy.Type.BoatInflatable);
		Run(0.1f);
		Transform splash = GameObject.Find("compositeWaterSplashSmall(Clone)").transform;
		Assert.Equal(Water2D.GetWater2D().GetHeight(splash.position.x), splash.position.y, 0.2f);

		BlastNext(Enemy.Type.Jeep);
		Run(0.1f);
		// A bomb's hole: a strip of eight quads laid along the terrain, every triangle wound the same way.
		Mesh marks = Terrain2D.GetTerrain2D().terrainMarkMesh.meshFilter.mesh;
		Vector3[] vertices = marks.vertices;
		int[] triangles = marks.triangles;
		Assert.Equal(18, vertices.Length);
		for (int i = 0; i < triangles.Length; i += 3)
		{
			Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
			Assert.True((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x) < 0f);
		}
	}

	[Fact]
	public void EachScenePlaysItsMusicAndTheEffectsPlay()
	{
		EnterMenu();
		Assert.Same(AudioManager.instance.audioClipUIMusic, AudioManager.instance.musicSource.clip);
		Assert.True(AudioManager.instance.musicSource.isPlaying);

		Play(9);
		AudioManager audio = AudioManager.instance;
		Assert.Same(audio.audioClipMusicGame01, audio.musicSource.clip);
		Assert.True(audio.musicSource.isPlaying);
		PickUp<ItemTime>();
		Assert.Same(EntityManager.instance.itemTime.GetComponent<ItemTime>().audioClipPicked, audio.guiSource.oneShotClip);
		BlastNext(Enemy.Type.BoatInflatable);
		Run(0.1f);
		Assert.Same(SfxManager.instance.compositeWaterExplosionSmall.GetComponent<Water2DExplosion>().audioClips[0], audio.gameSource.oneShotClip);
	}
}
