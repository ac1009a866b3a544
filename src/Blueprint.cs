/*
 * Describes one reward as either a player item's blueprints or an amount of a currency, and grants
 * it when collected. The two factory methods set the type together with the matching payload.
 * CollectReward either adds blueprints to the item's progress or, when the item needs no more
 * blueprints, pays scrap instead. It then marks the reward collected and raises an event. It also
 * builds a prize name string from the type, item and quantity.
 */
using System;
using UnityEngine;

[Serializable]
public class Blueprint
{
    /// <summary>
    /// Makes CollectReward pay scrap even when the item could still take blueprints.
    /// </summary>
    [HideInInspector] public bool forceCollectScaps = false;
    
    [ConditionalHide("blueprintType", (int)Type.PlayerItem, true)]
    public PlayerItemData playerItem;
    [ConditionalHide("blueprintType", (int)Type.Currency, true)]
    public CurrencyData.Type currency;

    public Blueprint.Type blueprintType = Type.Currency;
    public int quantity = 1;

    [HideInInspector]
    public CurrencyPrice discoveringSpent = new CurrencyPrice();

    private bool _isRewardCollected = false;
    public bool isRewardCollected
    {
        get { return _isRewardCollected; }
    }

    /// <summary>
    /// Stays 0 unless CollectReward took the scrap path, which is when CalcScrap fills it.
    /// </summary>
    private int _scrapRewardCollected = 0;

    public static Blueprint CreatePlayerItemBlueprint(PlayerItemData item, int quantity = 1)
    {
        Blueprint blueprint = new Blueprint();

        blueprint.blueprintType = Blueprint.Type.PlayerItem;
        blueprint.playerItem = item;
        blueprint.quantity = quantity;

        return blueprint;
    }

    public static Blueprint CreateCurrencyBlueprint(CurrencyData.Type type, int quantity)
    {
        Blueprint blueprint = new Blueprint();

        blueprint.blueprintType = Blueprint.Type.Currency;
        blueprint.currency = type;
        blueprint.quantity = quantity;

        return blueprint;
    }

    public int GetScrapRewardCollected()
    {
        return _scrapRewardCollected;
    }

    private void CalcScrap()
    {
        _scrapRewardCollected = playerItem.GetScrapQuantityRewardWhenMaxUpgradeReached() * quantity;
    }

    public void CollectReward()
    {
        switch (blueprintType)
        {
            case Blueprint.Type.PlayerItem:

                PlayerStats.PlayerItemProgress itemProgress = playerItem.GetProgress();

                // Scrap equals the item's per-blueprint scrap reward times quantity. For example,
                // 5 scrap per blueprint with a quantity of 3 pays 15 scrap.
                if (itemProgress.item.GetRemainingBlueprintsForMaxUpgrade() == 0 || forceCollectScaps)
                {
                    CalcScrap();
                    CurrencyManager.instance.AddCurrency(CurrencyData.Type.Scrap, _scrapRewardCollected);
                }
                else
                {
                    itemProgress.AddBlueprints(quantity);
                }

                break;
            case Blueprint.Type.Currency:
                CurrencyManager.instance.AddCurrency(currency, quantity);
                break;
        }

        // Set on both branches, after the grant and before listeners run, so handlers see the
        // reward as collected.
        _isRewardCollected = true;

        EventManager.instance.onBlueprintRewardCollected.Invoke(this);
    }

    public string GetDeltaDNAPrizeName()
    {
        string type = string.Empty;
        string item = string.Empty;

        switch (this.blueprintType)
        {
            case Type.PlayerItem:

                type = playerItem.GetDeltaDNAType();
                item = playerItem.GetDeltaDNAName();

                break;
            case Type.Currency:

                switch (currency)
                {
                    case CurrencyData.Type.Gold:
                        type = "PREMIUM";
                        item = "GEM";
                        break;
                    case CurrencyData.Type.Money:
                        type = "GRIND";
                        item = "COIN";
                        break;
                    case CurrencyData.Type.Scrap:
                        type = "COMPENSACION";
                        item = "SCRAP";
                        break;
                    default:
                        break;
                }

                break;
        }

        // For example, Money with a quantity of 50 gives "GRIND_COIN_50". A currency with no case,
        // such as Energy, leaves both parts empty, giving "__50".
        return $"{type}_{item}_{quantity}";
    }

    public enum Type
    {
        PlayerItem = 10,
        Currency = 20
    }
}
