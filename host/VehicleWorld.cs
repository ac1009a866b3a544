// The level's world beyond stage 1-1, made in code as Unity's scenes and assets would hold it: the vehicles the player rides, and region 1's stages from 1-5 on that bring them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static GameScene;

/// <summary>
/// What the level needs besides stage 1-1's few things: the vehicles' data and the player's
/// vehicles (horse, iron armor, motorbike and jetski, each with its animator controller), and the
/// stages 1-5 to 1-9 of region 1, each starting on foot or on one of them.
/// </summary>
public static class VehicleWorld
{
	// Inventory -----------------------------------------------------------------------------------

	/// <summary>Adds the vehicles' data and region 1's stages from 1-5 on.</summary>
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

		List<StageData> stages = inv.GetRegionByOrder(1).stages;
		stages.Add(CreateStage(6, VehicleData.Type.Motorbike));
		stages.Add(CreateStage(7, VehicleData.Type.Horse));
		stages.Add(CreateStage(8, VehicleData.Type.IronArmor));
		stages.Add(CreateStage(9, VehicleData.Type.Jetski));
	}

	/// <summary>A stage of region 1 as stage 1-1 is set up, with no tutorial, starting on the vehicle.</summary>
	static StageData CreateStage(int order, VehicleData.Type startVehicle)
	{
		StageData stage = ScriptableObject.CreateInstance<StageData>();
		stage.name = "Stage1-" + order;
		stage.campaign.region = 1;
		stage.campaign.order = order;
		SetUpStage(stage);
		stage.tutorial = null;
		stage.startVehicle = startVehicle;
		return stage;
	}

	// Scene ---------------------------------------------------------------------------------------

	/// <summary>Gives the level scene's player the vehicles it changes to.</summary>
	public static void AddToScene(GameObject managers, GameObject enemyManager, GameObject player)
	{
		Mambo mambo = player.GetComponent<Mambo>();
		BuildHorse(mambo);
		BuildIronArmor(mambo);
		BuildMotorbike(mambo);
		BuildJetski(mambo);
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
