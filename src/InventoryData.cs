/*
 * Holds the game's whole content catalogue in one asset, which the static instance property loads
 * lazily from Resources, and answers lookups over it. Most lookups scan a list and return the
 * first match or null. Item queries build upcast PlayerItemData copies of the per-slot lists, and
 * the sorting methods sort copies so the stored lists keep their inspector order. GetItemByIdent
 * keeps a static dictionary built once from GetAllPlayerItems, the stage methods chain regions,
 * stages and special events into play order, and every IAP helper starts from GetAvailableIAPs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[CreateAssetMenu(fileName = "PlayerInventory", menuName = "Data/Mambo/Inventory", order = 1)]
public class InventoryData : ScriptableObject
{
	public CanvasLoading canvasLoadingPrefab;

	[Space]
	public bool isTestABEnabled;
	public int testABEditorValue;

	[Space]
	public List<CurrencyData> currencies;
	public List<RegionData> regions;
	public List<RangeData> ranges;
	public List<StatData> stats;
	public List<IAPData> iaps;
	public List<CrateData> crates;
	public List<CrateData.CrateConveyorBeltTimeSequence> cratesConveyorBeltFirstSequence;
	public List<CrateData.Type> cratesConveyorBeltNormalSequence;
	public List<VehicleData> vehicles;
	public List<WeaponPowerUpData> weaponPowerUps;
	public List<RarityData> rarities;
	public List<EnemyData> enemies;
	public List<SpecialEventData> specialEvents;

	[Space]
	[Header("Player")]

	public HeadData defaultHead;
	public List<HeadData> heads = new List<HeadData>();

	[Space]
	public GlassesData defaultGlasses;
	public List<GlassesData> glasses = new List<GlassesData>();

	[Space]
	public TrunkData defaultTrunk;
	public List<TrunkData> trunks = new List<TrunkData>();

	[Space]
	public ArmorData defaultArmor;
	public List<ArmorData> armors = new List<ArmorData>();

	[Space]
	public BandanaData defaultBandana;
	public List<BandanaData> bandanas = new List<BandanaData>();

	[Space]
	public LegsData defaultLegs;
	public List<LegsData> legs = new List<LegsData>();

	[Space]
	public BootsData defaultBoots;
	public List<BootsData> boots = new List<BootsData>();

	[Space]
	public WeaponData defaultWeapon;
	public List<WeaponData> weapons = new List<WeaponData>();

	[Space]
	public GrenadeData defaultGrenade;
	public List<GrenadeData> grenades = new List<GrenadeData>();

    #region Singleton

    /// <summary>
    /// Stays null when no asset exists at the load path, so each access then retries
    /// Resources.Load.
    /// </summary>
    static InventoryData _instance = null;
	
	public static InventoryData instance
	{
		get
		{
			if(_instance == null)
			{
				// Path is relative to a Resources folder; an asset there of another type also
				// yields null.
				_instance = Resources.Load<InventoryData>("Data/Inventory");
			}
			return _instance;
		}
	}

	#endregion

	/// <summary>
	/// Returns the first currency with a matching type, so a later duplicate is never found; null
	/// when none match.
	/// </summary>
	public CurrencyData GetCurrencyByType(CurrencyData.Type type)
	{
		foreach(CurrencyData ret in currencies)
		{
			if(ret.type == type)
			{
				return ret;
			}
		}
		return null;
	}

	/// <summary>
	/// Same first-match-or-null scan as GetCurrencyByType, over enemies.
	/// </summary>
	public EnemyData GetEnemyByType(Enemy.Type type)
	{
		foreach(EnemyData ret in enemies)
		{
			if(ret.type == type)
			{
				return ret;
			}
		}
		return null;
	}

	/// <summary>
	/// Concatenates the slot lists in a fixed order, heads through grenades; a default* field is
	/// included only if it also appears in its list. GetItemByIdent relies on this order when
	/// idents repeat.
	/// </summary>
	public List<PlayerItemData> GetAllPlayerItems()
	{
		List<PlayerItemData> ret = new List<PlayerItemData>();

		ret.AddRange(heads.ConvertAll(x => (PlayerItemData)x ) );
		ret.AddRange(glasses.ConvertAll(x => (PlayerItemData)x ) );
		ret.AddRange(trunks.ConvertAll(x => (PlayerItemData)x ) );
		ret.AddRange(armors.ConvertAll(x => (PlayerItemData)x ) );
		ret.AddRange(bandanas.ConvertAll(x => (PlayerItemData)x ) );
		ret.AddRange(legs.ConvertAll(x => (PlayerItemData)x ) );
		ret.AddRange(boots.ConvertAll(x => (PlayerItemData)x ) );
		ret.AddRange(weapons.ConvertAll(x => (PlayerItemData)x ) );
		ret.AddRange(grenades.ConvertAll(x => (PlayerItemData)x ) );

		return ret;
	}

	/// <summary>
	/// Builds a new upcast list for the slot, so callers may sort or edit it without touching the
	/// stored list; a type with no case below returns null.
	/// </summary>
	public List<PlayerItemData> GetPlayerItemsByType(PlayerItemData.Type type)
	{
		List<PlayerItemData> ret = null;
		switch (type) 
		{
			case PlayerItemData.Type.Head:
				ret = heads.ConvertAll(x => (PlayerItemData)x );
				break;
			case PlayerItemData.Type.Armor:
				ret = armors.ConvertAll(x => (PlayerItemData)x );
				break;
			case PlayerItemData.Type.Bandana:
				ret = bandanas.ConvertAll(x => (PlayerItemData)x );
				break;
			case PlayerItemData.Type.Boots:
				ret = boots.ConvertAll(x => (PlayerItemData)x );
				break;
			case PlayerItemData.Type.Glasses:
				ret = glasses.ConvertAll(x => (PlayerItemData)x );
				break;
			case PlayerItemData.Type.Legs:
				ret = legs.ConvertAll(x => (PlayerItemData)x );
				break;
			case PlayerItemData.Type.Trunk:
				ret = trunks.ConvertAll(x => (PlayerItemData)x );
				break;
			case PlayerItemData.Type.Weapon:
				ret = weapons.ConvertAll(x => (PlayerItemData)x );
				break;
			case PlayerItemData.Type.Grenade:
				ret = grenades.ConvertAll(x => (PlayerItemData)x );
				break;
		}
		return ret;
	}

	public List<PlayerItemData> GetPlayerItemsByTypeOrderedByUnlockLevel(PlayerItemData.Type type)
	{
		// type must be one that GetPlayerItemsByType handles, because a null list cannot be
		// sorted.
		List<PlayerItemData> ret = GetPlayerItemsByType(type);
		
		//default items need to be at the beginning
		ret.Sort(delegate(PlayerItemData a, PlayerItemData b) { 
			// Items whose default stats need zero blueprints sort first; the rest, and ties within
			// either group, go by unlock level, then by rarity. Example: levels 3 and 5, both with
			// nonzero blueprints, give 3 - 5 = -2, so the level-3 item comes first.
			PlayerItemData.PlayerItemLevelStats aStatus = a.GetDefaultStats();
			PlayerItemData.PlayerItemLevelStats bStatus = b.GetDefaultStats();

			if(aStatus.blueprints == 0 && bStatus.blueprints != 0) 
			{
				return -1;
			}
			else if(aStatus.blueprints != 0 && bStatus.blueprints == 0)
			{
				return 1;
			}
			else if(a.playerLevelToUnlock == b.playerLevelToUnlock)
			{
				// Equal levels compare the rarity enum's numeric values, lower first.
				return (int)a.rarity - (int)b.rarity;
			}

			return a.playerLevelToUnlock - b.playerLevelToUnlock;
		});

		return ret;
	}

	public string[] GetHeadsName()
	{
		// Entry i is the localized name of heads[i], so indexes line up with the list; the other
		// name getters below follow the same pattern.
		string[] ret = new string[heads.Count];
		for (int i = 0; i < heads.Count; i++)
		{
			ret[i] = heads[i].GetLocalizedName();
		}
		return ret;
	}

	public string[] GetGlassesName()
	{
		string[] ret = new string[glasses.Count];
		for (int i = 0; i < glasses.Count; i++)
		{
			ret[i] = glasses[i].GetLocalizedName();
		}
		return ret;
	}

	public string[] GetTrunksName()
	{
		string[] ret = new string[trunks.Count];
		for (int i = 0; i < trunks.Count; i++)
		{
			ret[i] = trunks[i].GetLocalizedName();
		}
		return ret;
	}

	public string[] GetArmorsName()
	{
		string[] ret = new string[armors.Count];
		for (int i = 0; i < armors.Count; i++)
		{
			ret[i] = armors[i].GetLocalizedName();
		}
		return ret;
	}
	
	public string[] GetBandanasName()
	{
		string[] ret = new string[bandanas.Count];
		for (int i = 0; i < bandanas.Count; i++)
		{
			ret[i] = bandanas[i].GetLocalizedName();
		}
		return ret;
	}

	public string[] GetLegsName()
	{
		string[] ret = new string[legs.Count];
		for (int i = 0; i < legs.Count; i++)
		{
			ret[i] = legs[i].GetLocalizedName();
		}
		return ret;
	}
	
	public string[] GetBootsName()
	{
		string[] ret = new string[boots.Count];
		for (int i = 0; i < boots.Count; i++)
		{
			ret[i] = boots[i].GetLocalizedName();
		}
		return ret;
	}

	/// <summary>
	/// Weapon key names fill the start, and with includePowerUps the power-up key names follow at
	/// offset weapons.Count. Example: 4 weapons and 2 power-ups give a 6-entry array with the
	/// power-ups at indexes 4 and 5.
	/// </summary>
	public string[] GetWeaponsKeyName(bool includePowerUps = false)
	{
		string[] ret = new string[weapons.Count + (includePowerUps? weaponPowerUps.Count : 0)];
		for (int i = 0; i < weapons.Count; i++)
		{
			ret[i] = weapons[i].keyName;
		}
		if(includePowerUps)
		{
			var offset = weapons.Count;
			for (int i = 0; i < weaponPowerUps.Count; i++)
			{
				ret[offset + i] = weaponPowerUps[i].keyName;
			}
		}
		return ret;
	}

	public List<WeaponData> GetWeaponsOrderedByMaxDPS()
	{
		// Sorts a copy so the stored weapons list keeps its order; the result is ascending, lowest
		// max DPS first.
		List<WeaponData> ret = new List<WeaponData>(weapons);

		ret.Sort(delegate(WeaponData a, WeaponData b) { 
			return a.GetMaxDPS() - b.GetMaxDPS();
		});

		return ret;
	}

	public string[] GetGrenadesName()
	{
		string[] ret = new string[grenades.Count];
		for (int i = 0; i < grenades.Count; i++)
		{
			ret[i] = grenades[i].GetLocalizedName();
		}
		return ret;
	}

	/// <summary>
	/// Static, so every InventoryData shares this index and it is built only once; items added to
	/// the lists afterwards are not found.
	/// </summary>
	static Dictionary<string, PlayerItemData> _allItems;

	public PlayerItemData GetItemByIdent(string ident)
	{
		if(_allItems == null)
		{
			_allItems = new Dictionary<string, PlayerItemData>();
			List<PlayerItemData> allItems = GetAllPlayerItems();
			for(var i = 0; i < allItems.Count; i++)
			{
				PlayerItemData item = allItems[i];
				// Indexer assignment lets a later item overwrite an earlier one with the same
				// ident, so with duplicates the one later in GetAllPlayerItems order wins.
				_allItems[item.ident] = item;
			}
		}
		
		// Unknown idents return null.
		if(_allItems.ContainsKey(ident)) return _allItems[ident];

		return null;
	}

	public RegionData GetRegionByOrder(int order)
	{
		foreach(RegionData ret in regions)
		{
			if(ret.order == order)
			{
				return ret;
			}
		}
		return null;
	}

	/// <summary>
	/// Walks region orders 1, 2, 3 and so on until a number has no region, and inside each region
	/// walks stage orders from 1 until a stage is missing. Example: regions with orders 1, 2 and 4
	/// yield only the stages of regions 1 and 2.
	/// </summary>
	public List<StageData> GetCampaignStagesInOrder()
	{
		List<StageData> ret = new List<StageData>();

		int regionOrder = 1;
		while(true)
		{
			var region = GetRegionByOrder(regionOrder);

			if(region == null) break;

			var stageOrder = 1;
			while(true)
			{
				var stage = region.GetStageByOrder(stageOrder);

				if(stage == null) break;

				ret.Add(stage);

				stageOrder++;
			}

			regionOrder++;
		}

		return ret;
	}

	public List<StageData> GetAllStages()
	{
		List<StageData> ret = new List<StageData>();

		// Campaign stages come first, then the special-event stages.
		ret.AddRange(GetCampaignStagesInOrder());
		ret.AddRange(GetSpecialEventStagesOrderedByUnlockLevel());

		return ret;
	}

	/// <summary>
	/// Each event adds three entries, easy, normal, then hard, so event k's stages sit at indexes
	/// 3k to 3k+2; unset stage fields are added as null.
	/// </summary>
	public List<StageData> GetSpecialEventStagesOrderedByUnlockLevel()
	{
		List<StageData> ret = new List<StageData>();

		List<SpecialEventData> orderedList = GetSpecialEventsOrderedByUnlockLevel();

		for(var i = 0; i < orderedList.Count; i++)
		{
			SpecialEventData se = orderedList[i];
			ret.Add(se.stageEasy);
			ret.Add(se.stageNormal);
			ret.Add(se.stageHard);
		}

		return ret;
	}

	public List<SpecialEventData> GetSpecialEventsOrderedByUnlockLevel()
	{
		// Sorts a copy by unlock level, ascending; List.Sort is not stable, so events that share a
		// level have no fixed order.
		List<SpecialEventData> ret = new List<SpecialEventData>(specialEvents);
		
		ret.Sort(delegate(SpecialEventData a, SpecialEventData b) { 
			return a.playerLevelToUnlock - b.playerLevelToUnlock;
		});

		return ret;
	}

	/// <summary>
	/// Returns the first range whose level equals the argument, or null; the type lookups below
	/// scan their lists the same way.
	/// </summary>
	public RangeData GetRangeByLevel(int level)
	{
		for (int i = 0; i < ranges.Count; i++)
		{
			if(ranges[i].level == level)
			{
				return ranges[i];
			}
		}
		return null;
	}

	public StatData GetStatByType(StatData.Type type)
	{
		for (int i = 0; i < stats.Count; i++)
		{
			if(stats[i].type == type)
			{
				return stats[i];
			}
		}
		return null;
	}

	public CrateData GetCrateByType(CrateData.Type type)
	{
		for (int i = 0; i < crates.Count; i++)
		{
			if(crates[i].type == type)
			{
				return crates[i];
			}
		}
		return null;
	}

	public VehicleData GetVehicleByType(VehicleData.Type type)
	{
		for (int i = 0; i < vehicles.Count; i++)
		{
			if(vehicles[i].type == type)
			{
				return vehicles[i];
			}
		}
		return null;
	}

	public RarityData GetRarityByType(RarityData.Type type)
	{
		for (int i = 0; i < rarities.Count; i++)
		{
			if(rarities[i].type == type)
			{
				return rarities[i];
			}
		}
		return null;
	}

	public List<IAPData> GetAvailableIAPs()
	{
		// Reads the list through the singleton instance rather than this object, then keeps the
		// entries whose IsAvailable returns true.
		List<IAPData> all = instance.iaps;

		List<IAPData> ret = new List<IAPData>();

		for (int i = 0; i < all.Count; i++)
		{
			IAPData iapData = all[i];
			if(iapData.IsAvailable())
			{
				ret.Add(iapData);
			}
		}

		return ret;
	}

	public List<IAPData> GetAvailableGoldIAPs()
	{
		List<IAPData> iaps = GetAvailableIAPs();

		List<IAPData> ret = new List<IAPData>();
		
		for (int i = 0; i < iaps.Count; i++)
		{
			IAPData iapData = iaps[i];
			// Keeps only available Gold IAPs; GetAvailableMoneyIAPs below does the same for Money.
			if(iapData.iapType == IAPData.Type.Gold)
			{
				ret.Add(iapData);
			}
		}
		
		return ret;
	}

	public List<IAPData> GetAvailableMoneyIAPs()
	{
		List<IAPData> iaps = GetAvailableIAPs();
		
		List<IAPData> ret = new List<IAPData>();
		
		for (int i = 0; i < iaps.Count; i++)
		{
			IAPData iapData = iaps[i];
			if(iapData.iapType == IAPData.Type.Money)
			{
				ret.Add(iapData);
			}
		}
		
		return ret;
	}

	public List<IAPData> GetAvailableIAPsIncludingItem(PlayerItemData item)
	{
		List<IAPData> iaps = GetAvailableIAPs();

		List<IAPData> ret = new List<IAPData>();
		
		for (int i = 0; i < iaps.Count; i++)
		{
			IAPData iapData = iaps[i];
			// Only Pack IAPs are checked; the break adds an IAP once even when several of its
			// blueprints reference the item.
			if(iapData.iapType == IAPData.Type.Pack)
			{
				for (int j = 0; j < iapData.pack.blueprints.Count; j++) 
				{
					// Matches the same asset object, so a different asset with an equal ident does
					// not count.
					if(iapData.pack.blueprints[j].playerItem == item)
					{
						ret.Add(iapData);
						break;
					}
				}
			}
		}
		
		return ret;
	}
}
