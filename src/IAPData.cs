/*
 * An asset for one in-app purchase: store product ids, unlock level, what it grants (a currency
 * value or a pack of money, gold and blueprints) and optional limited-time and dependency rules.
 * Availability is worked out from PlayerStats.instance, where ident is both the date-trigger key
 * and the entry in the purchased list. ResetLimitedOfferTime starts the timer, IsAvailable and
 * IsLimitedTimeOfferLastChance read it, and RemoveLimitedOfferTime deletes it.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "IAP", menuName = "Data/IAP", order = 1)]
public class IAPData : ScriptableObject
{
    public enum Type
    {
        Money = 5,
        Gold = 10,
        Pack = 20
    }
    [System.Serializable]
    public class Pack
    {
        public int money;
        public int gold;
        public List<Blueprint> blueprints = new List<Blueprint>();
    }

    // Data.
    public string ident;
    public string iosProductId;
    public string androidProductId;
    public string keyName;
    public int playerLevelToUnlock;
    public Transform iconPrefab;
    public bool isLimitedTimeOffer;
    [ConditionalHide("isLimitedTimeOffer", true, false)]
    public int limitedTimeOfferDuration;
    [ConditionalHide("isLimitedTimeOffer", true, false)]
    public int limitedTimeOfferDiscount = 50;
    public Type iapType;
    [ConditionalHide("iapType", 20, true)]
    public Pack pack = new Pack();
    [ConditionalHide("iapType", 10, 5, true)]
    public int value;
    [ConditionalHide("iapType", 10, 5, true)]
    public int oneTimeBonusValue;
    public bool useIAPDependency;
    [ConditionalHide("useIAPDependency", true, false)]
    public IAPData iapDependencyData;
    [ConditionalHide("useIAPDependency", true, false)]
    public int iapDependencyWaitTime;
    public bool canBePurchasedMultipleTimes = true;

    public string GetLocalizedName()
    {
        return LanguageManager.Instance.GetTextValue(this.keyName);
    }

    public bool IsAvailable()
    {
        // All four conditions must hold. For a dependent offer, ResetLimitedOfferTime adds
        // iapDependencyWaitTime to the timer, so the offer appears once the remaining time falls
        // below limitedTimeOfferDuration: with a duration of 3600 and a wait of 600, the trigger
        // starts 4200 seconds ahead and the offer shows after 600 of them. A limited offer also
        // needs time left or a last-chance state.
        return
            this.IsUnlocked() == true &&
            (this.canBePurchasedMultipleTimes == true ||
             this.HasBeenPurchasedBefore() == false) &&
            (this.useIAPDependency == false ||
             this.GetRemainingLimitedOfferTime().TotalSeconds < this.limitedTimeOfferDuration) &&
             (this.isLimitedTimeOffer == false ||
              this.GetRemainingLimitedOfferTime().TotalSeconds > 0 ||
              this.IsLimitedTimeOfferLastChance() == true);
    }

    public bool IsUnlocked()
    {
        // A level of 0 means always unlocked and skips the PlayerStats lookup.
        return (this.playerLevelToUnlock == 0 || PlayerStats.instance.level >= this.playerLevelToUnlock);
    }

    public System.TimeSpan GetRemainingLimitedOfferTime()
    {
        if (this.isLimitedTimeOffer == true &&
            this.limitedTimeOfferDuration > 0)
        {
            return PlayerStats.instance.GetRemainingTimeForTrigger(this.ident);
        }
        return new System.TimeSpan(0);
    }

    public bool IsLimitedTimeOfferLastChance()
    {
        // Last chance means the timer has run out while its trigger still exists, so the offer
        // stays available until RemoveLimitedOfferTime deletes the trigger.
        return (this.GetRemainingLimitedOfferTime().TotalSeconds <= 0 &&
                PlayerStats.instance.ExistsDateTrigger(this.ident));
    }

    public void ResetLimitedOfferTime()
    {
        if (this.isLimitedTimeOffer == true &&
            this.limitedTimeOfferDuration > 0)
        {
            int duration = this.limitedTimeOfferDuration;
            if (this.useIAPDependency == true)
            {
                duration += this.iapDependencyWaitTime;
            }

            PlayerStats.instance.SetTriggerAddingSeconds(this.ident, duration);
        }
    }

    public void RemoveLimitedOfferTime()
    {
        PlayerStats.instance.RemoveDateTrigger(this.ident);
    }

    public int GetValueIncludingOneTimeBonusIfAvailable()
    {
        // The one-time bonus is added only while ident is absent from purchasedIAPs.
        return this.value + (this.HasBeenPurchasedBefore() == false ? this.oneTimeBonusValue : 0);
    }

    public bool HasBeenPurchasedBefore()
    {
#pragma warning disable 0618
        return PlayerStats.instance.purchasedIAPs.Contains(this.ident);
#pragma warning restore 0618
    }
}
