/*
 * Holds the player's saved progress and exposes the queries and updates the rest of the game runs
 * against it, through a lazily created shared instance. Load hands OnLoad to SaveGameManager;
 * OnLoad overwrites the public fields from JSON and rebuilds the private lookup dictionaries from
 * the _json_ arrays. It then adds defaults for anything the inventory data defines but the save
 * lacks, and runs the daily black-market and crate-opening checks. Save does the reverse: it
 * copies each dictionary into its array, serializes the object and hands the text to
 * SaveGameManager. Timed events such as the black-market refresh, crate-opening reset and crate
 * conveyor belt are stored as keyed date strings in _dateTriggers and compared against local time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Only public instance fields and nested [Serializable] objects go through JsonUtility; the
/// private dictionaries and the static fields are not written, so any state that must persist has
/// to reach a public field or one of the _json_ arrays before Save.
/// </summary>
[Serializable]
public class PlayerStats
{
	//--------------------------------------------------------
	// Inner Types
	//--------------------------------------------------------
	[Serializable]
	public class PlayerEquipmentSerializable
	{
		/// <summary>
		/// Persisted form of one equipment slot, holding identifiers rather than object references;
		/// a null itemIdent resolves to an empty slot in the PlayerEquipment constructor.
		/// </summary>
		public string itemIdent;
		public string skinIdent;

		public PlayerEquipmentSerializable() { }

		public PlayerEquipmentSerializable(string itemIdent, string skinIdent)
		{
			this.itemIdent = itemIdent;
			this.skinIdent = skinIdent;
		}
	}

	/// <summary>
	/// Runtime form of one equipment slot, holding the resolved item and skin objects; it is
	/// converted to and from PlayerEquipmentSerializable whenever a slot is read or written.
	/// </summary>
	[Serializable]
	public class PlayerEquipment
	{
		public PlayerItemData item;
		public PlayerItemData.PlayerItemSkin skin;

		public PlayerEquipment()
		{
			this.item = null;
			this.skin = null;
		}

		public PlayerEquipment(PlayerItemData item, PlayerItemData.PlayerItemSkin skin)
		{
			this.item = item;
			this.skin = skin;
		}

		/// <summary>
		/// Resolves identifiers through InventoryData; an unknown item leaves both fields null, and
		/// the skin is only looked up once the item has been found.
		/// </summary>
		public PlayerEquipment(PlayerEquipmentSerializable pes)
		{
			PlayerItemData item = null;
			PlayerItemData.PlayerItemSkin skin = null;

			if (pes.itemIdent != null)
			{
				item = InventoryData.instance.GetItemByIdent(pes.itemIdent);

				if (item != null)
				{
					if (pes.skinIdent != null)
					{
						skin = item.GetSkinByIdent(pes.skinIdent, false);
					}
				}
			}

			this.item = item;
			this.skin = skin;
		}

		/// <summary>
		/// Inverse of the resolving constructor; a null item or skin becomes a null identifier,
		/// which resolves back to null on the next read.
		/// </summary>
		public PlayerEquipmentSerializable GetSerializable()
		{
			string itemIdent = (this.item != null)? this.item.ident : null;
			string skinIdent = (this.skin != null)? this.skin.ident : null;
			return new PlayerEquipmentSerializable(itemIdent, skinIdent);
		}
	}

	/// <summary>
	/// Per-item unlock state, level and blueprint count, keyed by itemIdent in _itemsProgress; only
	/// itemIdent is saved, so the item reference has to be restored with FindItem after loading.
	/// </summary>
	[Serializable]
	public class PlayerItemProgress
	{
		/// <summary>
		/// Not serialized; after deserialization it stays null until FindItem or the item setter
		/// runs, and methods that use item fail until then.
		/// </summary>
		[NonSerialized]
		private PlayerItemData _item;
		/// <summary>
		/// New progress starts locked at level 1; OnLoad overwrites these defaults from the item's
		/// own data when it creates entries.
		/// </summary>
		public bool  locked                 = true;
		public bool  isNew;
		public int   level                 = 1;
		public int   blueprintsCollected;
		public string itemIdent;

		public PlayerItemProgress()
		{
		}

		/// <summary>
		/// Setting the item also keeps itemIdent in step, writing an empty string for null, so the
		/// saved identifier always matches the reference.
		/// </summary>
		public PlayerItemData item {
			get {
				return _item;
			}
			set {
				_item = value;
				if (_item != null)
				{
					itemIdent = _item.ident;
				}
				else
				{
					itemIdent = string.Empty;
				}
			}
		}

		/// <summary>
		/// A locked item needs the blueprints listed for its minimum level in order to unlock; an
		/// unlocked item needs those listed for the next level, or 0 at max level. For example,
		/// unlocked at level 3 of 5 returns GetStats(4).blueprints, and at level 5 it returns 0.
		/// </summary>
		public int GetUpgradeBlueprintsRequired()
		{
			if (locked)
			{
				return item.GetStats(item.minLevel).blueprints;
			}
			else
			{
				if (level >= item.maxLevel)
				{
					return 0;
				}
				else
				{
					return item.GetStats(level + 1).blueprints;
				}
			}
		}

		/// <summary>
		/// True only when some blueprints are required and enough are collected, so a max-level
		/// item or one whose next level lists 0 blueprints is never reported as upgradable;
		/// currency is not checked here.
		/// </summary>
		public bool CanUpgrade()
		{
			int quantity = GetUpgradeBlueprintsRequired();
			if (quantity > 0)
			{
				if (blueprintsCollected >= quantity)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Re-links the non-serialized item after loading; OnLoad drops the entry when this returns
		/// false, so saved progress for items that no longer exist is discarded.
		/// </summary>
		public bool FindItem()
		{
			if (itemIdent != null)
			{
				_item = InventoryData.instance.GetItemByIdent(itemIdent);
				return (_item != null);
			}
			return false;
		}

		/// <summary>
		/// The upper bound is current plus what is still needed for the max upgrade, so surplus is
		/// discarded. Example: collected 3, remaining 5, adding 10 gives Clamp(13, 0, 8) = 8.
		/// </summary>
		public void AddBlueprints(int quantity)
		{
			if (quantity <= 0)
			{
				return;
			}
			this.blueprintsCollected = Mathf.Clamp(this.blueprintsCollected + quantity, 0, this.blueprintsCollected + this.item.GetRemainingBlueprintsForMaxUpgrade());
		}

		/// <summary>
		/// Only the lower bound of 0 has an effect here. Example: collected 3, removing 5 gives
		/// Clamp(-2, 0, ...) = 0.
		/// </summary>
		public void RemoveBlueprints(int quantity)
		{
			if (quantity <= 0)
			{
				return;
			}
			this.blueprintsCollected = Mathf.Clamp(this.blueprintsCollected - quantity, 0, this.blueprintsCollected + this.item.GetRemainingBlueprintsForMaxUpgrade());
		}
	}

	/// <summary>
	/// Kill and mercy counts for one enemy type; only enemyType is saved and the EnemyData
	/// reference is recovered by FindEnemy.
	/// </summary>
	[Serializable]
	public class EnemyStatistics
	{
		[NonSerialized]
		private EnemyData _enemy;
		public Enemy.Type enemyType;
		public int        kills;
		public int        mercies;

		public EnemyStatistics()
		{
		}

		public EnemyData enemy {
			get {
				return _enemy;
			}
			set {
				_enemy = value;
				if (_enemy != null)
				{
					enemyType = _enemy.type;
				}
				else
				{
					enemyType = Enemy.Type.Unknown;
				}
			}
		}

		/// <summary>
		/// With an Unknown type the freshly deserialized _enemy stays null, so this returns false
		/// and OnLoad skips the entry.
		/// </summary>
		public bool FindEnemy()
		{
			if (enemyType != Enemy.Type.Unknown)
			{
				_enemy = InventoryData.instance.GetEnemyByType(enemyType);
			}

			return (_enemy != null);
		}
	}
	/// <summary>
	/// Account-wide counters saved as plain ints inside the PlayerStats JSON.
	/// </summary>
	[Serializable]
	public class PlayerStatistics
	{
		public int gamesPlayed;
		public int gamesVictory;
		public int weaponShots;
		public int grenadeShots;
		public int kills;
		public int mercies;
		public int totalDamage;
		public int maxCombo;
		public int maxComboDamage;
		public int playedTime;
		public int moneySpent         = 0;
		public int goldSpent          = 0;
		public int energySpent        = 0;
		public int scrapSpent         = 0;
		
		public int distanceTraveled   = 0;
		
		public int gunHits            = 0;
		public int gunDodges          = 0;
		public int gunLuckyDodges     = 0;
		
		public int jumps              = 0;
		public int rolls              = 0;

		public PlayerStatistics()
		{
		}
	}

	/// <summary>
	/// Per-weapon counters keyed by weaponIdent; the WeaponData reference is not saved and is
	/// restored by FindWeapon.
	/// </summary>
	[Serializable]
	public class WeaponStatistics
	{
		[NonSerialized]
		private WeaponData _weapon;
		public string weaponIdent = string.Empty;
		public int    gamesPlayed;
		public int    gamesVictory;
		public int    shots;
		public int    kills;
		public int    totalDamage;
		public int    maxCombo;
		public int    maxComboDamage;

		public WeaponStatistics()
		{
		}
		
		public WeaponData weapon {
			get {
				return _weapon;
			}
			set {
				_weapon = value;
				if (_weapon != null)
				{
					weaponIdent = _weapon.ident;
				}
				else
				{
					weaponIdent = string.Empty;
				}
			}
		}

		/// <summary>
		/// The looked-up item is cast to WeaponData, so the identifier has to name a weapon; OnLoad
		/// keeps the entry only when this returns true.
		/// </summary>
		public bool FindWeapon() 
		{
			if (weaponIdent != null)
			{
				_weapon = (WeaponData)(InventoryData.instance.GetItemByIdent(weaponIdent));
				return (_weapon != null);
			}
			return false;
		}
	}

	/// <summary>
	/// One reward waiting to be granted: either blueprints for itemIdent or an amount of a
	/// currency, depending on type; fields for the other kind are left at their defaults.
	/// </summary>
	[Serializable]
	public class PendingReward
	{
		public enum Type
		{
			Blueprint,
			Currency
		}

		public Type type;
		public string itemIdent;
		public int quantity = 1;
		public CurrencyData.Type currencyType;

		public PendingReward() { }

		/// <summary>
		/// Builds a blueprint reward; quantity defaults to 1 and is not range-checked here.
		/// </summary>
		public static PendingReward CreateBlueprintReward(string itemIdent, int quantity = 1)
		{
			PendingReward pr = new PendingReward();
			pr.type = Type.Blueprint;
			pr.itemIdent = itemIdent;
			pr.quantity = quantity;
			return pr;
		}

		/// <summary>
		/// Shared by the Money, Gold, Energy and Experience helpers below, which only fix the
		/// currency type.
		/// </summary>
		public static PendingReward CreateCurrencyReward(CurrencyData.Type currencyType, int quantity)
		{
			PendingReward pr = new PendingReward();
			pr.type = Type.Currency;
			pr.currencyType = currencyType;
			pr.quantity = quantity;
			return pr;
		}

		public static PendingReward CreateMoneyReward(int quantity)
		{
			return CreateCurrencyReward(CurrencyData.Type.Money, quantity);
		}

		public static PendingReward CreateGoldReward(int quantity)
		{
			return CreateCurrencyReward(CurrencyData.Type.Gold, quantity);
		}

		public static PendingReward CreateEnergyReward(int quantity)
		{
			return CreateCurrencyReward(CurrencyData.Type.Energy, quantity);
		}

		public static PendingReward CreateExperienceReward(int quantity)
		{
			return CreateCurrencyReward(CurrencyData.Type.Experience, quantity);
		}
	}

	/// <summary>
	/// Mission completion flags for one campaign stage; region and stage also form its dictionary
	/// key through GetStageCampaignIdent.
	/// </summary>
	[Serializable]
	public class StageCampaignProgress
	{
		public int region;
		public int stage;
		public bool mission1Completed;
		public bool mission2Completed;
		public bool mission3Completed;

		public StageCampaignProgress() { }
	}

	[Serializable]
	public class StageSpecialEventProgress
	{
		public string ident;
		public int lastStageCompleted;

		public StageSpecialEventProgress() { }
	}

	/// <summary>
	/// One black-market offer; numBlueprints is 1 to 5, or 1 with sold set when the item needed no
	/// more blueprints at refresh time.
	/// </summary>
	[Serializable]
	public class BlackMarketBlueprint
	{
		public string itemIdent;
		public int numBlueprints = 1;
		public bool sold          = false;
		public bool isTutorial    = false;
		
		public BlackMarketBlueprint() {}
	}

	/// <summary>
	/// Count of video-based openings for one crate type, reset daily by CheckResetCrateOpenings.
	/// </summary>
	[Serializable]
	public class CrateOpening
	{      
		public CrateData.Type crateType;
		public int openings;

		public CrateOpening() { }
	}


	/// <summary>
	/// A named moment stored as a date string; key duplicates the dictionary key so the entries can
	/// be rebuilt from the saved array.
	/// </summary>
	[Serializable]
	public class DateTrigger
	{
		public string key = string.Empty;
		public string date = string.Empty;

		public DateTrigger() { }

		public DateTrigger(string key, string date)
		{
			this.key = key;
			this.date = date;
		}
	}

	//--------------------------------------------------------
	// Public Attributes
	//--------------------------------------------------------
	public static bool showWarehouseTutorial = false;
	/// <summary>
	/// Static, so these session flags and pending lists are not serialized and reset to their
	/// initializers whenever the program restarts.
	/// </summary>
	public static bool showPremiumCrateTutorial = false;
	public static bool showBlackMarketTutorial = false;
	public static bool showScrapsTutorial = false;
	/// <summary>
	/// Static and therefore lost on restart, unlike the serialized safeMisteryPendingRewards
	/// instance field below.
	/// </summary>
	public static List<PendingReward> misteryPendingRewards = new List<PendingReward>();
	public static List<CrateData.Type> pendingUnlockCrates = new List<CrateData.Type>();
	public static List<SpecialEventData> pendingUnlockSpecialEvents = new List<SpecialEventData>();
	public static bool pendingNewWarehouseItems = false;

	/// <summary>
	/// Saved slot contents; read and written through the equipped* properties, and refilled with
	/// inventory defaults in OnLoad when missing or unresolvable.
	/// </summary>
	public PlayerEquipmentSerializable _equippedWeapon;
	public PlayerEquipmentSerializable _equippedBandana;
	public PlayerEquipmentSerializable _equippedGlasses;
	public PlayerEquipmentSerializable _equippedTrunk;
	public PlayerEquipmentSerializable _equippedHead;
	public PlayerEquipmentSerializable _equippedArmor;
	public PlayerEquipmentSerializable _equippedLegs;
	public PlayerEquipmentSerializable _equippedBoots;
	public PlayerEquipmentSerializable _equippedGrenade;

	public PlayerStatistics playerStatistics = new PlayerStatistics();
	public int level = 1;
	public int maxEnergy = 10;
	public int pendingUnlockRegion = -1;

	/// <summary>
	/// Every Application.version this save has been loaded under; OnLoad appends the current one if
	/// absent.
	/// </summary>
	public List<string> installedVersions = new List<string>();
	public List<PendingReward> pendingRewards = new List<PendingReward>();
	public List<PendingReward> safeMisteryPendingRewards = new List<PendingReward>();
	/// <summary>
	/// OnLoad and RefreshBlackMarketBlueprints work with exactly six entries, refreshing the list
	/// when its count differs.
	/// </summary>
	public List<BlackMarketBlueprint> blackMarketBlueprints = new List<BlackMarketBlueprint>();
	public List<string> purchasedIAPs = new List<string>();
	/// <summary>
	/// One entry per crate type, created on demand by GetOrCreateVideoCrateOpening, so this list
	/// only grows.
	/// </summary>
	public List<CrateOpening> videoCrateOpening = new List<CrateOpening>();

	/// <summary>
	/// Keys into _dateTriggers for the three timed events managed here.
	/// </summary>
	private const string _keyTimeTriggerRefreshBlackMarket = "RefreshBlackMarket";
	private const string _keyTimeTriggerResetCrateOpening = "ResetCrateOpening";
	private const string _keyTimeTriggerCrateConveyorBelt = "CrateConveyorBelt";
	/// <summary>
	/// Local hour of day at which the black market refreshes and crate openings reset, used with
	/// SetTriggerForNextHourDayDate.
	/// </summary>
	private const int hourRefreshBlackMarket = 19;
	private const int hourResetCrateOpening = 19;

	/// <summary>
	/// For each stat type, the stat entry with the lowest min-level value and the highest max-level
	/// value across all player items; filled in OnLoad and not saved.
	/// </summary>
	private Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue> _minStats = new Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>();
	private Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue> _maxStats = new Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>();

	/// <summary>
	/// Same extremes grouped by item type first; summing across types gives
	/// GetMin/MaxEquippedPossibleStatValue.
	/// </summary>
	private Dictionary<PlayerItemData.Type, Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>> _minStatsByItemType = new Dictionary<PlayerItemData.Type, Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>>();
	private Dictionary<PlayerItemData.Type, Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>> _maxStatsByItemType = new Dictionary<PlayerItemData.Type, Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>>();

	/// <summary>
	/// Runtime lookups rebuilt in OnLoad from the matching _json_ arrays and copied back into them
	/// by Save.
	/// </summary>
	private Dictionary<string, PlayerItemProgress>                  _itemsProgress           = new Dictionary<string, PlayerItemProgress>();
	private Dictionary<string, WeaponStatistics>                    _weaponsStatistics       = new Dictionary<string, WeaponStatistics>();
	private Dictionary<Enemy.Type, EnemyStatistics>                  _enemiesStatistics        = new Dictionary<Enemy.Type, EnemyStatistics>();
	/// <summary>
	/// Keyed by strings such as "stage2-5", built by GetStageCampaignIdent.
	/// </summary>
	private Dictionary<string, StageCampaignProgress>               _stagesCampaignProgress  = new Dictionary<string, StageCampaignProgress>();
	private Dictionary<string, DateTrigger> _dateTriggers          = new Dictionary<string, DateTrigger>();

	/// <summary>
	/// Serialized staging arrays for the dictionaries; they are valid only right after Save, or
	/// right after deserialization before OnLoad rebuilds the dictionaries.
	/// </summary>
	public PlayerItemProgress[]    _json_itemsProgressArray;
	public WeaponStatistics[]      _json_weaponsStatisticsArray;
	public EnemyStatistics[]        _json_enemiesStatisticsArray;
	public StageCampaignProgress[] _json_stagesProgressArray;
	public DateTrigger[] _json_dateTriggersArray;

	public int currencyExperience;
	public int currencyExperienceAccum;
	public int currencyGold;
	public int currencyGoldAccum;
	public int currencyMoney;
	public int currencyMoneyAccum;
	public int currencyEnergy;
	public int currencyScrap;
	public int currencyScrapAccum;

	public bool gameReviewed;
	public int numReviewsShown;
	public int videosViewed;

	/// <summary>
	/// Set in OnLoad under a balance condition on a save with no recorded versions, and read by
	/// IsPirateUser.
	/// </summary>
	public bool pbfl;
	/// <summary>
	/// Conveyor-belt position: whether the one-time first sequence has been used up and the index
	/// into the current sequence.
	/// </summary>
	public bool crateConveyorBeltFirstSequenceFinished;
	public int  crateConveyorBeltSequenceIndex;

	private bool _isInitialized;
	/// <summary>
	/// Created on first access of instance and cleared by ClearData.
	/// </summary>
	private static PlayerStats _instance = null;

	//--------------------------------------------------------
	// Properties
	//--------------------------------------------------------
	public PlayerStats.PlayerEquipment equippedWeapon {
		// Each read builds a new PlayerEquipment by resolving the saved identifiers, so changing
		// the returned object does not change the save; assign it back through the setter. The
		// same holds for every equipped* property below.
		get {
			return new PlayerStats.PlayerEquipment(_equippedWeapon);
		}
		set {
			// Stores only the identifiers; assigning null throws, since GetSerializable is called
			// on the value.
			_equippedWeapon = value.GetSerializable();
		}
	}
	public PlayerStats.PlayerEquipment equippedBandana {
		get {
			return new PlayerStats.PlayerEquipment(_equippedBandana);
		}
		set {
			_equippedBandana = value.GetSerializable();
		}
	}
	public PlayerStats.PlayerEquipment equippedGlasses {
		get {
			return new PlayerStats.PlayerEquipment(_equippedGlasses);
		}
		set {
			_equippedGlasses = value.GetSerializable();
		}
	}
	public PlayerStats.PlayerEquipment equippedTrunk {
		get {
			return new PlayerStats.PlayerEquipment(_equippedTrunk);
		}
		set {
			_equippedTrunk = value.GetSerializable();
		}
	}
	public PlayerStats.PlayerEquipment equippedHead {
		get {
			return new PlayerStats.PlayerEquipment(_equippedHead);
		}
		set {
			_equippedHead = value.GetSerializable();
		}
	}
	public PlayerStats.PlayerEquipment equippedArmor {
		get {
			return new PlayerStats.PlayerEquipment(_equippedArmor);
		}
		set {
			_equippedArmor = value.GetSerializable();
		}
	}
	public PlayerStats.PlayerEquipment equippedLegs {
		get {
			return new PlayerStats.PlayerEquipment(_equippedLegs);
		}
		set {
			_equippedLegs = value.GetSerializable();
		}
	}
	public PlayerStats.PlayerEquipment equippedBoots {
		get {
			return new PlayerStats.PlayerEquipment(_equippedBoots);
		}
		set {
			_equippedBoots = value.GetSerializable();
		}
	}
	public PlayerStats.PlayerEquipment equippedGrenade {
		get {
			return new PlayerStats.PlayerEquipment(_equippedGrenade);
		}
		set {
			_equippedGrenade = value.GetSerializable();
		}
	}
	/// <summary>
	/// Fields keep their initializers; real data arrives through Load or CreateTempPlayerStats.
	/// </summary>
	public PlayerStats() { }

	public bool isInitialized {
		get {
			return _isInitialized;
		}
	}
	
	/// <summary>
	/// Lazily creates an empty, unloaded object; Load still has to be called on it before its
	/// lookups are filled.
	/// </summary>
	public static PlayerStats instance {
		get {
			if (_instance == null)
			{
				_instance = new PlayerStats();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Builds a separate object that is not the shared instance, with only campaign stage progress
	/// rebuilt; the other dictionaries stay empty.
	/// </summary>
	public static PlayerStats CreateTempPlayerStats(string clearJSON)
	{
		PlayerStats ps = new PlayerStats();
		ps.OnLoadTemp(clearJSON);
		return ps;
	}

	// Public Methods -------------------------
	public void Load()
	{
		// Cleared first so callers can watch isInitialized until OnLoad has finished running as
		// the SaveGameManager callback.
		_isInitialized = false;
		SaveGameManager.instance.Load(OnLoad);
	}

	/// <summary>
	/// Order matters: JSON first, then dictionary rebuild, then defaults from inventory data, then
	/// stat ranges, then the timed checks that depend on the rebuilt triggers.
	/// </summary>
	private void OnLoad(string clearJSON)
	{
		// An empty string is treated as a new player, whose only special setup here is a full
		// energy bar.
		if (clearJSON.Length > 0)
		{
			JsonUtility.FromJsonOverwrite(clearJSON, this);
		}
		else
		{
			currencyEnergy = maxEnergy;
		}

		// Cleared before refilling so a repeated Load does not keep entries from the earlier load.
		_itemsProgress.Clear();
		if (_json_itemsProgressArray != null)
		{
			for (int i = 0; i < _json_itemsProgressArray.Length; i++)
			{
				PlayerItemProgress itemProgress = _json_itemsProgressArray[i];
				// Entries whose item no longer exists in InventoryData are dropped; later
				// duplicates of the same ident overwrite earlier ones.
				if (itemProgress.FindItem())
				{
					_itemsProgress[itemProgress.itemIdent] = itemProgress;
				}
			}
		}

		_weaponsStatistics.Clear();
		if (_json_weaponsStatisticsArray != null)
		{
			for (int i = 0; i < _json_weaponsStatisticsArray.Length; i++)
			{
				WeaponStatistics ws = _json_weaponsStatisticsArray[i];
				if (ws.FindWeapon())
				{
					_weaponsStatistics[ws.weaponIdent] = ws;
				}
			}
		}

		_enemiesStatistics.Clear();
		if (_json_enemiesStatisticsArray != null)
		{
			for (int i = 0; i < _json_enemiesStatisticsArray.Length; i++)
			{
				EnemyStatistics es = _json_enemiesStatisticsArray[i];
				if (es.FindEnemy())
				{
					_enemiesStatistics[es.enemyType] = es;
				}
			}
		}

		_stagesCampaignProgress.Clear();
		if (_json_stagesProgressArray != null)
		{
			for (int i = 0; i < _json_stagesProgressArray.Length; i++)
			{
				StageCampaignProgress cp = _json_stagesProgressArray[i];
				// Stage entries are keyed by their own region and stage rather than by position in
				// the array.
				_stagesCampaignProgress[GetStageCampaignIdent(cp.region, cp.stage)] = cp;
			}
		}

		_dateTriggers.Clear();
		if (_json_dateTriggersArray != null)
		{
			for (int i = 0; i < _json_dateTriggersArray.Length; i++)
			{
				DateTrigger dt = _json_dateTriggersArray[i];
				// A later trigger with the same key replaces an earlier one.
				_dateTriggers[dt.key] = dt;
			}
		}

		// Checked before the current version is recorded, so it only applies to a save loaded with
		// no version history.
		if (installedVersions.Count == 0 && currencyMoney > 10000 && currencyGold > 10000)
		{
			pbfl = true;
		}

		if (!installedVersions.Contains(Application.version))
		{
			installedVersions.Add(Application.version);
		}

		InventoryData inv = InventoryData.instance;
		// Each slot falls back to the inventory default item with its default skin when the saved
		// slot is missing, empty or names an item that no longer exists.
		if (_equippedWeapon == null || _equippedWeapon.itemIdent == null || (inv.GetItemByIdent(_equippedWeapon.itemIdent) == null))
		{
			equippedWeapon = new PlayerEquipment(inv.defaultWeapon, inv.defaultWeapon.GetDefaultSkin());
		}
		if (_equippedHead == null || _equippedHead.itemIdent == null || (inv.GetItemByIdent(_equippedHead.itemIdent) == null))
		{
			equippedHead = new PlayerEquipment(inv.defaultHead, inv.defaultHead.GetDefaultSkin());
		}
		if (_equippedBandana == null || _equippedBandana.itemIdent == null || (inv.GetItemByIdent(_equippedBandana.itemIdent) == null))
		{
			equippedBandana = new PlayerEquipment(inv.defaultBandana, inv.defaultBandana.GetDefaultSkin());
		}
		if (_equippedGlasses == null || _equippedGlasses.itemIdent == null || (inv.GetItemByIdent(_equippedGlasses.itemIdent) == null))
		{
			equippedGlasses = new PlayerEquipment(inv.defaultGlasses, inv.defaultGlasses.GetDefaultSkin());
		}
		if (_equippedTrunk == null || _equippedTrunk.itemIdent == null || (inv.GetItemByIdent(_equippedTrunk.itemIdent) == null))
		{
			equippedTrunk = new PlayerEquipment(inv.defaultTrunk, inv.defaultTrunk.GetDefaultSkin());
		}
		if (_equippedArmor == null || _equippedArmor.itemIdent == null || (inv.GetItemByIdent(_equippedArmor.itemIdent) == null))
		{
			equippedArmor = new PlayerEquipment(inv.defaultArmor, inv.defaultArmor.GetDefaultSkin());
		}
		if (_equippedLegs == null || _equippedLegs.itemIdent == null || (inv.GetItemByIdent(_equippedLegs.itemIdent) == null))
		{
			equippedLegs = new PlayerEquipment(inv.defaultLegs, inv.defaultLegs.GetDefaultSkin());
		}
		if (_equippedBoots == null || _equippedBoots.itemIdent == null || (inv.GetItemByIdent(_equippedBoots.itemIdent) == null))
		{
			equippedBoots = new PlayerEquipment(inv.defaultBoots, inv.defaultBoots.GetDefaultSkin());
		}
		if (_equippedGrenade == null || _equippedGrenade.itemIdent == null || (inv.GetItemByIdent(_equippedGrenade.itemIdent) == null))
		{
			equippedGrenade = new PlayerEquipment(inv.defaultGrenade, inv.defaultGrenade.GetDefaultSkin());
		}

		// Adds progress for items new to the data and extends the global and per-type stat ranges.
		List<PlayerItemData> items = InventoryData.instance.GetAllPlayerItems();
		for (int itemIdx = 0; itemIdx < items.Count; itemIdx++) 
		{
			PlayerItemData item = items[itemIdx];
			if (!_itemsProgress.ContainsKey(item.ident))
			{
				PlayerItemProgress playerItemProgress = new PlayerItemProgress();
				playerItemProgress.item = item;
				// An item whose min-level stats list zero blueprints starts unlocked.
				playerItemProgress.locked               = (item.GetStats(item.minLevel).blueprints > 0);
				playerItemProgress.isNew                = false;
				playerItemProgress.level                      = item.minLevel;
				playerItemProgress.blueprintsCollected        = 0;
				_itemsProgress.Add(item.ident, playerItemProgress);
			}
			else
			{
				PlayerItemProgress itemProgress = _itemsProgress[item.ident];
				// An existing entry is unlocked if the data now lists zero blueprints for its
				// minimum level; entries are never re-locked here.
				if (itemProgress.locked && item.GetStats(item.minLevel).blueprints == 0)
				{
					itemProgress.locked = false;
				}
			}

			// Items with no levels are skipped entirely, so they never affect the min and max stat
			// ranges.
			if (item.GetNumLevels() > 0)
			{
				PlayerItemData.PlayerItemLevelStats minStats = item.GetStats(item.minLevel);
				for (int statIdx = 0; statIdx < minStats.stats.Length; statIdx++) 
				{
					PlayerItemData.PlayerItemStatValue stat = minStats.stats[statIdx];
					PlayerItemData.PlayerItemStatValue currentStat = GetMinStatValueByType(stat.statType);
					// Keeps the entry with the lowest min-level value. Example: min-level armor 2
					// on a helmet and 1 on boots leaves the boots' entry.
					if (currentStat == null || stat.value < currentStat.value)
					{
						_minStats[stat.statType] = stat;
					}

					if (!_minStatsByItemType.ContainsKey(item.GetItemType()))
					{
						_minStatsByItemType[item.GetItemType()] = new Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>();
					}
					// The inner dictionary for the item type is created just above, so this lookup
					// only returns null when the stat is new for that type.
					PlayerItemData.PlayerItemStatValue currentStatByItemType = GetMinStatValueByTypeAndItem(stat.statType, item.GetItemType());
					if (currentStatByItemType == null || stat.value < currentStatByItemType.value)
					{
						_minStatsByItemType[item.GetItemType()][stat.statType] = stat;
					}
				}

				// Mirrors the minimum pass, using max-level stats and keeping the highest value.
				PlayerItemData.PlayerItemLevelStats maxStats = item.GetStats(item.maxLevel);
				for (int statIdx = 0; statIdx < maxStats.stats.Length; statIdx++) 
				{
					PlayerItemData.PlayerItemStatValue stat = maxStats.stats[statIdx];
					PlayerItemData.PlayerItemStatValue currentStat = GetMaxStatValueByType(stat.statType);
					if (currentStat == null || stat.value > currentStat.value)
					{
						_maxStats[stat.statType] = stat;
					}

					if (!_maxStatsByItemType.ContainsKey(item.GetItemType()))
					{
						_maxStatsByItemType[item.GetItemType()] = new Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>();
					}
					PlayerItemData.PlayerItemStatValue currentStatByItemType = GetMaxStatValueByTypeAndItem(stat.statType, item.GetItemType());
					if (currentStatByItemType == null || stat.value > currentStatByItemType.value)
					{
						_maxStatsByItemType[item.GetItemType()][stat.statType] = stat;
					}
				}
			}
		}

		// Every weapon gets a statistics entry, so GetWeaponStatistics and
		// GetEquippedWeaponStatistics find a key for any weapon in the inventory.
		List<PlayerItemData> weapons = InventoryData.instance.GetPlayerItemsByType(PlayerItemData.Type.Weapon);
		for (int i = 0; i < weapons.Count; i++)
		{
			WeaponData weapon = (WeaponData)(weapons[i]);
			if (!_weaponsStatistics.ContainsKey(weapon.ident))
			{
				WeaponStatistics ws = new WeaponStatistics();
				ws.weapon               = weapon;
				_weaponsStatistics[weapon.ident] = ws;
			}
		}

		// Likewise ensures a statistics entry for every enemy type in the inventory.
		List<EnemyData> enemies = InventoryData.instance.enemies;
		for (int i = 0; i < enemies.Count; i++)
		{
			EnemyData enemy = enemies[i];
			if (!_enemiesStatistics.ContainsKey(enemy.type))
			{
				EnemyStatistics es = new EnemyStatistics();
				es.enemy = enemy;
				_enemiesStatistics[enemy.type] = es;
			}
		}

		// The default weapon and the default bandana, glasses, trunk, armor, legs and boots are
		// forced unlocked whatever the save says; head and grenade are not in this list.
		_itemsProgress[inv.defaultWeapon.ident].locked = false;
		_itemsProgress[inv.defaultBandana.ident].locked = false;
		_itemsProgress[inv.defaultGlasses.ident].locked = false;
		_itemsProgress[inv.defaultTrunk.ident].locked = false;
		_itemsProgress[inv.defaultArmor.ident].locked = false;
		_itemsProgress[inv.defaultLegs.ident].locked = false;
		_itemsProgress[inv.defaultBoots.ident].locked = false;

		// Creates unplayed progress for every stage in the data, so GetStageCampaignProgress finds
		// a key for any known stage.
		List<RegionData> stages = InventoryData.instance.regions;
		for (int i = 0; i < stages.Count; i++)
		{
			RegionData r = stages[i];
			for (int j = 0; j < r.stages.Count; j++)
			{
				StageData s = r.stages[j];
				string ident = GetStageCampaignIdent(s.campaign.region, s.campaign.order);
				if (!_stagesCampaignProgress.ContainsKey(ident))
				{
					StageCampaignProgress cp = new StageCampaignProgress();
					cp.region               = s.campaign.region;
					cp.stage                = s.campaign.order;
					cp.mission1Completed     = false;
					cp.mission2Completed     = false;
					cp.mission3Completed     = false;
					_stagesCampaignProgress.Add(ident, cp);
				}
			}
		}

		// When the daily refresh has not just run, the saved offers are checked for the expected
		// count of six.
		if (!CheckBlackMarketBlueprintsRefresh())
		{
			if (blackMarketBlueprints.Count != 6)
			{
				this.RefreshBlackMarketBlueprints();
			}
			else
			{
				// The list is regenerated when any offer names an item that no longer exists; it
				// is left as is when all six resolve.
				bool refresh = true;
				for (int i = 0; i < blackMarketBlueprints.Count; i++) 
				{
					BlackMarketBlueprint bl = blackMarketBlueprints[i];
					if (InventoryData.instance.GetItemByIdent(bl.itemIdent) == null)
					{
						refresh = false;
						break;
					}
				}
				if (!refresh)
				{
					this.RefreshBlackMarketBlueprints();
				}
			}
		}

		// Ensures a counter exists for every crate type before the daily reset check.
		List<CrateData> crates = InventoryData.instance.crates;
		for (int i = 0; i < crates.Count; i++) 
		{
			CrateData c = crates[i];
			GetOrCreateVideoCrateOpening(c.type);
		}
		// A missing trigger counts as due, so the first load resets the counters and schedules the
		// next reset.
		CheckResetCrateOpenings();

		// Set last, after all dictionaries and defaults are in place.
		_isInitialized = true;
	}

	/// <summary>
	/// Restores only campaign stage progress for CreateTempPlayerStats; unlike OnLoad it has no
	/// empty-save defaults and does not touch the other dictionaries.
	/// </summary>
	private void OnLoadTemp(string clearJSON)
	{
		if (clearJSON.Length > 0)
		{
			JsonUtility.FromJsonOverwrite(clearJSON, this);
		}

		if (_json_stagesProgressArray != null)
		{
			for (int i = 0; i < _json_stagesProgressArray.Length; i++)
			{
				StageCampaignProgress cp = _json_stagesProgressArray[i];
				_stagesCampaignProgress[GetStageCampaignIdent(cp.region, cp.stage)] = cp;
			}
		}

		List<RegionData> stages = InventoryData.instance.regions;
		for (int i = 0; i < stages.Count; i++)
		{
			RegionData r = stages[i];
			for (int j = 0; j < r.stages.Count; j++)
			{
				StageData s = r.stages[j];
				string ident = GetStageCampaignIdent(s.campaign.region, s.campaign.order);
				if (!_stagesCampaignProgress.ContainsKey(ident))
				{
					StageCampaignProgress cp = new StageCampaignProgress();
					cp.region               = s.campaign.region;
					cp.stage                = s.campaign.order;
					cp.mission1Completed     = false;
					cp.mission2Completed     = false;
					cp.mission3Completed     = false;
					_stagesCampaignProgress.Add(ident, cp);
				}
			}
		}
	}

	/// <summary>
	/// Copies each dictionary into its array first because JsonUtility does not serialize
	/// dictionaries; the arrays follow dictionary enumeration order.
	/// </summary>
	public void Save(bool saveRemote = false)
	{
		_json_itemsProgressArray = new PlayerItemProgress[_itemsProgress.Count];
		_itemsProgress.Values.CopyTo(_json_itemsProgressArray, 0);
		_json_weaponsStatisticsArray = new WeaponStatistics[_weaponsStatistics.Count];
		_weaponsStatistics.Values.CopyTo(_json_weaponsStatisticsArray, 0);
		_json_enemiesStatisticsArray = new EnemyStatistics[_enemiesStatistics.Count];
		_enemiesStatistics.Values.CopyTo(_json_enemiesStatisticsArray, 0);
		_json_stagesProgressArray = new StageCampaignProgress[_stagesCampaignProgress.Count];
		_stagesCampaignProgress.Values.CopyTo(_json_stagesProgressArray, 0);
		_json_dateTriggersArray = new DateTrigger[_dateTriggers.Count];
		_dateTriggers.Values.CopyTo(_json_dateTriggersArray, 0);

		// The serialized text includes the freshly filled arrays and all public instance fields,
		// but no static fields.
		string saveData = JsonUtility.ToJson(this);
		SaveGameManager.instance.Save(saveData, true, saveRemote);
	}

	/// <summary>
	/// Deletes the stored save and drops the shared instance, so the next instance access yields a
	/// fresh empty object that still needs Load.
	/// </summary>
	public void ClearData()
	{
		SaveGameManager.instance.Delete();
		_instance = null;
	}

	/// <summary>
	/// True if pbfl is set or if gold accumulated, held or spent reaches 99999.
	/// </summary>
	public bool IsPirateUser()
	{
		return pbfl || currencyGoldAccum >= 99999 || currencyGold >= 99999 || playerStatistics.goldSpent >= 99999;
	}

	/// <summary>
	/// True once any purchase identifier has been recorded.
	/// </summary>
	public bool IsPurchaserUser()
	{
		return purchasedIAPs.Count > 0;
	}

	/// <summary>
	/// Only offered while every weapon is still at its minimum level; the first weapon above it
	/// ends the check with false.
	/// </summary>
	public bool IsTutorialWeaponUpgradeAvailable()
	{
		List<WeaponData> weapons = InventoryData.instance.weapons;
		for (int i = 0; i < weapons.Count; i++)
		{
			WeaponData w = weapons[i];
			if (GetItemProgress(w.ident).level > w.minLevel)
			{
				return false;
			}
		}

		// Needs both the currency for the equipped weapon's current-level upgrade price and enough
		// blueprints according to CanUpgrade.
		PlayerItemProgress p = GetItemProgress(this.equippedWeapon.item.ident);
		CurrencyPrice upgradePrice = this.equippedWeapon.item.GetStats(p.level).upgradePrice;
		bool canUpgradeWeapon = CurrencyManager.instance.IsEnoughCurrencyAvailable(upgradePrice.currency, upgradePrice.quantity);
		return (canUpgradeWeapon && p.CanUpgrade());
	}

	/// <summary>
	/// True once stage 1-1's first mission is done but stage 1-2's is not; both keys have to exist,
	/// since the dictionary indexer throws for missing keys.
	/// </summary>
	public bool IsTutorialCampaignAvailable()
	{
		StageCampaignProgress stage1_1 = this.GetStageCampaignProgress(1, 1);
		StageCampaignProgress stage1_2 = this.GetStageCampaignProgress(1, 2);
		return (stage1_1.mission1Completed && !stage1_2.mission1Completed);
	}

	/// <summary>
	/// Gated by the static flag; reports true while any weapon is locked or still needs blueprints
	/// it does not have.
	/// </summary>
	public bool isTutorialScrapsAvailable()
	{
		if (!PlayerStats.showScrapsTutorial)
		{
			return false;
		}

		List<PlayerItemData> weapons = InventoryData.instance.GetPlayerItemsByType(PlayerItemData.Type.Weapon);
		for (int i = 0; i < weapons.Count; i++)
		{
			PlayerItemData item = weapons[i];
			PlayerItemProgress itemProgress = item.GetProgress();
			if (itemProgress.locked || (itemProgress.GetUpgradeBlueprintsRequired() > 0 && !itemProgress.CanUpgrade()))
			{
				return true;
			}
		}
		// When every weapon is unlocked and either maxed or upgradable, the flag is cleared so
		// later calls return false immediately.
		PlayerStats.showScrapsTutorial = false;
		return false;
	}

	/// <summary>
	/// Picks the black-market offer for an unlocked, upgradable weapon with the lowest max DPS and
	/// returns its index, or -1 when no offer qualifies.
	/// </summary>
	public int GetTutorialBlackMarketFreeBlueprintsIndex()
	{
		int weaponIndex = -1;
		// Starting value above any expected DPS, so the first qualifying weapon always replaces
		// it.
		int weaponDps = 99999999;
		for (int i = 0; i < blackMarketBlueprints.Count; i++) 
		{
			BlackMarketBlueprint bmb = blackMarketBlueprints[i];
			PlayerItemData item = InventoryData.instance.GetItemByIdent(bmb.itemIdent);
			if (item != null)
			{
				if (item.GetItemType() == PlayerItemData.Type.Weapon)
				{
					PlayerItemProgress itemProgress = item.GetProgress();
					if (!itemProgress.locked)
					{
						if (item.GetTotalBlueprintsForMaxUpgrade() > 0)
						{
							WeaponData w = (WeaponData)item;
							int dps = w.GetMaxDPS();
							if (dps < weaponDps)
							{
								weaponIndex = i;
								weaponDps = dps;
							}
						}
					}
				}
			}
		}
		
		return weaponIndex;
	}

	/// <summary>
	/// Builds all nine slots fresh from the saved identifiers on each call; the order here is the
	/// order the skill and stat loops below visit them in.
	/// </summary>
	public List<PlayerEquipment> GetAllEquippedItems()
	{
		return new List<PlayerEquipment>(){
			this.equippedHead,
			this.equippedArmor,
			this.equippedBandana,
			this.equippedBoots,
			this.equippedGlasses,
			this.equippedLegs,
			this.equippedTrunk,
			this.equippedWeapon,
			this.equippedGrenade
		};
	}

	/// <summary>
	/// Matches by object reference against freshly resolved slots and returns the first match, or
	/// null when the item is not equipped.
	/// </summary>
	public PlayerEquipment GetEquipmentByEquippedItem(PlayerItemData item)
	{
		List<PlayerEquipment> equippedItems = GetAllEquippedItems();
		for (int i = 0; i < equippedItems.Count; i++) 
		{
			PlayerEquipment e = equippedItems[i];
			if (e.item == item)
			{
				return e;
			}
		}
		return null;
	}

	public bool IsEquipped(PlayerItemData item)
	{
		return (GetEquipmentByEquippedItem(item) != null);
	}

	/// <summary>
	/// A null skin means any skin; otherwise the equipped slot has to hold the same item with a
	/// skin of the same ident.
	/// </summary>
	public bool IsEquipped(PlayerItemData item, PlayerItemData.PlayerItemSkin skin)
	{
		if (skin == null)
		{
			return IsEquipped(item);
		}

		PlayerEquipment pe = GetEquipmentByEquippedItem(item);
		if (pe != null && pe.skin != null && pe.skin.ident.Equals(skin.ident))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True as soon as any equipped item has a skill of this type.
	/// </summary>
	public bool IsSkillEquipped(SkillData.Type skillType)
	{
		List<PlayerEquipment> equippedItems = GetAllEquippedItems();
		for (int i = 0; i < equippedItems.Count; i++) 
		{
			PlayerItemData item = equippedItems[i].item;
			for (int j = 0; j < item.skills.Count; j++) 
			{
				if (item.skills[j].data.type == skillType)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sums the value of every matching skill across all equipped items into a new object, so the
	/// item data is not modified; returns null when no equipped item has the skill. Example: two
	/// items with values 5 and 3 give one skill with value 8.
	/// </summary>
	public PlayerItemData.PlayerItemSkill GetEquippedSkill(SkillData.Type skillType)
	{
		PlayerItemData.PlayerItemSkill skill = null;
		List<PlayerEquipment> equippedItems = GetAllEquippedItems();
		for (int i = 0; i < equippedItems.Count; i++) 
		{
			PlayerItemData item = equippedItems[i].item;
			for (int j = 0; j < item.skills.Count; j++) 
			{
				PlayerItemData.PlayerItemSkill currentSkill = item.skills[j];
				if (currentSkill.data.type == skillType)
				{
					if (skill == null)
					{
						skill = new PlayerItemData.PlayerItemSkill();
						skill.data = currentSkill.data;
					}
					skill.value += currentSkill.value;
				}
			}
		}
		return skill;
	}

	/// <summary>
	/// Same summing as GetEquippedSkill but for all skill types at once, one combined entry per
	/// type.
	/// </summary>
	public List<PlayerItemData.PlayerItemSkill> GetEquippedSkills()
	{
		Dictionary<SkillData.Type, PlayerItemData.PlayerItemSkill> skillsDictionary = new Dictionary<SkillData.Type, PlayerItemData.PlayerItemSkill>();
		List<PlayerEquipment> equippedItems = GetAllEquippedItems();
		for (int i = 0; i < equippedItems.Count; i++) 
		{
			PlayerItemData item = equippedItems[i].item;
			for (int j = 0; j < item.skills.Count; j++) 
			{
				PlayerItemData.PlayerItemSkill currentSkill = item.skills[j];
				if (!skillsDictionary.ContainsKey(currentSkill.data.type))
				{
					PlayerItemData.PlayerItemSkill skill = new PlayerItemData.PlayerItemSkill();
					skill.data = currentSkill.data;
					skillsDictionary[currentSkill.data.type] = skill;
				}
				skillsDictionary[currentSkill.data.type].value += currentSkill.value;
			}
		}
		return skillsDictionary.Values.ToList<PlayerItemData.PlayerItemSkill>();
	}

	public void Equip(PlayerItemData item, PlayerItemData.PlayerItemSkin skin)
	{
		PlayerEquipment playerEquipment = new PlayerEquipment(item, skin);
		Equip(playerEquipment);
	}

	/// <summary>
	/// Routes the equipment to the slot for its item type; a type with no case here is ignored
	/// without error.
	/// </summary>
	public void Equip(PlayerEquipment equipment)
	{
		switch (equipment.item.GetItemType()) 
		{
		case PlayerItemData.Type.Head:
			{
				this.equippedHead = equipment;
			}
			break;
		case PlayerItemData.Type.Armor:
			{
				this.equippedArmor = equipment;
			}
			break;
		case PlayerItemData.Type.Bandana:
			{
				this.equippedBandana = equipment;
			}
			break;
		case PlayerItemData.Type.Boots:
			{
				this.equippedBoots = equipment;
			}
			break;
		case PlayerItemData.Type.Glasses:
			{
				this.equippedGlasses = equipment;
			}
			break;
		case PlayerItemData.Type.Legs:
			{
				this.equippedLegs = equipment;
			}
			break;
		case PlayerItemData.Type.Trunk:
			{
				this.equippedTrunk = equipment;
			}
			break;
		case PlayerItemData.Type.Weapon:
			{
				this.equippedWeapon = equipment;
			}
			break;
		case PlayerItemData.Type.Grenade:
			{
				this.equippedGrenade = equipment;
			}
			break;
		}
	}

	public bool ExistsItemProgress(string itemIdent)
	{
		return _itemsProgress.ContainsKey(itemIdent);
	}

	/// <summary>
	/// The dictionary indexer throws for an unknown ident; use ExistsItemProgress when the key may
	/// be absent.
	/// </summary>
	public PlayerStats.PlayerItemProgress GetItemProgress(string itemIdent)
	{
		return _itemsProgress[itemIdent];
	}

	/// <summary>
	/// Walks every player item in inventory order and keeps those whose progress is flagged new.
	/// </summary>
	public List<PlayerItemData> GetNewItems()
	{
		List<PlayerItemData> result = new List<PlayerItemData>();
		List<PlayerItemData> items = InventoryData.instance.GetAllPlayerItems();
		for (int itemIdx = 0; itemIdx < items.Count; itemIdx++) 
		{
			PlayerItemData item = items[itemIdx];
			if (item.GetProgress().isNew)
			{
				result.Add(item);
			}
		}
		return result;
	}

	public List<PlayerItemData> GetNewItemsByType(PlayerItemData.Type type)
	{
		List<PlayerItemData> result = new List<PlayerItemData>();
		List<PlayerItemData> items = InventoryData.instance.GetPlayerItemsByType(type);
		for (int itemIdx = 0; itemIdx < items.Count; itemIdx++) 
		{
			PlayerItemData item = items[itemIdx];
			if (item.GetProgress().isNew)
			{
				result.Add(item);
			}
		}
		return result;
	}

	/// <summary>
	/// Keeps items whose progress passes CanUpgrade, which checks blueprints only and not currency.
	/// </summary>
	public List<PlayerItemData> GetReadyToUpgradeItems()
	{
		List<PlayerItemData> result = new List<PlayerItemData>();
		List<PlayerItemData> items = InventoryData.instance.GetAllPlayerItems();
		for (int itemIdx = 0; itemIdx < items.Count; itemIdx++) 
		{
			PlayerItemData item = items[itemIdx];
			if (item.GetProgress().CanUpgrade())
			{
				result.Add(item);
			}
		}
		return result;
	}

	public List<PlayerItemData> GetReadyToUpgradeItemsByType(PlayerItemData.Type type)
	{
		List<PlayerItemData> result = new List<PlayerItemData>();
		List<PlayerItemData> items = InventoryData.instance.GetPlayerItemsByType(type);
		for (int itemIdx = 0; itemIdx < items.Count; itemIdx++) 
		{
			PlayerItemData item = items[itemIdx];
			if (item.GetProgress().CanUpgrade())
			{
				result.Add(item);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns null before OnLoad has filled the ranges or for a stat no item has.
	/// </summary>
	public PlayerItemData.PlayerItemStatValue GetMinStatValueByType(StatData.Type type)
	{
		if (_minStats.ContainsKey(type))
		{
			return _minStats[type];
		}
		return null;
	}

	public PlayerItemData.PlayerItemStatValue GetMinStatValueByTypeAndItem(StatData.Type statType, PlayerItemData.Type itemType)
	{
		if (_minStatsByItemType.ContainsKey(itemType))
		{
			Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue> minStatItem = _minStatsByItemType[itemType];
			if (minStatItem.ContainsKey(statType))
			{
				return minStatItem[statType];
			}
		}

		return null;
	}

	/// <summary>
	/// Adds the lowest min-level value of each item type for the stat, giving the total with one
	/// weakest item per type. Example: head minimum 2 and boots minimum 1 give 3; types without the
	/// stat add nothing.
	/// </summary>
	public PlayerItemData.PlayerItemStatValue GetMinEquippedPossibleStatValue(StatData.Type statType)
	{
		PlayerItemData.PlayerItemStatValue stat = new PlayerItemData.PlayerItemStatValue(statType, 0);

		foreach (KeyValuePair<PlayerItemData.Type, Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>> item in _minStatsByItemType)
		{
			if (item.Value.ContainsKey(statType))
			{
				stat.value += item.Value[statType].value;
			}
		}
		
		return stat;
	}

	public PlayerItemData.PlayerItemStatValue GetMaxStatValueByType(StatData.Type type)
	{
		if (_maxStats.ContainsKey(type))
		{
			return _maxStats[type];
		}
		return null;
	}

	public PlayerItemData.PlayerItemStatValue GetMaxStatValueByTypeAndItem(StatData.Type statType, PlayerItemData.Type itemType)
	{
		if (_maxStatsByItemType.ContainsKey(itemType))
		{
			Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue> maxStatItem = _maxStatsByItemType[itemType];
			if (maxStatItem.ContainsKey(statType))
			{
				return maxStatItem[statType];
			}
		}

		return null;
	}

	/// <summary>
	/// Same as the minimum version but sums the highest max-level value of each item type.
	/// </summary>
	public PlayerItemData.PlayerItemStatValue GetMaxEquippedPossibleStatValue(StatData.Type statType)
	{
		PlayerItemData.PlayerItemStatValue stat = new PlayerItemData.PlayerItemStatValue(statType, 0);

		foreach (KeyValuePair<PlayerItemData.Type, Dictionary<StatData.Type, PlayerItemData.PlayerItemStatValue>> item in _maxStatsByItemType)
		{
			if (item.Value.ContainsKey(statType))
			{
				stat.value += item.Value[statType].value;
			}
		}
		
		return stat;
	}

	/// <summary>
	/// Adds each equipped item's current-level value for every stat listed in the result, so the
	/// stats covered are those the new PlayerItemLevelStats comes with.
	/// </summary>
	public PlayerItemData.PlayerItemLevelStats GetEquippedStats()
	{
		List<PlayerEquipment> equippedItems = GetAllEquippedItems();
		PlayerItemData.PlayerItemLevelStats result = new PlayerItemData.PlayerItemLevelStats();
		for (int rStat = 0; rStat < result.stats.Length; rStat++) 
		{
			PlayerItemData.PlayerItemStatValue v = result.stats[rStat];
			for (int itemIdx = 0; itemIdx < equippedItems.Count; itemIdx++) 
			{
				v.value += equippedItems[itemIdx].item.GetCurrentStats().GetStatByType(v.statType).value;
			}
		}
		return result;
	}

	/// <summary>
	/// Casts the equipped weapon slot's item to WeaponData to read its current DPS.
	/// </summary>
	public int GetEquippedDPS()
	{
		return ((WeaponData)equippedWeapon.item).GetCurrentDPS();
	}

	public bool ExistsWeaponStatistics(string weaponIdent)
	{
		return _weaponsStatistics.ContainsKey(weaponIdent);
	}

	/// <summary>
	/// Like GetItemProgress, the indexer throws for an unknown key; OnLoad creates entries for
	/// every weapon in the inventory.
	/// </summary>
	public WeaponStatistics GetWeaponStatistics(string weaponIdent)
	{
		return _weaponsStatistics[weaponIdent];
	}

	public WeaponStatistics GetEquippedWeaponStatistics()
	{
		return _weaponsStatistics[equippedWeapon.item.ident];
	}

	public bool ExistsEnemyStatistics(Enemy.Type enemyType)
	{
		return _enemiesStatistics.ContainsKey(enemyType);
	}

	public EnemyStatistics GetEnemyStatistics(Enemy.Type enemyType)
	{
		return _enemiesStatistics[enemyType];
	}

	/// <summary>
	/// Builds keys such as region 2, stage 5 giving "stage2-5"; used for every
	/// _stagesCampaignProgress access.
	/// </summary>
	private string GetStageCampaignIdent(int region, int stage)
	{
		return "stage" + region + "-" + stage;
	}

	public StageCampaignProgress GetStageCampaignProgress(int region, int stage)
	{
		return _stagesCampaignProgress[GetStageCampaignIdent(region, stage)];
	}

	/// <summary>
	/// Scans campaign stages in order up to and including the first stage whose first mission is
	/// not done, then adds the easy stage of each unlocked special event whose mystery rewards
	/// include the item.
	/// </summary>
	public List<StageData> GetAvailableStagesContainingItemBlueprintReward(PlayerItemData item, bool includeClaimedRewards = false)
	{
		List<StageData> stagesFound = new List<StageData>();
		List<RegionData> stages = InventoryData.instance.regions;
		List<SpecialEventData> specialEvents = InventoryData.instance.GetSpecialEventsOrderedByUnlockLevel();
		bool lastStageCampaignIdentReached = false;
		for (int i = 0; i < stages.Count; i++)
		{
			RegionData r = stages[i];
			for (int j = 0; j < r.stages.Count; j++)
			{
				StageData s = r.stages[j];
				StageCampaignProgress cp = s.GetCampaignProgress();
				bool stageAdded = false;
				// A stage is added at most once, for the first of its three missions that rewards
				// this item; claimed missions count only when includeClaimedRewards is set.
				if (s.campaign.mission1.blueprintItem == item && s.campaign.mission1.blueprintQuantity > 0)
				{
					if (includeClaimedRewards || !cp.mission1Completed)
					{
						stagesFound.Add(s);
						stageAdded = true;
					}
				}
				if (!stageAdded && s.campaign.mission2.blueprintItem == item && s.campaign.mission2.blueprintQuantity > 0)
				{
					if (includeClaimedRewards || !cp.mission2Completed)
					{
						stagesFound.Add(s);
						stageAdded = true;
					}
				}
				if (!stageAdded && s.campaign.mission3.blueprintItem == item && s.campaign.mission3.blueprintQuantity > 0)
				{
					if (includeClaimedRewards || !cp.mission3Completed)
					{
						stagesFound.Add(s);
					}
				}

				// The stage just checked is still included; scanning stops after it because later
				// stages are not yet reachable.
				lastStageCampaignIdentReached = !s.GetCampaignProgress().mission1Completed;
				if (lastStageCampaignIdentReached)
				{
					break;
				}
			}

			if (lastStageCampaignIdentReached)
			{
				break;
			}
		}

		// Each unlocked event contributes its easy stage once, on the first matching mystery
		// reward.
		for (int i = 0; i < specialEvents.Count; i++) 
		{
			SpecialEventData se = specialEvents[i];
			if (se.IsUnlocked())
			{
				for (int j = 0; j < se.misteryRewards.Count; j++) 
				{
					if (se.misteryRewards[j].playerItem == item)
					{
						stagesFound.Add(se.stageEasy);
						break;
					}
				}
			}
		}

		return stagesFound;
	}

	/// <summary>
	/// Within each region the scan stops at the first stage whose first mission is not done; the
	/// break ends only that region's loop, so later regions are still checked and can replace the
	/// result.
	/// </summary>
	public StageData GetLastCompletedStageCampaign()
	{
		StageData lastStageCompleted = null;
		List<RegionData> stages = InventoryData.instance.regions;
		for (int i = 0; i < stages.Count; i++)
		{
			RegionData r = stages[i];
			for (int j = 0; j < r.stages.Count; j++)
			{
				StageData s = r.stages[j];
				if (GetStageCampaignProgress(s.campaign.region, s.campaign.order).mission1Completed)
				{
					lastStageCompleted = s;
				}
				else
				{
					break;
				}
			}
		}
		return lastStageCompleted;
	}

	/// <summary>
	/// Returns the first stage in region and stage order whose first mission is not done, or null
	/// when all are done.
	/// </summary>
	public StageData GetNextStageCampaignToComplete()
	{
		List<RegionData> stages = InventoryData.instance.regions;
		for (int i = 0; i < stages.Count; i++)
		{
			RegionData r = stages[i];
			for (int j = 0; j < r.stages.Count; j++)
			{
				StageData s = r.stages[j];
				if (!GetStageCampaignProgress(s.campaign.region, s.campaign.order).mission1Completed)
				{
					return s;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Counts fully completed regions from the start and stops at the first region with an
	/// unfinished stage.
	/// </summary>
	public int GetNumCampaignRegionsCompleted()
	{
		int br = 0;
		List<RegionData> stages = InventoryData.instance.regions;
		for (int i = 0; i < stages.Count; i++)
		{
			bool regionCompleted = true;
			RegionData r = stages[i];
			for (int j = 0; j < r.stages.Count; j++)
			{
				StageData s = r.stages[j];
				if (!s.GetCampaignProgress().mission1Completed)
				{
					regionCompleted = false;
					break;
				}
			}
			if (regionCompleted)
			{
				br++;
			}
			else
			{
				break;
			}
		}
		return br;
	}

	/// <summary>
	/// Counts completed stages in order and stops at the first unfinished one, so completed stages
	/// beyond it are not counted.
	/// </summary>
	public int GetNumStagesCampaignCompleted()
	{
		int numStagesCompleted = 0;
		List<RegionData> stages = InventoryData.instance.regions;
		for (int i = 0; i < stages.Count; i++)
		{
			bool regionCompleted = true;
			RegionData r = stages[i];
			for (int j = 0; j < r.stages.Count; j++)
			{
				StageData s = r.stages[j];
				if (s.GetCampaignProgress().mission1Completed)
				{
					numStagesCompleted++;
				}
				else
				{
					regionCompleted = false;
					break;
				}
			}
			if (!regionCompleted)
			{
				break;
			}
		}
		return numStagesCompleted;
	}

	/// <summary>
	/// A region is locked while the next stage to complete lies in an earlier region; once every
	/// stage is done, nothing is locked.
	/// </summary>
	public bool IsCampaignRegionLocked(int region)
	{
		StageData sd = GetNextStageCampaignToComplete();
		if (sd == null || sd.campaign.region >= region)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Rebuilds the six offers: up to two weapons for the next stage, one item from each of up to
	/// four gear types, padding from the weapon list, then random blueprint counts and a shuffle.
	/// </summary>
	public void RefreshBlackMarketBlueprints()
	{
		blackMarketBlueprints.Clear();

		List<PlayerItemData> tempResult  = new List<PlayerItemData>();
		// Reads the player level from the shared instance rather than from this object.
		int level = instance.level;

		List<WeaponData> weapons = InventoryData.instance.GetWeaponsOrderedByMaxDPS();
		WeaponData weaponPick0 = null;
		WeaponData weaponPick1 = null;

		// Takes the first two weapons, in the order given by GetWeaponsOrderedByMaxDPS, that are
		// unlocked for the player level and whose max-level DPS meets the next stage's
		// requirement.
		StageData stage = instance.GetNextStageCampaignToComplete();
		if (stage != null)
		{
			for (int i = 0; i < weapons.Count; i++) 
			{
				WeaponData weaponPick = weapons[i];

				if (level >= weaponPick.playerLevelToUnlock && weaponPick.GetDPS(weaponPick.maxLevel) >= stage.dpsRequired)
				{
					if (weaponPick0 == null)
					{
						weaponPick0 = weaponPick;
					}
					else if (weaponPick1 == null)
					{
						weaponPick1 = weaponPick;
					}
					else
					{
						break;
					}
				}
			}
		}

		// With no next stage, or too few qualifying weapons, the first two weapons of the list are
		// used.
		if (weaponPick0 == null)
		{
			weaponPick0 = weapons[0];
		}
		if (weaponPick1 == null)
		{
			weaponPick1 = weapons[1];
		}
		tempResult.Add(weaponPick0);
		tempResult.Add(weaponPick1);

		// Gear types considered for the remaining offers; a type counts as available when it has
		// an unlocked item that still needs blueprints.
		List<PlayerItemData.Type> itemTypes = new List<PlayerItemData.Type>()
		{
			PlayerItemData.Type.Head,
			PlayerItemData.Type.Armor,
			PlayerItemData.Type.Bandana,
			PlayerItemData.Type.Boots,
			PlayerItemData.Type.Glasses,
			PlayerItemData.Type.Grenade,
			PlayerItemData.Type.Legs,
			PlayerItemData.Type.Trunk
		};
		List<PlayerItemData.Type> availableItemTypes = new List<PlayerItemData.Type>();
		for (int i = 0; i < itemTypes.Count; i++) 
		{
			PlayerItemData.Type itemType = itemTypes[i];

			List<PlayerItemData> piss = InventoryData.instance.GetPlayerItemsByTypeOrderedByUnlockLevel(itemType);
			for (int j = 0; j < piss.Count; j++) 
			{
				PlayerItemData pi = piss[j];

				if (level >= pi.playerLevelToUnlock && pi.GetTotalBlueprintsForMaxUpgrade() > 0 && pi.GetRemainingBlueprintsForMaxUpgrade() > 0)
				{
					availableItemTypes.Add(itemType);
					break;
				}
			}
		}

		// Random types are removed until four remain, so the weapons and the gear together reach
		// at most six.
		while (availableItemTypes.Count > 4) 
		{
			availableItemTypes.RemoveAt(UnityEngine.Random.Range(0, availableItemTypes.Count));
		}
		// One random item per kept type, chosen among unlocked items that still need blueprints.
		for (int i = 0; i < availableItemTypes.Count; i++) 
		{
			PlayerItemData.Type itemType = availableItemTypes[i];

			List<PlayerItemData> piss = InventoryData.instance.GetPlayerItemsByTypeOrderedByUnlockLevel(itemType);
			List<PlayerItemData> validPiss = new List<PlayerItemData>();
			for (int j = 0; j < piss.Count; j++) 
			{
				PlayerItemData pis = piss[j];
				if (level >= pis.playerLevelToUnlock && pis.GetRemainingBlueprintsForMaxUpgrade() > 0)
				{
					validPiss.Add(pis);
				}
			}
			if (validPiss.Count > 0)
			{
				tempResult.Add(validPiss[UnityEngine.Random.Range(0, validPiss.Count)]);
			}
		}

		// Fills the remaining places with weapons in list order, skipping any already offered.
		int weaponIndex = 0;
		while (tempResult.Count < 6)
		{
			WeaponData weapon = weapons[weaponIndex];
			bool weaponAlreadyExists = false;
			for (int i = 0; i < tempResult.Count; i++) 
			{
				if (tempResult[i] == weapon)
				{
					weaponAlreadyExists = true;
					break;
				}
			}
			
			if (!weaponAlreadyExists)
			{
				tempResult.Add(weapon);
			}
			weaponIndex++;
		}

		for (int i = 0; i < tempResult.Count; i++) 
		{
			PlayerItemData pr = tempResult[i];
			BlackMarketBlueprint bl = new BlackMarketBlueprint();
			bl.itemIdent = pr.ident;

			// Random.Range with int arguments excludes the maximum, so this gives 1 to 5. Example:
			// roll 4 with 2 remaining gives 2; with 0 remaining the offer becomes 1 blueprint
			// marked sold.
			int rb = UnityEngine.Random.Range(1, 6);
			bl.numBlueprints = Mathf.Min(rb, pr.GetRemainingBlueprintsForMaxUpgrade());
			if (bl.numBlueprints > 0)
			{
				bl.sold = false;
			}
			else 
			{
				bl.numBlueprints = 1;
				bl.sold = true;
			}
			blackMarketBlueprints.Add(bl);
		}

		// Reorders the final list through the Shuffle extension, so offer positions do not follow
		// the build order.
		blackMarketBlueprints.Shuffle();
	}

	public TimeSpan GetRemainingTimeForRefreshingBlackMarketBlueprints()
	{
		return instance.GetRemainingTimeForTrigger(_keyTimeTriggerRefreshBlackMarket);
	}

	/// <summary>
	/// A missing or past trigger counts as due; the list is then regenerated and the trigger moved
	/// to the next 19:00 local time, and true is returned.
	/// </summary>
	public bool CheckBlackMarketBlueprintsRefresh()
	{
		TimeSpan timeSpan = this.GetRemainingTimeForRefreshingBlackMarketBlueprints();
		if (timeSpan.TotalSeconds <= 0)
		{
			this.RefreshBlackMarketBlueprints();
			this.SetTriggerForNextHourDayDate(_keyTimeTriggerRefreshBlackMarket, hourRefreshBlackMarket);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Filters without removing; RemoveBlueprintPendingRewards clears the same entries.
	/// </summary>
	public List<PendingReward> GetBlueprintPendingRewards()
	{
		return pendingRewards.FindAll((PendingReward r) => r.type == PendingReward.Type.Blueprint);
	}
	
	public List<PendingReward> GetCurrencyPendingRewards(CurrencyData.Type type)
	{
		return pendingRewards.FindAll((PendingReward r) => r.type == PendingReward.Type.Currency && r.currencyType == type);
	}

	/// <summary>
	/// Removes every blueprint reward regardless of item; the currency version removes only the
	/// given currency.
	/// </summary>
	public void RemoveBlueprintPendingRewards()
	{
		pendingRewards.RemoveAll((PendingReward r) => r.type == PendingReward.Type.Blueprint);
	}

	public void RemoveCurrencyPendingRewards(CurrencyData.Type type)
	{
		pendingRewards.RemoveAll((PendingReward r) => r.type == PendingReward.Type.Currency && r.currencyType == type);
	}

	/// <summary>
	/// Totals pending blueprints per item, then counts what exceeds each item's remaining need.
	/// Example: rewards of 3 and 4 for one item with 5 remaining give 2. Identifiers that no longer
	/// resolve are ignored.
	/// </summary>
	public int CalcScrapsFromBlueprintPendingRewards()
	{
		int numScraps = 0;

		List<PendingReward> pendingBlueprints = GetBlueprintPendingRewards();
		Dictionary<string, int> rewardsDictionary = new Dictionary<string, int>();
		for (int i = 0; i < pendingBlueprints.Count; i++) 
		{
			PendingReward pr = pendingBlueprints[i];
			if (rewardsDictionary.ContainsKey(pr.itemIdent))
			{
				rewardsDictionary[pr.itemIdent] += pr.quantity;
			}
			else
			{
				rewardsDictionary[pr.itemIdent] = pr.quantity;
			}
		}

		foreach (var pair in rewardsDictionary)
		{
			PlayerItemData item = InventoryData.instance.GetItemByIdent(pair.Key);
			if (item != null)
			{
				int remainingBlueprints = item.GetRemainingBlueprintsForMaxUpgrade();
				numScraps += Mathf.Max(0, pair.Value - remainingBlueprints);
			}
		}

		return numScraps;
	}

	/// <summary>
	/// Builds the active sequence, first-sequence entries if not yet finished followed by the
	/// normal crates with their intervals, and returns the entry steps ahead of the stored index,
	/// wrapping around. Example: first 3, normal 4, index 1, steps 2 gives position 3, the first
	/// normal crate.
	/// </summary>
	public CrateData.CrateConveyorBeltTimeSequence GetNextCrateConveyorBelt(int steps = 0)
	{
		InventoryData inv = InventoryData.instance;
		List<CrateData.CrateConveyorBeltTimeSequence> cratesSequence = new List<CrateData.CrateConveyorBeltTimeSequence>();

		if (!crateConveyorBeltFirstSequenceFinished)
		{
			for (int i = 0; i < inv.cratesConveyorBeltFirstSequence.Count; i++)
			{
				cratesSequence.Add(inv.cratesConveyorBeltFirstSequence[i]);
			}		
		}

		for (int i = 0; i < inv.cratesConveyorBeltNormalSequence.Count; i++)
		{
			CrateData.CrateConveyorBeltTimeSequence c = new CrateData.CrateConveyorBeltTimeSequence();
			c.crate = inv.cratesConveyorBeltNormalSequence[i];
			c.intervalInMinutes = inv.GetCrateByType(c.crate).conveyorBeltIntervalInMinutes;
			cratesSequence.Add(c);
		}

		// The modulo wraps steps past the end of the combined list back to its start.
		int cratesSequenceIndex = (crateConveyorBeltSequenceIndex + steps) % cratesSequence.Count;
		return cratesSequence[cratesSequenceIndex];
	}

	/// <summary>
	/// Advances the index; leaving the first sequence sets the finished flag and restarts at 0,
	/// which GetNextCrateConveyorBelt then reads as the first normal crate.
	/// </summary>
	public void UseNextCrateConveyorBelt()
	{
		crateConveyorBeltSequenceIndex ++;

		if (!crateConveyorBeltFirstSequenceFinished)
		{
			int firstSequenceLength = InventoryData.instance.cratesConveyorBeltFirstSequence.Count;
			if (crateConveyorBeltSequenceIndex >= firstSequenceLength)
			{
				crateConveyorBeltFirstSequenceFinished = true;
				crateConveyorBeltSequenceIndex = 0;
			}
		}
		else
		{
			crateConveyorBeltSequenceIndex = crateConveyorBeltSequenceIndex % InventoryData.instance.cratesConveyorBeltNormalSequence.Count;
		}

		// Read after the index moves, so the timer uses the interval of the crate that comes next.
		CrateData.CrateConveyorBeltTimeSequence crateSequence = GetNextCrateConveyorBelt();
		SetTriggerAddingMinutes(_keyTimeTriggerCrateConveyorBelt, crateSequence.intervalInMinutes);
	}

	public TimeSpan GetRemainingTimeForNextCrateConveyorBelt()
	{
		return GetRemainingTimeForTrigger(_keyTimeTriggerCrateConveyorBelt);
	}

	/// <summary>
	/// Moves the trigger to now plus half the remaining time. Example: 600 seconds left becomes now
	/// plus 300; an expired or missing trigger is left alone.
	/// </summary>
	public void CutRemainingTimeForNextCrateConveyorBeltByHalf()
	{
		TimeSpan ts = GetRemainingTimeForTrigger(_keyTimeTriggerCrateConveyorBelt);
		if (ts.TotalSeconds > 0)
		{
			SetTriggerAddingSeconds(_keyTimeTriggerCrateConveyorBelt, Mathf.FloorToInt((float)ts.TotalSeconds * 0.5f));
		}
	}

	/// <summary>
	/// Writes each trigger that parses to the Unity log; entries that fail to parse are skipped
	/// without a message.
	/// </summary>
	public void LogDateTriggers()
	{
		foreach (var pair in _dateTriggers)
		{
			string key              = pair.Key;
			DateTrigger dt           = pair.Value;
			DateTime triggerDateTime;
			if (System.DateTime.TryParse(dt.date, out triggerDateTime))
			{
				Debug.Log(key + ": " + triggerDateTime.ToString("HH:mm dd MMMM, yyyy"));
			}
		}
	}

	/// <summary>
	/// Same check as ExistsDateTrigger.
	/// </summary>
	public bool ContainsTrigger(string key)
	{
		return _dateTriggers.ContainsKey(key);
	}

	public bool ExistsDateTrigger(string key)
	{
		return _dateTriggers.ContainsKey(key);
	}

	/// <summary>
	/// True only when the stored time parses and now is strictly after it; a missing or unparsable
	/// trigger returns false here, whereas GetRemainingTimeForTrigger treats it as due.
	/// </summary>
	public bool IsDateTriggerReached(string key)
	{
		if (_dateTriggers.ContainsKey(key))
		{
			DateTrigger dt = _dateTriggers[key];
			DateTime triggerDateTime;
			if (System.DateTime.TryParse(dt.date, out triggerDateTime))
			{
				DateTime now = DateTime.Now;
				return now.CompareTo(triggerDateTime) > 0;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Dates are written with DateTime.ToString() and read back with DateTime.TryParse, both in the
	/// current culture's format; the result is negative once the trigger has passed.
	/// </summary>
	public TimeSpan GetRemainingTimeForTrigger(string key)
	{
		if (_dateTriggers.ContainsKey(key))
		{
			DateTrigger dt = _dateTriggers[key];
			DateTime triggerDateTime;
			if (DateTime.TryParse(dt.date, out triggerDateTime))
			{
				return triggerDateTime - DateTime.Now;
			}
		}

		// Zero for a missing or unparsable trigger, which the <= 0 checks in the Check methods
		// treat as due.
		return new TimeSpan(0);
	}
	
	/// <summary>
	/// Returns false with a default DateTime when the key is missing or the text does not parse.
	/// </summary>
	public bool GetDateTrigger(string key, out DateTime result)
	{
		if (_dateTriggers.ContainsKey(key))
		{
			DateTrigger dt = _dateTriggers[key];
			if (System.DateTime.TryParse(dt.date, out result))
			{
				return true;
			}
		}
		
		result = new DateTime();
		return false;
	}

	/// <summary>
	/// Replaces any existing trigger with the same key.
	/// </summary>
	public void SetDateTrigger(string key, DateTime time)
	{
		_dateTriggers[key] = new DateTrigger(key, time.ToString());
	}

	public void RemoveDateTrigger(string key)
	{
		_dateTriggers.Remove(key);
	}

	/// <summary>
	/// Schedules today at the given hour, or tomorrow if that hour has already started. Example:
	/// hour 19 at 18:00 gives today 19:00; at 19:00 or 20:30 it gives tomorrow 19:00.
	/// </summary>
	public void SetTriggerForNextHourDayDate(string key, int hour)
	{
		DateTime now          = System.DateTime.Now;
		DateTime nextDate     = new DateTime(now.Year, now.Month, now.Day, hour, 0, 0);
		if (now.Hour >= hour)
		{
			nextDate = nextDate.AddDays(1);
		}
		SetDateTrigger(key, nextDate);
	}

	public void SetTriggerNow(string key)
	{
		SetDateTrigger(key, System.DateTime.Now);
	}

	/// <summary>
	/// TimeSpan normalizes seconds above 59, so 5400 seconds sets the trigger 90 minutes ahead.
	/// </summary>
	public void SetTriggerAddingSeconds(string key, int numSeconds)
	{
		DateTime     now         	= System.DateTime.Now;
		TimeSpan	 timeSpan 		= new TimeSpan(0, 0, numSeconds);
		DateTime     newDateTime 	= now.Add(timeSpan);
		SetDateTrigger(key, newDateTime);
	}

	public void SetTriggerAddingMinutes(string key, int numMinutes)
	{
		SetTriggerAddingSeconds(key, numMinutes * 60);
	}

	public void SetTriggerAddingHours(string key, int numHours)
	{
		SetTriggerAddingSeconds(key, numHours * 3600);
	}

	/// <summary>
	/// Linear search by crate type; a missing type gets a new zero entry appended to the saved
	/// list, so even the read-only callers can add entries.
	/// </summary>
	private CrateOpening GetOrCreateVideoCrateOpening(CrateData.Type type)
	{
		for (int i = 0; i < videoCrateOpening.Count; i++) 
		{
			CrateOpening ocInfo = videoCrateOpening[i];
			if (ocInfo.crateType == type)
			{
				return ocInfo;
			}
		}

		CrateOpening ocInfoNew = new CrateOpening();
		ocInfoNew.crateType = type;
		ocInfoNew.openings = 0;
		videoCrateOpening.Add(ocInfoNew);
		return ocInfoNew;
	}

	/// <summary>
	/// Increments the counter for the type, creating it first if needed.
	/// </summary>
	public void AddVideoCrateOpening(CrateData.Type type)
	{
		CrateOpening ocInfo = GetOrCreateVideoCrateOpening(type);
		ocInfo.openings++;
	}

	public int GetNumVideoCrateOpenings(CrateData.Type type)
	{
		CrateOpening crateOpening = GetOrCreateVideoCrateOpening(type);
		return crateOpening.openings;
	}

	/// <summary>
	/// Sets the counter to 0 for each crate type in the inventory data.
	/// </summary>
	private void ResetCrateOpenings()
	{
		List<CrateData> crates = InventoryData.instance.crates;
		for (int i = 0; i < crates.Count; i++) 
		{
			CrateData c = crates[i];
			CrateOpening crateOpening = GetOrCreateVideoCrateOpening(c.type);
			crateOpening.openings = 0;
		}
	}

	public TimeSpan GetRemainingTimeForResettingCrateOpenings()
	{
		return instance.GetRemainingTimeForTrigger(_keyTimeTriggerResetCrateOpening);
	}

	/// <summary>
	/// Resets all counters and schedules the next reset at 19:00 local time when the trigger is due
	/// or missing; returns whether a reset happened.
	/// </summary>
	public bool CheckResetCrateOpenings()
	{
		TimeSpan timeSpan = this.GetRemainingTimeForResettingCrateOpenings();
		if (timeSpan.TotalSeconds <= 0)
		{
			this.ResetCrateOpenings();
			this.SetTriggerForNextHourDayDate(_keyTimeTriggerResetCrateOpening, hourResetCrateOpening);
			return true;
		}

		return false;
	}
}
