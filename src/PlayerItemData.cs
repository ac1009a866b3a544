/*
 * Defines the shared data asset for equippable player items: per-level stat blocks, skins that can
 * override the item's own sprites, materials and ribbon colour, and skills. Level stats live in
 * the stats list, where entry i holds level minLevel + i; GetStats maps a level to that index and
 * hands back a fresh default block when the level or index is out of range. Player progress from
 * PlayerStats.instance selects the current level and drives the blueprint totals. Subclasses
 * supply the item type and analytics labels. The localization helpers read text through
 * LanguageManager and colour names by rarity.
 */
using UnityEngine;
using SmartLocalization;
using System;
using System.Collections.Generic;

public abstract class PlayerItemData : ScriptableObject {

	/// <summary>
	/// Values are spaced by ten; GetItemTypeLocalizedName switches on them and returns an empty
	/// string for any value not listed.
	/// </summary>
	public enum Type {
        Armor 	= 10,
        Bandana = 20,
        Boots 	= 30,
        Glasses = 40,
        Grenade = 50,
        Head 	= 60,
        Legs 	= 70,
        Trunk 	= 80,
        Weapon 	= 90,
    };

    [Serializable]
    public class PlayerItemStatValue {
        public StatData.Type statType;
        public int value;

        public PlayerItemStatValue(StatData.Type type, int value) {
            this.statType = type;
            this.value = value;
        }

        /// <summary>
        /// Builds a new instance with the same type and value, so edits to the copy do not reach
        /// other.
        /// </summary>
        public static PlayerItemStatValue CreateWithCopy(PlayerItemStatValue other) {
            return new PlayerItemStatValue(other.statType, other.value);
        }
    };

    [Serializable]
    public class PlayerItemLevelStats {
        public PlayerItemStatValue[] stats;
        /// <summary>
        /// Blocks created as fallbacks by GetStats keep this default, so each missing level still
        /// counts 1 in the blueprint sums.
        /// </summary>
        public int blueprints = 1;
        public CurrencyPrice upgradePrice = new CurrencyPrice(CurrencyData.Type.Money, 1000);

        /// <summary>
        /// Starts with eleven zero-valued stats, one per listed type, so the named properties below
        /// find their entry without growing the array.
        /// </summary>
        public PlayerItemLevelStats() {
            stats = new PlayerItemStatValue[11];
            stats[0] = new PlayerItemStatValue(StatData.Type.Health, 0);
            stats[1] = new PlayerItemStatValue(StatData.Type.Armor, 0);
            stats[2] = new PlayerItemStatValue(StatData.Type.FirePower, 0);
            stats[3] = new PlayerItemStatValue(StatData.Type.FireShootsPerMinute, 0);
            stats[4] = new PlayerItemStatValue(StatData.Type.FireRange, 0);
            stats[5] = new PlayerItemStatValue(StatData.Type.MagSize, 0);
            stats[6] = new PlayerItemStatValue(StatData.Type.Speed, 0);
            stats[7] = new PlayerItemStatValue(StatData.Type.GrenadePower, 0);
            stats[8] = new PlayerItemStatValue(StatData.Type.NumGrenades, 0);
            stats[9] = new PlayerItemStatValue(StatData.Type.Luck, 0);
            stats[10] = new PlayerItemStatValue(StatData.Type.CriticalChance, 0);
        }

        /// <summary>
        /// Each property goes through GetStatByType, so reading a stat that is absent appends it
        /// with value 0 and changes stats.
        /// </summary>
        public PlayerItemStatValue health { get { return GetStatByType(StatData.Type.Health); } }
        public PlayerItemStatValue armor { get { return GetStatByType(StatData.Type.Armor); } }
        public PlayerItemStatValue firePower { get { return GetStatByType(StatData.Type.FirePower); } }
        public PlayerItemStatValue fireShootsPerMinute { get { return GetStatByType(StatData.Type.FireShootsPerMinute); } }
        public PlayerItemStatValue fireRange { get { return GetStatByType(StatData.Type.FireRange); } }
        public PlayerItemStatValue magSize { get { return GetStatByType(StatData.Type.MagSize); } }
        public PlayerItemStatValue speed { get { return GetStatByType(StatData.Type.Speed); } }
        public PlayerItemStatValue grenadePower { get { return GetStatByType(StatData.Type.GrenadePower); } }
        public PlayerItemStatValue numGrenades { get { return GetStatByType(StatData.Type.NumGrenades); } }
        public PlayerItemStatValue luck { get { return GetStatByType(StatData.Type.Luck); } }
        public PlayerItemStatValue criticalChance { get { return GetStatByType(StatData.Type.CriticalChance); } }

        /// <summary>
        /// Linear search returning the first entry of the type; on a miss the array is rebuilt one
        /// slot longer with a zero entry at the end, and that entry is returned so callers may
        /// write to it.
        /// </summary>
        public PlayerItemStatValue GetStatByType(StatData.Type type) {
            for (int i = 0; i < stats.Length; ++i) {
                if (stats[i].statType == type) {
                    return stats[i];
                }
            }
            PlayerItemStatValue[] statsAux = stats;
            stats = new PlayerItemStatValue[statsAux.Length + 1];
            for (int i = 0; i < statsAux.Length; ++i) {
                stats[i] = statsAux[i];
            }
            PlayerItemStatValue newStat = new PlayerItemStatValue(type, 0);
            stats[stats.Length - 1] = newStat;
            return newStat;
        }

        /// <summary>
        /// Seconds between shots: 600 shots per minute gives 60 / 600 = 0.1; zero or negative
        /// values are clamped to 1, giving 60.
        /// </summary>
        public float GetFireRate() {
            return 60.0f / Mathf.Max(1, fireShootsPerMinute.value);
        }

        /// <summary>
        /// Replaces stats with an array of fresh copies of other's entries, so the two blocks share
        /// no stat objects.
        /// </summary>
        public void Copy(PlayerItemLevelStats other) {
            this.stats = new PlayerItemStatValue[other.stats.Length];
            for (int i = 0; i < other.stats.Length; ++i) {
                this.stats[i] = PlayerItemStatValue.CreateWithCopy(other.stats[i]);
            }
            this.blueprints = other.blueprints;
        }

        public static PlayerItemLevelStats CreateWithCopy(PlayerItemLevelStats other) {
            // The default constructor's stat array is immediately replaced by Copy.
            PlayerItemLevelStats ret = new PlayerItemLevelStats();
            ret.Copy(other);
            return ret;
        }
    };

	[Serializable]
	public class PlayerItemSkinBox {
		public Material material;
		public Color color = Color.white;

		public PlayerItemSkinBox() {}
	};

    [Serializable]
    public class PlayerItemSkin {
        public string ident = string.Empty;
        public string keyName = string.Empty;
        
        [Space]

        public bool overrideSpriteName;
        [ConditionalHide("overrideSpriteName", true)]
        public string spriteName = string.Empty;
        public bool overrideSpriteMaterial;
        [ConditionalHide("overrideSpriteMaterial", true)]
        public Material spriteMaterial;

		[Space]

		public bool overrideCardSprite;
        [ConditionalHide("overrideCardSprite", true)]
        public Sprite cardSprite; 
        public bool overrideCardMaterial;
        [ConditionalHide("overrideCardMaterial", true)]
        public Material cardMaterial;

		[Space]

		public bool overridePreviewSprite;
        [ConditionalHide("overridePreviewSprite", true)]
        public Sprite previewSprite;
        public bool overridePreviewMaterial;
        [ConditionalHide("overridePreviewMaterial", true)]
        public Material previewMaterial;
        
		[Space]

		public bool overrideScrollSprite;
        [ConditionalHide("overrideScrollSprite", true)]
        public Sprite scrollSprite;
        public bool overrideScrollMaterial;
        [ConditionalHide("overrideScrollMaterial", true)]
        public Material scrollMaterial;

		[Space]

        public bool overrideRibbonColor;
        [ConditionalHide("overrideRibbonColor", true)]
        public Color ribbonColor = Color.white;

		[Space]

		public PlayerItemSkinBox skinBox = new PlayerItemSkinBox();
    };

	[Serializable]
	public class PlayerItemSkill {
		public SkillData data;
		public int value;

		public PlayerItemSkill() {}
	};

	public string ident;
	public string keyName;
	public int playerLevelToUnlock;
	public string keyDescription = string.Empty;
	public string keySubType = string.Empty;
	public Color colorSubType = Color.black;
	public CurrencyPrice blackMarketPrice = new CurrencyPrice(CurrencyData.Type.Money, 1000);
	/// <summary>
	/// Source of the reward from GetScrapQuantityRewardWhenMaxUpgradeReached.
	/// </summary>
	public int scrapPrice = 1000;
	public Material spriteMaterial;
	public string spriteName = string.Empty;
	public Sprite cardSprite;
	public Material cardMaterial;
	public Sprite previewSprite;
	public Material previewMaterial;
	public Sprite scrollSprite;
	public Material scrollMaterial;
	public List<PlayerItemSkin> skins;
	public List<PlayerItemSkill> skills = new List<PlayerItemSkill>();
	public RarityData.Type rarity = RarityData.Type.Common;
	
	/// <summary>
	/// minLevel and maxLevel bound the valid levels for GetStats and the blueprint loops.
	/// </summary>
	[HideInInspector]
	public int minLevel = 1;
	[HideInInspector]
	public int maxLevel = 1;
	/// <summary>
	/// Indexed by level minus minLevel, so entry 0 is minLevel.
	/// </summary>
	[HideInInspector]
	public List<PlayerItemLevelStats> stats = new List<PlayerItemLevelStats>();

    public bool isStageDPSFirePower;
    [ConditionalHide("isStageDPSFirePower", true)]
    public float stageDPSFirePowerFactor = 1.0f;

    public abstract Type GetItemType();
	abstract public string GetDeltaDNAName();
	abstract public string GetDeltaDNAType();

	/// <summary>
	/// Returns the first level block, or a new zero-stat block when the list is empty.
	/// </summary>
	public PlayerItemLevelStats GetDefaultStats() {
		if (stats.Count > 0) {
			return stats[0];
		}
		return new PlayerItemLevelStats();
	}

	/// <summary>
	/// Example: minLevel 1, maxLevel 5, level 3 gives index 2; levels outside 1..5 or an index
	/// beyond the list yield a new default block that is not stored in stats.
	/// </summary>
	public PlayerItemLevelStats GetStats(int level) {
		if (level < minLevel || level > maxLevel) {
			return new PlayerItemLevelStats();
		}

		int index = (level - minLevel);
		if (stats.Count > index) {
			return stats[index];
		}

		return new PlayerItemLevelStats();
	}

	/// <summary>
	/// Falls back to minLevel when the player has no progress entry for this ident.
	/// </summary>
	public PlayerItemLevelStats GetCurrentStats() {
		if (PlayerStats.instance.ExistsItemProgress(this.ident)) {
			PlayerStats.PlayerItemProgress progress = PlayerStats.instance.GetItemProgress(this.ident);
			return GetStats(progress.level);
		}
		return GetStats(this.minLevel);
	}

	/// <summary>
	/// minLevel 1 and maxLevel 5 give 5; a maxLevel below minLevel gives 0 rather than a negative
	/// count.
	/// </summary>
	public int GetNumLevels() {
		return Mathf.Max(0, maxLevel - minLevel + 1);
	}

	public PlayerStats.PlayerItemProgress GetProgress() {
		return PlayerStats.instance.GetItemProgress(this.ident);
	}

    /// <summary>
    /// Matches ident exactly; the default skin is returned on a miss only when requested and the
    /// skin list exists, otherwise null.
    /// </summary>
    public PlayerItemSkin GetSkinByIdent(string ident, bool returnsDefaultIfNotFound = false) {
        if (skins != null) {
            for (int i = 0; i < skins.Count; ++i) {
                PlayerItemSkin skin = skins[i];
                if (skin.ident.Equals(ident)) {
                    return skin;
                }
            }
            if (returnsDefaultIfNotFound) {
                return GetDefaultSkin();
            }
        }
        return null;
    }

    /// <summary>
    /// The first skin in the list counts as the default.
    /// </summary>
    public PlayerItemSkin GetDefaultSkin() {
        if (skins != null && skins.Count > 0) {
            return skins[0];
        }
        return null;
    }

	public int GetScrapQuantityRewardWhenMaxUpgradeReached() {
		// The division is done on ints before the cast, so scrapPrice 1000 gives 250 and 1003 also
		// gives 250.
		return Mathf.CeilToInt((float)(scrapPrice / 4));
	}

	/// <summary>
	/// Sums blueprints over every level from minLevel to maxLevel inclusive, using the fallback
	/// block's 1 for levels with no stored entry.
	/// </summary>
	public int GetTotalBlueprintsForMaxUpgrade() {
		int ret = 0;
		for (int i = this.minLevel; i <= this.maxLevel; ++i) {
			ret += GetStats(i).blueprints;
		}
		return ret;
	}

	/// <summary>
	/// A locked item counts from minLevel, an unlocked one from the level after its current one.
	/// Example: levels 1..3 each needing 5, current level 1 and 2 collected gives levels 2 and 3 =
	/// 10, minus 2 = 8; the result is never below 0.
	/// </summary>
	public int GetRemainingBlueprintsForMaxUpgrade() {
		int ret = 0;
		PlayerStats.PlayerItemProgress progress = GetProgress();
		int fromLevel = (progress.locked) ? this.minLevel : progress.level + 1;
		for (int i = fromLevel; i <= this.maxLevel; ++i) {
			ret += GetStats(i).blueprints;
		}
		return Mathf.Max(0, ret - progress.blueprintsCollected);
	}

	/// <summary>
	/// Requirement comes from the progress object itself; collected blueprints beyond it clamp the
	/// result to 0.
	/// </summary>
	public int GetRemainingBlueprintsForNextUpgrade() {
        PlayerStats.PlayerItemProgress itemProgress = GetProgress();
		int upgradeBlueprints = itemProgress.GetUpgradeBlueprintsRequired();
        return Mathf.Max(0, upgradeBlueprints - itemProgress.blueprintsCollected);
	}

    /// <summary>
    /// The Get...BySkin methods share one rule: a non-null skin with its override flag set wins,
    /// otherwise the item's own value is returned.
    /// </summary>
    public string GetSpriteNameBySkin(PlayerItemSkin skin) {
        if (skin != null && skin.overrideSpriteName) {
            return skin.spriteName;
        }
        return this.spriteName;
    }

    public Material GetSpriteMaterialBySkin(PlayerItemSkin skin) {
        if (skin != null && skin.overrideSpriteMaterial) {
            return skin.spriteMaterial;
        }
        return this.spriteMaterial;
    }

    public Sprite GetCardSpriteBySkin(PlayerItemSkin skin) {
        if (skin != null && skin.overrideCardSprite) {
            return skin.cardSprite;
        }
        return this.cardSprite;
    }
    
    public Material GetCardMaterialBySkin(PlayerItemSkin skin) {
        if (skin != null && skin.overrideCardMaterial) {
            return skin.cardMaterial;
        }
        return this.cardMaterial;
    }

    public Sprite GetPreviewSpriteBySkin(PlayerItemSkin skin) {
        if (skin != null && skin.overridePreviewSprite) {
            return skin.previewSprite;
        }
        return this.previewSprite;
    }

    public Material GetPreviewMaterialBySkin(PlayerItemSkin skin) {
        if (skin != null && skin.overridePreviewMaterial) {
            return skin.previewMaterial;
        }
        return this.previewMaterial;
    }

    public Sprite GetScrollSpriteBySkin(PlayerItemSkin skin) {
        if (skin != null && skin.overrideScrollSprite) {
            return skin.scrollSprite;
        }
        return this.scrollSprite;
    }

    public Material GetScrollMaterialBySkin(PlayerItemSkin skin) {
        if (skin != null && skin.overrideScrollMaterial) {
            return skin.scrollMaterial;
        }
        return this.scrollMaterial;
    }
    
    /// <summary>
    /// Without a skin override, bandanas use the ribbonColor read from this object cast to
    /// BandanaData, and other items use white.
    /// </summary>
    public Color GetRibbonColorBySkin(PlayerItemSkin skin) {
        if (skin != null && skin.overrideRibbonColor) {
            return skin.ribbonColor;
        }
        if (GetItemType() == PlayerItemData.Type.Bandana) {
            return (this as BandanaData).ribbonColor;
        }
        return Color.white;
    }

    public string GetLocalizedName() {
        return LanguageManager.Instance.GetTextValue(keyName);
    }
    
    /// <summary>
    /// Wraps the localized name in a colour tag using the colour of the RarityData found for this
    /// item's rarity.
    /// </summary>
    public string GetLocalizedNameTaggedWithRarityColor() {
        RarityData rarity = InventoryData.instance.GetRarityByType(this.rarity);
        return ColorConverter.TagStringWithColor(GetLocalizedName(), rarity.color);
    }

    /// <summary>
    /// Produces the localized type followed by the rarity-coloured name; with italic the whole text
    /// is wrapped in &lt;i&gt; tags and keeps a trailing space before the closing tag.
    /// </summary>
    public string GetLocalizedNameAndTypeTaggedWithRarityColor(bool italic = true) {
        string type = GetItemTypeLocalizedName(GetItemType());
        string name = GetLocalizedName();
        RarityData rarity = InventoryData.instance.GetRarityByType(this.rarity);
        if (italic) {
            return string.Format("<i>{0} {1} </i>", type, ColorConverter.TagStringWithColor(name, rarity.color));
        }
        return type + " " + ColorConverter.TagStringWithColor(name, rarity.color);
    }

    public string GetLocalizedDescription() {
        return LanguageManager.Instance.GetTextValue(keyDescription);
    }

    public string GetLocalizedSubType() {
        return LanguageManager.Instance.GetTextValue(keySubType);
    }

    public string GetItemTypeLocalizedName() {
        return GetItemTypeLocalizedName(GetItemType());
    }

    public static string GetItemTypeLocalizedName(PlayerItemData.Type itemType) {
        switch (itemType) {
            case Type.Armor:    return LanguageManager.Instance.GetTextValue("PlayerArmor");
            case Type.Bandana:  return LanguageManager.Instance.GetTextValue("PlayerBandana");
            case Type.Boots:    return LanguageManager.Instance.GetTextValue("PlayerBoots");
            case Type.Glasses:  return LanguageManager.Instance.GetTextValue("PlayerGlasses");
            case Type.Grenade:  return LanguageManager.Instance.GetTextValue("PlayerGrenade");
            case Type.Head:     return LanguageManager.Instance.GetTextValue("PlayerHead");
            case Type.Legs:     return LanguageManager.Instance.GetTextValue("PlayerLegs");
            case Type.Trunk:    return LanguageManager.Instance.GetTextValue("PlayerTrunk");
            case Type.Weapon:   return LanguageManager.Instance.GetTextValue("PlayerWeapon");
        }
        return string.Empty;
    }

    /// <summary>
    /// Fills the levels strictly between minLevel and maxLevel by interpolating each stat on the
    /// square of the level. Example: levels 1..3, level 2 gives factor (4 - 1) / (9 - 1) = 0.375,
    /// so a stat going from 0 to 80 becomes 30; the int cast truncates fractions. Levels without a
    /// stored block are written into throwaway defaults.
    /// </summary>
    public void _AutoMidRanges() {
        PlayerItemLevelStats minStats = GetStats(minLevel);
        PlayerItemLevelStats maxStats = GetStats(maxLevel);
        for (int i = minLevel + 1; i < maxLevel; ++i) {
            PlayerItemLevelStats midStats = GetStats(i);
            int smaller = minLevel * minLevel;
            int greater = maxLevel * maxLevel;
            int inter = i * i;
            float factor = Mathf.InverseLerp(smaller, greater, inter);
            // Looking up each type on the min and max blocks appends any missing type there with
            // value 0.
            foreach (PlayerItemStatValue s in midStats.stats) {
                s.value = (int)Mathf.Lerp(minStats.GetStatByType(s.statType).value, maxStats.GetStatByType(s.statType).value, factor);
            }
        }
    }

    /// <summary>
    /// Joins the subclass's analytics name and the rarity label with a hyphen; WeaponData overrides
    /// this to insert its category.
    /// </summary>
    public virtual string GetDeltaDNATransactionName() {
        return this.GetDeltaDNAName() + "-" + RarityData.GetDeltaDNAName(this.rarity);
    }
};
