/*
 * Developer panel for editing save data and triggering test features. OnEnable fills the input
 * fields with the current money, gold, scrap, energy and level, and each set button parses its
 * field and saves. Other handlers do the following: grant experience as pending rewards, mark
 * campaign stages complete, unlock items, stage a mystery-prize test, reset IAP offer timers and
 * show ad interstitials. Many of them end by saving PlayerStats and loading the Menu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDeveloper : MonoBehaviour
{
    public InputField inputFieldMoney;
    public InputField inputFieldGold;
    public InputField inputFieldScraps;
    public InputField inputFieldEnergy;
    public InputField inputFieldLevel;
    public Transform console;

    void OnEnable()
    {
        inputFieldMoney.text    = CurrencyManager.instance.GetCurrency(CurrencyData.Type.Money).ToString();
        inputFieldGold.text     = CurrencyManager.instance.GetCurrency(CurrencyData.Type.Gold).ToString();
        inputFieldScraps.text   = CurrencyManager.instance.GetCurrency(CurrencyData.Type.Scrap).ToString();
        inputFieldEnergy.text   = CurrencyManager.instance.GetCurrency(CurrencyData.Type.Energy).ToString();
        inputFieldLevel.text    = PlayerStats.instance.level.ToString();
        // The console starts hidden on every enable. OnOpenConsoleButtonClicked later swaps it in
        // for this panel.
        console.gameObject.SetActive(false);
    }

    public void OnClearDataButtonClicked()
    {
        PlayerStats.instance.ClearData();
        // Clears both the PlayerStats data and all PlayerPrefs before loading Menu.
        PlayerPrefs.DeleteAll();
        Loading.LoadNextScene("Menu");
    }

    public void OnLevelUpButtonClicked()
    {
        var nextRange = InventoryData.instance.GetRangeByLevel(PlayerStats.instance.level + 1);
        if(nextRange != null)
        {
            // The gap to the next range's experience, clamped at 0. Example: a next range at 500
            // with 320 held gives a 180 reward. When no range exists for level + 1, nothing
            // happens.
            int experienceToReach   = Mathf.Max(0, nextRange.experience - PlayerStats.instance.currencyExperience);
            if (experienceToReach > 0)
            {
                PlayerStats.instance.pendingRewards.Add(PlayerStats.PendingReward.CreateExperienceReward(experienceToReach));
                Loading.LoadNextScene("Menu");
            }
        }
    }

    public void OnFillExpButtonClicked()
    {
        var nextRange = InventoryData.instance.GetRangeByLevel(PlayerStats.instance.level + 1);
        if (nextRange != null)
        {
            // One less than the level-up gap, so the total stops one point short of the threshold.
            // Example: 500 - 1 - 320 gives 179, which lands on 499.
            int experienceToReach   = Mathf.Max(0, nextRange.experience - 1 - PlayerStats.instance.currencyExperience);
            if(experienceToReach > 0)
            {
                PlayerStats.instance.pendingRewards.Add(PlayerStats.PendingReward.CreateExperienceReward(experienceToReach));
                Loading.LoadNextScene("Menu");
            }
        }
    }

    public void OnCompleteCurrentRegionButtonClicked()
    {
        // Works from the next uncompleted campaign stage. If none is found, the handler only saves
        // and reloads.
        StageData stage = PlayerStats.instance.GetNextStageCampaignToComplete();

        if (stage != null)
        {
            RegionData currentRegion = InventoryData.instance.GetRegionByOrder(stage.campaign.region);
            if (currentRegion != null)
            {
                int order   = 1;
                // Walks the region's stages by order from 1 until GetStageByOrder returns null. A
                // gap in the orders therefore ends the walk early.
                while (true)
                {
                    StageData stageToComplete = currentRegion.GetStageByOrder(order);
                    if (stageToComplete == null)
                    {
                        break;
                    }

                    PlayerStats.StageCampaignProgress progress = PlayerStats.instance.GetStageCampaignProgress(stageToComplete.campaign.region, stageToComplete.campaign.order);
                    progress.mission1Completed = true;

                    order++;
                }

                // Queues the following region for unlocking when one exists. For the last region,
                // nothing is set.
                var nextRegion  = InventoryData.instance.GetRegionByOrder(currentRegion.order + 1);
                if(nextRegion != null)
                {
                    PlayerStats.instance.pendingUnlockRegion = nextRegion.order;
                }
            }
        }

        PlayerStats.instance.Save(false);
        Loading.LoadNextScene("Menu");
    }

    public void OnCompleteCurrentRegionButLastStageButtonClicked()
    {
        StageData stage = PlayerStats.instance.GetNextStageCampaignToComplete();

        if (stage != null)
        {
            RegionData currentRegion = InventoryData.instance.GetRegionByOrder(stage.campaign.region);
            if (currentRegion != null)
            {
                int order = 1;
                while (true)
                {
                    StageData stageToComplete   = currentRegion.GetStageByOrder(order);
                    StageData nextStage         = currentRegion.GetStageByOrder(order + 1);
                    // Stops when the following stage is missing, so the region's last stage stays
                    // uncompleted. With five stages, orders 1 to 4 are marked. No region unlock is
                    // queued here.
                    if (stageToComplete == null || nextStage == null)
                    {
                        break;
                    }

                    PlayerStats.StageCampaignProgress progress = PlayerStats.instance.GetStageCampaignProgress(stageToComplete.campaign.region, stageToComplete.campaign.order);
                    progress.mission1Completed = true;

                    order++;
                }
            }
        }

        PlayerStats.instance.Save(false);
        Loading.LoadNextScene("Menu");
    }

    public void OnCompleteCurrentStageButtonClicked()
    {
        var stage = PlayerStats.instance.GetNextStageCampaignToComplete();
        if (stage  != null)
        {
            var progress = PlayerStats.instance.GetStageCampaignProgress(stage.campaign.region, stage.campaign.order);
            progress.mission1Completed = true;
            PlayerStats.instance.Save(false);

            // Unlike the other completion handlers, this refreshes the campaign regions scroll in
            // place instead of reloading the Menu scene.
            MenuManager.instance.campaign.GetComponent<UICampaign>().regionsScroll.Initialize(true);
        }
    }

    public void OnTestCloudLoginButtonClicked()
    {
        Loading.LoadNextScene("GPGSTest");
    }

    public void OnTestLocalNotificationsButtonClicked()
    {
        Loading.LoadNextScene("LocalNotificationTest");
    }

    public void OnAskNotificationPermissionsButtonClicked()
    {
        MenuManager.instance.allowNotificationsPanel.PushForm();
    }

    public void OnUnlockAllItemsButtonClicked()
    {
        var playerItems = InventoryData.instance.GetAllPlayerItems();
        for (int i = 0; i < playerItems.Count; ++i)
        {
            var playerItem      = playerItems[i];
            var blueprints      = playerItem.GetRemainingBlueprintsForMaxUpgrade();
            var progress        = playerItem.GetProgress();
            // Adds the blueprints still needed for the top upgrade, clamps the sum at 0, and then
            // unlocks the item.
            progress.blueprintsCollected = Mathf.Max(0, progress.blueprintsCollected + blueprints);
            progress.locked     = false;
        }

        PlayerStats.instance.Save(false);
    }

    public void OnTestMisteryPrizeButtonClicked()
    {
        var stats   = PlayerStats.instance;
        // Both lists are cleared first, so repeated tests don't pile up rewards.
        stats.safeMisteryPendingRewards.Clear();

        PlayerStats.misteryPendingRewards.Clear();
        for (int i = 0; i < 3; ++i)
        {
            // Creates money rewards of 100, 200 and 300. Only the first of these goes into the
            // safe list.
            PlayerStats.misteryPendingRewards.Add(PlayerStats.PendingReward.CreateCurrencyReward(CurrencyData.Type.Money, (i + 1) * 100));
        }

        stats.safeMisteryPendingRewards.Add(PlayerStats.misteryPendingRewards[0]);
        UIPendingRewards.instance.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public void OnSetMoneyButtonClicked()
    {
        // int.Parse throws on empty or non-numeric text, so invalid input stops the handler before
        // anything changes. The new value is applied as a difference: with 300 held and 120
        // entered, AddCurrency gets -180.
        int value       = Mathf.Max(0, int.Parse(inputFieldMoney.text));
        int add         = value - CurrencyManager.instance.GetCurrency(CurrencyData.Type.Money);
        CurrencyManager.instance.AddCurrency(CurrencyData.Type.Money, add);
        PlayerStats.instance.Save(false);
    }

    public void OnSetGoldButtonClicked()
    {
        int value       = Mathf.Max(0, int.Parse(inputFieldGold.text));
        int add         = value - CurrencyManager.instance.GetCurrency(CurrencyData.Type.Gold);
        CurrencyManager.instance.AddCurrency(CurrencyData.Type.Gold, add);
        PlayerStats.instance.Save(false);
    }

    public void OnSetScrapsButtonClicked()
    {
        int value       = Mathf.Max(0, int.Parse(inputFieldScraps.text));
        int add         = value - CurrencyManager.instance.GetCurrency(CurrencyData.Type.Scrap);
        CurrencyManager.instance.AddCurrency(CurrencyData.Type.Scrap, add);
        PlayerStats.instance.Save(false);
    }

    public void OnSetEnergyButtonClicked()
    {
        int value       = Mathf.Max(0, int.Parse(inputFieldEnergy.text));
        int add         = value - CurrencyManager.instance.GetCurrency(CurrencyData.Type.Energy);
        CurrencyManager.instance.AddCurrency(CurrencyData.Type.Energy, add);
        PlayerStats.instance.Save(false);
    }

    public void OnSetLevelButtonClicked()
    {
        // Clamped to the range 1 through the number of ranges, so no level beyond the last range
        // is stored.
        int value       = Mathf.Clamp(int.Parse(inputFieldLevel.text), 1, InventoryData.instance.ranges.Count);
        PlayerStats.instance.level = value;
        PlayerStats.instance.Save(false);
        Loading.LoadNextScene("Menu");
    }

    public void OnShowRateDialogButtonClicked()
    {
        // Starts the coroutine by name on MenuManager, so that component needs a coroutine method
        // named ShowReviewPrompt. The coroutine belongs to MenuManager, not to this panel.
        MenuManager.instance.StartCoroutine("ShowReviewPrompt");
    }

    public void OnOpenConsoleButtonClicked()
    {
        console.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public void OnResetIAPsOfferTimeButtonClicked()
    {
        List<IAPData> iaps      = InventoryData.instance.iaps;
        for (int i = 0; i < iaps.Count; ++i)
        {
            iaps[i].ResetLimitedOfferTime();
        }
    }

    public void OnReloadMenuButtonClicked()
    {
        Loading.LoadNextScene("Menu");
    }

    public void OnShowStaticInterstitialButtonClicked()
    {
        var manager = AdInterstitialManager.instance;
        if(manager.IsInterstitialAvailable(AdInterstitialTarget.Static))
        {
            manager.ShowInterstitial(AdInterstitialTarget.Static);
        }
        else
        {
            // When no ad is ready, requests one and polls every frame until it arrives. The
            // coroutine runs on this panel, so deactivating the panel stops the poll and the ad is
            // not shown.
            manager.RequestInterstitial(AdInterstitialTarget.Static);
            StartCoroutine(CheckInterstitialCoroutine(AdInterstitialTarget.Static));
        }
    }

    public void OnShowVideoInterstitialButtonClicked()
    {
        var manager = AdInterstitialManager.instance;
        if (manager.IsInterstitialAvailable(AdInterstitialTarget.Video))
        {
            manager.ShowInterstitial(AdInterstitialTarget.Video);
        }
        else
        {
            manager.RequestInterstitial(AdInterstitialTarget.Video);
            StartCoroutine(CheckInterstitialCoroutine(AdInterstitialTarget.Video));
        }
    }

    IEnumerator CheckInterstitialCoroutine(AdInterstitialTarget target)
    {
        var manager     = AdInterstitialManager.instance;
        // There is no timeout: the loop keeps waiting for as long as the ad stays unavailable.
        while(!manager.IsInterstitialAvailable(target))
        {
            yield return null;
        }

        manager.ShowInterstitial(target);
    }
}
