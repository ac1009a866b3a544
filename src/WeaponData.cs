/*
 * Weapon item data: firing, ammo, audio and reload settings, plus a damage model built on
 * per-level stats. GetMagDamage and GetMagDuration feed GetDPS, which in turn backs the current,
 * next and max DPS readings and RestrictionData's DPS check. Current and next levels come from
 * PlayerStats.instance. It also supplies fire-action keys and colours and the weapon's analytics
 * labels.
 */
using UnityEngine;
using SmartLocalization;
using System;

[CreateAssetMenu(fileName = "Weapon", menuName = "Data/Mambo/Item/Weapon", order = 1)]
public class WeaponData : PlayerItemData {
    
    public enum Category {
        SMG         = 10,
        Assault     = 20,
        Shotgun     = 30,
        RocketLauncher  = 40,
        FlameThrower    = 50
    }

    public enum FireAction {
        Automatic 		= 10, 
        Semiautomatic 	= 20,
        Pump 			= 30 
    }

	public bool canBeReloaded = true;
    public float fireAngleDispersion;
	public float rotationSpeed;
    public Category category;

    public FireAction fireAction;

    public AmmoData ammo;
    public Transform gun;
	public Transform burst;
    public float sourceOffset = 1f;

    [Header("Audio Clips")]
    public AudioClip audioClipOnFire;
    public AudioClip audioClipReloadPullMagazine;
    public AudioClip audioClipReloadPutMagazine;
    public AudioClip audioClipReloadPutCartridge;
    public AudioClip audioClipPump;
    
    public bool reloadOneByOne;

    public override Type GetItemType() {
        return Type.Weapon;
    }

	/// <summary>
	/// Maps each fire action to its localization key, or empty for an unlisted value so the public
	/// wrapper skips the lookup.
	/// </summary>
	static string GetFireActionKeyName(FireAction fireAction) {
		switch (fireAction) {
			case FireAction.Automatic: return "FireActionAutomatic";
			case FireAction.Semiautomatic: return "FireActionSemiAutomatic";
			case FireAction.Pump: return "FireActionPump";
		}
		return string.Empty;
	}

    public static string GetFireActionLocalizedName(FireAction fireAction) {
        string key = GetFireActionKeyName(fireAction);
        if (key != null && key.Length > 0) {
            return LanguageManager.Instance.GetTextValue(key);
        }
        return string.Empty;
    }

	public string GetFireActionKeyName() {
		return GetFireActionKeyName(this.fireAction);
	}

	public string GetFireActionLocalizedName() {
		return GetFireActionLocalizedName(this.fireAction);
	}

    /// <summary>
    /// Fixed colour per fire action, white for any other value.
    /// </summary>
    public Color GetFireActionTextColor() {
        switch (fireAction) {
            case FireAction.Automatic: return Color.yellow;
            case FireAction.Semiautomatic: return new Color(1,0.68f,0);
            case FireAction.Pump: return new Color(1,0.55f,0.48f);
        }
        return Color.white;
    }

    /// <summary>
    /// firePower times magSize, times 1 for single-shot ammo or 0.66 times the shot count
    /// otherwise. Example: firePower 10 and magSize 30 with 1 shot gives 300; magSize 6 with 8
    /// shots gives 10 * 6 * 5.28 = 316.8.
    /// </summary>
    public float GetMagDamage(int level) {
        PlayerItemData.PlayerItemLevelStats stats = GetStats(level);
		return (float)stats.firePower.value * (float)stats.magSize.value * ((ammo.shots == 1) ? 1 : 0.66f * ammo.shots);
    }

	/// <summary>
	/// Time to empty and reload a mag: automatic and semiautomatic fire take magSize times the fire
	/// interval, and pump takes 0.62 per round. Example: 30 rounds at 600 per minute take 3
	/// seconds, plus 1 for a full reload, so 4; one-by-one reload costs 0.36 plus 0.16 per round
	/// instead.
	/// </summary>
	public float GetMagDuration(int level) {
		PlayerItemData.PlayerItemLevelStats stats = GetStats(level);
		float ret = 0;
		if (this.fireAction == WeaponData.FireAction.Automatic || this.fireAction == WeaponData.FireAction.Semiautomatic) {
            ret += stats.magSize.value * stats.GetFireRate();
		} else if (this.fireAction == WeaponData.FireAction.Pump) {
			ret += 0.62f * stats.magSize.value;
		}
        if (this.reloadOneByOne) {
            ret += 0.2f + 0.16f * stats.magSize.value + 0.16f;
        } else {
            ret += 1;
        }
        return ret;
	}

	/// <summary>
	/// Rounds up damage per mag over mag time, so 300 over 4 seconds gives 75; a non-positive
	/// duration gives 0.
	/// </summary>
	public int GetDPS(int level) {
		float mag = GetMagDamage(level);
		float time = GetMagDuration(level);
		return (time > 0) ? Mathf.CeilToInt(mag / time) : 0;
	}

	/// <summary>
	/// Scales fire power to hit a target DPS: damage per unit of fire power is mag damage over fire
	/// power. Example: 75 DPS, 4 seconds, and 300 / 10 = 30 per unit gives ceil(75 * 4 / 30) = 10.
	/// </summary>
	public int CalcRequiredFirePowerForDPS(int level, int dps) {
		PlayerItemData.PlayerItemLevelStats stats = GetStats(level);
		float damagePerShot = GetMagDamage(level) / stats.firePower.value;
		return Mathf.CeilToInt(dps * GetMagDuration(level) / damagePerShot);
	}

    public int GetCurrentDPS() {
        return GetDPS(PlayerStats.instance.GetItemProgress(this.ident).level);
    }

    /// <summary>
    /// At or above the item's max level the next DPS equals the current one.
    /// </summary>
    public int GetNextDPS() {
        PlayerStats.PlayerItemProgress progress = PlayerStats.instance.GetItemProgress(this.ident);
        if (progress.level >= progress.item.maxLevel) {
            return GetDPS(progress.level);
        }
        return GetDPS(progress.level + 1);
    }

	public int GetMaxDPS() {
		return GetDPS(this.maxLevel);
	}

	/// <summary>
	/// Strips every "Weapon" occurrence from ident and lowercases the first remaining character.
	/// </summary>
	public override string GetDeltaDNAName() {
		string name = ident.Replace("Weapon", string.Empty);
		return char.ToLowerInvariant(name[0]) + name.Substring(1);
	}

	public override string GetDeltaDNAType() {
		return "ARMA";
	}

	/// <summary>
	/// Only SMG, Assault and Shotgun have labels; other categories return empty, leaving two
	/// adjacent hyphens in the transaction name.
	/// </summary>
	public string GetDeltaDNACategory() {
		switch (category) {
			case WeaponData.Category.SMG: return "smg";
			case WeaponData.Category.Assault: return "asalto";
			case WeaponData.Category.Shotgun: return "escopeta";
		}
		return string.Empty;
	}

    public override string GetDeltaDNATransactionName() {
        return string.Format("{0}-{1}-{2}", this.GetDeltaDNAName(), this.GetDeltaDNACategory(), RarityData.GetDeltaDNAName(this.rarity));
    }
};
