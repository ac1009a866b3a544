/*
 * Describes one crate kind as an asset: its loot rarity bounds, unlock level, blueprint count and
 * the timers for free, video and conveyor-belt openings. Timer methods read and reset date
 * triggers held by PlayerStats.instance under freeCrateKey or videoCrateKey, so crates sharing a
 * key share one timer. LootCrate makes one CrateLoot over this asset and rolls numBlueprints
 * blueprints, raising the last roll's target to rarityGuaranteed when no earlier roll reached it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "Crate", menuName = "Data/Crate", order = 1)]
public class CrateData : ScriptableObject
{
    public enum Type
    {
        Classic = 10,
        Premium = 20,
        Epic = 30
    }

    [System.Serializable]
    public class CrateConveyorBeltTimeSequence
    {
        public Type crate;
        public int intervalInMinutes;
    }

    // Data.
    public string ident;
    public Type type;
    public string keyName;
    public RarityData.Type minRarityLoot = RarityData.Type.Common;
    public RarityData.Type maxRarityLoot = RarityData.Type.Common;
    public int playerLevelToUnlock;
    public int numBlueprints;
    public RarityData.Type rarityGuaranteed;
    [Header("Free")]
    public int freeCrateIntervalInMinutes;
    public string freeCrateKey;
    [Header("Video")]
    public int videoCrateIntervalInMinutes;
    public int videoCrateNumVideosPerDay;
    public string videoCrateKey;
    [Header("Conveyor belt")]
    public int conveyorBeltIntervalInMinutes;
    public CurrencyPrice conveyorBeltPrice;

    [Space]
    public Sprite sprite;
    public Transform preview;
    public Transform opening;
    public Transform conveyorBelt;
    public Color textColor;
    public CurrencyPrice price;

    public string GetLocalizedName()
    {
        return LanguageManager.Instance.GetTextValue(this.keyName);
    }

    public bool IsFreeCrateAvailable()
    {
        return false;
    }

    public TimeSpan GetRemainingTimeForNextFreeCrate()
    {
        // An interval of zero or less means this crate has no free timer, so the remaining time is
        // zero.
        if (this.freeCrateIntervalInMinutes > 0)
        {
            return PlayerStats.instance.GetRemainingTimeForTrigger(this.freeCrateKey);
        }
        return new TimeSpan(0);
    }

    public void ResetTimeForNextFreeCrate()
    {
        PlayerStats.instance.SetTriggerAddingMinutes(this.freeCrateKey, this.freeCrateIntervalInMinutes);
    }

    public bool IsVideoCrateAllowedToday()
    {
        return false;
    }

    public bool IsVideoCrateAvailable()
    {
        return false;
    }

    public TimeSpan GetRemainingTimeForNextVideoCrate()
    {
        // Example: with 3 videos per day and 3 openings already counted for this crate type, the
        // cap is reached and the wait until the daily count resets is returned instead of the
        // per-video timer.
        if (this.videoCrateIntervalInMinutes > 0)
        {
            // Check if it's within the cap.
            if (this.GetVideoCrateOpenings() < this.videoCrateNumVideosPerDay)
            {
                // Return remaining time until next one.
                return PlayerStats.instance.GetRemainingTimeForTrigger(this.videoCrateKey);
            }
            else
            {
                // Return remaining time until "next day".
                return PlayerStats.instance.GetRemainingTimeForResettingCrateOpenings();
            }
        }
        return new TimeSpan(0);
    }

    public void ResetTimeForNextVideoCrate()
    {
        PlayerStats.instance.SetTriggerAddingMinutes(this.videoCrateKey, this.videoCrateIntervalInMinutes);
    }

    public int GetVideoCrateOpenings()
    {
        // Openings are counted by crate type, not by asset, so two assets with the same type share
        // one daily count.
        return PlayerStats.instance.GetNumVideoCrateOpenings(this.type);
    }

    public bool IsUnlocked()
    {
        return PlayerStats.instance.level >= this.playerLevelToUnlock;
    }

    public List<Blueprint> LootCrate()
    {
        PlayerStats playerStats = PlayerStats.instance;

        // Loot the crate.
        CrateLoot crateLoot = new CrateLoot(this);
        crateLoot.allowRepeatedItems = false;
        List<Blueprint> lootedCrate = new List<Blueprint>();

        // Rolls numBlueprints - 1 times at minRarityLoot and leaves the last slot for the roll
        // below; with numBlueprints of 4 that is three rolls here, and with 0 or 1 this loop does
        // nothing.
        for (int i = 0; i < (this.numBlueprints - 1); i++)
        {
            lootedCrate.Add(crateLoot.lootBlueprint(this.minRarityLoot));
        }
        // A roll finds nothing once no eligible item is left.
        lootedCrate.RemoveAll(blueprint => blueprint == null);

        // Find out if we need to ensure a minimum rarity.
        RarityData.Type highestRarity = RarityData.Type.Common;
        // Rarity order comes from the integer values of RarityData.Type, so the highest rarity is
        // the largest value rolled.
        for (int i = 0; i < lootedCrate.Count; i++)
        {
            highestRarity = (RarityData.Type)Mathf.Max((int)highestRarity,
                (int)lootedCrate[i].playerItem.rarity);
        }

        // Example: if only Common items were rolled and rarityGuaranteed has a higher value, the
        // final roll targets rarityGuaranteed; otherwise it targets minRarityLoot like the rest.
        if ((int)highestRarity < (int)this.rarityGuaranteed)
        {
            lootedCrate.Add(crateLoot.lootBlueprint(this.rarityGuaranteed));
        }
        else
        {
            lootedCrate.Add(crateLoot.lootBlueprint(this.minRarityLoot));
        }

        // The final roll can also come back null, so the list may hold fewer than numBlueprints
        // entries.
        lootedCrate.RemoveAll(blueprint => blueprint == null);
        // Shuffle the list of blueprints.
        lootedCrate.Shuffle();

        return lootedCrate;
    }
}
