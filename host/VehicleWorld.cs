// The level's world beyond stage 1-1, made in code as Unity's scenes and assets would hold it: the vehicles the player rides, the pick-ups, the convoy, the blasts that mark the terrain or splash the water, the sounds, and region 1's stages from 1-5 on that bring them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static GameScene;

/// <summary>
/// What the level needs besides its enemies: the vehicles' data and the player's vehicles (horse,
/// iron armor, motorbike and jetski, each with its animator controller), the weapon power-ups, the
/// pick-ups surprise boxes drop, the convoy the player protects, the explosions that mark the
/// terrain or splash the water, blank placeholder clips for the music and the effects, and the
/// stages 1-5 to 1-9 of region 1, each starting on foot or on one of the vehicles: 1-5 defusers
/// (and every other pick-up) from surprise boxes, 1-6 the convoy, 1-7 prisoners, 1-8 a pursuit,
/// 1-9 against the clock with a boat that explodes into the water.
/// </summary>
public static class VehicleWorld
{
	// Inventory -----------------------------------------------------------------------------------

	/// <summary>Adds the vehicles' data, the weapon power-ups and region 1's stages from 1-5 on.</summary>
	public static void AddToInventory(InventoryData inv)
	{
		foreach (VehicleData.Type type in new[] { VehicleData.Type.Horse, VehicleData.Type.IronArmor, VehicleData.Type.Motorbike, VehicleData.Type.Jetski })
		{
			VehicleData vehicle = ScriptableObject.CreateInstance<VehicleData>();
			vehicle.ident = type.ToString();
			vehicle.type = type;
			vehicle.keyName = "Vehicle" + type;
			vehicle.icon = BlankSprite();
			inv.vehicles.Add(vehicle);
		}

		inv.weaponPowerUps.Add(CreatePowerUp("RocketLauncher"));
		inv.weaponPowerUps.Add(CreatePowerUp("FlameThrower"));

		List<StageData> stages = inv.GetRegionByOrder(1).stages;
		stages.Add(CreateStage(5, VehicleData.Type.OnFoot, Mission(typeof(MissionCompleteStageWithDefusers), MissionData.MissionCategory.Defuse, 2),
			Box(Enemy.ExtraData.Type.ItemVehicle, ((int)VehicleData.Type.Horse).ToString()), Box(Enemy.ExtraData.Type.ItemHealth),
			Box(Enemy.ExtraData.Type.ItemEnergy), Box(Enemy.ExtraData.Type.ItemGrenade, "1"), Box(Enemy.ExtraData.Type.ItemFireRate),
			Box(Enemy.ExtraData.Type.ItemAmmo), Box(Enemy.ExtraData.Type.ItemRocketLauncher), Box(Enemy.ExtraData.Type.ItemFlameThrower),
			Box(Enemy.ExtraData.Type.ItemDefuser), Box(Enemy.ExtraData.Type.ItemDefuser)));
		StageData convoy = CreateStage(6, VehicleData.Type.Motorbike, Mission(typeof(MissionProtectConvoy), MissionData.MissionCategory.Convoy, 0),
			Group(Enemy.Type.SoldierPistol), Group(Enemy.Type.Jeep));
		convoy.campaign.mission3 = Mission(typeof(MissionFullHealthConvoy), MissionData.MissionCategory.Convoy, 0);
		stages.Add(convoy);
		stages.Add(CreateStage(7, VehicleData.Type.Horse, Mission(typeof(MissionSavePrisoners), MissionData.MissionCategory.Prisoners, 1),
			Group(Enemy.Type.PrisionerTruck), Group(Enemy.Type.Jeep)));
		StageData pursuit = CreateStage(8, VehicleData.Type.IronArmor, Mission(typeof(MissionPursuitTarget), MissionData.MissionCategory.Pursuit, 15),
			Group(Enemy.Type.Jeep));
		pursuit.campaign.mission1.arg2 = (int)Enemy.Type.HelicopterApache;
		stages.Add(pursuit);
		stages.Add(CreateStage(9, VehicleData.Type.Jetski, Mission(typeof(MissionCompleteStageOnTime), MissionData.MissionCategory.Time, 60),
			Box(Enemy.ExtraData.Type.ItemTime), Group(Enemy.Type.BoatInflatable), Group(Enemy.Type.Jeep)));
	}

	/// <summary>
	/// A stage of region 1 as stage 1-1 is set up, with no tutorial, starting on the vehicle; the
	/// main mission and the enemies given replace 1-1's.
	/// </summary>
	public static StageData CreateStage(int order, VehicleData.Type startVehicle, StageMission mission1, params StageEnemyGroup[] enemies)
	{
		StageData stage = ScriptableObject.CreateInstance<StageData>();
		stage.name = "Stage1-" + order;
		stage.campaign.region = 1;
		stage.campaign.order = order;
		SetUpStage(stage);
		stage.tutorial = null;
		stage.startVehicle = startVehicle;
		if (mission1 != null)
		{
			stage.campaign.mission1 = mission1;
		}
		if (enemies.Length > 0)
		{
			stage.enemies = new List<StageEnemyGroup>(enemies);
		}
		return stage;
	}

	/// <summary>A mission of the class, whose text is the language key of its name, for 100 money.</summary>
	static StageMission Mission(System.Type mission, MissionData.MissionCategory category, int arg1)
	{
		return CreateMission(mission, category, mission.Name, arg1, new CurrencyPrice(CurrencyData.Type.Money, 100));
	}

	/// <summary>One enemy of the type, over 3 units of distance, with that extra data.</summary>
	static StageEnemyGroup Group(Enemy.Type type, Enemy.ExtraData.Type extraData = Enemy.ExtraData.Type.None, string value = null)
	{
		StageEnemyGroup group = new StageEnemyGroup { type = type, num = 1, length = 3 };
		group.extraData = new Enemy.ExtraData { type = extraData, value = value };
		return group;
	}

	/// <summary>A surprise box that drops the pick-up (the value: the vehicle's type, or the grenades).</summary>
	static StageEnemyGroup Box(Enemy.ExtraData.Type item, string value = null)
	{
		return Group(Enemy.Type.SurpriseBoxWood, item, value);
	}

	/// <summary>A weapon the player takes up from a pick-up, with its own ammo and full magazine.</summary>
	static WeaponPowerUpData CreatePowerUp(string ident)
	{
		WeaponPowerUpData weapon = GameWorld.CreateItem<WeaponPowerUpData>(ident);
		weapon.ammo = ScriptableObject.CreateInstance<AmmoData>();
		weapon.cardSprite = BlankSprite();
		weapon.stats[0].firePower.value = 30;
		weapon.stats[0].fireShootsPerMinute.value = 120;
		weapon.stats[0].magSize.value = 10;
		return weapon;
	}

	// Sound ---------------------------------------------------------------------------------------

	/// <summary>Gives the audio manager a blank clip for each of its pieces of music and effects.</summary>
	public static void AddClips(AudioManager audioManager)
	{
		foreach (FieldInfo field in typeof(AudioManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip))
			{
				field.SetValue(audioManager, BlankClip(field.Name));
			}
		}
	}

	// Scene ---------------------------------------------------------------------------------------

	/// <summary>
	/// Gives the level scene's effects their explosions, its entity manager the pick-ups and the
	/// convoy (whose health bar is a slider as the boss's), and its player the vehicles it changes to.
	/// </summary>
	public static void AddToScene(GameObject managers, GameObject enemyManager, GameObject player)
	{
		SfxManager sfx = managers.GetComponent<SfxManager>();
		sfx.compositeTerrainExplosionSmall = TerrainExplosion("compositeTerrainExplosionSmall", 0.5f, Terrain2DExplosion.Terrain2DExplosionMark.Bomb, sfx.compositeAirExplosionSmall);
		sfx.compositeTerrainMetalExplosionSmall = TerrainExplosion("compositeTerrainMetalExplosionSmall", 0.5f, Terrain2DExplosion.Terrain2DExplosionMark.Bomb, sfx.compositeAirMetalExplosionBig);
		sfx.compositeTerrainExplosionBig = TerrainExplosion("compositeTerrainExplosionBig", 1f, Terrain2DExplosion.Terrain2DExplosionMark.BigBomb, sfx.compositeAirExplosionBig);
		sfx.compositeTerrainMetalExplosionBig = TerrainExplosion("compositeTerrainMetalExplosionBig", 1f, Terrain2DExplosion.Terrain2DExplosionMark.BigBomb, sfx.compositeAirMetalExplosionBig);
		sfx.compositeTerrainExplosionDustBig = TerrainExplosion("compositeTerrainExplosionDustBig", 1f, Terrain2DExplosion.Terrain2DExplosionMark.None, sfx.sfxDustExplosionBig);
		sfx.compositeWaterExplosionSmall = WaterExplosion("compositeWaterExplosionSmall", sfx.compositeWaterSplashSmall);
		sfx.compositeWaterExplosionBig = WaterExplosion("compositeWaterExplosionBig", sfx.compositeWaterSplashBig);

		EntityManager entities = managers.GetComponent<EntityManager>();
		AddItems(entities);
		entities.convoy = CreateConvoyPrefab();
		entities.playerExtensionHealthBar = enemyManager.GetComponent<EnemyManager>().healthBarBoss;

		Mambo mambo = player.GetComponent<Mambo>();
		mambo.audioClipVehicleTransformation = BlankClip("VehicleTransformation");
		BuildHorse(mambo);
		BuildIronArmor(mambo);
		BuildMotorbike(mambo);
		BuildJetski(mambo);
	}

	/// <summary>
	/// The pick-ups that surprise boxes drop, each with the label it shows on the HUD when picked:
	/// a vehicle, health, energy, grenades, fast shots, infinite ammo, the two power-up weapons, a
	/// defuser and time.
	/// </summary>
	static void AddItems(EntityManager entities)
	{
		GameObject label = Engine.CreatePrefab("ItemLabel");
		label.AddComponent<RectTransform>();
		Text text = label.AddComponent<Text>();

		entities.itemVehicle = Item<ItemVehicle>("ItemVehicle", text).transform;
		entities.itemHealth = Item<ItemHealth>("ItemHealth", text).transform;
		ItemHealth energy = Item<ItemHealth>("ItemEnergy", text);
		energy.isEnergy = true;
		entities.itemEnergy = energy.transform;
		ItemGrenade grenade = Item<ItemGrenade>("ItemGrenade", text);
		grenade.sp = grenade.GetComponent<SpriteRenderer>();
		entities.itemGrenade = grenade.transform;
		entities.itemFastShots = Item<ItemFastShots>("ItemFastShots", text).transform;
		entities.itemInfiniteAmmo = Item<ItemInfiniteAmmo>("ItemInfiniteAmmo", text).transform;
		entities.itemRocketLauncher = ItemWeapon("RocketLauncher", text);
		entities.itemFlameThrower = ItemWeapon("FlameThrower", text);
		entities.itemDefuser = Item<ItemDefuser>("ItemDefuser", text).transform;
		entities.itemTime = Item<ItemTime>("ItemTime", text).transform;
	}

	/// <summary>A blast on the ground: it dents the terrain, leaves its mark there and shows its effect.</summary>
	static Transform TerrainExplosion(string name, float subsidance, Terrain2DExplosion.Terrain2DExplosionMark mark, Transform effect)
	{
		Terrain2DExplosion explosion = Engine.CreatePrefab(name).AddComponent<Terrain2DExplosion>();
		explosion.subsidance = subsidance;
		explosion.mark = mark;
		explosion.audioGroup = AudioManager.AudioGroup.TerrainImpact;
		explosion.audioClips.Add(BlankClip(name));
		explosion.sfx.Add(effect);
		return explosion.transform;
	}

	/// <summary>A blast on the water: it splashes at the water's surface.</summary>
	static Transform WaterExplosion(string name, Transform splash)
	{
		Water2DExplosion explosion = Engine.CreatePrefab(name).AddComponent<Water2DExplosion>();
		explosion.audioClips.Add(BlankClip(name));
		explosion.sfx.Add(splash);
		return explosion.transform;
	}

	/// <summary>The marks blasts leave on the terrain: one mesh of bullet, bomb and big bomb holes that scrolls with it.</summary>
	public static TerrainMarkMesh BuildTerrainMarks(Terrain2D terrain)
	{
		GameObject go = Child(terrain.gameObject, "TerrainMarks").gameObject;
		TerrainMarkMesh marks = go.AddComponent<TerrainMarkMesh>();
		marks.terrain = terrain;
		marks.meshFilter = go.AddComponent<MeshFilter>();
		marks.meshRenderer = go.AddComponent<MeshRenderer>();
		marks.texture = new Texture2D(256, 256);
		marks.bulletHoles = new List<Sprite> { BlankSprite() };
		marks.bombHoles = new List<Sprite> { BlankSprite() };
		marks.bigBombHoles = new List<Sprite> { BlankSprite() };
		return marks;
	}

	/// <summary>
	/// The truck the player escorts: it drives in behind the player and wanders across the screen;
	/// enemy shots hit it, and it explodes when its five hit points are gone.
	/// </summary>
	static Transform CreateConvoyPrefab()
	{
		GameObject go = Engine.CreatePrefab("Convoy");
		go.tag = "PlayerExtension";
		go.layer = LayerMask.NameToLayer("PlayerExtension");
		go.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		go.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1.5f);
		go.AddComponent<Rigidbody2D>();
		Convoy convoy = go.AddComponent<Convoy>();
		convoy.effectSpawner = go.AddComponent<DamageEffectSpawner>();
		convoy.onDestroyGunPrefab = CreateGunPrefab("ConvoyExplosion", 2f).GetComponent<Gun>();
		convoy.lightGlow = Child(go, "LightGlow").gameObject.AddComponent<SpriteRenderer>();
		convoy.lightAlarm = Child(go, "LightAlarm").gameObject.AddComponent<SpriteRenderer>();
		convoy.audioSourceHit = go.AddComponent<AudioSource>();
		convoy.audioSourceCritical = go.AddComponent<AudioSource>();
		convoy.audioSourceEngine = go.AddComponent<AudioSource>();
		return go.transform;
	}

	/// <summary>A pick-up, made as the coin is, with the label prefab it shows and the sound it plays when picked (when it has them).</summary>
	static T Item<T>(string name, Text label) where T : Item
	{
		T item = CreateItemPrefab<T>(name);
		FieldInfo labelPrefab = typeof(T).GetField("labelPrefab");
		if (labelPrefab != null)
		{
			labelPrefab.SetValue(item, label);
		}
		FieldInfo audioClipPicked = typeof(T).GetField("audioClipPicked");
		if (audioClipPicked != null)
		{
			audioClipPicked.SetValue(item, BlankClip(name + "Picked"));
		}
		return item;
	}

	static Transform ItemWeapon(string weapon, Text label)
	{
		ItemWeapon item = Item<ItemWeapon>("Item" + weapon, label);
		item.weaponData = InventoryData.instance.weaponPowerUps.Find(w => w.ident == weapon);
		return item.transform;
	}

	/// <summary>A pick-up: a blank sprite whose trigger the player touches, its body, its terrain and water colliders and its shadow.</summary>
	public static T CreateItemPrefab<T>(string name) where T : Item
	{
		GameObject go = Engine.CreatePrefab(name);
		go.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		T item = go.AddComponent<T>();
		item.rigidBody = go.AddComponent<Rigidbody2D>();
		item.terrainCollider = Child(go, "TerrainCollider");
		item.waterCollider = Child(go, "WaterCollider");
		item.shadow = Child(go, "Shadow");
		return item;
	}

	/// <summary>
	/// A vehicle in the player's container, off until the player changes to it: it moves the
	/// player along x at its own speed and scrolls the scenery as the runner does. The fields the
	/// vehicles share by name (health bar, speeds, upper body, colliders) get the same values.
	/// </summary>
	static T Vehicle<T>(Mambo mambo, VehicleData.Type type, MamboVehicle.Navigation navigation) where T : MamboVehicle
	{
		GameObject go = Child(mambo.vehicleContainer.gameObject, type.ToString()).gameObject;
		go.SetActive(false);
		T vehicle = go.AddComponent<T>();
		vehicle.data = InventoryData.instance.GetVehicleByType(type);
		vehicle.player = mambo;
		vehicle.navigation = navigation;
		vehicle.isAutoMovementXEnabled = true;
		vehicle.autoMovementMinVelocityX = -4f;
		vehicle.autoMovementMaxVelocityX = 8f;
		vehicle.autoParallaxMinSpeed = 3f;
		vehicle.autoParallaxMaxSpeed = 7f;
		vehicle.audioClipEntry = BlankClip(type + "Entry");
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			switch (field.Name)
			{
				case "healthBar":
					HealthBar bar = Child(go, "HealthBar").gameObject.AddComponent<HealthBar>();
					bar.fill = Child(bar.gameObject, "Fill");
					bar.maxHealth = 30;
					field.SetValue(vehicle, bar);
					break;
				case "acceleration": field.SetValue(vehicle, 8f); break;
				case "decceleration": field.SetValue(vehicle, -4f); break;
				case "jumpVelocityY": field.SetValue(vehicle, 12f); break;
				case "trunkAnimator": field.SetValue(vehicle, BuildTrunk(go)); break;
				case "gunCollider": field.SetValue(vehicle, BuildGunCollider(go)); break;
				case "terrainCollider": field.SetValue(vehicle, BuildTerrainCollider(go, mambo)); break;
			}
		}
		return vehicle;
	}

	/// <summary>The vehicle's animator controller: one state, whose behaviour rides it.</summary>
	static Animator BuildAnimator(MamboVehicle vehicle, string state, System.Type behaviour)
	{
		Animator animator = vehicle.gameObject.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController();
		animator.runtimeAnimatorController.AddState(state, behaviour);
		return animator;
	}

	/// <summary>The horse: it gallops and jumps on the terrain under the rider, who shoots and throws grenades.</summary>
	static void BuildHorse(Mambo mambo)
	{
		MamboVehicleHorse horse = Vehicle<MamboVehicleHorse>(mambo, VehicleData.Type.Horse, MamboVehicle.Navigation.Terrain);
		horse.animator = BuildAnimator(horse, "Run", typeof(MamboStateHorseRun));
		horse.runningDust1 = Child(horse.gameObject, "RunningDust1").gameObject.AddComponent<SpriteRenderer>();
		horse.runningDust2 = Child(horse.gameObject, "RunningDust2").gameObject.AddComponent<SpriteRenderer>();
		horse.audioSourceFootSteps = horse.gameObject.AddComponent<AudioSource>();

		GameObject animal = Child(horse.gameObject, "Horse").gameObject;
		horse.horse = animal.AddComponent<Horse>();
		horse.horse.animator = animal.AddComponent<Animator>();
		horse.horse.animator.runtimeAnimatorController = new RuntimeAnimatorController();
		horse.horse.animator.runtimeAnimatorController.AddState("Run");
		horse.horse.animator.runtimeAnimatorController.AddState("Jump");
	}

	/// <summary>
	/// The iron armor: it flies at three heights over the water, aims and fires at the nearest
	/// target and, on the grenade button, charges and fires its laser beam (three charges).
	/// </summary>
	static void BuildIronArmor(Mambo mambo)
	{
		MamboVehicleIronArmor armor = Vehicle<MamboVehicleIronArmor>(mambo, VehicleData.Type.IronArmor, MamboVehicle.Navigation.Air);
		BuildAnimator(armor, "Fly", typeof(MamboStateIronArmorFly));
		BuildGunCollider(armor.gameObject);
		armor.audioClipOnHit = new List<AudioClip>();
		armor.bodySpriteRenderer = Child(armor.gameObject, "Body").gameObject.AddComponent<SpriteRenderer>();
		armor.idleSprite = BlankSprite();
		armor.aimingSprites = new Sprite[16];
		for (int i = 0; i < armor.aimingSprites.Length; i++)
		{
			armor.aimingSprites[i] = BlankSprite();
		}
		armor.flyUpSprites = new[] { BlankSprite(), BlankSprite() };
		armor.flyDownSprites = new[] { BlankSprite(), BlankSprite() };
		armor.thruster = Child(armor.gameObject, "Thruster");
		armor.laserBeamCharge = Child(armor.gameObject, "LaserBeamCharge");
		armor.laserBeamCharge.gameObject.SetActive(false);
		armor.sfxBurstPrefab = Engine.CreatePrefab("IronArmorBurst").transform;
		armor.sfxSplatterPrefab = Engine.CreatePrefab("IronArmorSplatter").transform;

		armor.gunPrefab = CreateGunPrefab("IronArmorShot", 0.1f).GetComponent<Gun>();
		armor.gunPrefab.speed = 20f;

		GrenadeData laserBeam = GameWorld.CreateItem<GrenadeData>("IronArmorLaserBeam");
		laserBeam.stats[0].grenadePower.value = 200;
		laserBeam.gun = CreateGunPrefab("LaserBeam", 4f).GetComponent<Gun>();
		armor.grenadeSlot = new GrenadeSlot();
		armor.grenadeSlot.data = laserBeam;
		armor.grenadeSlot.maxGrenades = 3;
	}

	/// <summary>The motorbike: it races and jumps on the terrain, its front wheel pushed while the screen is held.</summary>
	static void BuildMotorbike(Mambo mambo)
	{
		MamboVehicleMotorbike bike = Vehicle<MamboVehicleMotorbike>(mambo, VehicleData.Type.Motorbike, MamboVehicle.Navigation.Terrain);
		bike.animator = BuildAnimator(bike, "Run", typeof(MamboStateMotorbikeRun));
		bike.audioSourceEngine = bike.gameObject.AddComponent<AudioSource>();
		GameObject wheel = Child(bike.gameObject, "FrontWheel").gameObject;
		bike.frontWheelRigidBody = wheel.AddComponent<Rigidbody2D>();
		bike.frontWheelConstantForce = wheel.AddComponent<ConstantForce2D>();
	}

	/// <summary>The jetski: it runs, jumps and dives on the water, splattering while on it.</summary>
	static void BuildJetski(Mambo mambo)
	{
		MamboVehicleJetski jetski = Vehicle<MamboVehicleJetski>(mambo, VehicleData.Type.Jetski, MamboVehicle.Navigation.Water);
		jetski.animator = BuildAnimator(jetski, "Run", typeof(MamboStateJetskiRun));
		jetski.animator.runtimeAnimatorController.AddState("Dive", typeof(MamboStateJetskiDive));
		jetski.animator.runtimeAnimatorController.AddTrigger("Run", "dive", "Dive");
		jetski.animator.runtimeAnimatorController.AddTrigger("Dive", "run", "Run");
		jetski.frontCollider = Child(jetski.gameObject, "Front").gameObject.AddComponent<CircleCollider2D>();
		jetski.rearCollider = Child(jetski.gameObject, "Rear").gameObject.AddComponent<CircleCollider2D>();
		jetski.rearCollider.transform.localPosition = new Vector3(-1f, 0f, 0f);
		jetski.audioSourceEngine = jetski.gameObject.AddComponent<AudioSource>();

		GameObject water = Child(jetski.gameObject, "WaterCollider").gameObject;
		water.layer = LayerMask.NameToLayer("WaterCollider");
		water.AddComponent<CircleCollider2D>().isTrigger = true;
		jetski.waterCollider = water.AddComponent<MamboWaterCollider>();
		jetski.waterCollider.rigidBody = mambo.rigidBody;

		jetski.splatterSpawner = Child(jetski.gameObject, "Splatter").gameObject.AddComponent<PrefabLoopSpawner>();
		jetski.splatterSpawner.prefab = Engine.CreatePrefab("JetskiSplatter").transform;
	}
}
