/*
 * Animates pending experience rewards into the player's experience. When enabled with experience
 * rewards pending, the panel sums them, removes them from PlayerStats, and a coroutine feeds the
 * total into the experience currency over about three seconds with a slider and rising sound. Each
 * threshold crossed raises the level, queues that rank's currency rewards as pending rewards, and
 * sets tutorial and new-content flags. It also shows a level-up banner. When the coroutine ends
 * the Continue button appears; clicking it hides the panel and raises
 * onLevelExperiencePanelClosed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UILevelExperienceRewardPanel : MonoBehaviour 
{
    public Image rangeImage;
    public Text rangeLevelText;
    public Text rangeNameText;
    public Text rangeNextText;
    public Slider rangeSlider;
    public Image rangeGlow;
    public Button buttonClose;
    public Button buttonContinue;
    public Transform levelUpContainer;
    public Image levelUpRangeImage;
    public CanvasAnimation levelUpAnimation;
    public Text levelUpRangeText;
    public AudioSource audioSourceUpgrade;
    public AudioClip audioClipLevelUp;

    /// <summary>
    /// Experience still to be added; filled by ConsumePendantExperience and drained by
    /// IncreaseSlider.
    /// </summary>
    int _pendingExperience;

    /// <summary>
    /// Static, so callers can decide whether to show the panel without an instance.
    /// </summary>
    public static bool IsExperiencePending()
    {
        PlayerStats stats = PlayerStats.instance;
        List<PlayerStats.PendingReward> pendantRewards = stats.GetCurrencyPendingRewards(CurrencyData.Type.Experience);

        return pendantRewards.Count > 0;
    }

    private void OnEnable() 
    {
        // Audio stays off until IncreaseSlider starts the fill sound.
        audioSourceUpgrade.enabled = false;

        rangeGlow.gameObject.SetActive(false);

        UpdateInfo();

        if (PlayerStats.instance.GetCurrencyPendingRewards(CurrencyData.Type.Experience).Count > 0)
        {
            ConsumePendantExperience();
        }
        else
        {
            // With nothing pending, only the close button is offered.
            buttonClose.gameObject.SetActive(true);
            buttonContinue.gameObject.SetActive(false);
        }
    }

    private void UpdateInfo()
    {
        RangeData curRange = InventoryData.instance.GetRangeByLevel(PlayerStats.instance.level);

        if (curRange != null)
        {
            rangeImage.sprite = curRange.icon;
            rangeLevelText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Range") + " " + curRange.level;
            rangeNameText.text = curRange.GetLocalizedName();

            RangeData nextRange = InventoryData.instance.GetRangeByLevel(PlayerStats.instance.level + 1);

            if (nextRange != null)
            {
                rangeNextText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("RangeExpForNext") + ": " + PlayerStats.instance.currencyExperience + "/" + nextRange.experience;
                rangeSlider.value = (float)PlayerStats.instance.currencyExperience / (float)nextRange.experience;
            }
            else
            {
                rangeNextText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("RangeNoMore");
                rangeSlider.gameObject.SetActive(false);
            }
        }
    }

    public void ConsumePendantExperience()
    {
        _pendingExperience = 0;

        List<PlayerStats.PendingReward> pendantRewards = PlayerStats.instance.GetCurrencyPendingRewards(CurrencyData.Type.Experience);
        for (int i = 0; i < pendantRewards.Count; ++i)
        {
            _pendingExperience += pendantRewards[i].quantity;
        }
        // Pending rewards are removed up front, so the amount lives only in _pendingExperience and
        // a later enable will not count it again.
        PlayerStats.instance.RemoveCurrencyPendingRewards(CurrencyData.Type.Experience);

        buttonClose.gameObject.SetActive(false);
        // Both buttons stay hidden until the coroutine ends and shows Continue.
        buttonContinue.gameObject.SetActive(false);

        StartCoroutine(IncreaseSlider());
    }

    IEnumerator IncreaseSlider()
    {
        buttonClose.gameObject.SetActive(false);

        yield return new WaitForSeconds(1.0f);
        rangeGlow.gameObject.SetActive(true);

        CurrencyManager currencyManager = CurrencyManager.instance;
        PlayerStats stats = PlayerStats.instance;
        RangeData range = InventoryData.instance.GetRangeByLevel(stats.level);
        RangeData nextRange = InventoryData.instance.GetRangeByLevel(stats.level + 1);

        // Rate aims to drain the total in about three seconds, minimum 1. For example, 900 gives
        // 300 per second and 2 gives 1.
        int expPerSecond = Mathf.Max(1, Mathf.FloorToInt(_pendingExperience / 3.0f));

        audioSourceUpgrade.loop = true;
        audioSourceUpgrade.enabled = true;
        audioSourceUpgrade.Play();

        float _elapsed = 0;

        // Stops when everything is added or when no next rank exists; anything left in that case
        // is not added.
        while (_pendingExperience > 0 && nextRange != null)
        {
            _elapsed += Time.deltaTime;

            // Per-frame gain is floor(deltaTime * rate), at least 1 and at most the pending amount
            // or the gap to the threshold. For example, 0.016 s at 300/s gives 4, but a gap of 2
            // gives 2, so the threshold is hit exactly.
            int expInc = Mathf.Clamp(Mathf.FloorToInt(Time.deltaTime * expPerSecond), 1, Mathf.Min(_pendingExperience, nextRange.experience - stats.currencyExperience));
            currencyManager.AddCurrency(CurrencyData.Type.Experience, expInc);
            _pendingExperience -= expInc;
            rangeSlider.value = (float)stats.currencyExperience / (float)nextRange.experience;

            // Pitch rises from 0.75 to 1.5 over the first 3 seconds of filling and then stays at
            // 1.5.
            audioSourceUpgrade.pitch = Mathf.Lerp(0.75f, 1.5f, _elapsed / 3);

            UpdateInfo();

            if (stats.currencyExperience >= nextRange.experience)
            {
                // Spends exactly the threshold, so experience restarts from zero in the new rank.
                currencyManager.SpendCurrency(CurrencyData.Type.Experience, nextRange.experience);

                // Level up!

                stats.level++;                
                MenuManager.justLeveledUp = true;
                range = InventoryData.instance.GetRangeByLevel(stats.level);
                nextRange = InventoryData.instance.GetRangeByLevel(stats.level + 1);

                int money = 0, gold = 0, energy = 0;
                // Rewards are queued as pending rewards, not added directly. Money, gold and
                // energy are also totalled for the analytics event; other currencies are queued
                // but not counted.
                List<CurrencyPrice> levelUpRewards = new List<CurrencyPrice>(range.currencyRewards);
                for (int i = 0; i < levelUpRewards.Count; ++i)
                {
                    CurrencyPrice price = levelUpRewards[i];
                    stats.pendingRewards.Add(PlayerStats.PendingReward.CreateCurrencyReward(price.currency, price.quantity));

                    switch (price.currency)
                    {
                        case CurrencyData.Type.Money:
                            money += price.quantity;
                            break;
                        case CurrencyData.Type.Gold:
                            gold += price.quantity;
                            break;
                        case CurrencyData.Type.Energy:
                            energy += price.quantity;
                            break;
                    }
                }

                DeltaDNAManager.SendLevelUpEvent(new VirtualCurrency(money, gold, 0, energy, null));

                // Warehouses
                CrateData classicCrate = InventoryData.instance.GetCrateByType(CrateData.Type.Classic);
                // The warehouse tutorial is flagged only when the classic crate unlocks at exactly
                // this level and the conveyor timer has run out.
                if (classicCrate.playerLevelToUnlock == stats.level)
                {
                    if (stats.GetRemainingTimeForNextCrateConveyorBelt().TotalSeconds <= 0.0f)
                    {
                        PlayerStats.showWarehouseTutorial = true;
                    }
                }

                // Black market
                if (UIBlackMarket.unlockLevel == stats.level)
                {
                    PlayerStats.showBlackMarketTutorial = true;
                }

                // New personal items
                List<PlayerItemData> items = InventoryData.instance.GetAllPlayerItems();
                // One matching item is enough to set the flag, so the loop stops there.
                for (int i = 0; i < items.Count; ++i)
                {
                    if (items[i].playerLevelToUnlock == stats.level)
                    {
                        PlayerStats.pendingNewWarehouseItems = true;
                        break;
                    }
                }

                // Special IAP's
                for (int i = 0; i < InventoryData.instance.iaps.Count; ++i)
                {
                    IAPData iap = InventoryData.instance.iaps[i];
                    if (iap.playerLevelToUnlock == stats.level)
                    {
                        // Restarts the limited-offer timer of each IAP unlocking at this level.
                        iap.ResetLimitedOfferTime();
                    }
                }

                AudioManager.instance.guiSource.PlayOneShot(audioClipLevelUp);
                audioSourceUpgrade.Pause();

                levelUpRangeImage.sprite = range.icon;
                levelUpRangeText.text = range.GetLocalizedName();
                levelUpContainer.gameObject.SetActive(true);

                // The banner shows for 2.8 s with the fill sound paused; _elapsed does not advance
                // during the wait.
                yield return new WaitForSeconds(2.8f);

                levelUpAnimation.enabled = true;
                audioSourceUpgrade.UnPause();

                UpdateInfo();
            }
            
            yield return null;
        }

        // The loop flag is cleared so the fill sound stops at the end of its current play.
        audioSourceUpgrade.loop = false;
        buttonContinue.gameObject.SetActive(true);
        rangeGlow.gameObject.SetActive(false);

        yield return null;
    }

    public void OnButtonContinueClick()
    {
        // FTUE progress is reported only when a GameManager exists and its stage is a campaign
        // stage in region 1.
        if (GameManager.instance != null)
        {
            StageData stage = GameManager.instance.stage;
            if (stage.IsCampaign() && stage.campaign.region == 1)
            {
                DeltaDNAManager.SendFTUELevelProgress(stage.campaign.order);
            }
        }

        // The panel hides itself before announcing the close.
        gameObject.SetActive(false);
        EventManager.instance.onLevelExperiencePanelClosed.Invoke();
    }
}
