using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The level's enemies: the stage's squadrons, enemy weapons, kills, prisoners, the stay movement
/// and the helicopter, played in the "Game" scene reached from the menu. Contacts the physics engine
/// would raise are sent as its messages.
/// </summary>
public class EnemyTest : GameTest
{
	/// <summary>An enemy seen in the level: when and at what distance it came, and in which squadron.</summary>
	class Seen
	{
		public GameObject enemy;
		public Enemy.Type type;
		public float time;
		public float distance;
		public int squadron;
	}

	readonly List<Seen> _enemies = new List<Seen>();
	readonly List<Gun> _shots = new List<Gun>();
	readonly List<float> _shotTimes = new List<float>();
	int _squadronsCleared;

	/// <summary>From a new start, enters region 1's stage of that order (the ones before it, or up to won, won) and plays it.</summary>
	void PlayCampaignStage(int order, int won = 0)
	{
		EnterCampaignStage(order, won);
		StartPlaying();
	}

	/// <summary>Plays stage 1-3, at half difficulty, up to its first squadron's soldier, the one enemy there that fires; the runner has landed.</summary>
	void PlaySoldier()
	{
		PlayCampaignStage(3);
		RunToLanding();
		RunWatching(() => _enemies.Exists(e => e.type == Enemy.Type.SoldierPistol));
	}

	/// <summary>Plays stage 1-4, blasting that many of its bosses in turn as each can be shot.</summary>
	void PlayBossesPast(int bosses)
	{
		PlayCampaignStage(4);
		for (int i = 0; i < bosses; i++)
		{
			Enemy boss = null;
			RunUntil(() => (boss = Array.Find(Object.FindObjectsOfType<Enemy>(), e => e.data.boss && e.CanBeShot())) != null, 60f);
			Blast(BigBlast(), boss.gameObject);
		}
	}

	Seen Soldier()
	{
		return _enemies.Find(e => e.type == Enemy.Type.SoldierPistol);
	}

	/// <summary>Enters the special event's stage of the Play button chosen (see GameTest) and plays it.</summary>
	void PlayEventStage(Func<UISpecialEventInfoPanel, UIButtonPlay> play)
	{
		EnterEventStage(play);
		StartPlaying();
	}

	/// <summary>Plays the event's hard stage, the runner landed, until its helicopter comes.</summary>
	EnemyHelicopter PlayHelicopter()
	{
		PlayEventStage(info => info.buttonPlayHard);
		RunToLanding();
		RunUntil(() => Find<EnemyHelicopter>() != null, 60f);
		return Find<EnemyHelicopter>();
	}

	/// <summary>Taps the start panel: the level plays and the runner comes down by parachute.</summary>
	void StartPlaying()
	{
		Run(0.6f);
		Click(Find<MissionStartPanelHUD>().GetComponent<Button>());
		EventManager.instance.onEnemySquadronCleared.AddListener(() => _squadronsCleared++);
	}

	/// <summary>Runs, noting enemies, until the parachute sets the runner down; he touches the terrain.</summary>
	void RunToLanding()
	{
		RunWatching(() => Runner().animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
		Land();
	}

	/// <summary>Runs frames until the condition holds, noting each enemy and enemy shot as it appears.</summary>
	void RunWatching(Func<bool> condition, float seconds = 30f)
	{
		RunUntil(() =>
		{
			foreach (GameObject enemy in EnemyManager.instance.GetEnemiesInScene())
			{
				if (!_enemies.Exists(s => s.enemy == enemy))
				{
					_enemies.Add(new Seen { enemy = enemy, type = enemy.GetComponent<Enemy>().data.type, time = Time.time, distance = Terrain2D.GetTerrain2D().distance, squadron = _squadronsCleared });
				}
			}
			foreach (Gun gun in Object.FindObjectsOfType<Gun>())
			{
				if (gun.enemyGun && !_shots.Contains(gun))
				{
					_shots.Add(gun);
					_shotTimes.Add(Time.time);
				}
			}
			return condition();
		}, seconds);
	}

	/// <summary>Runs frames for the given seconds of game time, noting enemies and shots.</summary>
	void Watch(float seconds)
	{
		float end = Time.time + seconds;
		RunWatching(() => Time.time >= end, seconds + 1f);
	}

	static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	static Gun BigBlast()
	{
		Gun blast = Object.Instantiate(GunManager.instance.gunExplosionBig).GetComponent<Gun>();
		blast.firePower = 1000;
		return blast;
	}

	static GameObject[] ShootableEnemies()
	{
		return Array.FindAll(EnemyManager.instance.GetEnemiesInScene(), e => e.GetComponent<Enemy>().CanBeShot());
	}

	static float RightEdge()
	{
		return Camera.main.GetOrtographicSizeWidth() * 2f;
	}

	static Vector2 Direction(Gun shot)
	{
		return (shot.targetPosition - (Vector2)shot.transform.position).normalized;
	}

	// Jobs --------------------------------------------------------------------------------------

	[Fact]
	public void TheStageSquadronsComeInOrderByDistanceAndEachClearedOneIsAnnounced()
	{
		PlayCampaignStage(1, 2);
		float start = Terrain2D.GetTerrain2D().distance;
		Assert.Equal(2, EnemyManager.instance.GetNumSquadrons());

		// The first squadron's two jeeps come past the start offset, within their group's length (10).
		RunWatching(() => _enemies.Count == 2);
		Assert.InRange(_enemies[0].distance, start + 5f, start + 15.5f);
		Assert.InRange(_enemies[1].distance, _enemies[0].distance, start + 15.5f);

		// The second squadron waits until both have left, then comes within its own length (5).
		RunWatching(() => _squadronsCleared == 1);
		Assert.Equal(2, _enemies.Count);
		Assert.Empty(EnemyManager.instance.GetEnemiesInScene());
		float cleared = Terrain2D.GetTerrain2D().distance;
		RunWatching(() => _enemies.Count == 3);
		Assert.InRange(_enemies[2].distance, cleared, cleared + 5.5f);

		RunWatching(() => _squadronsCleared == 2);
		Assert.Equal(2, EnemyManager.instance.GetNumSquadronsCleared());
		Assert.Equal(0, EnemyManager.instance.GetNumRemainingEnemies());
		Watch(1f);
		Assert.Equal(3, _enemies.Count);
	}

	[Fact]
	public void TheEndlessStageKeepsPickingAnEnemyFurtherOnAsThePlayerRunsAndNeverEnds()
	{
		PlayCampaignStage(InventoryData.instance.GetRegionByOrder(1).stages.Find(s => s.spawnType == StageData.SpawnType.Endless).campaign.order);
		// Each enemy is blasted as soon as it can be shot; the next pick comes further on.
		RunWatching(() =>
		{
			Array.ForEach(ShootableEnemies(), enemy => Blast(BigBlast(), enemy));
			return _enemies.Count == 6;
		}, 120f);
		for (int i = 1; i < _enemies.Count; i++)
		{
			Assert.True(_enemies[i].distance > _enemies[i - 1].distance);
		}
		Assert.Contains(_enemies, s => s.type != _enemies[0].type);
		Assert.False(GameManager.instance.mainMission.isComplete);
		Assert.Equal(GameManager.State.Play, GameManager.instance.GetCurrentState());
	}

	[Fact]
	public void RandomSquadronsAreMadeOfGroupsPickedFromTheStageAsManyAsItHasPerSquadron()
	{
		// The event's normal stage: two groups (two jeeps, a soldier) for one squadron: two picks.
		PlayEventStage(info => info.buttonPlayNormal);
		Assert.Equal(1, EnemyManager.instance.GetNumSquadrons());
		int total = EnemyManager.instance.GetNumRemainingEnemies();

		RunWatching(() => _squadronsCleared == 1, 60f);
		Assert.Equal(total, _enemies.Count);
		string squadron = string.Join(",", _enemies.ConvertAll(s => s.type));
		Assert.Contains(squadron, new[] { "Jeep,Jeep,Jeep,Jeep", "Jeep,Jeep,SoldierPistol", "SoldierPistol,Jeep,Jeep", "SoldierPistol,SoldierPistol" });
	}

	[Fact]
	public void ASoldierFiresBurstsAtThePlayerThatHurtHimAndWaitsItsBurstRate()
	{
		PlaySoldier();

		// A burst of 3 shots (2 to 4 at half difficulty), 0.1 s apart, aimed at the player.
		RunWatching(() => _shots.Count == 1);
		EnemyWeaponSource rifle = Find<EnemyWeaponSource>();
		Vector2 player = Mambo.GetPlayer().GetPositionToTargetByEnemy();
		Assert.True(rifle.IsFiringBurst());
		RunWatching(() => !rifle.IsFiringBurst());
		Assert.Equal(3, _shots.Count);
		// Each 0.1 s, to the frame (1/30 s) that passes it.
		Assert.InRange(_shotTimes[2] - _shotTimes[0], 0.2f - 0.01f, 0.2f + 2f / 30f + 0.01f);
		foreach (Gun shot in _shots)
		{
			Assert.True(Vector2.Distance(player, shot.targetPosition) < 0.01f);
		}

		// The next burst comes the burst rate (1.5 s at half difficulty) after this one ended.
		RunWatching(() => _shots.Count == 4);
		Assert.InRange(_shotTimes[3] - _shotTimes[0], 1.8f - 0.01f, 1.8f + 1f / 30f + 0.01f);

		// A shot that reaches the player takes its fire power off his health.
		HealthBar health = Runner().healthBar;
		int full = health.health;
		_shots[3].gameObject.SendMessage("OnTriggerEnter2D", Runner().gunCollider);
		Assert.Equal(full - 10, health.health);
	}

	[Fact]
	public void AFixedDoubleWeaponFiresFromItsTwoSourcesInTurnAlongItsDirectionAsItIsAtEachShot()
	{
		// Stage 1-4's fourth boss, the droid: its machine gun's two barrels, turned by its skeleton as it aims.
		PlayBossesPast(3);
		EnemyWeaponSourceFixedDouble gun = null;
		RunUntil(() => (gun = Find<EnemyWeaponSourceFixedDouble>()) != null, 60f);
		List<int> barrels = new List<int>();
		List<Gun> seen = new List<Gun>();
		RunUntil(() =>
		{
			foreach (Gun shot in Array.FindAll(Object.FindObjectsOfType<Gun>(), g => g.enemyGun && !seen.Contains(g)))
			{
				seen.Add(shot);
				Assert.True(Vector2.Distance(gun.autoTargetVector.normalized, Direction(shot)) < 0.01f);
				barrels.Add(Vector2.Distance(gun.transform.TransformPoint(gun.sourcePosition1), shot.transform.position) < 0.01f ? 1
					: Vector2.Distance(gun.transform.TransformPoint(gun.sourcePosition2), shot.transform.position) < 0.01f ? 2 : 0);
			}
			return barrels.Count == 6;
		}, 60f);
		// Two bursts of three: each starts from the first barrel.
		Assert.Equal(new[] { 1, 2, 1, 1, 2, 1 }, barrels);
	}

	[Fact]
	public void ASpriteAimWeaponShowsTheSpriteNearestThePlayerAndFiresAlongIt()
	{
		// Stage 1-3's flamethrower parachutist: its aim at 180, 225 or 270 degrees.
		PlayCampaignStage(3);
		EnemyWeaponSourceSpriteAim rifle = null;
		RunUntil(() => (rifle = Find<EnemyWeaponSourceSpriteAim>()) != null, 90f);
		Gun shot = null;
		Vector2 toPlayer = Vector2.zero;
		RunUntil(() =>
		{
			shot = Array.Find(Object.FindObjectsOfType<Gun>(), g => g.enemyGun && Vector2.Distance(g.transform.position, rifle.transform.TransformPoint(rifle.aimSourcePositions[rifle.GetAimIndex()])) < 0.01f);
			toPlayer = Mambo.GetPlayer().GetPositionToTargetByEnemy() - (Vector2)rifle.transform.position;
			return shot != null;
		});
		float angle = Mathf.Atan2(toPlayer.y, toPlayer.x) * Mathf.Rad2Deg;
		int nearest = rifle.aimAngles.FindIndex(a => rifle.aimAngles.TrueForAll(b => Mathf.Abs(Mathf.DeltaAngle(a, angle)) <= Mathf.Abs(Mathf.DeltaAngle(b, angle))));
		Assert.Equal(nearest, rifle.GetAimIndex());
		Assert.Same(rifle.aimSprites[nearest], rifle.spriteRenderer.sprite);
		float aim = rifle.aimAngles[nearest] * Mathf.Deg2Rad;
		Assert.True(Vector2.Distance(new Vector2(Mathf.Cos(aim), Mathf.Sin(aim)), Direction(shot)) < 0.01f);
	}

	[Fact]
	public void KillsAreRecordedWithTheEnemyTheVehicleAndTheGrenadeForTheMissionsAndTheStatistics()
	{
		// Stage 1-3: kill two enemies on foot, kill one by grenade.
		PlayCampaignStage(3);

		// Its first soldier blown up by an explosion, the mine soldier after him by the player's grenade.
		RunWatching(() => Array.Exists(ShootableEnemies(), e => e.GetComponent<Enemy>().data.type == Enemy.Type.SoldierPistol), 60f);
		Blast(BigBlast(), Soldier().enemy);
		Run(0.1f);
		Assert.False(GameManager.instance.subMission1.isComplete);
		Assert.False(GameManager.instance.subMission2.isComplete);
		GameObject mine = null;
		RunWatching(() => (mine = Array.Find(ShootableEnemies(), e => e.GetComponent<Enemy>().data.type == Enemy.Type.SoldierMine)) != null, 60f);
		Click(CanvasHUD.GetHUD().grenadeButton.button);
		Gun grenade = null;
		RunUntil(() => (grenade = Array.Find(Object.FindObjectsOfType<Gun>(), g => g.isGrenadeGun)) != null, 1f);
		Blast(grenade, mine);
		Run(0.1f);
		Assert.True(GameManager.instance.subMission1.isComplete);
		Assert.True(GameManager.instance.subMission2.isComplete);

		// The boat drives away: a mercy. The runner is then shot dead and refuses the second
		// chance: the statistics of the level count both.
		RunUntil(() => GameManager.instance.GetNumMercies() > 0 && !Array.Exists(EnemyManager.instance.GetEnemiesInScene(), e => e.GetComponent<Enemy>().data.type == Enemy.Type.BoatInflatable), 60f);
		Shoot(Runner().gunCollider, 1000);
		Run(0.2f);
		Click(Find<SecondChanceHUD>().panel, "Refuse");
		RunUntil(() => InScene("Menu"));
		Assert.Equal(1, PlayerStats.instance.GetEnemyStatistics(Enemy.Type.SoldierPistol).kills);
		Assert.Equal(1, PlayerStats.instance.GetEnemyStatistics(Enemy.Type.SoldierMine).kills);
		Assert.Equal(1, PlayerStats.instance.GetEnemyStatistics(Enemy.Type.BoatInflatable).mercies);
	}

	[Fact]
	public void BreakingAPrisonerTruckExplodesItsJailAndSavesThePrisoners()
	{
		// Stage 1-2 replayed: its prisoners mission, and its truck after the jeeps and soldiers.
		PlayCampaignStage(2, 2);
		GameObject truck = null;
		RunUntil(() => (truck = Array.Find(ShootableEnemies(), e => e.GetComponent<Enemy>().data.type == Enemy.Type.PrisionerTruck)) != null, 60f);
		PrisionerJail jail = truck.GetComponentInChildren<PrisionerJail>();
		Assert.NotNull(jail);
		Blast(BigBlast(), truck);
		Assert.Equal(1, GameManager.instance.prisonersReleased);
		Run(0.5f);
		Assert.True(jail == null);
		Assert.True(truck == null);
		Assert.True(GameManager.instance.subMission1.isComplete);
	}

	[Fact]
	public void AJeepComesInToItsPlaceStaysThenLeavesAndIsGone()
	{
		PlayCampaignStage(1, 2);

		RunUntil(() => EnemyManager.instance.GetEnemiesInScene().Length > 0);
		Run(1f / 30f);
		HorizontalStayMovement jeep = Find<HorizontalStayMovement>();
		Assert.True(jeep.transform.position.x > RightEdge());
		Assert.False(jeep.IsMovedIn);

		RunUntil(() => jeep.IsMovedIn);
		Assert.Equal(jeep.movementX, jeep.transform.position.x);
		float stayed = Time.time;
		RunUntil(() => jeep.transform.position.x > jeep.movementX);
		// 1 to 1.5 s: 1 s at stage 1-1's difficulty, zero.
		Assert.InRange(Time.time - stayed, 1f, 1f + 2f / 30f);

		float x = 0f;
		RunUntil(() => { if (jeep != null) x = jeep.transform.position.x; return jeep == null; });
		Assert.True(x > RightEdge());
	}

	[Fact]
	public void AHelicopterFliesInAimsWarnsFiresAlongItsLaserAndLeaves()
	{
		EnemyHelicopter helicopter = PlayHelicopter();
		Animator graph = helicopter.GetComponent<Animator>();
		Assert.True(graph.GetCurrentAnimatorStateInfo(0).IsName("GoIn"));
		Assert.True(helicopter.transform.position.x > RightEdge());

		// In a second it is 4 units inside the right edge.
		RunUntil(() => graph.GetCurrentAnimatorStateInfo(0).IsName("Aim"), 2f);
		Assert.Equal(RightEdge() - 4f, helicopter.transform.position.x, 2);

		// It turns (clockwise, up to 20 degrees) to lay its laser on the player; locked on him, the
		// laser pulses as a warning.
		RunUntil(() => graph.GetCurrentAnimatorStateInfo(0).IsName("Warning"), 5f);
		Assert.InRange(Mathf.DeltaAngle(0f, helicopter.transform.eulerAngles.z), -helicopter.rotateToTarget.maxAngle, -5f);
		Vector2 toPlayer = Mambo.GetPlayer().GetPositionToTargetByEnemy() - (Vector2)helicopter.laserRoot.position;
		Assert.InRange(Mathf.DeltaAngle(helicopter.laserRoot.eulerAngles.z, Mathf.Atan2(toPlayer.y, toPlayer.x) * Mathf.Rad2Deg), -1f, 1f);
		float alpha = 0f;
		RunUntil(() => { alpha = Mathf.Max(alpha, helicopter.laserRenderer.color.a); return graph.GetCurrentAnimatorStateInfo(0).IsName("Fire"); }, 2f);
		Assert.True(alpha > EnemyHelicopter.laserColor.a + 0.2f);

		// It fires its burst (4 shots at full difficulty) along the laser, then aims again.
		Vector2 laser = Vector2.right.Rotate(helicopter.laserRoot.eulerAngles.z);
		RunWatching(() => graph.GetCurrentAnimatorStateInfo(0).IsName("Aim"), 2f);
		Assert.Equal(4, _shots.Count);
		foreach (Gun shot in _shots)
		{
			Assert.True(Vector2.Distance(laser, Direction(shot)) < 0.01f);
		}

		// Its flying time over, it flies off to the left and is gone.
		RunUntil(() => graph.GetCurrentAnimatorStateInfo(0).IsName("GoOut"), 10f);
		float x = 0f;
		RunUntil(() => { if (helicopter != null) x = helicopter.transform.position.x; return helicopter == null; }, 10f);
		Assert.True(x < 0f);
	}

	[Fact]
	public void TheOtherEnemiesOfStage3ComeFightAndGoAndThePlaneDoomsdayComesWhenTheTimeRunsOut()
	{
		PlayCampaignStage(3);
		HashSet<Enemy.Type> fired = new HashSet<Enemy.Type>();
		int touched = 0;
		int health = Runner().healthBar.health;
		RunWatching(() =>
		{
			// The runner touches each enemy as it comes.
			for (; touched < _enemies.Count; touched++)
			{
				foreach (Collider2D collider in _enemies[touched].enemy.GetComponentsInChildren<Collider2D>())
				{
					collider.gameObject.SendMessage("OnTriggerEnter2D", Runner().gunCollider);
					collider.gameObject.SendMessage("OnTriggerStay2D", Runner().gunCollider);
				}
			}
			foreach (Seen seen in _enemies)
			{
				if (seen.enemy != null && Array.Exists(seen.enemy.GetComponentsInChildren<EnemyWeaponSource>(), w => w.IsFiringBurst()))
				{
					fired.Add(seen.type);
				}
			}
			return _enemies.Exists(s => s.type == Enemy.Type.PlaneDoomsday) && GameManager.instance.mainMission.isFailed;
		}, 120f);
		Assert.Equal(new[] { Enemy.Type.SurpriseBoxWood, Enemy.Type.ExplosiveCan, Enemy.Type.ElectricFence, Enemy.Type.SoldierPistol, Enemy.Type.BoatInflatable, Enemy.Type.SoldierMine, Enemy.Type.SoldierBayonet, Enemy.Type.TruckMine, Enemy.Type.SoldierPistolPro, Enemy.Type.SoldierPistolPro,
			Enemy.Type.PlaneB52, Enemy.Type.ParachutistFlameThrower, Enemy.Type.HelicopterChinook, Enemy.Type.PlaneDoomsday }, _enemies.ConvertAll(s => s.type));
		Assert.Equal(new HashSet<Enemy.Type> { Enemy.Type.SoldierPistol, Enemy.Type.BoatInflatable, Enemy.Type.SoldierMine, Enemy.Type.SoldierBayonet, Enemy.Type.TruckMine, Enemy.Type.SoldierPistolPro, Enemy.Type.PlaneB52, Enemy.Type.ParachutistFlameThrower, Enemy.Type.HelicopterChinook }, fired);
		Assert.True(Runner().healthBar.health < health);
	}

	[Fact]
	public void TheBossesOfStage4ComeInTurnAndFightAndTheStageIsWonOnlyAfterTheLast()
	{
		PlayCampaignStage(4);
		foreach (Enemy.Type type in new[] { Enemy.Type.BossTank, Enemy.Type.BossZeppelin, Enemy.Type.BossKillerWhale, Enemy.Type.BossDroid, Enemy.Type.BossAirbus, Enemy.Type.BossAircraftCarrier })
		{
			Enemy boss = null;
			RunWatching(() => (boss = Array.Find(Object.FindObjectsOfType<Enemy>(), e => e.data.boss && e.CanSolveGunCollision())) != null, 60f);
			Assert.Equal(type, boss.data.type);
			// It fires at the player; the carrier launches its planes.
			int shots = _shots.Count, enemies = _enemies.Count;
			RunWatching(() => type == Enemy.Type.BossAircraftCarrier ? _enemies.Count > enemies : _shots.Count > shots, 30f);
			RunUntil(() => boss.CanBeShot());
			Assert.False(GameManager.instance.mainMission.isComplete);
			Blast(BigBlast(), boss.gameObject);
		}
		RunWatching(() => GameManager.instance.mainMission.isComplete, 60f);
	}

	// Rules the jobs rest on --------------------------------------------------------------------

	[Fact]
	public void TheGroupsOfOneSquadronComeOneAfterAnotherAndAreClearedTogether()
	{
		// Stage 1-3's first squadron: a box, a can, a fence and a soldier, 4 units each.
		PlayCampaignStage(3);
		float start = Terrain2D.GetTerrain2D().distance;
		Assert.Equal(3, EnemyManager.instance.GetNumSquadrons());

		RunWatching(() => _squadronsCleared == 1);
		Assert.Equal(new[] { Enemy.Type.SurpriseBoxWood, Enemy.Type.ExplosiveCan, Enemy.Type.ElectricFence, Enemy.Type.SoldierPistol }, _enemies.ConvertAll(e => e.type));
		for (int i = 0; i < 4; i++)
		{
			Assert.InRange(_enemies[i].distance, start + 5f + 4f * i, start + 9f + 4f * i);
		}
		Assert.Empty(EnemyManager.instance.GetEnemiesInScene());
	}

	[Fact]
	public void AutoFireWaitsItsFirstBurstRateAndHoldsWhileItsEnemyHoldsItBack()
	{
		PlaySoldier();

		// The first burst comes 1 to 1.25 s (the top half of 1 to 1.5 at half difficulty) after the soldier.
		RunWatching(() => _shots.Count == 1);
		Assert.InRange(_shotTimes[0] - Soldier().time, 1f, 1.25f + 1f / 30f + 0.01f);

		// Stage 1-4's fifth boss, the airbus: its machine gun holds its fire while its ramp is open, and fires again once it is shut.
		Restart();
		PlayBossesPast(4);
		EnemyBossAirbus airbus = null;
		RunUntil(() => (airbus = Find<EnemyBossAirbus>()) != null, 60f);
		EnemyWeaponSource gun = airbus.weaponMachineGun;
		RunUntil(() => airbus.ramp.eulerAngles.z > 59f, 30f);
		Run(0.1f);
		RunUntil(() => !gun.IsFiringBurst(), 1f);
		RunUntil(() => { Assert.False(gun.IsFiringBurst()); return airbus.ramp.eulerAngles.z < 1f; }, 20f);
		RunUntil(() => gun.IsFiringBurst(), 3f);
	}

	[Fact]
	public void AtDifficultyZeroAWeaponNeverFires()
	{
		// Stage 1-2, at difficulty zero: its soldiers come after its jeeps.
		PlayCampaignStage(2, 2);
		RunWatching(() => _squadronsCleared == 2, 60f);
		Assert.Equal(2, _enemies.FindAll(e => e.type == Enemy.Type.SoldierPistol).Count);
		Assert.Empty(_shots);
	}

	[Fact]
	public void AnEnemyKilledInTheMiddleOfABurstFiresNoMore()
	{
		PlaySoldier();
		RunWatching(() => _shots.Count == 1);
		Blast(BigBlast(), Soldier().enemy);
		RunWatching(() => Soldier().enemy == null, 1f);
		Assert.Single(_shots);
	}

	[Fact]
	public void WeaponsSharingAGlobalBurstNeverFireTogether()
	{
		// Stage 1-3's two pros: their heavy rifle's slow bursts (1.5 s) would overlap without the global burst.
		PlayCampaignStage(3);
		List<Seen> pros = null;
		RunWatching(() => (pros = _enemies.FindAll(e => e.type == Enemy.Type.SoldierPistolPro)).Count == 2, 60f);
		EnemyWeaponSource[] rifles = Array.ConvertAll(pros.ToArray(), p => p.enemy.GetComponentInChildren<EnemyWeaponSource>());
		bool fired = false, together = false;
		RunWatching(() =>
		{
			fired |= Array.Exists(rifles, w => w != null && w.IsFiringBurst());
			together |= Array.TrueForAll(rifles, w => w != null && w.IsFiringBurst());
			return Array.Exists(rifles, w => w == null);
		}, 60f);
		Assert.True(fired);
		Assert.False(together);
	}

	[Fact]
	public void AWeaponFiredOnContactAimsAtThePlayerAndAContactDuringTheBurstFiresNoOther()
	{
		// Stage 1-3's mine truck: its mine fires at the player who touches its trigger.
		PlayCampaignStage(3);
		EnemyShotWeaponOnContact contact = null;
		RunUntil(() => (contact = Find<EnemyShotWeaponOnContact>()) != null && contact.GetComponentInParent<HorizontalStayMovement>().IsMovedIn, 60f);
		List<Gun> shots = new List<Gun>();
		Func<bool> mineShots = () =>
		{
			shots.AddRange(Array.FindAll(Object.FindObjectsOfType<Gun>(), g => g.enemyGun && !shots.Contains(g) && Vector2.Distance(g.transform.position, contact.weapon.transform.position) < 0.01f));
			return false;
		};
		float end = Time.time + 1f;
		RunUntil(() => mineShots() || Time.time >= end, 2f);
		Assert.Empty(shots);
		Vector2 player = Mambo.GetPlayer().GetPositionToTargetByEnemy();
		contact.gameObject.SendMessage("OnTriggerStay2D", Runner().gunCollider);
		RunUntil(() => mineShots() || shots.Count == 1);
		contact.gameObject.SendMessage("OnTriggerStay2D", Runner().gunCollider);
		RunUntil(() => mineShots() || !contact.weapon.IsFiringBurst());
		Assert.Equal(3, shots.Count);
		foreach (Gun shot in shots)
		{
			Assert.True(Vector2.Distance(player, shot.targetPosition) < 0.01f);
		}
	}

	[Fact]
	public void AnEnemyThatCountsNeitherAsKillNorAsMercyLeavesNoRecord()
	{
		// Stage 1-3's first squadron: its box, blown up, and its can and fence, left behind, are things; only its soldier, left behind, counts.
		PlayCampaignStage(3);
		RunWatching(() => ShootableEnemies().Length > 0);
		Blast(BigBlast(), _enemies[0].enemy);
		RunWatching(() => _squadronsCleared == 1);
		Assert.Equal(0, GameManager.instance.GetNumKills());
		Assert.Equal(1, GameManager.instance.GetNumMercies());
	}

	[Fact]
	public void APrisonerTruckThatDrivesAwayFreesNobodyAndThePrisonersMissionFails()
	{
		// Stage 1-2 replayed: its jeeps, soldiers and prisoner truck all drive away.
		PlayCampaignStage(2, 2);
		RunWatching(() => _squadronsCleared == 3, 90f);
		Run(0.1f);
		Assert.Equal(0, GameManager.instance.prisonersReleased);
		Assert.True(GameManager.instance.subMission1.isFailed);
		Assert.Equal(5, GameManager.instance.GetNumMercies());
	}

	[Fact]
	public void AHelicopterTurnsNoFurtherThanItsMaxAngleAndSlidesToBringThePlayerIntoItsCone()
	{
		// Stage 1-3's heavy helicopter, which tilts 5 degrees at most.
		PlayCampaignStage(3);
		RunToLanding();
		EnemyHelicopter helicopter = null;
		RunUntil(() => (helicopter = Find<EnemyHelicopter>()) != null, 120f);
		Animator graph = helicopter.GetComponent<Animator>();
		RunUntil(() => graph.GetCurrentAnimatorStateInfo(0).IsName("Warning"), 10f);
		Assert.InRange(Mathf.DeltaAngle(0f, helicopter.transform.eulerAngles.z), -5f, 0f);
		Assert.True(helicopter.transform.position.x < RightEdge() - 5f);
	}
}
