// The level scene "Game" and the stage data it plays, made in code as Unity would load them, with the animator controllers the stand-in's Animator runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level scene as the game's "Game" scene holds it: the camera, the managers, the HUD, the
/// GameManager (which brings in the stage's parallax and base goal) and the player on foot. The
/// stage it plays is GameManager.loadingStage, set by the menu before Loading.LoadNextScene("Game").
/// AddToInventory gives the inventory what the level needs: the campaign's first stage with its
/// missions, parallax, tutorial and enemies, and the prefabs the code instantiates.
/// </summary>
public static class GameScene
{
	/// <summary>Half the view's height in world units; the view's lower left corner is the origin.</summary>
	public const float ORTHOGRAPHIC_SIZE = 5f;

	// Inventory -----------------------------------------------------------------------------------

	/// <summary>Adds the vehicle, the enemies, the player's stats and stage 1-1's contents.</summary>
	public static void AddToInventory(InventoryData inv)
	{
		VehicleData onFoot = ScriptableObject.CreateInstance<VehicleData>();
		onFoot.ident = "OnFoot";
		onFoot.type = VehicleData.Type.OnFoot;
		onFoot.keyName = "VehicleOnFoot";
		inv.vehicles.Add(onFoot);

		inv.enemies.Add(CreateEnemyData(Enemy.Type.Jeep, Enemy.GroupType.EarthStay, CreateJeepPrefab()));
		// Enemies of later stages.
		inv.enemies.Add(CreateEnemyData(Enemy.Type.SoldierPistol, Enemy.GroupType.EarthStay, CreateSoldierPrefab("Soldier", typeof(EnemyWeaponSource))));
		inv.enemies.Add(CreateEnemyData(Enemy.Type.PrisionerTruck, Enemy.GroupType.EarthStay, CreatePrisionerTruckPrefab()));
		inv.enemies.Add(CreateEnemyData(Enemy.Type.HelicopterApache, Enemy.GroupType.AirStay, CreateHelicopterPrefab()));

		// The equipped outfit's stats: health from the armor, speed from the boots, range from the weapon.
		inv.defaultArmor.stats[0].health.value = 100;
		inv.defaultBoots.stats[0].speed.value = 30;
		inv.defaultWeapon.stats[0].fireRange.value = 80;
		inv.defaultGrenade.stats[0].numGrenades.value = 3;
		inv.defaultGrenade.stats[0].grenadePower.value = 100;
		inv.defaultGrenade.gun = CreateGunPrefab("Grenade", 1.5f).GetComponent<Gun>();
		LevelPlayer.SetUpWeapons(inv);

		SetUpStage(inv.GetRegionByOrder(1).GetStageByOrder(1));
		// The tutorial's enemies have their data too (their kills go to the statistics).
		TutorialHUD tutorial = inv.GetRegionByOrder(1).GetStageByOrder(1).tutorial;
		inv.enemies.Add(tutorial.GetComponentInChildren<TutorialStepBullseye>(true).bullseyePrefab.data);
		inv.enemies.Add(tutorial.GetComponentInChildren<TutorialStepGrenade>(true).enemyPrefab.data);
		// Stage 1-1's kill mission gives blueprints of the second armor too.
		StageMission kill = inv.GetRegionByOrder(1).GetStageByOrder(1).campaign.mission2;
		kill.blueprintItem = inv.armors[1];
		kill.blueprintQuantity = 2;
		EnemyWorld.AddToInventory(inv);
	}

	/// <summary>
	/// Stage 1-1: complete the stage (main), kill 2 enemies, finish within 60 s; a tutorial; two
	/// squadrons of jeeps.
	/// </summary>
	public static void SetUpStage(StageData stage)
	{
		stage.type = StageData.StageType.Campaign;
		stage.spawnType = StageData.SpawnType.StaticSquadron;
		stage.startVehicle = VehicleData.Type.OnFoot;
		stage.startOffset = 5;
		stage.dpsRequired = 40;
		stage.campaign.mission1 = CreateMission(typeof(MissionCompleteStage), MissionData.MissionCategory.Standard, "MissionCompleteStage", 0, new CurrencyPrice(CurrencyData.Type.Money, 100));
		stage.campaign.mission2 = CreateMission(typeof(MissionKillEnemies), MissionData.MissionCategory.KillEnemies, "MissionKillEnemies", 2, new CurrencyPrice(CurrencyData.Type.Gold, 5));
		stage.campaign.mission3 = CreateMission(typeof(MissionTimeAttack), MissionData.MissionCategory.Time, "MissionTimeAttack", 60, new CurrencyPrice(CurrencyData.Type.Money, 50));
		stage.parallax = CreateParallaxData();
		stage.tutorial = LevelTutorial.Create();
		stage.enemies = new List<StageEnemyGroup>
		{
			new StageEnemyGroup { type = Enemy.Type.Jeep, num = 2, length = 10, isNewSquadron = true },
			new StageEnemyGroup { type = Enemy.Type.Jeep, num = 1, length = 5, isNewSquadron = true }
		};
	}

	/// <summary>A mission of the given class whose text is the language key, with a prize and 50 experience.</summary>
	public static StageMission CreateMission(Type missionClass, MissionData.MissionCategory category, string keyText, int arg1, CurrencyPrice prize)
	{
		MissionData data = ScriptableObject.CreateInstance<MissionData>();
		data.mission = new TypeReferences.ClassTypeReference();
		data.mission.classRef = missionClass.AssemblyQualifiedName;
		data.category = category;
		data.keyText = keyText;
		data.arg1Type = arg1 > 0 ? MissionData.MissionArgType.Quantity : MissionData.MissionArgType.None;
		data.icon = BlankSprite();

		StageMission mission = new StageMission();
		mission.data = data;
		mission.arg1 = arg1;
		mission.prize = prize;
		mission.experience = 50;
		return mission;
	}

	public static EnemyData CreateEnemyData(Enemy.Type type, Enemy.GroupType group, Transform prefab)
	{
		EnemyData data = ScriptableObject.CreateInstance<EnemyData>();
		data.type = type;
		data.group = group;
		data.keyName = "Enemy" + type;
		data.coins = 2;
		data.prefabs = new[] { prefab };
		prefab.GetComponent<Enemy>().data = data;
		return data;
	}

	/// <summary>
	/// A ground enemy that drives in from the right, stays a moment and drives out again.
	/// </summary>
	public static Transform CreateJeepPrefab()
	{
		Enemy enemy = Body<Enemy>("Jeep", new Vector2(2f, 1f), 4f, Enemy.DestroyExplosionType.TerrainSmall);
		enemy.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0.5f);
		enemy.autoHealthBarOffset = new Vector2(0f, 1.5f);
		GameObject jeep = enemy.gameObject;
		HorizontalStayMovement movement = jeep.AddComponent<HorizontalStayMovement>();
		movement.marginX = 3f;
		movement.movementX = 14f;
		movement.speed = 8f;
		movement.stayTime = new RangeFloat(1f, 1.5f);
		return jeep.transform;
	}

	/// <summary>
	/// A soldier who comes in as the jeep does and, while he stays, fires bursts of shots at the
	/// player from his rifle, a weapon of the given kind (EnemyWeaponSource or a subclass).
	/// </summary>
	public static Transform CreateSoldierPrefab(string name, Type weaponType)
	{
		Enemy enemy = Body<Enemy>(name, new Vector2(1f, 2f), 3f, Enemy.DestroyExplosionType.Blood);
		enemy.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 1f);
		enemy.autoHealthBarOffset = new Vector2(0f, 2.5f);
		GameObject soldier = enemy.gameObject;
		HorizontalStayMovement movement = soldier.AddComponent<HorizontalStayMovement>();
		movement.marginX = 2f;
		movement.movementX = 12f;
		movement.speed = 6f;
		movement.stayTime = new RangeFloat(6f, 4f);

		Transform rifle = Child(soldier, "Rifle");
		rifle.localPosition = new Vector3(-0.5f, 1.2f, 0f);
		EnemyWeaponSource weapon = (EnemyWeaponSource)rifle.gameObject.AddComponent(weaponType);
		weapon.weaponData = CreateRifleData();
		return soldier.transform;
	}

	/// <summary>
	/// The soldier's rifle: auto fire of 2 to 4 shots a burst (more when harder), a burst every 2
	/// to 1 s (sooner when harder), the first after 1 to 1.5 s; it does not shoot the player's back.
	/// </summary>
	public static EnemyWeaponData CreateRifleData()
	{
		EnemyWeaponData data = ScriptableObject.CreateInstance<EnemyWeaponData>();
		data.autoFire = true;
		data.gun = CreateEnemyShotPrefab();
		data.firePower = 10;
		data.fireRate = 0.1f;
		data.fireRange = new RangeFloat(0f, 20f);
		data.canShootToPlayersBack = false;
		// The burst's ranges are private serialized fields: set as the asset loads them.
		JsonUtility.FromJsonOverwrite("{\"shotsPerBurst\":{\"min\":2,\"max\":4},\"burstRate\":{\"min\":1,\"max\":2},\"firstBurstRate\":{\"min\":1,\"max\":1.5}}", data);
		return data;
	}

	/// <summary>An enemy's shot: flies toward its target and hurts the player it touches.</summary>
	public static Transform CreateEnemyShotPrefab()
	{
		GameObject shot = Engine.CreatePrefab("EnemyShot");
		shot.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		CircleCollider2D collider = shot.AddComponent<CircleCollider2D>();
		collider.isTrigger = true;
		collider.radius = 0.1f;
		shot.AddComponent<Gun>().speed = 15f;
		return shot.transform;
	}

	/// <summary>A truck that comes in as the jeep does carrying a prisoner jail (one of EntityManager's).</summary>
	public static Transform CreatePrisionerTruckPrefab()
	{
		EnemyPrisionerJail enemy = Body<EnemyPrisionerJail>("PrisionerTruck", new Vector2(3f, 1.5f), 4f, Enemy.DestroyExplosionType.TerrainSmall);
		enemy.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0.75f);
		enemy.autoHealthBarOffset = new Vector2(0f, 2f);
		GameObject truck = enemy.gameObject;
		enemy.jailContainer = Child(truck, "JailContainer");
		HorizontalStayMovement movement = truck.AddComponent<HorizontalStayMovement>();
		movement.marginX = 3f;
		movement.movementX = 14f;
		movement.speed = 8f;
		movement.stayTime = new RangeFloat(2f, 1f);
		return truck.transform;
	}

	public static PrisionerJail CreatePrisionerJailPrefab()
	{
		GameObject jail = Engine.CreatePrefab("PrisionerJail");
		jail.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		return jail.AddComponent<PrisionerJail>();
	}

	/// <summary>
	/// A helicopter whose animator flies it in, aims its laser (pointing down and left) at the
	/// player, warns, fires a burst along the laser and, once its flying time is over, flies off
	/// to the left.
	/// </summary>
	public static Transform CreateHelicopterPrefab()
	{
		EnemyHelicopter helicopter = Body<EnemyHelicopter>("Helicopter", new Vector2(3f, 1.5f), 0f, Enemy.DestroyExplosionType.AirBig);
		GameObject go = helicopter.gameObject;
		helicopter.acceleration = new RangeFloat(4f, 8f);
		helicopter.maxVelocity = new RangeFloat(3f, 5f);
		helicopter.fireLockTime = new RangeFloat(0.5f, 1f);
		helicopter.flyingTime = new RangeFloat(8f, 6f);
		helicopter.fireConeAngle = 20f;
		helicopter.fireWarningTime = 1f;
		helicopter.flyingHeightFromTerrain = 4f;
		helicopter.screenMargin = 2f;

		helicopter.laserRoot = Child(go, "LaserRoot");
		helicopter.laserRoot.localRotation = Quaternion.Euler(0f, 0f, 225f);
		helicopter.laserRenderer = Child(helicopter.laserRoot.gameObject, "Laser").gameObject.AddComponent<SpriteRenderer>();
		helicopter.laserRenderer.color = EnemyHelicopter.laserColor;
		helicopter.burstLoop = Child(go, "BurstLoop");
		helicopter.loopAudioSource = go.AddComponent<AudioSource>();
		helicopter.weaponSource = helicopter.laserRoot.gameObject.AddComponent<EnemyWeaponSource>();
		helicopter.weaponSource.weaponData = CreateRifleData();
		helicopter.weaponSource.weaponData.autoFire = false;
		helicopter.rotateToTarget = go.AddComponent<RotateToTarget>();
		helicopter.rotateToTarget.maxAngle = 20f;
		helicopter.rotateToTarget.aimDirection = new Vector2(-1f, -1f);

		RuntimeAnimatorController graph = go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
		graph.AddState("GoIn", typeof(EnemyHelicopterGoIn));
		graph.AddState("Aim", typeof(EnemyHelicopterAim));
		graph.AddState("Warning", typeof(EnemyHelicopterWarning));
		graph.AddState("Fire", typeof(EnemyHelicopterFire));
		graph.AddState("GoOut", typeof(EnemyHelicopterGoOut));
		graph.AddTrigger("GoIn", "aim", "Aim");
		graph.AddTrigger("Aim", "fire", "Warning");
		graph.AddTrigger("Aim", "end", "GoOut");
		graph.AddTrigger("Warning", "fire", "Fire");
		graph.AddTrigger("Fire", "aim", "Aim");
		return go.transform;
	}

	/// <summary>The scenery: parallax layers, the terrain and the water, and the base goal.</summary>
	public static ParallaxData CreateParallaxData()
	{
		ParallaxData data = ScriptableObject.CreateInstance<ParallaxData>();
		data.terrainTexture = new Texture2D(256, 256);
		data.terrainColor = new Color(0.5f, 0.35f, 0.2f);
		data.waterColor = new Color(0.05f, 0.54f, 0.76f);

		GameObject parallax = Engine.CreatePrefab("Parallax");
		parallax.tag = "Parallax";
		Transform far = Child(parallax, "Far");
		Child(far.gameObject, "Hills").gameObject.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		far.gameObject.AddComponent<ParallaxHorizontal>().type = Parallax.Type.Far;

		GameObject terrain = Child(parallax, "Terrain").gameObject;
		terrain.tag = "Terrain";
		terrain.layer = LayerMask.NameToLayer("Terrain");
		terrain.AddComponent<MeshRenderer>();
		Terrain2D terrain2D = terrain.AddComponent<Terrain2D>();
		terrain2D.terrainMeshFilter = terrain.AddComponent<MeshFilter>();
		terrain2D.polygonCollider = terrain.AddComponent<PolygonCollider2D>();
		terrain2D.edgeCollider = terrain.AddComponent<EdgeCollider2D>();
		terrain2D.terrainMarkMesh = VehicleWorld.BuildTerrainMarks(terrain2D);

		GameObject water = Child(parallax, "Water").gameObject;
		water.tag = "Water";
		water.layer = LayerMask.NameToLayer("Water");
		Water2D water2D = water.AddComponent<Water2D>();
		water2D.waterCollider = water.AddComponent<PolygonCollider2D>();
		water2D.waterMeshFilter = water.AddComponent<MeshFilter>();
		water2D.waterMeshRenderer = water.AddComponent<MeshRenderer>();
		water2D.waterLineRenderer = water.AddComponent<LineRenderer>();

		parallax.AddComponent<ParallaxContainer>();
		data.parallax = parallax.transform;

		GameObject goal = Engine.CreatePrefab("BaseGoal");
		goal.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		BoxCollider2D trigger = goal.AddComponent<BoxCollider2D>();
		trigger.isTrigger = true;
		trigger.size = new Vector2(2f, 10f);
		goal.AddComponent<BaseGoal>().victoryTrigger = trigger;
		data.baseGoal = goal.transform;
		return data;
	}

	// Scene ---------------------------------------------------------------------------------------

	/// <summary>
	/// Builds the scene's objects inactive, wires them as the inspector would, then activates them
	/// in the order the game's Awakes rely on (the camera before the terrain GameManager brings in).
	/// </summary>
	public static void Build()
	{
		GameObject camera = BuildCamera();
		GameObject managers = BuildManagers();
		CanvasHUD hud = BuildHUD();
		GameObject enemyManager = BuildEnemyManager();
		GameObject gameManager = BuildGameManager(hud);
		GameObject player = BuildPlayer(hud);
		VehicleWorld.AddToScene(managers, enemyManager, player);

		foreach (GameObject root in new[] { camera, managers, hud.gameObject, enemyManager, gameManager, player })
		{
			root.SetActive(true);
		}
	}

	public static GameObject BuildCamera()
	{
		GameObject go = Inactive("GameCamera");
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		camera.orthographicSize = ORTHOGRAPHIC_SIZE;
		go.transform.position = new Vector3(ORTHOGRAPHIC_SIZE * camera.aspect, ORTHOGRAPHIC_SIZE, -10f);
		go.AddComponent<GameCamera>();
		return go;
	}

	/// <summary>The managers holding the prefabs the level spawns, the touch reader and the currencies.</summary>
	public static GameObject BuildManagers()
	{
		GameObject go = Inactive("Managers");
		go.AddComponent<ScreenTouchManager>();
		go.AddComponent<CurrencyManager>();

		SfxManager sfx = go.AddComponent<SfxManager>();
		foreach (FieldInfo field in typeof(SfxManager).GetFields())
		{
			if (field.FieldType == typeof(Transform))
			{
				field.SetValue(sfx, Engine.CreatePrefab(field.Name).transform);
			}
		}
		sfx.materialEnemyDestroyed = new Material(Shader.Find("Sprites/Default"));

		GunManager guns = go.AddComponent<GunManager>();
		guns.gunDummy = CreateGunPrefab("GunDummy", 0f);
		guns.gunExplosionBig = CreateGunPrefab("GunExplosionBig", 2f);
		guns.gunExplosionWholeScreen = CreateGunPrefab("GunExplosionWholeScreen", 20f);

		EntityManager entities = go.AddComponent<EntityManager>();
		entities.itemCoin = CreateCoinPrefab();
		entities.prisionerJails.Add(CreatePrisionerJailPrefab());
		return go;
	}

	/// <summary>A player's explosion that hits what its circle touches (radius 0: only what it is sent to).</summary>
	public static Transform CreateGunPrefab(string name, float radius)
	{
		GameObject gun = Engine.CreatePrefab(name);
		CircleCollider2D collider = gun.AddComponent<CircleCollider2D>();
		collider.isTrigger = true;
		collider.radius = radius;
		gun.AddComponent<Gun>();
		return gun.transform;
	}

	public static ItemCoin CreateCoinPrefab()
	{
		ItemCoin item = VehicleWorld.CreateItemPrefab<ItemCoin>("ItemCoin");
		item.audioClipsPicked = new List<AudioClip> { BlankClip("CoinPicked") };
		return item;
	}

	/// <summary>
	/// The HUD: containers for labels and health bars, the message entry, the grenade button, the
	/// player's health bar, the mission start panel, the pause panel and the victory screen.
	/// </summary>
	public static CanvasHUD BuildHUD()
	{
		GameObject go = Inactive("CanvasHUD");
		go.AddComponent<RectTransform>();
		go.AddComponent<Canvas>();
		CanvasHUD hud = go.AddComponent<CanvasHUD>();
		hud.inGameHUDContainer = Child(go, "InGameHUD");
		hud.healthBarContainer = Child(go, "HealthBars");

		GameObject message = Child(go, "MessageEntry").gameObject;
		hud.messageEntry = message.AddComponent<MessageEntryHUD>();
		hud.messageEntry.container = Child(message, "Container");
		hud.messageEntry.container.gameObject.SetActive(false);
		hud.messageEntry.labelDescription = Child(hud.messageEntry.container.gameObject, "Description").gameObject.AddComponent<Text>();
		hud.messageEntry.icon = Child(hud.messageEntry.container.gameObject, "Icon").gameObject.AddComponent<Image>();

		GameObject grenade = Child(go, "GrenadeButton").gameObject;
		hud.grenadeButton = grenade.AddComponent<GrenadeButtonHUD>();
		hud.grenadeButton.button = grenade.AddComponent<Button>();
		hud.grenadeButton.tutorial = Child(grenade, "Tutorial");
		hud.grenadeButton.tutorial.gameObject.SetActive(false);

		HealthBar playerHealth = Child(go, "PlayerHealthBar").gameObject.AddComponent<HealthBar>();
		playerHealth.fill = Child(playerHealth.gameObject, "Fill");

		BuildMissionStartPanel(go);
		LevelHUD.Build(go);

		GameObject pause = Child(go, "PauseHUD").gameObject;
		pause.SetActive(false);
		PauseHUD pauseHUD = pause.AddComponent<PauseHUD>();
		pauseHUD.homeButton = Child(pause, "Home").gameObject.AddComponent<Button>();
		pauseHUD.hideUIButton = Child(pause, "HideUI").gameObject.AddComponent<Button>();
		pauseHUD.hideUIButton.onClick.AddPersistentListener(pauseHUD.OnHideUIButtonClicked);
		Child(pause, "Resume").gameObject.AddComponent<Button>();
		Child(pause, "Restart").gameObject.AddComponent<Button>();

		go.AddComponent<HUDAnimation>().victoryHUD = BuildVictoryHUD(go);
		return hud;
	}

	/// <summary>
	/// The start panel with the stage's missions; the whole screen is its start button.
	/// </summary>
	public static MissionStartPanelHUD BuildMissionStartPanel(GameObject hud)
	{
		GameObject go = Child(hud, "MissionStartPanel").gameObject;
		MissionStartPanelHUD start = go.AddComponent<MissionStartPanelHUD>();
		start.panel = Child(go, "Panel");
		start.imageStageIcon = Child(start.panel.gameObject, "StageIcon").gameObject.AddComponent<Image>();
		start.textRegion = Child(start.panel.gameObject, "Region").gameObject.AddComponent<Text>();
		start.textStage = Child(start.panel.gameObject, "Stage").gameObject.AddComponent<Text>();
		UICurrencyPrice rewardPrefab = CreateCurrencyPricePrefab();
		start.missionRow1 = BuildMissionRow(start.panel.gameObject, "Mission1", rewardPrefab);
		start.missionRow2 = BuildMissionRow(start.panel.gameObject, "Mission2", rewardPrefab);
		start.missionRow3 = BuildMissionRow(start.panel.gameObject, "Mission3", rewardPrefab);
		go.AddComponent<Button>().onClick.AddPersistentListener(start.OnMissionStartButtonClick);
		return start;
	}

	public static UIMissionRow BuildMissionRow(GameObject parent, string name, UICurrencyPrice rewardPrefab)
	{
		GameObject go = Child(parent, name).gameObject;
		UIMissionRow row = go.AddComponent<UIMissionRow>();
		row.starImage = Child(go, "Star").gameObject.AddComponent<Image>();
		row.missionText = Child(go, "Text").gameObject.AddComponent<Text>();
		row.rewardsContainer = Child(go, "Rewards");
		row.background = Child(go, "Background");
		row.missionRewardPrefab = rewardPrefab;
		row.blueprintRewardPrefab = MenuScene.PackRowPrefab();
		return row;
	}

	public static UICurrencyPrice CreateCurrencyPricePrefab()
	{
		GameObject go = Engine.CreatePrefab("CurrencyPrice");
		go.AddComponent<RectTransform>();
		Text quantity = Child(go, "Quantity").gameObject.AddComponent<Text>();
		Image icon = Child(go, "Icon").gameObject.AddComponent<Image>();
		UICurrencyPrice price = go.AddComponent<UICurrencyPrice>();
		price.quantityText = quantity;
		price.icon = icon;
		return price;
	}

	/// <summary>
	/// The victory screen, off until the HUD's animation shows it: the flash, then the campaign
	/// screen with the missions' marks, the reward rows, the totals and the pending rewards, or the
	/// special event's screen that draws its mystery prizes into the same pending rewards.
	/// </summary>
	public static VictoryHUD BuildVictoryHUD(GameObject hud)
	{
		GameObject go = Child(hud, "VictoryHUD").gameObject;
		go.SetActive(false);
		VictoryHUD victory = go.AddComponent<VictoryHUD>();
		RuntimeAnimatorController flash = go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
		flash.AddState("Flash").length = 0.5f;
		flash.states[0].AddEvent(0.5f, "OnFlashFinished");
		flash.AddState("Shown");
		flash.AddExit("Flash", "Shown");
		victory.victoryBackground = Child(go, "Background");
		victory.victoryFlash = Child(go, "Flash");
		victory.victorySpecialEventHUD = Child(go, "SpecialEvent");

		GameObject campaign = Child(go, "Campaign").gameObject;
		victory.victoryCampaignHUD = campaign.transform;
		VictoryCampaignHUD screen = campaign.AddComponent<VictoryCampaignHUD>();
		screen.regionLabel = Child(campaign, "Region").gameObject.AddComponent<Text>();
		screen.stageLabel = Child(campaign, "Stage").gameObject.AddComponent<Text>();
		screen.missionHUD1 = BuildSecondaryMission(campaign, "Mission1");
		screen.missionHUD2 = BuildSecondaryMission(campaign, "Mission2");
		screen.missionHUD3 = BuildSecondaryMission(campaign, "Mission3");
		screen.rewardsContainer = Child(campaign, "Rewards");
		screen.rewardRowPrefab = CreateRewardRowPrefab();
		screen.totalRewardRoot = Child(campaign, "Total");
		screen.totalCurrency1 = BuildCurrencyPrice(screen.totalRewardRoot.gameObject, "Total1");
		screen.totalCurrency2 = BuildCurrencyPrice(screen.totalRewardRoot.gameObject, "Total2");
		screen.totalCurrency3 = BuildCurrencyPrice(screen.totalRewardRoot.gameObject, "Total3");
		screen.nextButton = Child(campaign, "Next").gameObject.AddComponent<Button>();
		screen.nextButton.onClick.AddPersistentListener(screen.OnClickButtonContinue);
		screen.videoButton = Child(campaign, "Video").gameObject.AddComponent<Button>();
		screen.videoButton.onClick.AddPersistentListener(screen.OnVideoButtonClicked);
		screen.nextButton.gameObject.SetActive(false);
		screen.videoButton.gameObject.SetActive(false);
		campaign.SetActive(false);

		screen.pendingRewards = MenuScene.BuildPendingRewards(go.transform);
		victory.victorySpecialEventHUD.gameObject.SetActive(false);
		victory.victorySpecialEventHUD.gameObject.AddComponent<VictorySpecialEventHUD>().pendingRewards = screen.pendingRewards;
		return victory;
	}

	static SecondaryMissionHUD BuildSecondaryMission(GameObject parent, string name)
	{
		GameObject go = Child(parent, name).gameObject;
		SecondaryMissionHUD mission = go.AddComponent<SecondaryMissionHUD>();
		mission.completeMark = Child(go, "Complete");
		mission.failMark = Child(go, "Fail");
		mission.rewardedMark = Child(go, "Rewarded");
		return mission;
	}

	static UICurrencyPrice BuildCurrencyPrice(GameObject parent, string name)
	{
		GameObject go = Child(parent, name).gameObject;
		UICurrencyPrice price = go.AddComponent<UICurrencyPrice>();
		price.quantityText = Child(go, "Quantity").gameObject.AddComponent<Text>();
		price.icon = Child(go, "Icon").gameObject.AddComponent<Image>();
		return price;
	}

	public static Transform CreateRewardRowPrefab()
	{
		GameObject go = Engine.CreatePrefab("RewardRow");
		go.AddComponent<RectTransform>();
		Text title = Child(go, "Title").gameObject.AddComponent<Text>();
		Image glow1 = Child(go, "Glow1").gameObject.AddComponent<Image>();
		Image glow2 = Child(go, "Glow2").gameObject.AddComponent<Image>();
		Transform prize = Child(go, "Prize");
		Text quantity = Child(prize.gameObject, "Quantity").gameObject.AddComponent<Text>();
		Image icon = Child(prize.gameObject, "Icon").gameObject.AddComponent<Image>();
		UICurrencyPrice price = prize.gameObject.AddComponent<UICurrencyPrice>();
		price.quantityText = quantity;
		price.icon = icon;
		RewardRow row = go.AddComponent<RewardRow>();
		row.title = title;
		row.prize = price;
		row.glow1 = glow1;
		row.glow2 = glow2;
		return go.transform;
	}

	/// <summary>The enemy manager with the health bar and target prefabs enemies instantiate.</summary>
	public static GameObject BuildEnemyManager()
	{
		GameObject go = Inactive("EnemyManager");
		EnemyManager manager = go.AddComponent<EnemyManager>();

		GameObject basic = Engine.CreatePrefab("HealthBarBasic");
		Transform basicFill = Child(basic, "Fill");
		manager.healthBarBasic = basic.AddComponent<HealthBar>();
		manager.healthBarBasic.fill = basicFill;

		GameObject boss = Engine.CreatePrefab("HealthBarBoss");
		boss.AddComponent<RectTransform>();
		Slider slider = Child(boss, "Slider").gameObject.AddComponent<Slider>();
		Text text = Child(boss, "Text").gameObject.AddComponent<Text>();
		HealthBarSlider bossBar = boss.AddComponent<HealthBarSlider>();
		bossBar.slider = slider;
		bossBar.text = text;
		manager.healthBarBoss = bossBar;

		GameObject target = Engine.CreatePrefab("InGameTarget");
		target.AddComponent<RectTransform>();
		manager.inGameTargetHUD = target.AddComponent<InGameTargetHUD>();
		return go;
	}

	/// <summary>
	/// The GameManager, its stage the first campaign stage unless the menu set loadingStage, and
	/// the pause button and the pause panel's buttons that call it.
	/// </summary>
	public static GameObject BuildGameManager(CanvasHUD hud)
	{
		GameObject go = Inactive("GameManager");
		GameManager manager = go.AddComponent<GameManager>();
		manager.stage = InventoryData.instance.GetRegionByOrder(1).GetStageByOrder(1);

		PauseHUD pause = hud.GetComponentInChildren<PauseHUD>(true);
		manager.pauseHUD = pause.transform;
		pause.homeButton.onClick.AddPersistentListener(manager.GoHome);
		Button resume = pause.transform.Find("Resume").GetComponent<Button>();
		resume.onClick.AddPersistentListener(manager.ResumeGame);
		resume.onClick.AddPersistentListener(() => pause.gameObject.SetActive(false));
		LevelHUD.Wire(hud, manager);
		return go;
	}

	/// <summary>
	/// The player: Mambo with the body built from the equipped items and the on-foot vehicle,
	/// whose animator runs the parachute, run, pre-die, die and reborn states, and whose upper body's
	/// animator stands, aims and fires, reloads, waits and throws grenades.
	/// </summary>
	public static GameObject BuildPlayer(CanvasHUD hud)
	{
		GameObject go = Inactive("Mambo");
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		go.transform.position = new Vector3(-4f, 9f, 0f);
		Mambo mambo = go.AddComponent<Mambo>();
		mambo.rigidBody = go.AddComponent<Rigidbody2D>();
		mambo.rigidBody.isKinematic = true;
		mambo.magnetEffect = Child(go, "MagnetEffect");
		mambo.aimLaser = Child(go, "AimLaser");
		mambo.body = BuildBody(go);
		mambo.vehicleContainer = Child(go, "Vehicles");
		mambo.vehicle = BuildOnFoot(mambo, hud.GetComponentInChildren<HealthBar>(true));

		GameObject hitEffect = Child(go, "HitEffect").gameObject;
		mambo.hitEffect = hitEffect.AddComponent<PlayerHitEffect>();
		mambo.hitEffect.spriteRenderer = hitEffect.AddComponent<SpriteRenderer>();
		mambo.hitEffect.spriteRenderer.sprite = BlankSprite();
		return go;
	}

	static MamboBody BuildBody(GameObject player)
	{
		GameObject go = Child(player, "Body").gameObject;
		MamboBody body = go.AddComponent<MamboBody>();
		body.animationHelper = go.AddComponent<MamboAnimationHelper>();
		body.head = Part(go, "Head");
		body.glasses = Part(go, "Glasses");
		body.trunkBody = Part(go, "TrunkBody");
		body.trunk = Part(go, "Trunk");
		body.armor = Part(go, "Armor");
		body.bandana = Part(go, "Bandana");
		body.ribbon = Part(go, "Ribbon");
		body.legs = Part(go, "Legs");
		body.boots = Part(go, "Boots");
		body.weapon = Part(go, "Weapon");
		body.grenadeGunSource = Child(go, "GrenadeGunSource");
		body.pumpSource = Child(go, "PumpSource");
		return body;
	}

	static SpriteAnimationManager Part(GameObject body, string name)
	{
		GameObject go = Child(body, name).gameObject;
		go.AddComponent<SpriteRenderer>();
		return go.AddComponent<SpriteAnimationManager>();
	}

	static MamboVehicleOnFoot BuildOnFoot(Mambo mambo, HealthBar healthBar)
	{
		GameObject go = Child(mambo.vehicleContainer.gameObject, "OnFoot").gameObject;
		MamboVehicleOnFoot onFoot = go.AddComponent<MamboVehicleOnFoot>();
		onFoot.data = InventoryData.instance.GetVehicleByType(VehicleData.Type.OnFoot);
		onFoot.player = mambo;
		onFoot.healthBar = healthBar;
		onFoot.isAutoParallaxEnabled = true;
		onFoot.autoParallaxMinSpeed = 3f;
		onFoot.autoParallaxMaxSpeed = 7f;
		onFoot.acceleration = 8f;
		onFoot.decceleration = -4f;
		onFoot.jumpVelocityY = 10f;
		onFoot.audioSourceSteps = go.AddComponent<AudioSource>();
		onFoot.parachute = Child(go, "Parachute").gameObject.AddComponent<SpriteRenderer>();
		onFoot.runningDust1 = Child(go, "RunningDust1").gameObject.AddComponent<SpriteRenderer>();
		onFoot.runningDust2 = Child(go, "RunningDust2").gameObject.AddComponent<SpriteRenderer>();

		onFoot.gunCollider = BuildGunCollider(go);
		onFoot.terrainCollider = BuildTerrainCollider(go, mambo);
		onFoot.trunkAnimator = BuildTrunk(go);

		onFoot.animator = go.AddComponent<Animator>();
		RuntimeAnimatorController graph = onFoot.animator.runtimeAnimatorController = new RuntimeAnimatorController();
		graph.AddState("Idle");
		graph.AddState("Parachute", typeof(MamboStateOnFootParachute));
		graph.AddState("Run", typeof(MamboStateOnFootRun));
		graph.AddState("PreDie", typeof(MamboStateOnFootPreDie));
		graph.AddState("Die", typeof(MamboStateOnFootDie));
		graph.AddState("Reborn", typeof(MamboStateOnFootReborn));
		graph.AddTrigger("Idle", "parachute", "Parachute");
		graph.AddTrigger("Parachute", "land", "Run");
		graph.AddTrigger("Run", "preDie", "PreDie");
		graph.AddTrigger("PreDie", "die", "Die");
		graph.AddTrigger("PreDie", "reborn", "Reborn");
		graph.AddTrigger("Reborn", "animationEnd", "Run");
		graph.AddTrigger("Idle", "vehicleChange", "Run");
		return onFoot;
	}

	/// <summary>The vehicle's trigger that enemy shots hit, on the Player layer.</summary>
	public static BoxCollider2D BuildGunCollider(GameObject vehicle)
	{
		GameObject gunCollider = Child(vehicle, "GunCollider").gameObject;
		gunCollider.layer = LayerMask.NameToLayer("Player");
		BoxCollider2D box = gunCollider.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(1f, 2f);
		box.offset = new Vector2(0f, 1f);
		return box;
	}

	/// <summary>The vehicle's trigger that tells when it touches the terrain.</summary>
	public static MamboTerrainCollider BuildTerrainCollider(GameObject vehicle, Mambo mambo)
	{
		GameObject feet = Child(vehicle, "TerrainCollider").gameObject;
		feet.layer = LayerMask.NameToLayer("TerrainCollider");
		feet.AddComponent<CircleCollider2D>().isTrigger = true;
		MamboTerrainCollider terrainCollider = feet.AddComponent<MamboTerrainCollider>();
		terrainCollider.rigidBody = mambo.rigidBody;
		return terrainCollider;
	}

	/// <summary>The upper body's animator: it stands, waits while paused and throws grenades.</summary>
	public static MamboTrunkAnimator BuildTrunk(GameObject vehicle)
	{
		GameObject trunk = Child(vehicle, "Trunk").gameObject;
		MamboTrunkAnimator trunkAnimator = trunk.AddComponent<MamboTrunkAnimator>();
		trunkAnimator.animator = trunk.AddComponent<Animator>();
		trunkAnimator.animator.runtimeAnimatorController = LevelPlayer.CreateTrunkController();
		return trunkAnimator;
	}

	// Helpers -------------------------------------------------------------------------------------

	/// <summary>A root object built inactive, so its Awakes wait until the scene is wired.</summary>
	public static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public static Transform Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child.transform;
	}

	/// <summary>An enemy of that class with a blank sprite and a box of that size, at that height, and its death's explosion.</summary>
	public static T Body<T>(string name, Vector2 size, float y, Enemy.DestroyExplosionType explosion) where T : Enemy
	{
		GameObject go = Engine.CreatePrefab(name);
		go.tag = "Enemy";
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = new Vector3(0f, y, 0f);
		go.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		go.AddComponent<BoxCollider2D>().size = size;
		T enemy = go.AddComponent<T>();
		enemy.destroyExplosionType = explosion;
		enemy.autoHealthBarOffset = new Vector2(0f, size.y);
		return enemy;
	}

	/// <summary>Missing sound: a blank one-second clip.</summary>
	public static AudioClip BlankClip(string name)
	{
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}

	/// <summary>Missing art: a blank 100 x 100 sprite (one unit) with its pivot in the middle.</summary>
	public static Sprite BlankSprite()
	{
		return Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
	}
}
