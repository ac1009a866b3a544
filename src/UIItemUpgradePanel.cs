/*
 * Shows the upgrade state of one player item and lists where more blueprints for it can be found.
 * OnEnable clears leftover upgrade texts, refreshes, and subscribes to five EventManager events
 * that OnDisable removes again. Each handler (except the animation-finished one) filters to the
 * shown item and reruns UpdatePanel, which pushes the item into the child widgets, toggles the
 * upgrade button and rebuilds the blueprint-source buttons. OnUpgradeBought spends the blueprints,
 * raises the level and saves, then starts the stats animation and raises onItemUpgraded, which
 * loops back into UpdatePanel here. The click handlers open other menus or forms for the chosen
 * source.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIItemUpgradePanel : UIForm
{
    /// <summary>
    /// Must be set before the panel is enabled; UpdatePanel does nothing while it is null, and the
    /// handlers compare against it by reference.
    /// </summary>
    [HideInInspector]
    public PlayerItemData item;

    public UIItemHeader header;
    public UIItemStats stats;
    public UIBlueprint blueprint;
    public UIBlueprintCollectedText blueprintCollected;
    public UIUpgradeSlider slider;
    public UIFormButton buttonUpgrade;
    public UIUpgradeItemAnimationPanel upgradeAnimationPanel;
    public UIPackShopInfo packShopInfo;
    public UICraftingPanel craftingPanel;
    public UIBlueprintStageFinder blueprintStageFinderPanel;
    public Transform itemUpgradedContainer;
    public Transform itemUpgradedTextPrefab;

    [Header("Find blueprints")]
    public Transform findBlueprintsRoot;
    public Transform findBlueprintsButtonContainer;
    public Transform findBlueprintsStage;
    public Transform findBlueprintsCrateClassic;
    public Transform findBlueprintsCratePremium;
    public Transform findBlueprintsCrateEpic;
    public Transform findBlueprintsBlackMarket;
    public Transform findBlueprintsPack;
    public Transform findBlueprintsCraft;
    public Text findBlueprintsLeftText;
    public Text findBlueprintsNoLocationText;
    public Transform findBlueprintsSlotsRoot;

    //--------------------------------------------------------------------------

    void OnEnable()
    {
        // Removes the "upgraded" texts that OnUpgradeBought spawned during a previous showing.
        itemUpgradedContainer.DestroyChildren();

        UpdatePanel();

        // Each subscription is removed in OnDisable; without that, re-enabling would stack
        // duplicate calls to the same handler.
        EventManager.instance.onItemUpgraded.AddListener(OnItemUpgraded);
        EventManager.instance.onUpgradeItemStatsAnimationFinished.AddListener(OnUpgradeItemStatsAnimationFinished);
        EventManager.instance.onBlueprintRewardCollected.AddListener(OnBlueprintRewardCollected);
        EventManager.instance.onPlayerItemUnlockedEvent.AddListener(OnPlayerItemUnlockedEvent);
        EventManager.instance.onBlueprintCraftedEvent.AddListener(OnBlueprintCraftedEvent);
    }

    void OnDisable()
    {
        EventManager.instance.onItemUpgraded.RemoveListener(OnItemUpgraded);
        EventManager.instance.onUpgradeItemStatsAnimationFinished.RemoveListener(OnUpgradeItemStatsAnimationFinished);
        EventManager.instance.onBlueprintRewardCollected.RemoveListener(OnBlueprintRewardCollected);
        EventManager.instance.onPlayerItemUnlockedEvent.RemoveListener(OnPlayerItemUnlockedEvent);
        EventManager.instance.onBlueprintCraftedEvent.RemoveListener(OnBlueprintCraftedEvent);
    }

    void OnItemUpgraded(PlayerItemData anItem)
    {
        if (anItem == item)
        {
            UpdatePanel();
        }
    }

    /// <summary>
    /// Refreshes whatever item finished animating, so the stats widget gets the values UpdatePanel
    /// skipped while its animation ran.
    /// </summary>
    void OnUpgradeItemStatsAnimationFinished()
    {
        UpdatePanel();
    }

    void OnBlueprintRewardCollected(Blueprint blueprint)
    {
        if (blueprint.blueprintType == Blueprint.Type.PlayerItem && blueprint.playerItem == item)
        {
            UpdatePanel();
        }
    }

    void OnPlayerItemUnlockedEvent(PlayerItemData anItem)
    {
        if (anItem == item)
        {
            UpdatePanel();
        }
    }

    /// <summary>
    /// Unlike OnBlueprintRewardCollected, this does not check the blueprint type, only the item.
    /// </summary>
    void OnBlueprintCraftedEvent(Blueprint blueprint)
    {
        if (blueprint.playerItem == item)
        {
            UpdatePanel();
        }
    }

    //--------------------------------------------------------------------------

    void UpdatePanel()
    {
        if (item != null)
        {
            PlayerStats.PlayerItemProgress progress = item.GetProgress();

            // True only for an unlocked item below its maximum level; the header and stats use it
            // to preview the next level.
            bool showNextUpgrades = !progress.locked && progress.level < progress.item.maxLevel;

            // A single blueprint of this item, used only for display.
            blueprint.blueprint = Blueprint.CreatePlayerItemBlueprint(item, 1);
            slider.item = item;
            blueprintCollected.item = item;
            header.showNextUpgrades = showNextUpgrades;
            header.item = item;

            // Stats are left alone mid-animation so the running upgrade animation is not
            // overwritten; the animation-finished event triggers the catch-up refresh.
            if (!stats.isRunningAnimation)
            {
                stats.showNextUpgrades = showNextUpgrades;
                stats.item = item;
            }

            if (progress.level >= item.maxLevel || progress.locked)
            {
                buttonUpgrade.gameObject.SetActive(false);
            }
            else
            {
                // Price of the next level. For example, at level 3 the button shows the upgrade
                // price from the stats of level 4.
                CurrencyPrice upgradePrice = item.GetStats(progress.level + 1).upgradePrice;
                buttonUpgrade.SetPrice(upgradePrice);

                // The price is set even when the button then stays hidden for lack of blueprints.
                bool hasBlueprints = progress.CanUpgrade();
                buttonUpgrade.gameObject.SetActive(hasBlueprints);
            }



            // For example, 10 required and 7 collected leaves 3, so the section shows "3". When
            // the collected count reaches or passes the requirement, the section is hidden.
            int blueprintsLeftToUpgrade = progress.GetUpgradeBlueprintsRequired() - progress.blueprintsCollected;
            if (blueprintsLeftToUpgrade > 0)
            {
                findBlueprintsRoot.gameObject.SetActive(true);

                string leftQuantity        = blueprintsLeftToUpgrade.ToString();
                // Localization key chosen by lock state; its format text receives the count as
                // {0}.
                string leftText            = progress.locked ? "BlueprintsLeftToUnlock" : "BlueprintsLeftToUpgrade";
                findBlueprintsLeftText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(leftText), leftQuantity);


                int playerLevel = PlayerStats.instance.level;
                CrateData classicCrate = InventoryData.instance.GetCrateByType(CrateData.Type.Classic);
                CrateData premiumCrate = InventoryData.instance.GetCrateByType(CrateData.Type.Premium);
                CrateData epicCrate    = InventoryData.instance.GetCrateByType(CrateData.Type.Epic);
                List<PlayerStats.BlackMarketBlueprint> blackMarketBlueprints = PlayerStats.instance.blackMarketBlueprints;


                findBlueprintsPack.gameObject.SetActive(InventoryData.instance.GetAvailableIAPsIncludingItem(item).Count > 0);
                findBlueprintsStage.gameObject.SetActive(PlayerStats.instance.GetAvailableStagesContainingItemBlueprintReward(item, false).Count > 0);



                // The player-level gate shared by all three crate checks.
                bool rarityAndLevelMatches = playerLevel >= item.playerLevelToUnlock;

                // A crate can drop the item when it is unlocked, the player level passes, and the
                // item rarity lies within the crate's inclusive min to max loot range.
                bool classicCanDrop = classicCrate.IsUnlocked()
                                    && rarityAndLevelMatches
                                    && item.rarity >= classicCrate.minRarityLoot
                                    && item.rarity <= classicCrate.maxRarityLoot;

                bool premiumCanDrop = premiumCrate.IsUnlocked() 
                                    && rarityAndLevelMatches 
                                    && item.rarity >= premiumCrate.minRarityLoot 
                                    && item.rarity <= premiumCrate.maxRarityLoot;

                bool epicCanDrop = epicCrate.IsUnlocked() 
                                    && rarityAndLevelMatches 
                                    && item.rarity >= epicCrate.minRarityLoot 
                                    && item.rarity <= epicCrate.maxRarityLoot;


                findBlueprintsCrateClassic.gameObject.SetActive(classicCanDrop);
                findBlueprintsCratePremium.gameObject.SetActive(premiumCanDrop);
                findBlueprintsCrateEpic.gameObject.SetActive(epicCanDrop);



                bool blackMarketActive = false;

                // Active if any black market offer for this item's ident is still unsold; |= keeps
                // it true once one is found.
                if (UIBlackMarket.IsUnlocked())
                {
                    for (int i = 0; i < blackMarketBlueprints.Count; ++i)
                    {
                        PlayerStats.BlackMarketBlueprint bmb = blackMarketBlueprints[i];
                        blackMarketActive |= bmb.itemIdent.Equals(item.ident) && !bmb.sold;
                    }
                }

                findBlueprintsBlackMarket.gameObject.SetActive(blackMarketActive);
                // Crafting is offered only with accumulated scrap above zero and blueprints still
                // missing for the next upgrade.
                findBlueprintsCraft.gameObject.SetActive(PlayerStats.instance.currencyScrapAccum > 0 && item.GetRemainingBlueprintsForNextUpgrade() > 0);

                // Counts the container's children that are active after the toggles above, which
                // decides both the empty message and the filler slots.
                int activeSlots = 0;

                for (int i = 0; i < findBlueprintsButtonContainer.childCount; ++i)
                {
                    if (findBlueprintsButtonContainer.GetChild(i).gameObject.activeSelf)
                    {
                        activeSlots++;
                    }
                }

                // With no active source, the button container and slots are hidden and the
                // no-location text is shown instead.
                findBlueprintsButtonContainer.gameObject.SetActive(activeSlots > 0);
                findBlueprintsNoLocationText.gameObject.SetActive(activeSlots == 0);
                findBlueprintsSlotsRoot.gameObject.SetActive(activeSlots > 0);

                // Slot i is shown only when i >= activeSlots. For example, 3 active buttons and 5
                // slots show slots 3 and 4 and hide 0 to 2.
                for (int i = 0; i < findBlueprintsSlotsRoot.childCount; ++i)
                {
                    findBlueprintsSlotsRoot.GetChild(i).gameObject.SetActive(i >= activeSlots);
                }
            }
            else
            {
                findBlueprintsRoot.gameObject.SetActive(false);
            }
        }
    }

    public void OnFindBlueprintStageClicked()
    {
        blueprintStageFinderPanel.item = item;
        blueprintStageFinderPanel.PushForm();
    }

    public void OnFindBlueprintBlackMarketClicked()
    {
        MenuManager.instance.Push(MenuManager.Type.BlackMarket);
    }

    public void OnFindBlueprintCrateClassicClicked()
    {
        MenuManager.instance.Push(MenuManager.Type.WarehouseCrateShowroomClassic);
    }

    public void OnFindBlueprintCratePremiumClicked()
    {
        MenuManager.instance.Push(MenuManager.Type.WarehouseCrateShowroomPremium);
    }

    public void OnFindBlueprintCrateEpicClicked()
    {
        MenuManager.instance.Push(MenuManager.Type.WarehouseCrateShowroomEpic);
    }

    /// <summary>
    /// Several packs open the shop, exactly one opens that pack's info form, and none does nothing.
    /// </summary>
    public void OnFindBlueprintPackClicked()
    {
        List<IAPData> iaps = InventoryData.instance.GetAvailableIAPsIncludingItem(item);
        if (iaps.Count > 1)
        {
            MenuManager.instance.Push(MenuManager.Type.Shop);
        }
        else if (iaps.Count == 1)
        {
            IAPData iap = iaps[0];
            packShopInfo.packData = iap;
            packShopInfo.PushForm();
        }
    }

    public void OnFindBlueprintCraftClicked()
    {
        // The crafting panel receives exactly the count still missing, so crafting covers one
        // upgrade.
        int blueprintsRequiredForNextUpgrade = item.GetRemainingBlueprintsForNextUpgrade();
        if (blueprintsRequiredForNextUpgrade > 0)
        {
            craftingPanel.blueprint = Blueprint.CreatePlayerItemBlueprint(item, blueprintsRequiredForNextUpgrade);
            craftingPanel.PushForm();
        }

        // The tutorial flag is cleared and saved whether or not the crafting panel opened.
        if (PlayerStats.showScrapsTutorial)
        {
            PlayerStats.showScrapsTutorial = false;
            PlayerStats.instance.Save(false);
        }
    }

    public void OnUpgradeButtonClicked()
    {
        // Sends analytics only; the upgrade itself is applied in OnUpgradeBought.
        DeltaDNAManager.SendUseGUIEvent("mejora_" + item.GetDeltaDNAType() + "_" + item.GetDeltaDNAName());

        if (item.GetItemType() == PlayerItemData.Type.Weapon)
        {
            DeltaDNAManager.SendFTUE("Tutorial_Weapon_Upgrade_Free");
        }
    }

    public void OnUpgradeBought()
    {
        // A running animation is stopped and the panel refreshed first, so the stats show the
        // pre-upgrade state before the new animation begins.
        if (stats.isRunningAnimation)
        {
            stats.StopUpgradeAnimation();
            UpdatePanel();
        }

        PlayerStats.PlayerItemProgress progress = item.GetProgress();
        // The requirement is read and removed before the level is incremented.
        progress.RemoveBlueprints(progress.GetUpgradeBlueprintsRequired());
        progress.level++;
        PlayerStats.instance.Save(true);

        // After the increment this reads the same price the button showed. For example, at level 3
        // it showed level 4's price, and the level is now 4.
        CurrencyPrice upgradePrice = item.GetStats(progress.level).upgradePrice;
        DeltaDNAManager.SendUpgradeItemEvent(item, upgradePrice.GetDeltaDNAVirtualCurrency());

        // Runs for 2 seconds; its finished event triggers another UpdatePanel.
        stats.RunUpgradeAnimation(2.0f);
        UIHeader.instance.UpdateMessages();

        // The spawned text stays under itemUpgradedContainer until the next OnEnable clears it.
        Transform text = Instantiate(itemUpgradedTextPrefab);
        text.SetParent(itemUpgradedContainer, false);
        text.localPosition = Vector3.zero;

        // This also reaches OnItemUpgraded here, refreshing everything except stats, which is
        // still animating.
        EventManager.instance.onItemUpgraded.Invoke(item);
    }
}
