/*
 * Draws random item blueprints for one crate. It takes a snapshot of all player items from
 * InventoryData when built. Each draw filters that list by the player's level, the crate's rarity
 * range, an optional minimum rarity and an optional item type. It then picks one item by rarity
 * weight. Unless allowRepeatedItems is set, a picked item is removed, so later draws from the same
 * CrateLoot skip it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrateLoot
{
    private CrateData _crate;
    public bool allowRepeatedItems = false;

    private List<PlayerItemData> _items;

    public CrateLoot(CrateData crate)
    {
        _crate = crate;
        _items = InventoryData.instance.GetAllPlayerItems();

    }

    public List<PlayerItemData> GetAvailableItemList()
    {
        return GetAvailableItemList(RarityData.Type.Common, 0);
    }

    /// <summary>
    /// An item qualifies when the player level reaches its unlock level and its rarity lies inside
    /// the crate's min/max and at or above minRarityGuaranteed. It must also still have blueprints
    /// toward max upgrade.
    /// </summary>
    private List<PlayerItemData> GetAvailableItemList(RarityData.Type minRarityGuaranteed, PlayerItemData.Type itemType)
    {

        int playerLevel = PlayerStats.instance.level;
        List<PlayerItemData> items = new List<PlayerItemData>();

        for (int i = 0; i < _items.Count; i++)
        {
            PlayerItemData item = _items[i];
            if (playerLevel >= item.playerLevelToUnlock &&
                item.rarity >= _crate.minRarityLoot &&
                item.rarity <= _crate.maxRarityLoot &&
                item.rarity >= minRarityGuaranteed)
            {
                // An itemType of 0 means any type.
                if (itemType == 0 || item.GetItemType() == itemType)
                {
                    if (item.GetTotalBlueprintsForMaxUpgrade() > 0)
                    {
                        items.Add(item);
                    }
                }
            }
        }

        return items;

    }

    public Blueprint lootBlueprint()
    {
        return lootBlueprint(RarityData.Type.Common);
    }

    public Blueprint lootBlueprint(RarityData.Type minRarityGuaranteed)
    {
        return lootBlueprint(minRarityGuaranteed, 0);
    }

    public Blueprint lootBlueprint(RarityData.Type minRarityGuaranteed, PlayerItemData.Type type)
    {

        List<PlayerItemData> items = GetAvailableItemList(minRarityGuaranteed, type);

        List<KeyValuePair<PlayerItemData, int>> oddList = new List<KeyValuePair<PlayerItemData, int>>();
        int odd = 0;
        for (int i = 0; i < items.Count; i++)
        {
            PlayerItemData item = items[i];

            int itemOdd = 0;
            // Weights: Common 4, Rare 3, Epic 2, Legendary 1, and 1 for any other rarity. Weapons
            // then double, so a Common weapon weighs 8.
            switch (item.rarity)
            {
                case RarityData.Type.Common:
                    itemOdd = 4;
                    break;
                case RarityData.Type.Rare:
                    itemOdd = 3;
                    break;
                case RarityData.Type.Epic:
                    itemOdd = 2;
                    break;
                case RarityData.Type.Legendary:
                    itemOdd = 1;
                    break;
                default:
                    itemOdd = 1;
                    break;
            }

            if (item.GetItemType() == PlayerItemData.Type.Weapon) itemOdd *= 2;

            odd += itemOdd;

            oddList.Add(new KeyValuePair<PlayerItemData, int>(item, itemOdd));

        }

        Blueprint blueprint = null;

        if (odd > 0)
        {

            // Picks the first item whose running total exceeds rand. With a Common weapon (8)
            // followed by a Rare non-weapon (3), the total is 11, rand 0–7 picks the weapon and
            // 8–10 picks the Rare.
            int rand = Random.Range(0, odd);
            int cumulativeOdd = 0;
            for (int i = 0; i < oddList.Count; i++)
            {

                KeyValuePair<PlayerItemData, int> item = oddList[i];

                cumulativeOdd += item.Value;

                if (cumulativeOdd > rand)
                {

                    int quantity = 1;

                    // Items already at the crate's top rarity always give 1. Lower ones give 3
                    // with a 1-in-5 chance (rand == 4) and otherwise 1.
                    if (item.Key.rarity < _crate.maxRarityLoot)
                    {
                        quantity = Random.Range(0, 5) == 4 ? 3 : 1;
                    }

                    blueprint = Blueprint.CreatePlayerItemBlueprint(item.Key, quantity);

                    if (!allowRepeatedItems)
                    {
                        _items.Remove(item.Key);
                    }

                    break;
                }

            }

        }

        // When no item passed the filter, items is empty and the method returns null.
        if (blueprint == null && items.Count > 0)
        {
            blueprint = Blueprint.CreatePlayerItemBlueprint(items[Random.Range(0, items.Count)], 1);
        }

        return blueprint;

    }
}
