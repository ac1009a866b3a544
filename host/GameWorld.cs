/*
 * Builds in code the game's inventory asset and the builders of its four scenes. Register creates
 * the inventory at once and files it under "Data/Inventory", but it only hands the scene builders
 * over as delegates without running them. CreateInventory fills in the currencies, rarities,
 * crates, two items of each kind, the weapons' level-one stats and one region with two stages. It
 * then passes the same instance to other static classes in a fixed order. BuildStartScene wires
 * the audio and save managers before it adds the IAP and startup objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static GameScene;

/// <summary>
/// What the Unity player would load from the game's scenes and assets, made in code: the asset
/// "Data/Inventory" and the scenes "Start", "Loading", "Menu" and "Game" (GameScene) with the objects they hold.
/// </summary>
public static class GameWorld
{
	/// <summary>Registers the assets and the scenes; call again after Engine.Reset.</summary>
	public static void Register()
	{
		// CreateInventory runs here on every call, so each call to Register makes a new inventory
		// instance with new sub-assets.
		Resources.Register("Data/Inventory", CreateInventory());
		SceneManager.RegisterScene("Start", BuildStartScene);
		SceneManager.RegisterScene("Loading", () => new GameObject("Loading").AddComponent<Loading>());
		SceneManager.RegisterScene("Menu", BuildMenuScene);
		SceneManager.RegisterScene("Game", GameScene.Build);
	}

	// Assets ------------------------------------------------------------------------------------

	static InventoryData CreateInventory()
	{
		InventoryData inv = ScriptableObject.CreateInstance<InventoryData>();
		inv.canvasLoadingPrefab = CreateCanvasLoadingPrefab();
		inv.currencies = new List<CurrencyData>();
		// Each currency gets its enum name as ident and a prefixed key; for example, Gold gets
		// ident "Gold" and key "CurrencyGold".
		foreach (CurrencyData.Type type in new[] { CurrencyData.Type.Money, CurrencyData.Type.Gold, CurrencyData.Type.Energy, CurrencyData.Type.Experience, CurrencyData.Type.Scrap })
		{
			CurrencyData currency = ScriptableObject.CreateInstance<CurrencyData>();
			currency.ident = type.ToString();
			currency.type = type;
			currency.keyName = "Currency" + type;
			inv.currencies.Add(currency);
		}
		// These lists start empty in this method, and nothing below adds to them directly.
		inv.ranges = new List<RangeData>();
		inv.stats = new List<StatData>();
		inv.iaps = new List<IAPData>();
		inv.vehicles = new List<VehicleData>();
		inv.weaponPowerUps = new List<WeaponPowerUpData>();
		inv.enemies = new List<EnemyData>();
		inv.specialEvents = new List<SpecialEventData>();
		inv.rarities = new List<RarityData>();
		// Rarities get only a type and a key, such as "RarityEpic", and no ident.
		foreach (RarityData.Type type in new[] { RarityData.Type.Common, RarityData.Type.Rare, RarityData.Type.Epic, RarityData.Type.Legendary })
		{
			RarityData rarity = ScriptableObject.CreateInstance<RarityData>();
			rarity.type = type;
			rarity.keyName = "Rarity" + type;
			inv.rarities.Add(rarity);
		}
		inv.crates = new List<CrateData>();
		// Every crate first gets the same defaults: 3 blueprints, at most Rare loot, a price of
		// 100 Gold, a belt price of 10 Gold, a 60-minute belt interval and a 240-minute free
		// interval. The lines after the loop change the values that differ by type.
		foreach (CrateData.Type type in new[] { CrateData.Type.Classic, CrateData.Type.Premium, CrateData.Type.Epic })
		{
			CrateData crate = ScriptableObject.CreateInstance<CrateData>();
			crate.ident = type.ToString();
			crate.type = type;
			crate.keyName = "Crate" + type;
			crate.numBlueprints = 3;
			crate.maxRarityLoot = RarityData.Type.Rare;
			crate.conveyorBeltIntervalInMinutes = 60;
			crate.price = new CurrencyPrice(CurrencyData.Type.Gold, 100);
			crate.conveyorBeltPrice = new CurrencyPrice(CurrencyData.Type.Gold, 10);
			crate.opening = ShopData.CrateOpeningPrefab(type);
			crate.conveyorBelt = Engine.CreatePrefab("ConveyorBeltCrate" + type).transform;
			crate.sprite = BlankSprite();
			crate.freeCrateIntervalInMinutes = 240;
			crate.freeCrateKey = "FreeCrate" + type;
			inv.crates.Add(crate);
		}
		// The warehouse and the belt open at level 3; reaching it, the game shows the belt's tutorial.
		inv.GetCrateByType(CrateData.Type.Classic).playerLevelToUnlock = 3;
		// The better crates open free less often; the epic one is for level 5.
		inv.GetCrateByType(CrateData.Type.Premium).playerLevelToUnlock = 3;
		// The free intervals double with each tier: Classic keeps 240 minutes (4 h), Premium gets
		// 480 (8 h) and Epic gets 960 (16 h).
		inv.GetCrateByType(CrateData.Type.Premium).freeCrateIntervalInMinutes = 480;
		inv.GetCrateByType(CrateData.Type.Epic).playerLevelToUnlock = 5;
		inv.GetCrateByType(CrateData.Type.Epic).freeCrateIntervalInMinutes = 960;
		// The first belt sequence is left empty, and the normal sequence holds only Classic.
		inv.cratesConveyorBeltFirstSequence = new List<CrateData.CrateConveyorBeltTimeSequence>();
		inv.cratesConveyorBeltNormalSequence = new List<CrateData.Type> { CrateData.Type.Classic };

		// This method never assigns the item lists, so they must already exist, and be empty, on a
		// new InventoryData (see AddItems). Each call returns the "...Default" item, which becomes
		// the default of its slot.
		inv.defaultHead = AddItems(inv.heads, "Head");
		inv.defaultGlasses = AddItems(inv.glasses, "Glasses");
		inv.defaultTrunk = AddItems(inv.trunks, "Trunk");
		inv.defaultArmor = AddItems(inv.armors, "Armor");
		inv.defaultBandana = AddItems(inv.bandanas, "Bandana");
		inv.defaultLegs = AddItems(inv.legs, "Legs");
		inv.defaultBoots = AddItems(inv.boots, "Boots");
		inv.defaultGrenade = AddItems(inv.grenades, "Grenade");
		inv.defaultWeapon = AddItems(inv.weapons, "Weapon");
		// This reaches both weapons, default and second. Each gets its own AmmoData and level-one
		// stats in stats[0], the level that CreateItem adds: 10 fire power, 300 shots a minute (5
		// a second) and a magazine of 12.
		foreach (WeaponData weapon in inv.weapons)
		{
			weapon.ammo = ScriptableObject.CreateInstance<AmmoData>();
			weapon.ammo.keyName = "AmmoBullet";
			weapon.stats[0].firePower.value = 10;
			weapon.stats[0].fireShootsPerMinute.value = 300;
			weapon.stats[0].magSize.value = 12;
		}

		// One region, order 1, with two stages named "Stage1-1" and "Stage1-2". Each stage has
		// campaign region 1, an order of 1 or 2, and a MissionCompleteStage mission with 100
		// Money. It assumes the stage's campaign object already exists on a fresh StageData.
		RegionData region = ScriptableObject.CreateInstance<RegionData>();
		region.keyName = "Region1";
		region.order = 1;
		region.preview = Engine.CreatePrefab("Region1Preview").transform;
		region.stages = new List<StageData>();
		for (int order = 1; order <= 2; order++)
		{
			StageData stage = ScriptableObject.CreateInstance<StageData>();
			stage.name = "Stage1-" + order;
			stage.campaign.region = 1;
			stage.campaign.order = order;
			stage.campaign.mission1 = GameScene.CreateMission(typeof(MissionCompleteStage), MissionData.MissionCategory.Standard, "MissionCompleteStage", 0, new CurrencyPrice(CurrencyData.Type.Money, 100));
			region.stages.Add(stage);
		}
		inv.regions = new List<RegionData> { region };
		// These calls all receive the same instance after the base lists above exist, and they run
		// in this order.
		GameScene.AddToInventory(inv);
		CampaignData.AddTo(inv);
		VehicleWorld.AddToInventory(inv);
		MissionStages.AddToInventory(inv);
		ShopData.AddToInventory(inv);
		EnemyWorld.AddEndlessStage(inv);
		return inv;
	}

	/// <summary>Two items of a kind: the default, unlocked, and a second one that takes blueprints.</summary>
	static T AddItems<T>(List<T> items, string name) where T : PlayerItemData
	{
		// This assumes the list is empty on entry: items[1] and items[0] are only the two items
		// added here if nothing came before them. For example, "Head" gives "HeadDefault" and
		// "HeadSecond"; the second needs 5 blueprints at level one and is Rare.
		items.Add(CreateItem<T>(name + "Default"));
		items.Add(CreateItem<T>(name + "Second"));
		items[1].stats[0].blueprints = 5;
		items[1].rarity = RarityData.Type.Rare;
		return items[0];
	}

	/// <summary>An item at its first level, unlocked, with one default skin.</summary>
	public static T CreateItem<T>(string ident) where T : PlayerItemData
	{
		// The name, ident and key are the same string. The description key and skin ident add a
		// suffix, such as "HeadDefaultDescription" and "HeadDefaultSkin".
		T item = ScriptableObject.CreateInstance<T>();
		item.name = ident;
		item.ident = ident;
		item.keyName = ident;
		item.keyDescription = ident + "Description";
		item.skins = new List<PlayerItemData.PlayerItemSkin> { new PlayerItemData.PlayerItemSkin() };
		item.skins[0].ident = ident + "Skin";
		// The level added here is stats[0] only if the stats list of a new item is empty, which
		// callers that index stats[0] rely on.
		item.stats.Add(new PlayerItemData.PlayerItemLevelStats());
		item.stats[0].blueprints = 0;
		return item;
	}

	static CanvasLoading CreateCanvasLoadingPrefab()
	{
		GameObject canvas = Engine.CreatePrefab("CanvasLoading");
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>();
		CanvasLoading loading = canvas.AddComponent<CanvasLoading>();
		loading.doorLeft = Child(canvas, "DoorLeft");
		loading.doorRight = Child(canvas, "DoorRight");
		loading.swallow = Child(canvas, "Swallow");
		loading.spinner = Child(canvas, "Spinner");
		loading.closeDoorsAnimation = Child(canvas, "CloseDoors");
		loading.openDoorsAnimation = Child(canvas, "OpenDoors");
		// Both animation objects start inactive, and each holds two CanvasAnimation components,
		// one per door.
		loading.closeDoorsAnimation.gameObject.SetActive(false);
		loading.openDoorsAnimation.gameObject.SetActive(false);
		loading.closeLeft = DoorAnimation(loading.closeDoorsAnimation, loading.doorLeft);
		loading.closeRight = DoorAnimation(loading.closeDoorsAnimation, loading.doorRight);
		loading.openLeft = DoorAnimation(loading.openDoorsAnimation, loading.doorLeft);
		loading.openRight = DoorAnimation(loading.openDoorsAnimation, loading.doorRight);
		return loading;
	}

	static CanvasAnimation DoorAnimation(Transform parent, Transform door)
	{
		// The component goes on the animation object, not on the door; target_manual points it at
		// the door it moves.
		CanvasAnimation animation = parent.gameObject.AddComponent<CanvasAnimation>();
		animation.target_manual = door.gameObject;
		return animation;
	}

	// Scenes ------------------------------------------------------------------------------------

	static void BuildStartScene()
	{
		GameObject audio = new GameObject("AudioManager");
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		// All five sources sit on the one AudioManager object.
		audioManager.gameSource = audio.AddComponent<AudioSource>();
		audioManager.gameSourcePitchLow = audio.AddComponent<AudioSource>();
		audioManager.gameSourcePitchHigh = audio.AddComponent<AudioSource>();
		audioManager.guiSource = audio.AddComponent<AudioSource>();
		audioManager.musicSource = audio.AddComponent<AudioSource>();
		VehicleWorld.AddClips(audioManager);
		audioManager.defaultMixer = new AudioMixer();
		// Every snapshot is made on the same default mixer and differs only by name.
		audioManager.defaultMixerSnapshot = new AudioMixerSnapshot(audioManager.defaultMixer, "Default");
		audioManager.bulletTimeMixerSnapshot = new AudioMixerSnapshot(audioManager.defaultMixer, "BulletTime");
		audioManager.bulletTimeTutorialMixerSnapshot = new AudioMixerSnapshot(audioManager.defaultMixer, "BulletTimeTutorial");
		audioManager.pausedMixerSnapshot = new AudioMixerSnapshot(audioManager.defaultMixer, "Paused");
		audioManager.mutedMixerSnapshot = new AudioMixerSnapshot(audioManager.defaultMixer, "Muted");
		audioManager.loadingMixerSnapshot = new AudioMixerSnapshot(audioManager.defaultMixer, "Loading");

		GameObject save = new GameObject("SaveGameManager");
		save.SetActive(false);
		SaveGameManager saveManager = save.AddComponent<SaveGameManager>();
		saveManager.uiSaveGameSync = Child(save, "SaveGameSync").gameObject.AddComponent<UISaveGameSync>();
		saveManager.uiSaveGameSync.ok = Child(saveManager.uiSaveGameSync.gameObject, "Ok");
		saveManager.uiSaveGameSync.error = Child(saveManager.uiSaveGameSync.gameObject, "Error");
		saveManager.uiSaveGameSync.spinner = Child(saveManager.uiSaveGameSync.gameObject, "Spinner");
		UISaveGameConflict conflict = Child(save, "SaveGameConflict").gameObject.AddComponent<UISaveGameConflict>();
		conflict.textLocalCampaign = ChildText(conflict.gameObject, "LocalCampaign");
		conflict.textLocalLevel = ChildText(conflict.gameObject, "LocalLevel");
		conflict.textLocalMoney = ChildText(conflict.gameObject, "LocalMoney");
		conflict.textLocalGold = ChildText(conflict.gameObject, "LocalGold");
		conflict.textRemoteCampaign = ChildText(conflict.gameObject, "RemoteCampaign");
		conflict.textRemoteLevel = ChildText(conflict.gameObject, "RemoteLevel");
		conflict.textRemoteMoney = ChildText(conflict.gameObject, "RemoteMoney");
		conflict.textRemoteGold = ChildText(conflict.gameObject, "RemoteGold");
		conflict.imageLocalLevel = Child(conflict.gameObject, "LocalLevelIcon").gameObject.AddComponent<Image>();
		conflict.imageRemoteLevel = Child(conflict.gameObject, "RemoteLevelIcon").gameObject.AddComponent<Image>();
		saveManager.uiSaveGameConflict = conflict;
		saveManager.uiPrompt = Child(save, "Prompt").gameObject.AddComponent<UIPrompt>();
		saveManager.uiPrompt.textHeader = Child(saveManager.uiPrompt.gameObject, "Header").gameObject.AddComponent<Text>();
		saveManager.uiPrompt.textDescription = Child(saveManager.uiPrompt.gameObject, "Description").gameObject.AddComponent<Text>();
		saveManager.updateGamePanel = Child(save, "UpdateGame");
		// The update panel starts hidden.
		saveManager.updateGamePanel.gameObject.SetActive(false);
		// StartPopups.Build also runs while the save object is still inactive.
		StartPopups.Build(saveManager);
		saveManager.debugLogger = save.AddComponent<DebugLogger>();
		save.SetActive(true);

		// These two objects are made last, after the save manager is active.
		new GameObject("IAPManager").AddComponent<IAPManager>();
		new GameObject("Startup").AddComponent<Startup>();
	}

	static void BuildMenuScene()
	{
		MenuScene.Build();
	}

	static Text ChildText(GameObject parent, string name)
	{
		return Child(parent, name).gameObject.AddComponent<Text>();
	}
}
