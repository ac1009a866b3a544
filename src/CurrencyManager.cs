/*
 * Keeps the player's currencies, which are stored on PlayerStats, through one scene-level
 * singleton. All changes go through AddCurrency, which also updates lifetime totals and spending
 * stats and raises onCurrencyChanged. SpendCurrency either pays at once, opens the shop for
 * missing gold, or opens a gold-conversion panel. In the panel case the result arrives later:
 * OnCurrencyConversionPanelClosed deducts the amount and tells the stored spender. A coroutine
 * started in OnEnable refills energy once per 600 s, tracked through a saved date trigger on
 * PlayerStats.
 */
using System.Collections;
using System;
using UnityEngine;

public class CurrencyManager : MonoBehaviour
{
    public static int MoneyConversion = 20;
    public static int EnergyConversion = 10;

    private const string _keyTimeTriggerLastEnergyGained = "LastEnergyGained";
    /// <summary>
    /// 600 seconds, which is one energy point every ten minutes.
    /// </summary>
    private const int _energyReloadTimeInSeconds = 60 * 10;

    public UICurrencyConversionPanel currencyConversionPanel;
    public UIShopPopup shopPopup;

    /// <summary>
    /// The one pending spend waiting on the conversion panel. A newer SpendCurrency that opens the
    /// panel with a spender replaces it.
    /// </summary>
    private CurrencySpendCallback _callback;

    public static CurrencyManager instance;
    /// <summary>
    /// The first instance registers and later copies destroy themselves. Unlike AudioManager, it
    /// does not call DontDestroyOnLoad.
    /// </summary>
    private void Awake()
    {

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// EventManager.instance must already exist here. The listener and coroutine start on every
    /// enable.
    /// </summary>
    private void OnEnable()
    {
        EventManager.instance.onCurrencyConversionPanelClosedEvent.AddListener(OnCurrencyConversionPanelClosed);
        StartCoroutine(UpdateEnergyReload());
    }

    private void OnDisable()
    {
        EventManager.instance.onCurrencyConversionPanelClosedEvent.RemoveListener(OnCurrencyConversionPanelClosed);
    }

    /// <summary>
    /// Checks energy every second, but only once PlayerStats is initialized. The saved trigger
    /// marks when the current refill period started. Gains are counted in whole periods, so time
    /// spent offline is also credited.
    /// </summary>
    private IEnumerator UpdateEnergyReload()
    {
        PlayerStats stats = PlayerStats.instance;
        // Starts as true when energy is already full, so the first drop below max starts a fresh
        // period.
        bool isFullEnergy = GetCurrency(CurrencyData.Type.Energy) >= stats.maxEnergy;

        while (true)
        {

            if (stats.isInitialized)
            {

                int current = GetCurrency(CurrencyData.Type.Energy);
                int max = stats.maxEnergy;

                if (current < max)
                {

                    // Leaving full energy starts the period now, so time spent at full never
                    // counts toward a refill.
                    if (isFullEnergy)
                    {

                        stats.SetTriggerNow(_keyTimeTriggerLastEnergyGained);

                        isFullEnergy = false;

                    }
                    else
                    {

                        DateTime last = new DateTime();

                        if (stats.GetDateTrigger(_keyTimeTriggerLastEnergyGained, out last))
                        {

                            TimeSpan timeLess = DateTime.Now - last;

                            // The seconds are cut to an int before dividing, so only whole periods
                            // count. For example, 1500 s elapsed gives 2 points. Elapsed time that
                            // is negative or under 600 s gives 0 and changes nothing.
                            int energyGained = Mathf.FloorToInt((int)timeLess.TotalSeconds / _energyReloadTimeInSeconds);
                            if (energyGained > 0)
                            {
                                // Capped at the missing amount. With 9 of 10 energy and 2 periods
                                // elapsed, only 1 is added.
                                energyGained = Mathf.Min(energyGained, max - current);

                                AddCurrency(CurrencyData.Type.Energy, energyGained);

                                if (GetCurrency(CurrencyData.Type.Energy) >= max)
                                {
                                    isFullEnergy = true;
                                    stats.RemoveDateTrigger(_keyTimeTriggerLastEnergyGained);

                                }
                                else
                                {
                                    // The period start moves forward only by the time that was
                                    // spent, so leftover progress is kept. For example, 1500 s
                                    // elapsed with 2 points moves it 1200 s, leaving 300 s toward
                                    // the next point.
                                    last = last.AddSeconds(energyGained * _energyReloadTimeInSeconds);
                                    stats.SetDateTrigger(_keyTimeTriggerLastEnergyGained, last);
                                }

                                stats.Save(false);

                            }
                        }
                        else
                        {
                            // No saved period while below max, for example after a fresh load,
                            // starts one now.
                            stats.SetTriggerNow(_keyTimeTriggerLastEnergyGained);
                        }

                    }

                }
                else
                {
                    // At or above max the trigger is removed, so no time builds up until energy
                    // drops again.
                    isFullEnergy = true;
                    stats.RemoveDateTrigger(_keyTimeTriggerLastEnergyGained);
                }

            }

            yield return new WaitForSeconds(1.0f);
        }

    }

    /// <summary>
    /// Returns a full 10 minutes when energy is full or no period is stored. Otherwise it returns
    /// 600 s minus the elapsed time, clamped at 0.
    /// </summary>
    public TimeSpan GetRemainingTimeForNextEnergyReload()
    {
        PlayerStats stats = PlayerStats.instance;
        if (GetCurrency(CurrencyData.Type.Energy) >= stats.maxEnergy)
        {
            return new TimeSpan(0, 0, _energyReloadTimeInSeconds);
        }
        else
        {

            DateTime last = new DateTime();

            if (stats.GetDateTrigger(_keyTimeTriggerLastEnergyGained, out last))
            {

                TimeSpan timeLess = DateTime.Now - last;

                return new TimeSpan(0, 0, (int)Mathf.Max(0f, _energyReloadTimeInSeconds - (float)timeLess.TotalSeconds));

            }
            else
            {
                return new TimeSpan(0, 0, _energyReloadTimeInSeconds);
            }
        }
    }

    /// <summary>
    /// Runs only when SpendCurrency stored a callback. On a conversion it deducts the originally
    /// requested quantity and reports success; otherwise it reports failure. Either way it clears
    /// the callback so a later close does nothing.
    /// </summary>
    private void OnCurrencyConversionPanelClosed(bool converted)
    {

        if (_callback != null)
        {

            if (converted)
            {
                AddCurrency(_callback.currencyType, -_callback.currencyQuantity);
                _callback.spender.DidSpend(true);
            }
            else
            {
                _callback.spender.DidSpend(false);
            }

            _callback = null;
        }

    }

    /// <summary>
    /// Any type without a case reads as 0.
    /// </summary>
    public int GetCurrency(CurrencyData.Type type)
    {

        switch (type)
        {
            case CurrencyData.Type.Gold:
                return PlayerStats.instance.currencyGold;
            case CurrencyData.Type.Money:
                return PlayerStats.instance.currencyMoney;
            case CurrencyData.Type.Energy:
                return PlayerStats.instance.currencyEnergy;
            case CurrencyData.Type.Experience:
                return PlayerStats.instance.currencyExperience;
            case CurrencyData.Type.Scrap:
                return PlayerStats.instance.currencyScrap;
            default:
                break;
        }


        return 0;

    }
    /// <summary>
    /// Only Energy has a maximum; every other type returns 0.
    /// </summary>
    public int GetMaxCurrency(CurrencyData.Type type)
    {

        switch (type)
        {
            case CurrencyData.Type.Energy:
                return PlayerStats.instance.maxEnergy;
            default:
                break;
        }


        return 0;

    }

    public bool IsEnoughCurrencyAvailable(CurrencyData.Type type, int quantity)
    {
        return GetCurrency(type) >= quantity;
    }

    /// <summary>
    /// Negative quantities spend. Lifetime totals add only gains, and spending stats add only
    /// losses. For example, -30 Money lowers money by 30, adds 0 to currencyMoneyAccum and 30 to
    /// moneySpent. Energy has no lifetime total and Experience has no spent stat.
    /// </summary>
    public void AddCurrency(CurrencyData.Type type, int quantity)
    {
        PlayerStats playerStats = PlayerStats.instance;

        switch (type)
        {
            case CurrencyData.Type.Gold:
                playerStats.currencyGold += quantity;
                playerStats.currencyGoldAccum += Mathf.Max(0, quantity);
                playerStats.playerStatistics.goldSpent += Mathf.Max(0, -quantity);
                break;
            case CurrencyData.Type.Money:
                playerStats.currencyMoney += quantity;
                playerStats.currencyMoneyAccum += Mathf.Max(0, quantity);
                playerStats.playerStatistics.moneySpent += Mathf.Max(0, -quantity);
                break;
            case CurrencyData.Type.Energy:
                playerStats.currencyEnergy += quantity;
                playerStats.playerStatistics.energySpent += Mathf.Max(0, -quantity);
                break;
            case CurrencyData.Type.Experience:
                playerStats.currencyExperience += quantity;
                playerStats.currencyExperienceAccum += Mathf.Max(0, quantity);
                break;
             case CurrencyData.Type.Scrap:
                playerStats.currencyScrap += quantity;
                playerStats.currencyScrapAccum += Mathf.Max(0, quantity);
                playerStats.playerStatistics.scrapSpent += Mathf.Max(0, -quantity);
                break;
        }

        // Raised for every call, including a type that matched no case.
        EventManager.instance.onCurrencyChanged.Invoke(type);
    }

    /// <summary>
    /// Returns true only when the amount was paid at once. A false result can still become a
    /// success later through the conversion panel, which is reported to the spender through
    /// DidSpend.
    /// </summary>
    public bool SpendCurrency(ICurrencySpender spender, CurrencyData.Type type, int quantity)
    {

        if (IsEnoughCurrencyAvailable(type, quantity))
        {
            AddCurrency(type, -quantity);

            if (spender != null) spender.DidSpend(true);

            return true;
        }
        else
        {

            // Missing gold opens the shop popup and fails right away.
            if (type == CurrencyData.Type.Gold)
            {
                shopPopup.gameObject.SetActive(true);

                if (spender != null) spender.DidSpend(false);

                return false;
            }
            else
            {

                CurrencyData currency = InventoryData.instance.GetCurrencyByType(type);

                if (currency.goldConversion > 0)
                {

                    // Gold asked for covers the whole quantity, not just the shortfall, rounded
                    // up. For example, 45 Money at 20 per gold asks for ceil(2.25) = 3 gold.
                    int goldToConvert = Mathf.CeilToInt(quantity / (float)currency.goldConversion);

                    currencyConversionPanel.currencyFromType = CurrencyData.Type.Gold;
                    currencyConversionPanel.currencyFromQuantity = goldToConvert;
                    currencyConversionPanel.currencyToType = type;
                    currencyConversionPanel.currencyToQuantity = quantity;
                    currencyConversionPanel.gameObject.SetActive(true);

                    // With a null spender nothing is stored, so the panel's close event has no
                    // pending spend to finish.
                    if (spender != null)
                    {
                        _callback = new CurrencySpendCallback();
                        _callback.spender = spender;
                        _callback.currencyType = type;
                        _callback.currencyQuantity = quantity;
                    }

                    // Returns false while the panel is open; the outcome is settled in
                    // OnCurrencyConversionPanelClosed.
                    return false;
                }
                else
                {
                    if (spender != null) spender.DidSpend(false);
                    return false;
                }
            }
        }

    }

    public void SpendCurrency(ICurrencySpender spender, CurrencyPrice price)
    {
        SpendCurrency(spender, price.currency, price.quantity);
    }

    public void SpendCurrency(CurrencyData.Type type, int quantity)
    {
        SpendCurrency(null, type, quantity);
    }

    /// <summary>
    /// Pays goldConversion × goldToTrade of the target, then takes the gold. For example, 5 gold at
    /// 20 per gold gives 100. Without enough gold nothing changes.
    /// </summary>
    public void TradeCurrency(CurrencyData.Type targetType, int goldToTrade)
    {
        if (IsEnoughCurrencyAvailable(CurrencyData.Type.Gold, goldToTrade))
        {
            CurrencyData currency = InventoryData.instance.GetCurrencyByType(targetType);
            AddCurrency(targetType, currency.goldConversion * goldToTrade);
            AddCurrency(CurrencyData.Type.Gold, -goldToTrade);
        }
    }

    /// <summary>
    /// Remembers who asked, and for how much, while the conversion panel is open.
    /// </summary>
    private class CurrencySpendCallback
    {
        public ICurrencySpender spender;
        public CurrencyData.Type currencyType;
        public int currencyQuantity;
    }

}
