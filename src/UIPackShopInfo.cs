/*
 * Form that presents one purchasable pack. Assigning packData or enabling the form fills in its
 * name, localized store price, icon and content rows, and for limited-time offers the discount,
 * pre-discount price and time left. The buy button starts the store purchase. While the form is
 * enabled it listens for purchase results; a successful purchase of this pack records it, queues
 * the pack's contents as pending rewards, saves, sends analytics, closes the form and activates
 * UIPendingRewards to hand them out. Closing during an offer's last chance swaps this form for
 * UIPackShopLastChancePrompt, which can push it back.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System;

public class UIPackShopInfo : UIForm
{
    public Transform previewIconContainer;
    public Text textPackHeader;
    public Transform packRowsContainer;
    public UIPackShopRow packRowPrefab;
    public Sprite blueprintIcon;
    public UIFormButton buyButton;
    public UIFormButton buyButtonOffer;
    public Text buyButtonOfferOriginalPriceText;
    public Text buyButtonOfferOffQuantityText;
    public Text buyButtonOfferOffText;
    public UIFormButton morePacksButton;

    public Transform limitedTimeOfferRoot;
    public Text limitedTimeOfferLeftText;

    /// <summary>
    /// Shown in place of a plain close when the offer is on its last chance; it is given this pack
    /// before being pushed.
    /// </summary>
    public UIPackShopLastChancePrompt lastChancePrompt;

    private IAPData _packData = null;
    public IAPData packData
    {
        get
        {
            return _packData;
        }

        set
        {
            _packData = value;
            UpdateInfo();
        }
    }

    /// <summary>
    /// Subscribes only while enabled, paired with OnDisable, so a disabled form does not react to
    /// purchase results.
    /// </summary>
    void OnEnable()
    {
        UpdateInfo();
        EventManager.instance.onIAPPurchaseEvent.AddListener(OnIAPPurchaseEvent);
    }

    void OnDisable()
    {
        EventManager.instance.onIAPPurchaseEvent.RemoveListener(OnIAPPurchaseEvent);
    }

    /// <summary>
    /// The text shows only the largest whole unit left: 1 day 5 hours shows the day count 1, 3
    /// hours 40 minutes the hour count 3, and 40 minutes the minute count 40. Zero or negative time
    /// shows the last-chance text instead. With enable false the text is still written, but its
    /// root is hidden.
    /// </summary>
    private void EnableLimitedTimeOffer(bool enable, TimeSpan timeLeft)
    {
        limitedTimeOfferRoot.gameObject.SetActive(enable);

        if (timeLeft.TotalSeconds > 0)
        {
            string timeOfferLeftFormat = LanguageManager.Instance.GetTextValue("TimeOfferLeft");
            string timeDays = LanguageManager.Instance.GetTextValue("TimeDays");
            string timeHours = LanguageManager.Instance.GetTextValue("TimeHours");
            string timeMinutes = LanguageManager.Instance.GetTextValue("TimeMinutes");

            if (timeLeft.Days > 0)
            {
                limitedTimeOfferLeftText.text = string.Format(timeOfferLeftFormat, string.Format("{0} {1}", timeLeft.Days, timeDays));
            }
            else if (timeLeft.Hours > 0)
            {
                limitedTimeOfferLeftText.text = string.Format(timeOfferLeftFormat, string.Format("{0} {1}", timeLeft.Hours, timeHours));
            }
            else
            {
                limitedTimeOfferLeftText.text = string.Format(timeOfferLeftFormat, string.Format("{0} {1}", timeLeft.Minutes, timeMinutes));
            }
        }
        else
        {
            limitedTimeOfferLeftText.text = LanguageManager.Instance.GetTextValue("IAPLastChance");
        }
    }

    void UpdateInfo()
    {
        if (_packData != null)
        {
            textPackHeader.text = packData.GetLocalizedName();

            // The price string goes on both buttons; the numeric value feeds the original-price
            // calculation below.
            string price = IAPManager.instance.GetProductLocalizedPrice(packData.ident);
            decimal priceQuantity = IAPManager.instance.GetProductQuantityPrice(packData.ident);

            buyButton.SetButtonText(price);
            buyButtonOffer.SetButtonText(price);

            // The old icon is removed before the new one is added, so repeated updates keep a
            // single icon.
            previewIconContainer.DestroyChildren();
            Transform packIconT = Instantiate<Transform>(_packData.iconPrefab);
            packIconT.SetParent(previewIconContainer, false);

            MenuManager.Type currentMenu = MenuManager.instance.GetCurrentMenu();

            // The more-packs button is hidden when the shop menu is already current or the offer
            // is on its last chance.
            morePacksButton.gameObject.SetActive(currentMenu != MenuManager.Type.Shop && !_packData.IsLimitedTimeOfferLastChance());

            // Undoes the discount: price 4.99 at 50 percent gives 4.99 * 100 / 50 = 9.98.
            decimal originalPrice = priceQuantity * (decimal)(100.0f / (100.0f - _packData.limitedTimeOfferDiscount));
            // Counts the digits after the point in the culture-invariant string, so 4.99 gives 2.
            // With no point, LastIndexOf returns -1 and decimals stays 0.
            int decimals = 0;
            string str = priceQuantity.ToString(System.Globalization.CultureInfo.InvariantCulture);
            int index = str.LastIndexOf(".");

            if (index > 0)
            {
                decimals = str.Length - index - 1;
            }

            string priceQuantityText;

            if (decimals > 0)
            {
                string lastNumber = priceQuantity.ToString();
                char lastDecimal = lastNumber[lastNumber.Length - 1];

                // When the store price ends in 9, the original price is cut to one fewer decimal
                // and a 9 is appended so it ends the same way. For 9.98 with 2 decimals: movePoint
                // 10, moved 99.8, truncated 99, fraction 0.8, 9.98 - 0.08 = 9.90, formatted with
                // one decimal as 9.9 plus the currency symbol, then 9 appended gives 9.99.
                if (lastDecimal == '9')
                {
                    decimal movePoint = (decimal)Mathf.Pow(10, decimals - 1);
                    decimal movedOriginalPrice = originalPrice * movePoint;
                    decimal floorMovedOriginalPrice = TruncateDecimal(movedOriginalPrice, 0);
                    decimal floorRawMovedOriginalPrice = movedOriginalPrice - floorMovedOriginalPrice;

                    priceQuantityText = (originalPrice - ((floorRawMovedOriginalPrice) / movePoint)).ToString("C" + (decimals - 1).ToString()) + "9";
                }
                else
                {
                    // Other endings keep the store price's decimal count, formatted as currency in
                    // the current culture.
                    priceQuantityText = originalPrice.ToString("C" + decimals.ToString());
                }
            }
            else
            {
                // Whole prices keep no decimals: 3 at 50 percent becomes 6.
                priceQuantityText = originalPrice.ToString("C" + decimals.ToString());
            }

            buyButtonOfferOriginalPriceText.text = priceQuantityText;

            // Offers swap to the second button, which also shows the discount percentage and the
            // time remaining.
            if (_packData.isLimitedTimeOffer)
            {
                buyButton.gameObject.SetActive(false);
                buyButtonOffer.gameObject.SetActive(true);

                buyButtonOfferOffQuantityText.text = _packData.limitedTimeOfferDiscount.ToString() + "%";
                buyButtonOfferOffText.text = LanguageManager.Instance.GetTextValue("IAPDiscount");
                EnableLimitedTimeOffer(true, _packData.GetRemainingLimitedOfferTime());
            }
            else
            {
                buyButton.gameObject.SetActive(true);
                buyButtonOffer.gameObject.SetActive(false);
                EnableLimitedTimeOffer(false, TimeSpan.Zero);
            }

            // One row per blueprint, then a gold row and a money row when those amounts are
            // positive; the purchase handler queues rewards in the same order.
            packRowsContainer.DestroyChildren();
            
            for (int i = 0; i < packData.pack.blueprints.Count; i++)
            {
                Blueprint b = packData.pack.blueprints[i];
                UIPackShopRow r = Instantiate<UIPackShopRow>(packRowPrefab);
                r.blueprint = b;
                r.transform.SetParent(packRowsContainer.transform, false);
            }
            
            if (packData.pack.gold > 0)
            {
                Blueprint b = Blueprint.CreateCurrencyBlueprint(CurrencyData.Type.Gold, packData.pack.gold);
                UIPackShopRow r = Instantiate<UIPackShopRow>(packRowPrefab);
                r.blueprint = b;
                r.transform.SetParent(packRowsContainer.transform, false);
            }

            if (packData.pack.money > 0)
            {
                Blueprint b = Blueprint.CreateCurrencyBlueprint(CurrencyData.Type.Money, packData.pack.money);
                UIPackShopRow r = Instantiate<UIPackShopRow>(packRowPrefab);
                r.blueprint = b;
                r.transform.SetParent(packRowsContainer.transform, false);
            }
        }
    }

    /// <summary>
    /// Cuts value toward zero at the given number of decimals: precision 0 gives step 1, so 99.8
    /// becomes 99 and -1.5 becomes -1.
    /// </summary>
    private decimal TruncateDecimal(decimal value, int precision)
    {
        decimal step = (decimal)Mathf.Pow(10, precision);
        return decimal.Truncate(step * value) / step;
    }

    /// <summary>
    /// On the last chance, the prompt gets this pack, this form is popped and the prompt is pushed
    /// in its place; otherwise the form just closes.
    /// </summary>
    public void OnCloseButtonClicked()
    {
        if (packData.IsLimitedTimeOfferLastChance())
        {
            lastChancePrompt.iap = _packData;
            PopForm();
            lastChancePrompt.PushForm();
        }
        else
        {
            PopForm();
        }
    }

    public void OnBuyButtonClicked()
    {
        // Only starts the purchase; rewards are queued in OnIAPPurchaseEvent when a successful
        // result for this ident comes in.
        IAPManager.instance.BuyProductID(packData.ident);
    }

    public void OnShowMoreOffersButtonClicked()
    {
        PopForm();
        MenuManager.instance.Push(MenuManager.Type.Shop);
    }

    public void OnIAPPurchaseEvent(IAPManager.IAPPurchase purchase)
    {
        // Failures and purchases of other products are ignored, so only the pack on screen is
        // granted.
        if (purchase.success && purchase.ident.Equals(packData.ident))
        {
            // The contents are queued as pending rewards rather than granted directly, and
            // Save(true) runs before the analytics calls.
            PlayerStats.instance.purchasedIAPs.Add(packData.ident);

            for (int i = 0; i < packData.pack.blueprints.Count; i++)
            {
                Blueprint b = packData.pack.blueprints[i];
                PlayerStats.instance.pendingRewards.Add(PlayerStats.PendingReward.CreateBlueprintReward(b.playerItem.ident, b.quantity));
            }

            if (packData.pack.gold > 0)
            {
                PlayerStats.instance.pendingRewards.Add(PlayerStats.PendingReward.CreateCurrencyReward(CurrencyData.Type.Gold, packData.pack.gold));
            }

            if (packData.pack.money > 0)
            {
                PlayerStats.instance.pendingRewards.Add(PlayerStats.PendingReward.CreateCurrencyReward(CurrencyData.Type.Money, packData.pack.money));
            }

            PlayerStats.instance.Save(true);

            // The analytics cost holds the pack's money, gold and blueprints; the real price comes
            // from the store product.
            VirtualCurrency cost = new VirtualCurrency(packData.pack.money, packData.pack.gold, 0, 0, packData.pack.blueprints);
            RealCurrency deltaDNAPrice = IAPManager.instance.GetDeltaDNACurrency(packData.ident);
            DeltaDNAManager.SendIAPPurchaseEvent(packData.ident, cost, deltaDNAPrice);
            AppsFlyerManager.SendPurchaseIAPEvent(deltaDNAPrice);
            
            PopForm();
            // Enabling the pending rewards panel starts its reward chain, which shows the rewards
            // just queued.
            UIPendingRewards.instance.gameObject.SetActive(true); // we know that we will have pending IAP rewards, so we know this will be enough
        }
    }
}
