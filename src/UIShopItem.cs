/*
 * Shop cell for one purchasable item. Assigning data or enabling the cell redraws it: a fresh
 * icon, sold-out state, title, subtitle and footer by type, a one-time bonus badge and a
 * limited-offer countdown. A click buys Gold and Money products directly, while packs raise
 * onIAPPackClickedEvent so the shop can open their details. A matching successful purchase queues
 * the currency reward, saves, reports the purchase, records the ident as purchased and redraws.
 */
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIShopItem : MonoBehaviour
{
    public Transform itemIconContainer;
    public Button button;
    public Text textTitle;
    public Text textSubtitle;
    public Text textFooter;
    public Transform soldOut;
    public Transform oneTimeBonusRoot;
    public Text oneTimeQuantityText;
    public Transform limitedTimeOfferRoot;
    public Text limitedTimeOfferLeftText;
    
    private IAPData _data;

    //  PUBLIC METHODS

    public IAPData data
    {
        set
        {
            _data = value;
            UpdateInfo();
        }
        get { return _data; }
    }

    //  GAMEOBJECT

    void OnEnable()
    {
        // Runs before any data is set on a fresh clone, in which case UpdateInfo does nothing.
        UpdateInfo();
        EventManager.instance.onIAPPurchaseEvent.AddListener(OnIAPPurchaseEvent);
    }

    void OnDisable()
    {
        EventManager.instance.onIAPPurchaseEvent.RemoveListener(OnIAPPurchaseEvent);
    }

    //  PRIVATE METHODS

    private void EnableOneTimeBonus(bool enable, CurrencyPrice bonus = null)
    {
        // The text is rewritten only when a bonus is passed. Disabling just hides the old text.
        oneTimeBonusRoot.gameObject.SetActive(enable);
        if (bonus != null)
        {
            CurrencyData data = InventoryData.instance.GetCurrencyByType(bonus.currency);
            oneTimeQuantityText.text = string.Format("+{0} {1}", bonus.quantity, data.GetLocalizedName());
            oneTimeQuantityText.color = data.color;
        }
    }

    private void EnableLimitedTimeOffer(bool enable, TimeSpan timeLeft)
    {
        limitedTimeOfferRoot.gameObject.SetActive(enable);

        // A zero or negative remaining time shows the "last chance" text instead of a countdown.
        if (timeLeft.TotalSeconds > 0)
        {
            var template = LanguageManager.Instance.GetTextValue("TimeOfferLeft");

            var days = LanguageManager.Instance.GetTextValue("TimeDays");
            var hours = LanguageManager.Instance.GetTextValue("TimeHours");
            var minutes = LanguageManager.Instance.GetTextValue("TimeMinutes");

            // Only the largest non-zero unit is shown. For example, 1 day 5 hours shows days, 3
            // hours 20 minutes shows hours, and 40 seconds shows "0" minutes.
            if (timeLeft.Days > 0)
            {
                limitedTimeOfferLeftText.text = string.Format(template, string.Format("{0} {1}", timeLeft.Days, days));
            }
            else if (timeLeft.Hours > 0)
            {
                limitedTimeOfferLeftText.text = string.Format(template, string.Format("{0} {1}", timeLeft.Hours, hours));
            }
            else
            {
                limitedTimeOfferLeftText.text = string.Format(template, string.Format("{0} {1}", timeLeft.Minutes, minutes));
            }
        }
        else
        {
            limitedTimeOfferLeftText.text = LanguageManager.Instance.GetTextValue("IAPLastChance");
        }
    }

    private void UpdateInfo()
    {
        if (_data != null)
        {
            // The previous icon is destroyed before the new one is made, and the button then
            // targets the new icon's Image.
            itemIconContainer.DestroyChildren();
            Transform icon = Instantiate(_data.iconPrefab);
            icon.SetParent(itemIconContainer, false);
            button.targetGraphic = icon.GetComponent<Image>();

            bool hasBeenPurchasedBefore = _data.HasBeenPurchasedBefore();
            // The item is purchasable when it can be bought repeatedly or has never been bought.
            // Otherwise the button is disabled and the sold-out marker is shown.
            bool isEnable = _data.canBePurchasedMultipleTimes || !hasBeenPurchasedBefore;
            button.interactable = isEnable;
            soldOut.gameObject.SetActive(!isEnable);

            switch (data.iapType)
            {
                case IAPData.Type.Gold:
                case IAPData.Type.Money:
                    CurrencyData.Type currencyType = (data.iapType == IAPData.Type.Gold) ? CurrencyData.Type.Gold : CurrencyData.Type.Money;
                    CurrencyData currencyData = InventoryData.instance.GetCurrencyByType(currencyType);

                    textTitle.text = _data.value + " " + currencyData.GetLocalizedName();
                    textTitle.color = currencyData.color;
                    textSubtitle.text = _data.GetLocalizedName();
                    // The bonus badge shows only before the first purchase and only when a bonus
                    // value is set.
                    if (data.oneTimeBonusValue > 0 && !hasBeenPurchasedBefore)
                    {
                        EnableOneTimeBonus(true, new CurrencyPrice(currencyData.type, data.oneTimeBonusValue));
                    }
                    else
                    {
                        EnableOneTimeBonus(false, null);
                    }
                    // The footer shows the price string from IAPManager for this ident.
                    textFooter.text = IAPManager.instance.GetProductLocalizedPrice(data.ident);
                    break;
                case IAPData.Type.Pack:
                    textTitle.text = data.GetLocalizedName();
                    textTitle.color = Color.white;
                    textSubtitle.text = LanguageManager.Instance.GetTextValue("IAPPackSubtitle");
                    textFooter.text = LanguageManager.Instance.GetTextValue("IAPSeeWhatIncludes");
                    EnableOneTimeBonus(false, null);
                    break;
                default:
                    break;
            }

            // The countdown is shown only for limited offers that can still be bought.
            if (_data.isLimitedTimeOffer && isEnable)
            {
                EnableLimitedTimeOffer(true, _data.GetRemainingLimitedOfferTime());
            }
            else
            {
                EnableLimitedTimeOffer(false, TimeSpan.Zero);
            }
        }
    }

    //  CALLBACKS

    public void OnClick()
    {
        // A GUI-use event with the ident is sent on every click, before the purchase or pack
        // action.
        DeltaDNAManager.SendUseGUIEvent(_data.ident);

        switch (data.iapType)
        {
            case IAPData.Type.Gold:
            case IAPData.Type.Money:
                IAPManager.instance.BuyProductID(_data.ident);
                break;
            case IAPData.Type.Pack:
                EventManager.instance.onIAPPackClickedEvent.Invoke(_data);
                break;
        }
    }

    public void OnIAPPurchaseEvent(IAPManager.IAPPurchase purchase)
    {
        // Every cell gets every purchase event, so only a successful one with this cell's ident is
        // handled.
        if (purchase.success && purchase.ident.Equals(_data.ident))
        {
            switch (data.iapType)
            {
                case IAPData.Type.Gold:
                case IAPData.Type.Money:
                    CurrencyData.Type currencyType = (data.iapType == IAPData.Type.Gold) ? CurrencyData.Type.Gold : CurrencyData.Type.Money;
                    // Computed before the ident is added to purchasedIAPs below, so the amount is
                    // read while the item is still unrecorded.
                    int currencyValue = _data.GetValueIncludingOneTimeBonusIfAvailable();

                    // The reward is queued rather than granted here, and saved at once so it
                    // survives a restart.
                    PlayerStats.instance.pendingRewards.Add(PlayerStats.PendingReward.CreateCurrencyReward(currencyType, currencyValue));
                    PlayerStats.instance.Save(true);

					// The amount goes into the Money or Gold slot by type. For example, 500 Gold
					// gives (0, 500).
					int versionCoin = currencyType == CurrencyData.Type.Money ? currencyValue : 0;
					int goldCoin = currencyType == CurrencyData.Type.Gold ? currencyValue : 0;

					VirtualCurrency deltadnaCurrency = new VirtualCurrency(versionCoin, goldCoin, 0, 0, null);
                    RealCurrency realCurrency = IAPManager.instance.GetDeltaDNACurrency(data.ident);
                    DeltaDNAManager.SendIAPPurchaseEvent(data.ident, deltadnaCurrency, realCurrency);
                    AppsFlyerManager.SendPurchaseIAPEvent(realCurrency);

                    UIPendingRewards.instance.gameObject.SetActive(true);
                    break;
                case IAPData.Type.Pack:

                    break;
            }

            // Recorded for every type, packs included. The following redraw then shows sold out
            // for items that cannot be bought again.
            PlayerStats.instance.purchasedIAPs.Add(purchase.ident);
            UpdateInfo();
        }
    }
}
