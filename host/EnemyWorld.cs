// The level's other enemies and its bosses (with the enemies they call in) and the stages that bring them: 1-3, 1-4 and region 1's endless last stage, made in code as Unity's assets would hold them.
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using static GameScene;

/// <summary>
/// Gives the inventory every enemy and boss the level's code names, and region 1's stages 1-3 (the
/// enemies, against the clock, the doomsday plane when time runs out) and 1-4 (the bosses, one
/// squadron each, and a Boss mission), and region 1's last stage, endless.
/// </summary>
public static class EnemyWorld
{
	/// <summary>Seconds a boss stays: until it is killed.</summary>
	const float BOSS_STAY = 9999f;

	public static void AddToInventory(InventoryData inv)
	{
		// Called in by the bosses and when the time runs out.
		Add(inv, Enemy.Type.JetpackBasic, Enemy.GroupType.Air, 1f, CreateJetpackPrefab());
		Add(inv, Enemy.Type.SubmarineRocket, Enemy.GroupType.WaterStay, 1f, CreateSubmarinePrefab());
		Add(inv, Enemy.Type.ParachutistBasic, Enemy.GroupType.Air, 1f, CreateParachutistPrefab());
		Transform pro = CreateSoldierPrefab("SoldierPro", typeof(EnemyWeaponSource));
		Add(inv, Enemy.Type.SoldierPistolPro, Enemy.GroupType.EarthStay, 1f, pro);
		// The pros' heavy rifle: slow shots, one pro bursting at a time.
		EnemyWeaponData heavy = pro.GetComponentInChildren<EnemyWeaponSource>(true).weaponData;
		heavy.isGlobalBurst = true;
		heavy.fireRate = 0.5f;
		Add(inv, Enemy.Type.BossAircraftCarrierPlaneHarrier, Enemy.GroupType.AirPassthrough, 1f, CreatePlanePrefab("Harrier", 6f, 10));
		Add(inv, Enemy.Type.PlaneDoomsday, Enemy.GroupType.AirPassthrough, 5f, CreatePlanePrefab("PlaneDoomsday", 3f, 1000));

		Add(inv, Enemy.Type.SurpriseBoxWood, Enemy.GroupType.Earth, 1f, Stay(Body<EnemySurpriseBox>("SurpriseBox", new Vector2(1f, 1f), 4f, Enemy.DestroyExplosionType.TerrainSmall), 12f, 4f).transform);
		Add(inv, Enemy.Type.ExplosiveCan, Enemy.GroupType.Earth, 1f, Stay(Body<EnemyExplosiveCan>("ExplosiveCan", new Vector2(1f, 1.5f), 4f, Enemy.DestroyExplosionType.TerrainSmall), 10f, 4f).transform);
		Add(inv, Enemy.Type.ElectricFence, Enemy.GroupType.Earth, 1f, CreateElectricFencePrefab());
		// Things, not soldiers: neither a kill nor a mercy.
		foreach (EnemyData thing in inv.enemies.FindAll(e => e.type == Enemy.Type.SurpriseBoxWood || e.type == Enemy.Type.ExplosiveCan || e.type == Enemy.Type.ElectricFence))
		{
			thing.countAsKill = false;
			thing.countAsMercy = false;
		}
		Add(inv, Enemy.Type.TruckMine, Enemy.GroupType.EarthStay, 1f, CreateTruckMinePrefab());
		Add(inv, Enemy.Type.BoatInflatable, Enemy.GroupType.WaterStay, 1f, CreateIdleFirePrefab("BoatInflatable", 2f, Enemy.DestroyExplosionType.WaterSmall, 13f, typeof(EnemyBoatInflatableIdle), typeof(EnemyBoatInflatableFire)));
		Add(inv, Enemy.Type.SoldierMine, Enemy.GroupType.EarthStay, 1f, CreateIdleFirePrefab("SoldierMine", 3f, Enemy.DestroyExplosionType.Blood, 12f, typeof(EnemySoldierMineIdle), typeof(EnemySoldierMineFire)));
		Add(inv, Enemy.Type.SoldierBayonet, Enemy.GroupType.EarthStay, 1f, CreateProximityPrefab());
		Add(inv, Enemy.Type.PlaneB52, Enemy.GroupType.AirPassthrough, 2f, CreatePlaneB52Prefab());
		Add(inv, Enemy.Type.ParachutistFlameThrower, Enemy.GroupType.Air, 1f, CreateParachutistFlameThrowerPrefab());
		Add(inv, Enemy.Type.HelicopterChinook, Enemy.GroupType.AirStay, 2f, CreateChinookPrefab());

		Add(inv, Enemy.Type.BossTank, Enemy.GroupType.EarthStay, 30f, CreateBossTankPrefab()).boss = true;
		Add(inv, Enemy.Type.BossZeppelin, Enemy.GroupType.AirStay, 30f, CreateBossZeppelinPrefab()).boss = true;
		Add(inv, Enemy.Type.BossKillerWhale, Enemy.GroupType.WaterStay, 30f, CreateBossKillerWhalePrefab()).boss = true;
		Add(inv, Enemy.Type.BossDroid, Enemy.GroupType.EarthStay, 30f, CreateBossDroidPrefab()).boss = true;
		Add(inv, Enemy.Type.BossAirbus, Enemy.GroupType.AirStay, 30f, CreateBossAirbusPrefab()).boss = true;
		Add(inv, Enemy.Type.BossAircraftCarrier, Enemy.GroupType.WaterStay, 30f, CreateBossAircraftCarrierPrefab()).boss = true;

		RegionData region = inv.GetRegionByOrder(1);
		region.stages.Add(CreateStage(3, CreateMission(typeof(MissionCompleteStageOnTime), MissionData.MissionCategory.Time, "MissionCompleteStageOnTime", 40, new CurrencyPrice(CurrencyData.Type.Money, 150)),
			Squadron(Enemy.Type.SurpriseBoxWood, Enemy.Type.ExplosiveCan, Enemy.Type.ElectricFence, Enemy.Type.SoldierPistol),
			Squadron(Enemy.Type.BoatInflatable, Enemy.Type.SoldierMine, Enemy.Type.SoldierBayonet, Enemy.Type.TruckMine, Enemy.Type.SoldierPistolPro, Enemy.Type.SoldierPistolPro),
			Squadron(Enemy.Type.PlaneB52, Enemy.Type.ParachutistFlameThrower, Enemy.Type.HelicopterChinook)));
		// 1-3's second mission: kill two enemies on foot.
		StageMission onFoot = region.GetStageByOrder(3).campaign.mission2 = CreateMission(typeof(MissionKillEnemiesOnVehicle), MissionData.MissionCategory.KillEnemies, "MissionKillEnemiesOnVehicle", (int)VehicleData.Type.OnFoot, new CurrencyPrice(CurrencyData.Type.Gold, 5));
		onFoot.data.arg1Type = MissionData.MissionArgType.Vehicle;
		onFoot.data.arg2Type = MissionData.MissionArgType.Quantity;
		onFoot.arg2 = 2;
		region.stages.Add(CreateStage(4, CreateMission(typeof(MissionKillBoss), MissionData.MissionCategory.Boss, "MissionKillBoss", 1, new CurrencyPrice(CurrencyData.Type.Money, 300)),
			Squadron(Enemy.Type.BossTank), Squadron(Enemy.Type.BossZeppelin), Squadron(Enemy.Type.BossKillerWhale),
			Squadron(Enemy.Type.BossDroid), Squadron(Enemy.Type.BossAirbus), Squadron(Enemy.Type.BossAircraftCarrier)));
	}

	/// <summary>
	/// Region 1's last stage, endless: a jeep, a soldier or a helicopter after the other, picked by
	/// weight as the player runs; its main mission never completes, so it goes on until the player
	/// dies or leaves.
	/// </summary>
	public static void AddEndlessStage(InventoryData inv)
	{
		RegionData region = inv.GetRegionByOrder(1);
		StageData stage = CreateStage(region.stages.Count + 1, CreateMission(typeof(MissionCompleteStage), MissionData.MissionCategory.Standard, "MissionCompleteStage", 0, new CurrencyPrice(CurrencyData.Type.Money, 100)),
			Squadron(Enemy.Type.Jeep), Squadron(Enemy.Type.SoldierPistol), Squadron(Enemy.Type.HelicopterApache));
		stage.spawnType = StageData.SpawnType.Endless;
		region.stages.Add(stage);
	}

	static EnemyData Add(InventoryData inv, Enemy.Type type, Enemy.GroupType group, float healthFactor, Transform prefab)
	{
		EnemyData data = CreateEnemyData(type, group, prefab);
		data.healthFactor = healthFactor;
		inv.enemies.Add(data);
		return data;
	}

	// Stages ------------------------------------------------------------------------------------

	/// <summary>A campaign stage of region 1 at half difficulty: its main mission, kill 5 enemies, kill one by grenade, the squadrons.</summary>
	static StageData CreateStage(int order, StageMission main, params List<StageEnemyGroup>[] squadrons)
	{
		StageData stage = ScriptableObject.CreateInstance<StageData>();
		stage.name = "Stage1-" + order;
		stage.campaign.region = 1;
		stage.campaign.order = order;
		stage.campaign.mission1 = main;
		stage.campaign.mission2 = CreateMission(typeof(MissionKillEnemies), MissionData.MissionCategory.KillEnemies, "MissionKillEnemies", 5, new CurrencyPrice(CurrencyData.Type.Gold, 5));
		stage.campaign.mission3 = CreateMission(typeof(MissionKillEnemiesByGrenade), MissionData.MissionCategory.KillEnemies, "MissionKillEnemiesByGrenade", 1, new CurrencyPrice(CurrencyData.Type.Gold, 5));
		stage.startOffset = 5;
		stage.dpsRequired = 40;
		stage.difficulty = 0.5f;
		stage.parallax = CreateParallaxData();
		foreach (List<StageEnemyGroup> squadron in squadrons)
		{
			stage.enemies.AddRange(squadron);
		}
		return stage;
	}

	/// <summary>One enemy of each type in turn, 4 units apart, as a new squadron.</summary>
	static List<StageEnemyGroup> Squadron(params Enemy.Type[] types)
	{
		return new List<Enemy.Type>(types).ConvertAll(type => new StageEnemyGroup { type = type, num = 1, length = 4, isNewSquadron = type == types[0] });
	}

	// Parts -------------------------------------------------------------------------------------

	/// <summary>Comes in from the right to x, stays the given seconds and leaves.</summary>
	static HorizontalStayMovement Stay(Component enemy, float x, float stay)
	{
		HorizontalStayMovement movement = enemy.gameObject.AddComponent<HorizontalStayMovement>();
		movement.marginX = 4f;
		movement.movementX = x;
		movement.speed = 5f;
		movement.stayTime = new RangeFloat(stay, stay);
		return movement;
	}

	/// <summary>A weapon of that class on the object, with the soldier's rifle data of that power and reach.</summary>
	static T Weapon<T>(GameObject go, bool autoFire, int firePower = 10, float range = 20f) where T : EnemyWeaponSource
	{
		T weapon = go.AddComponent<T>();
		weapon.weaponData = CreateRifleData();
		weapon.weaponData.autoFire = autoFire;
		weapon.weaponData.firePower = firePower;
		weapon.weaponData.fireRange = new RangeFloat(0f, range);
		weapon.weaponData.canShootToPlayersBack = true;
		return weapon;
	}

	static EnemyWeaponSource Weapon(Component enemy, string child, Vector2 position, bool autoFire, int firePower = 10)
	{
		Transform t = Child(enemy.gameObject, child);
		t.localPosition = position;
		return Weapon<EnemyWeaponSource>(t.gameObject, autoFire, firePower);
	}

	/// <summary>
	/// The object's animator controller, with a state for each behaviour named after its class
	/// without the enemy's (EnemyBossTankAim: "Aim"); the first is the default state.
	/// </summary>
	static RuntimeAnimatorController Controller(GameObject go, string enemy, params Type[] behaviours)
	{
		RuntimeAnimatorController controller = go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
		foreach (Type type in behaviours)
		{
			controller.AddState(type.Name.Substring(enemy.Length), type);
		}
		return controller;
	}

	/// <summary>Transitions along the states, each on the trigger named as the next state in lower camel case (Aim: "aim").</summary>
	static void Chain(RuntimeAnimatorController controller, params string[] states)
	{
		for (int i = 1; i < states.Length; i++)
		{
			controller.AddTrigger(states[i - 1], char.ToLower(states[i][0]) + states[i].Substring(1), states[i]);
		}
	}

	// Enemies -----------------------------------------------------------------------------------

	/// <summary>Flies down from above the view, hovers over the player firing, and flies off up.</summary>
	static Transform CreateJetpackPrefab()
	{
		Enemy enemy = Body<Enemy>("Jetpack", new Vector2(1f, 1.5f), 12f, Enemy.DestroyExplosionType.AirSmall);
		JetpackMovement movement = enemy.gameObject.AddComponent<JetpackMovement>();
		movement.maxSpeed = 4f;
		movement.stayTime = new RangeFloat(8f, 6f);
		Weapon(enemy, "Gun", new Vector2(-0.5f, 0f), true);
		return enemy.transform;
	}

	/// <summary>Rises from below the water at a free quarter of the view, fires its rockets and sinks.</summary>
	static Transform CreateSubmarinePrefab()
	{
		Enemy enemy = Body<Enemy>("Submarine", new Vector2(2f, 1f), 0f, Enemy.DestroyExplosionType.WaterSmall);
		VerticalStayMovement movement = enemy.gameObject.AddComponent<VerticalStayMovement>();
		movement.marginY = 3f;
		movement.speed = 3f;
		movement.stayTime = new RangeFloat(5f, 3f);
		movement.horizontalQuarterType = HorizontalQuarterType.RandomWithSameEnemyType;
		movement.enemyType = Enemy.Type.SubmarineRocket;
		Weapon(enemy, "Rockets", new Vector2(0f, 0.5f), true, 15);
		return enemy.transform;
	}

	/// <summary>Drifts down across the view under a parachute, firing.</summary>
	static Transform CreateParachutistPrefab()
	{
		Enemy enemy = Body<Enemy>("Parachutist", new Vector2(1f, 2f), 0f, Enemy.DestroyExplosionType.Blood);
		enemy.gameObject.AddComponent<ParachuteMovement>();
		Weapon(enemy, "Gun", new Vector2(-0.5f, 0.5f), true);
		return enemy.transform;
	}

	/// <summary>Flies across the view from right to left at that speed, dropping bombs of that power.</summary>
	static Transform CreatePlanePrefab(string name, float speed, int firePower)
	{
		Enemy enemy = Body<Enemy>(name, new Vector2(4f, 1.5f), 0f, Enemy.DestroyExplosionType.AirBig);
		enemy.gameObject.AddComponent<DeltaWingMovement>().speed = speed;
		Weapon(enemy, "Bombs", new Vector2(0f, -0.5f), true, firePower);
		return enemy.transform;
	}

	/// <summary>A fence that hurts the player who touches it.</summary>
	static Transform CreateElectricFencePrefab()
	{
		Enemy fence = Body<Enemy>("ElectricFence", new Vector2(0.5f, 3f), 4f, Enemy.DestroyExplosionType.TerrainSmall);
		EnemyWeaponContact contact = fence.gameObject.AddComponent<EnemyWeaponContact>();
		contact.weapon = CreateRifleData();
		contact.weapon.firePower = 20;
		contact.audioClipOnHit = BlankClip("Blank");
		Stay(fence, 11f, 5f);
		return fence.transform;
	}

	/// <summary>A truck whose mine fires at the player who touches its trigger.</summary>
	static Transform CreateTruckMinePrefab()
	{
		Enemy truck = Body<Enemy>("TruckMine", new Vector2(3f, 1.5f), 4f, Enemy.DestroyExplosionType.TerrainSmall);
		EnemyWeaponSource mine = Weapon(truck, "Mine", new Vector2(-1.5f, 0.5f), false, 20);
		GameObject trigger = Child(truck.gameObject, "ContactTrigger").gameObject;
		BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(4f, 2f);
		trigger.AddComponent<EnemyShotWeaponOnContact>().weapon = mine;
		Stay(truck, 12f, 3f);
		return truck.transform;
	}

	/// <summary>
	/// An enemy that stays at x and whose animator idles until its Idle behaviour sets "fire"; its
	/// Fire behaviour fires a burst as the half second Fire clip ends (the boat every burst rate, the
	/// mine soldier every burst rate while the player is in reach).
	/// </summary>
	static Transform CreateIdleFirePrefab(string name, float y, Enemy.DestroyExplosionType explosion, float x, Type idle, Type fire)
	{
		Enemy enemy = Body<Enemy>(name, new Vector2(1.5f, 1.5f), y, explosion);
		Weapon<EnemyWeaponSource>(enemy.gameObject, false, 15);
		RuntimeAnimatorController controller = Controller(enemy.gameObject, "Enemy" + name, idle, fire);
		controller.states[1].length = 0.5f;
		Chain(controller, "Idle", "Fire");
		controller.AddExit("Fire", "Idle");
		Stay(enemy, x, 6f);
		return enemy.transform;
	}

	/// <summary>A soldier whose animator closes in on the player (far, near) and stabs within reach.</summary>
	static Transform CreateProximityPrefab()
	{
		Enemy soldier = Body<Enemy>("SoldierBayonet", new Vector2(1f, 2f), 3f, Enemy.DestroyExplosionType.Blood);
		Weapon<EnemyWeaponSource>(soldier.gameObject, false, 20, 8f);
		RuntimeAnimatorController controller = Controller(soldier.gameObject, nameof(EnemyProximity), typeof(EnemyProximityFar), typeof(EnemyProximityNear), typeof(EnemyProximityFire));
		controller.states[2].length = 0.5f;
		Chain(controller, "Far", "Near", "Far");
		Chain(controller, "Near", "Fire");
		controller.AddExit("Fire", "Near");
		Stay(soldier, 5f, 6f);
		return soldier.transform;
	}

	/// <summary>A bomber crossing the view whose cannon and bullets animate around its bursts.</summary>
	static Transform CreatePlaneB52Prefab()
	{
		EnemyPlaneB52 plane = Body<EnemyPlaneB52>("PlaneB52", new Vector2(6f, 2f), 0f, Enemy.DestroyExplosionType.AirBig);
		plane.gameObject.AddComponent<DeltaWingMovement>().speed = 3f;
		plane.weaponSource = Weapon(plane, "Bombs", new Vector2(0f, -1f), true);
		plane.cannonAnimator = Child(plane.gameObject, "Cannon").gameObject.AddComponent<Animator>();
		plane.bulletsAnimator = Child(plane.gameObject, "Bullets").gameObject.AddComponent<Animator>();
		return plane.transform;
	}

	/// <summary>A parachutist whose flame follows his sprite aimed weapon.</summary>
	static Transform CreateParachutistFlameThrowerPrefab()
	{
		EnemyParachutistFlameThrower enemy = Body<EnemyParachutistFlameThrower>("ParachutistFlameThrower", new Vector2(1f, 2f), 0f, Enemy.DestroyExplosionType.Blood);
		enemy.gameObject.AddComponent<ParachuteMovement>();
		enemy.flameThrowerRoot = Child(enemy.gameObject, "FlameThrower");
		enemy.flameThrowerRoot.gameObject.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		enemy.spriteAim = Weapon<EnemyWeaponSourceSpriteAim>(Child(enemy.gameObject, "Aim").gameObject, true, 10, 10f);
		enemy.spriteAim.spriteRenderer = enemy.spriteAim.gameObject.AddComponent<SpriteRenderer>();
		enemy.spriteAim.aimSprites.AddRange(new[] { BlankSprite(), BlankSprite(), BlankSprite() });
		enemy.spriteAim.aimAngles.AddRange(new[] { 180f, 225f, 270f });
		enemy.spriteAim.aimSourcePositions.AddRange(new[] { new Vector2(-0.5f, 0f), new Vector2(-0.4f, -0.4f), new Vector2(0f, -0.5f) });
		return enemy.transform;
	}

	/// <summary>The helicopter, tilting less, with a door whose animator opens it for the soldiers' bursts inside.</summary>
	static Transform CreateChinookPrefab()
	{
		Transform chinook = CreateHelicopterPrefab();
		chinook.name = "HelicopterChinook";
		// A heavy transport: it tilts little and slides to bring the player into its cone.
		chinook.GetComponent<RotateToTarget>().maxAngle = 5f;
		GameObject door = Child(chinook.gameObject, "Door").gameObject;
		door.AddComponent<EnemyHelicopterChinookDoor>().weaponSource = Weapon<EnemyWeaponSource>(door, true);
		Chain(Controller(door, nameof(EnemyHelicopterChinookDoor), typeof(EnemyHelicopterChinookDoorClose), typeof(EnemyHelicopterChinookDoorOpen)), "Close", "Open", "Close");
		return chinook;
	}

	// Bosses ------------------------------------------------------------------------------------

	/// <summary>A tank whose animator waits, turns its turret up, fires its missiles and turns it back.</summary>
	static Transform CreateBossTankPrefab()
	{
		EnemyBossTank tank = Body<EnemyBossTank>("BossTank", new Vector2(5f, 3f), 4f, Enemy.DestroyExplosionType.Boss);
		tank.aimRoot = Child(tank.gameObject, "Turret");
		tank.aimRoot.localPosition = new Vector3(-1f, 2f, 0f);
		tank.weaponMissileSource = Weapon(tank.aimRoot, "Launcher", new Vector2(-1.5f, 0f), false, 20);
		Chain(Controller(tank.gameObject, nameof(EnemyBossTank), typeof(EnemyBossTankIdle), typeof(EnemyBossTankAim), typeof(EnemyBossTankShoot), typeof(EnemyBossTankAimBack)), "Idle", "Aim", "Shoot", "AimBack", "Idle");
		Stay(tank, 13f, BOSS_STAY);
		return tank.transform;
	}

	/// <summary>An airship with a machine gun at each end; it places and moves itself.</summary>
	static Transform CreateBossZeppelinPrefab()
	{
		EnemyBossZeppelin zeppelin = Body<EnemyBossZeppelin>("BossZeppelin", new Vector2(8f, 3f), 16f, Enemy.DestroyExplosionType.Boss);
		zeppelin.machineGunLeft = Weapon(zeppelin, "MachineGunLeft", new Vector2(-3f, -1.5f), false);
		zeppelin.machineGunRight = Weapon(zeppelin, "MachineGunRight", new Vector2(3f, -1.5f), false);
		return zeppelin.transform;
	}

	/// <summary>A whale whose animator surfaces it to fire, sinks it, leaps it across the view and calls parachutists.</summary>
	static Transform CreateBossKillerWhalePrefab()
	{
		EnemyBossKillerWhale whale = Body<EnemyBossKillerWhale>("BossKillerWhale", new Vector2(6f, 2f), -10f, Enemy.DestroyExplosionType.Boss);
		whale.weaponSource = Weapon(whale, "Gun", new Vector2(-2f, 1f), false);
		whale.gunCollider = whale.weaponSource.gameObject.AddComponent<BoxCollider2D>();
		whale.headSpriteRenderer = Child(whale.gameObject, "Head").gameObject.AddComponent<SpriteRenderer>();
		whale.headSprites = new[] { BlankSprite(), BlankSprite(), BlankSprite() };
		whale.audioClipRoar = BlankClip("Blank");
		RuntimeAnimatorController controller = Controller(whale.gameObject, nameof(EnemyBossKillerWhale), typeof(EnemyBossKillerWhaleEmerge), typeof(EnemyBossKillerWhaleFireWarning),
			typeof(EnemyBossKillerWhaleFire), typeof(EnemyBossKillerWhaleInmmerse), typeof(EnemyBossKillerWhaleJumpWarning), typeof(EnemyBossKillerWhaleJump), typeof(EnemyBossKillerWhaleParachutist));
		// In turn, each state's trigger "<State>Finished" leading to the next.
		for (int i = 0; i < controller.states.Count; i++)
		{
			string state = controller.states[i].name;
			controller.AddTrigger(state, state + "Finished", controller.states[(i + 1) % controller.states.Count].name);
		}
		return whale.transform;
	}

	/// <summary>
	/// A walking droid (a Spine skeleton) that comes in, aims its arms at the player, fires
	/// machine-gun bursts, jumps across the view and walks back firing its mortar.
	/// </summary>
	static Transform CreateBossDroidPrefab()
	{
		EnemyBossDroid droid = Body<EnemyBossDroid>("BossDroid", new Vector2(4f, 6f), 4f, Enemy.DestroyExplosionType.Boss);
		droid.skeletonAnimation = droid.gameObject.AddComponent<SkeletonAnimation>();
		droid.skeletonAnimation.skeletonDataAsset = CreateDroidSkeleton();
		droid.skeletonAnimation.startingAnimation = "walking";
		droid.skeletonAnimation.loop = true;
		droid.footFrontNode = Child(droid.gameObject, "FootFront");
		droid.footBackNode = Child(droid.gameObject, "FootBack");
		droid.footFrontAudioSource = droid.footFrontNode.gameObject.AddComponent<AudioSource>();
		droid.footFrontAudioSource.clip = BlankClip("Blank");
		droid.footBackAudioSource = droid.footBackNode.gameObject.AddComponent<AudioSource>();
		droid.footBackAudioSource.clip = BlankClip("Blank");
		droid.audioSourceFireWarning = droid.gameObject.AddComponent<AudioSource>();
		droid.droidRigidBody2D = droid.gameObject.AddComponent<Rigidbody2D>();
		droid.weaponSourceMachineGun = Weapon<EnemyWeaponSourceFixedDouble>(Child(droid.gameObject, "MachineGun").gameObject, false);
		droid.weaponSourceMortar = Weapon<EnemyWeaponSourceFixed>(Child(droid.gameObject, "Mortar").gameObject, false, 20);
		droid.horizontalStayMovement = Stay(droid, 13f, BOSS_STAY);
		Chain(Controller(droid.gameObject, nameof(EnemyBossDroid), typeof(EnemyBossDroidEntry), typeof(EnemyBossDroidAim), typeof(EnemyBossDroidJump), typeof(EnemyBossDroidBack)), "Entry", "Aim", "Jump", "Back", "Aim");
		return droid.transform;
	}

	/// <summary>The droid's skeleton: legs and arms on its hip, the arms' aim constraints, the muzzles' points, the warnings' slots.</summary>
	static SkeletonDataAsset CreateDroidSkeleton()
	{
		SkeletonDataAsset asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		Skeleton skeleton = asset.skeleton;
		Bone hip = new Bone("hip", null) { Y = 3f };
		skeleton.Bones.Add(hip);
		skeleton.Bones.Add(new Bone("footFront", hip) { X = -0.5f, Y = -3f });
		skeleton.Bones.Add(new Bone("footBack", hip) { X = 0.5f, Y = -3f });
		foreach (string side in new[] { "Front", "Back" })
		{
			// The back arm's shoulder sits a little behind and above the front one's.
			Bone arm = new Bone("arm" + side, hip) { X = side == "Front" ? -0.5f : -0.2f, Y = side == "Front" ? 1f : 1.3f };
			skeleton.Bones.Add(arm);
			skeleton.Bones.Add(new Bone("hand" + side, arm) { X = -1.5f });
			skeleton.Bones.Add(new Bone("constraintArm" + side, hip) { X = -2f, Y = 1f });
			skeleton.Slots.Add(new Slot("weaponSource" + side) { Attachment = new PointAttachment("weaponSource" + side) { X = -0.5f } });
		}
		skeleton.Slots.Add(new Slot("warningAttack"));
		skeleton.Slots.Add(new Slot("warningJump"));
		skeleton.Data.Animations.Add(new Spine.Animation("walking", 1f));
		skeleton.Data.Animations.Add(new Spine.Animation("jumping", 1f));
		return asset;
	}

	/// <summary>A transport plane whose ramp opens to drop barrels, with a machine gun and soldiers called in.</summary>
	static Transform CreateBossAirbusPrefab()
	{
		EnemyBossAirbus airbus = Body<EnemyBossAirbus>("BossAirbus", new Vector2(8f, 3f), 8f, Enemy.DestroyExplosionType.Boss);
		airbus.ramp = Child(airbus.gameObject, "Ramp");
		airbus.ramp.localPosition = new Vector3(3f, -1f, 0f);
		airbus.weaponBarrel = Weapon(airbus.ramp, "Barrels", new Vector2(1f, 0f), false, 20);
		airbus.weaponMachineGun = Weapon(airbus, "MachineGun", new Vector2(-3f, -1f), true);
		Stay(airbus, 12f, BOSS_STAY);
		return airbus.transform;
	}

	/// <summary>A carrier whose plane takes off along its deck through the door now and then, to fly on as a Harrier.</summary>
	static Transform CreateBossAircraftCarrierPrefab()
	{
		EnemyBossAircraftCarrier carrier = Body<EnemyBossAircraftCarrier>("BossAircraftCarrier", new Vector2(12f, 3f), 2f, Enemy.DestroyExplosionType.Boss);
		RuntimeAnimatorController door = Controller(Child(carrier.gameObject, "Door").gameObject, "");
		door.AddState("Closed");
		door.AddState("Open");
		door.AddTrigger("Closed", "Open", "Open");
		door.AddTrigger("Open", "Close", "Closed");
		carrier.aircraftSpawner = Child(carrier.gameObject, "AircraftSpawner");
		carrier.aircraftSpawner.gameObject.SetActive(false);
		carrier.aircraftSpawner.gameObject.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		EnemyBossAircraftCarrierTakeOff takeOff = carrier.aircraftSpawner.gameObject.AddComponent<EnemyBossAircraftCarrierTakeOff>();
		takeOff.flame = Child(takeOff.gameObject, "Flame");
		takeOff.doorAnimator = carrier.transform.Find("Door").GetComponent<Animator>();
		takeOff.audioClipTakeOff = BlankClip("Blank");
		takeOff.audioClipDoorOpen = BlankClip("Blank");
		takeOff.audioClipDoorClose = BlankClip("Blank");
		Stay(carrier, 12f, BOSS_STAY);
		return carrier.transform;
	}
}
