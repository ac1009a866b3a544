/*
 * Builds and runs the reward screen that turns pending rewards into cards under scroll.content,
 * which the player then discovers. OnEnable picks the reward source from PlayerStats, merges or
 * splits blueprint rewards into cards and sets how many must be discovered. On the mystery path it
 * then plays RandomBlueprintsCoroutine to shuffle the cards. Discoveries arrive through
 * EventManager.onBlueprintDiscovered and drive the counters, the choose-cards text and the close
 * button. An IAP purchase hides the panel and sets a static flag, so the next OnEnable keeps the
 * existing cards instead of rebuilding them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using DG.Tweening;

public class UIBlueprintRewardPanel : MonoBehaviour
{
    public ScrollRect       scroll;
    public HorizontalLayoutGroup    scrollLayout;

    public Button           closeScreenButton;

    public Button           closeButton;
    public Transform        tapToClaimRoot;
    public Transform        chooseCardsRoot;
    public Transform        misteryPrizeRoot;
    public Transform        shuffleGlow;
    public Transform        stashRoot;
    public Text             tapToClaimText;
    public Text             chooseCardsText;
    public UIBlueprint      blueprintPrefab;

    public UIMaxBlueprintsReached   maxBlueprintsReached;
    public UIFastShop       fastShop;
    public AudioClip        audioClipShow;
    public AudioClip        audioClipShuffle;

    /// <summary>
    /// Number of cards the player must discover before the panel finishes: either the card count
    /// or, on the mystery pick path, the count of the safe mystery list.
    /// </summary>
    private int     _numBlueprintsToDiscover;
    private int     _numBlueprintsDiscovered;
    /// <summary>
    /// Scrap accumulation captured when the cards are built; OnBlueprintDiscovered compares against
    /// it to spot the first discovery that produced scraps.
    /// </summary>
    private int     _numAccumScrapsBeforeDiscover;

    private List<PlayerStats.PendingReward>     _rewards                = new List<PlayerStats.PendingReward>();
    /// <summary>
    /// Cards discovered since the last rebuild; they are sent with the mission reward analytics on
    /// close.
    /// </summary>
    private List<Blueprint>                     _discoveredBlueprints   = new List<Blueprint>();

    /// <summary>
    /// True only when the cards came from the static mystery list that had grown past the safe
    /// list; it turns on the shuffle, the limited picks and the paid stash after picking.
    /// </summary>
    private bool    _isMisteryReward;
    private bool    _maxBlueprintsReachedShown;
    /// <summary>
    /// Set only on the paths that read the safe mystery list, so only those report mission reward
    /// analytics on close.
    /// </summary>
    private bool    _sendMissionRewardsAnalytics;

    /// <summary>
    /// Static, so it outlives this panel's deactivation; set after an IAP purchase and cleared by
    /// the next OnEnable.
    /// </summary>
    private static bool _isRewardPendingBecauseBoughtIAP = false;

    // Interface =========================================
    public static bool IsRewardPending()
	{
        // The IAP flag alone is enough, so the panel counts as pending even when both reward lists
        // are empty.
        PlayerStats playerStats = PlayerStats.instance;
        return _isRewardPendingBecauseBoughtIAP || 
                playerStats.GetBlueprintPendingRewards().Count > 0 || 
                playerStats.safeMisteryPendingRewards.Count > 0;
	}

    // Unity Callbacks ====================================
    void OnEnable()
    {
        closeScreenButton.gameObject.SetActive(false);

        // After a purchase the existing cards are kept, and only those not yet collected are
        // turned back to secret, so discovered cards stay as they are.
        if (_isRewardPendingBecauseBoughtIAP)
		{
            for (int i = 0; i < scroll.content.childCount; i++)
			{
                UIBlueprint uiBlueprint = scroll.content.GetChild(i).GetComponent<UIBlueprint>();
                
                if(!uiBlueprint.blueprint.isRewardCollected)
                    uiBlueprint.ConvertToSecret(true);
			}
		}
        else
		{
            _discoveredBlueprints.Clear();
            PlayerStats playerStats = PlayerStats.instance;
            int numMisteryPendingRewardsCurrent = 0;

            // No pending mistery reward is safe cached: Legacy case without crash prevention
            if (playerStats.safeMisteryPendingRewards.Count == 0)
            {
                // Legacy path: the regular pending list is copied out and then removed from
                // PlayerStats at once, so a later OnEnable does not see the same rewards again.
                _rewards = playerStats.GetBlueprintPendingRewards();
                _isMisteryReward = false;
                playerStats.RemoveBlueprintPendingRewards();

                _sendMissionRewardsAnalytics = false;
            }
            // Mistery pending rewards: Crash case
            else
            {
                // Previous mistery pending rewards was not been removed

                // Take new rewards present in the mistery pending rewards list
                if (PlayerStats.misteryPendingRewards.Count > playerStats.safeMisteryPendingRewards.Count)
                {
                    // The static list has more entries than the safe copy, so it supplies the
                    // cards and the safe count becomes the number of picks. Example: 5 static
                    // entries and 3 safe ones give up to 5 cards, of which 3 must be discovered
                    // when more than 3 cards are created.
                    _rewards = new List<PlayerStats.PendingReward>(PlayerStats.misteryPendingRewards);
                    _isMisteryReward = true;
                    numMisteryPendingRewardsCurrent = playerStats.safeMisteryPendingRewards.Count;
                }
                // Take old rewards present in the mistery pending rewards list
                else
                {
                    // Otherwise the safe copy supplies the cards, and every card must be claimed
                    // as on the non-mystery path.
                    _rewards = new List<PlayerStats.PendingReward>(playerStats.safeMisteryPendingRewards);
                    _isMisteryReward = false;
                } 

                // Both lists are emptied after copying, so these rewards belong to this opening
                // only.
                PlayerStats.misteryPendingRewards.Clear();
                playerStats.safeMisteryPendingRewards.Clear();
                
                _sendMissionRewardsAnalytics = true;
            }

            _numAccumScrapsBeforeDiscover = playerStats.currencyScrapAccum;
            _numBlueprintsDiscovered = 0;

            // Cards from an earlier opening are destroyed before the new ones are added.
            scroll.content.DestroyChildren();

            closeButton.gameObject.SetActive(false);
            stashRoot.gameObject.SetActive(false);

            // blueprints receives only the scrap-forced cards created below, so only those absorb
            // later rewards for the same item; the dictionary sums, per item, the blueprints
            // already placed on normal cards.
            List<Blueprint> blueprints = new List<Blueprint>();
            Dictionary<PlayerItemData, int> accumBlueprintsInStashOrToAddForItemDict = new Dictionary<PlayerItemData, int>();

            for (int i = 0; i < _rewards.Count; i++)
            {
                PlayerStats.PendingReward reward = _rewards[i];
                if (reward.type == PlayerStats.PendingReward.Type.Currency)
                {
                    // Each currency reward gets its own card and is never merged.
                    UIBlueprint uiBlueprint = Instantiate<UIBlueprint>(blueprintPrefab);
                    uiBlueprint.blueprint = Blueprint.CreateCurrencyBlueprint(reward.currencyType, reward.quantity);
                    uiBlueprint.transform.SetParent(scroll.content, false);
                }
                else if (reward.type == PlayerStats.PendingReward.Type.Blueprint)
                {
                    PlayerItemData item = InventoryData.instance.GetItemByIdent(reward.itemIdent);
                    // A reward whose item ident is not found creates no card.
                    if (item != null)
                    {
                        int numBlueprintsToProcess = reward.quantity;

                        // Check if item is already in the list
                        for (int j = 0; j < blueprints.Count; j++)
                        {
                            Blueprint b = blueprints[j];
                            if (b.playerItem == item)
                            {
                                // The quantity is added to the existing card and no new card is
                                // made.
                                b.quantity += numBlueprintsToProcess;
                                numBlueprintsToProcess = 0;
                                break;
                            }
                        }

                        // Item was already in the list
                        if (numBlueprintsToProcess == 0)
                            continue;

                        int numMaxAddableBlueprintsForMaxUpgrade = item.GetRemainingBlueprintsForMaxUpgrade();

                        int numBlueprintsAddedInMisteryCrateForcePurple = 0;

                        // Crate reward: Mistery reward
                        if (_isMisteryReward)
                        {
                            // Max upgrade item is not reached
                            if (numMaxAddableBlueprintsForMaxUpgrade > 0)
                            {
                                // Cut the blueprints if we can't reach max upgrade
                                numBlueprintsToProcess = Mathf.Min(numBlueprintsToProcess, numMaxAddableBlueprintsForMaxUpgrade);
                                // Example: a reward of 6 with 4 blueprints left to max upgrade
                                // becomes a normal card of 4; the other 2 are dropped, not turned
                                // into scraps.
                                numBlueprintsAddedInMisteryCrateForcePurple = 0;
                            }
                            // Max upgrade is yet reached so all blueprints give scraps
                            else
                            {
                                // Item already at max upgrade, so the whole quantity goes to a
                                // scrap-forced card.
                                numBlueprintsAddedInMisteryCrateForcePurple = numBlueprintsToProcess;
                                numBlueprintsToProcess = 0;
                            }
                        }
                        // Stages reward
                        else
                        {
                            // Note:
                            // We check the blueprints that the player will have into the stash
                            // when collecting all the rewards. We want to be sure that the last
                            // blueprint will have enough blueprints to upgrade the item to the max level:

                            // 1) We need to check the blueprints already contained in the stash
                            int numAccumBlueprintsInStashForItem = 0;
                            if (accumBlueprintsInStashOrToAddForItemDict.ContainsKey(item))
                                numAccumBlueprintsInStashForItem = accumBlueprintsInStashOrToAddForItemDict[item];

                            // Only blueprints beyond the room that earlier normal cards leave are
                            // moved to scraps, and never more than those cards hold, so an item's
                            // first card is never split. Example: max 10, 4 on an earlier card,
                            // reward 8: limit 6, Clamp(8 - 6, 0, 4) = 2, so 2 go to scraps and 6
                            // to a normal card.
                            int blueprintRewardGivesScrapsLimit = numMaxAddableBlueprintsForMaxUpgrade - numAccumBlueprintsInStashForItem;
                            numBlueprintsAddedInMisteryCrateForcePurple = Mathf.Clamp(numBlueprintsToProcess - blueprintRewardGivesScrapsLimit, 0, numAccumBlueprintsInStashForItem);
                            numBlueprintsToProcess -= numBlueprintsAddedInMisteryCrateForcePurple;
                        }

                        // Create special blueprint that will use the scraps
                        if (numBlueprintsAddedInMisteryCrateForcePurple > 0)
                        {
                            // The card is flagged with forceCollectScaps and added to blueprints,
                            // so later rewards for this item merge into it.
                            Blueprint bp = Blueprint.CreatePlayerItemBlueprint(item, numBlueprintsAddedInMisteryCrateForcePurple);
                            bp.forceCollectScaps = true;
                            blueprints.Add(bp);

                            UIBlueprint uiBlueprint = Instantiate<UIBlueprint>(blueprintPrefab);
                            uiBlueprint.blueprint = bp;
                            uiBlueprint.transform.SetParent(scroll.content, false);
                        }

                        // Create normal item blueprint
                        if(numBlueprintsToProcess > 0)
                        {
                            UIBlueprint uiBlueprint = Instantiate<UIBlueprint>(blueprintPrefab);
                            uiBlueprint.blueprint = Blueprint.CreatePlayerItemBlueprint(item, numBlueprintsToProcess);
                            uiBlueprint.transform.SetParent(scroll.content, false);

                            // Store accumulated values
                            if (accumBlueprintsInStashOrToAddForItemDict.ContainsKey(item))
                                accumBlueprintsInStashOrToAddForItemDict[item] += numBlueprintsToProcess;
                            else
                                accumBlueprintsInStashOrToAddForItemDict.Add(item, numBlueprintsToProcess);
                        }
                    }
                }
            }

            // Set number of blueprints to discover based if crate is mistery (select item) or blueprints directly added to inventory
            if (_isMisteryReward && numMisteryPendingRewardsCurrent > 0 && numMisteryPendingRewardsCurrent < scroll.content.childCount)
            {
                // Pick mode: only this many cards must be discovered, and the mystery prize header
                // replaces the choose-cards text until the shuffle calls UpdateChooseCardsText.
                _numBlueprintsToDiscover = numMisteryPendingRewardsCurrent;

                chooseCardsRoot.gameObject.SetActive(false);
                misteryPrizeRoot.gameObject.SetActive(true);
            }
            else
            {
                // Every card must be discovered; this also covers a mystery reward whose pick
                // count is 0 or not below the card count.
                _numBlueprintsToDiscover = scroll.content.childCount;

                misteryPrizeRoot.gameObject.SetActive(false);
                UpdateChooseCardsText();

                for (int i = 0; i < scroll.content.childCount; i++)
                {
                    UIBlueprint ui = scroll.content.GetChild(i).GetComponent<UIBlueprint>();
                    ui.ConvertToSecret(true);
                }
            }

            // Rewards can be empty if we already have the uncommon item and the commons are giving blueprints: No reward at all
            if (_numBlueprintsToDiscover == 0)
            {
                // With nothing to show, the panel hides itself and reports closed; the early
                // return skips the sound, the flag reset and the listener registration below.
                gameObject.SetActive(false);
                EventManager.instance.onBlueprintRewardPanelClosed.Invoke();
                return;
            }
            else
            {
                // The scroll is held at its start until the user drags it; the shuffle runs only
                // for mystery rewards.
                StartCoroutine(ScrollToOriginCoroutine());
                if(_isMisteryReward)
                    StartCoroutine(RandomBlueprintsCoroutine());

                tapToClaimRoot.gameObject.SetActive(false);
                closeButton.gameObject.SetActive(false);
            }

		}
        // Cleared on both paths, so only the opening right after a purchase keeps the old cards.
        _isRewardPendingBecauseBoughtIAP = false;

        AudioManager.instance.guiSource.PlayOneShot(audioClipShow);

        // Listeners are added on each enable and removed in OnDisable, so the panel reacts only
        // while active.
        EventManager.instance.onBlueprintDiscovered.AddListener(OnBlueprintDiscovered);
        EventManager.instance.onNotEnoughCurrencyToDiscoverBlueprint.AddListener(OnNotEnoughCurrencyToDiscoverBlueprint);
        EventManager.instance.onIAPPurchaseEvent.AddListener(OnIAPPurchaseEvent);
    }

    void OnDisable()
    {
        EventManager.instance.onBlueprintDiscovered.RemoveListener(OnBlueprintDiscovered);
        EventManager.instance.onNotEnoughCurrencyToDiscoverBlueprint.RemoveListener(OnNotEnoughCurrencyToDiscoverBlueprint);
        EventManager.instance.onIAPPurchaseEvent.RemoveListener(OnIAPPurchaseEvent);
    }

    // Private ============================================
    private void UpdateChooseCardsText()
    {
        // The choose-cards root is visible only while picks remain.
        chooseCardsRoot.gameObject.SetActive(_numBlueprintsToDiscover - _numBlueprintsDiscovered > 0);
        if (_isMisteryReward)
        {
            if (_numBlueprintsToDiscover == 1)
            {
                chooseCardsText.text = LanguageManager.Instance.GetTextValue("Choose1Card");
            }
            else
            {
                // Example: 3 picks with 1 made shows the ChooseCards text for 3 followed by the
                // ChooseCardsLeft text for 2; before the first pick no suffix is added.
                string extraLeftText = string.Empty;
                if (_numBlueprintsDiscovered > 0)
                {
                    int remaining = _numBlueprintsToDiscover - _numBlueprintsDiscovered;
                    if (remaining == 1)
                    {
                        extraLeftText = " (" + LanguageManager.Instance.GetTextValue("Choose1CardLeft") + ")";
                    }
                    else
                    {
                        extraLeftText = " (" + string.Format(LanguageManager.Instance.GetTextValue("ChooseCardsLeft"), remaining) + ")";
                    }
                }
                chooseCardsText.text = string.Format(LanguageManager.Instance.GetTextValue("ChooseCards"), _numBlueprintsToDiscover) + extraLeftText;
            }
        }
        else
        {
            chooseCardsText.text = LanguageManager.Instance.GetTextValue("ClaimYourRewards");
        }
    }

    /// <summary>
    /// Plays the mystery shuffle: cards gather at x = 0, hold, then move to shuffled slots, and
    /// their sibling order is changed to match so the re-enabled layout group leaves them in place.
    /// </summary>
    private IEnumerator RandomBlueprintsCoroutine()
    {
        yield return new WaitForSeconds(1.6f);
        // Slots and the identity order are recorded before shuffling; shuffleOrders[i] is the slot
        // that child i ends up in.
        List<Vector3> srcLocalPositions = new List<Vector3>();
        List<int> shuffleOrders = new List<int>();
        for (int i = 0; i < scroll.content.childCount; i++)
        {
            Transform child = scroll.content.GetChild(i);
            srcLocalPositions.Add(child.localPosition);
            shuffleOrders.Add(i);
            child.GetComponent<UIBlueprint>().ConvertToSecret(false);
        }
        shuffleOrders.Shuffle();

        yield return new WaitForSeconds(0.5f);

        // The layout group is disabled so it does not override the tweened positions while the
        // cards move.
        scrollLayout.enabled = false;
        LayoutRebuilder.ForceRebuildLayoutImmediate(scroll.content);
        for (int i = 0; i < scroll.content.childCount; i++)
        {
            Transform child = scroll.content.GetChild(i);
            // Each card is reset to its recorded slot, moves to the centre in 0.35 s, holds for
            // 0.65 s and then moves to its new slot in 0.35 s, 1.35 s in all.
            child.localPosition = srcLocalPositions[i];
            float pos = srcLocalPositions[shuffleOrders[i]].x;

            DG.Tweening.Sequence s = DOTween.Sequence();
            s.Append(child.DOLocalMoveX(0f, 0.35f).SetEase(Ease.OutQuad));
            s.AppendInterval(0.65f);
            s.Append(child.DOLocalMoveX(pos, 0.35f).SetEase(Ease.OutQuad));
        }

        yield return new WaitForSeconds(0.35f);

        // This wait ends as the cards reach the centre, so the glow and the reordering happen
        // while they are gathered.
        shuffleGlow.gameObject.SetActive(true);

        // Children are captured first because SetSiblingIndex changes what GetChild returns.
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < scroll.content.childCount; i++)
        {
            children.Add(scroll.content.GetChild(i));
        }
        // Example: shuffleOrders [2, 0, 1] puts child 1 first, child 2 second and child 0 last,
        // the same slots their tweens head for.
        for (int order = 0; order < shuffleOrders.Count; order++)
        {
            int index = shuffleOrders.FindIndex(x => x == order);
            children[index].SetSiblingIndex(order);
        }

        AudioManager.instance.guiSource.PlayOneShot(audioClipShuffle);

        // The 1 s wait covers the hold and the final move, so the layout is re-enabled only once
        // the cards have settled.
        yield return new WaitForSeconds(1f);
        UpdateChooseCardsText();
        scrollLayout.enabled = true;

        for (int i = 0; i < scroll.content.childCount; i++)
        {
            Transform child = scroll.content.GetChild(i);
            child.GetComponent<UIBlueprint>().ConvertToSecret(true);
        }
    }

    /// <summary>
    /// Each frame pins the scroll to its left end until the ScrollRect reports horizontal velocity,
    /// then stops; while the velocity stays 0 it keeps running.
    /// </summary>
    private IEnumerator ScrollToOriginCoroutine()
    {
        while (true)
        {
            if (scroll.velocity.x != 0)
                break;

            scroll.horizontalNormalizedPosition = 0f;
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Collects the card's reward and counts it, may queue the max-blueprints notice, and finishes
    /// the panel once the target count is reached.
    /// </summary>
    private void OnBlueprintDiscovered(Blueprint blueprint)
    {
        blueprint.CollectReward();
        
        _discoveredBlueprints.Add(blueprint);

        _numBlueprintsDiscovered += 1;

        PlayerStats playerStats = PlayerStats.instance;
        // Needs scrap accumulation to have been 0 when the cards were built and above 0 now; the
        // flag limits the notice to once for this component, shown 1 s later.
        if (!_maxBlueprintsReachedShown && _numAccumScrapsBeforeDiscover == 0 && playerStats.currencyScrapAccum > 0)
        {
            StartCoroutine(ShowMaxBlueprintsReached(blueprint));
            _maxBlueprintsReachedShown = true;
        }

        if (_numBlueprintsDiscovered >= _numBlueprintsToDiscover)
        {
            if (_isMisteryReward)
            {
                // Finish crate rewards, continue stashing blueprints into the stash

                bool removeVideoButtonToFirstDiscoveredBlueprint = _numBlueprintsDiscovered == 1;

                stashRoot.gameObject.SetActive(true);
                closeButton.gameObject.SetActive(true);

                for (int i = 0; i < scroll.content.childCount; i++)
                {
                    UIBlueprint ui = scroll.content.GetChild(i).GetComponent<UIBlueprint>();
                    if (!ui.blueprint.isRewardCollected)
                    {
                        ui.SetDiscoverPrice(new CurrencyPrice(CurrencyData.Type.Gold, 20));
                        ui.ShowVideoButton(removeVideoButtonToFirstDiscoveredBlueprint);
                    }
                    else
                    {
                        ui.ShowVideoButton(false);
                    }
                }
            }
            else
            {
                // Non-mystery finish: FTUE events for region 1 campaign stages and for the crate
                // tutorial step, then the close button after 1.5 s.
                tapToClaimRoot.gameObject.SetActive(false);

                if (GameManager.instance != null)
                {
                    StageData stageData = GameManager.instance.stage;
                    if (stageData.IsCampaign() && stageData.campaign.region == 1)
                        DeltaDNAManager.SendFTUERewardEnd(stageData.campaign.order);
                }

                if (DeltaDNAManager.GetLastFTUEStep().Equals("Tutorial_Crate_Clasic_Reward_Start"))
                    DeltaDNAManager.SendFTUE("Tutorial_Crate_Clasic_Reward_End");

                StartCoroutine(ShowCloseButton());
            }
        }

        // Runs on every discovery so the remaining-picks suffix stays current.
        UpdateChooseCardsText();
    }

    /// <summary>
    /// Opens the fast shop with only the packs that cover the shortfall. Example: a price of 20
    /// with 5 owned leaves 15, so packs worth 15 or more are listed. Gold prices list gold packs
    /// and any other currency lists money packs.
    /// </summary>
    private void OnNotEnoughCurrencyToDiscoverBlueprint(CurrencyPrice price)
    {
        CurrencyData c = InventoryData.instance.GetCurrencyByType(price.currency);
        fastShop.textTitle.text = string.Format(LanguageManager.Instance.GetTextValue("CurrencyNotEnoughTitle"), ColorConverter.TagStringWithColor(c.GetLocalizedName(), c.color));

        // item is expensive
        List<IAPData> allIaps = new List<IAPData>();
        List<IAPData> availableIaps = new List<IAPData>();
        if (price.currency == CurrencyData.Type.Gold)
        {
            allIaps = InventoryData.instance.GetAvailableGoldIAPs();
        }
        else
        {
            allIaps = InventoryData.instance.GetAvailableMoneyIAPs();
        }

        int currentCurrencyAmount = CurrencyManager.instance.GetCurrency(price.currency);
        for (int i = 0; i < allIaps.Count; i++)
        {
            IAPData iap = allIaps[i];
            if (iap.GetValueIncludingOneTimeBonusIfAvailable() >= (price.quantity - currentCurrencyAmount))
                availableIaps.Add(iap);
        }

        // The fast shop's list is replaced, not appended to.
        fastShop.iaps.Clear();
        fastShop.iaps.AddRange(availableIaps);
        fastShop.gameObject.SetActive(true);
    }

    public void OnIAPPurchaseEvent(IAPManager.IAPPurchase purchase)
    {
        StartCoroutine(ResetPendingRewardsCoroutine());
    }

    private IEnumerator ResetPendingRewardsCoroutine()
    {
        // We need to call this coroutine because in EventManager.instance.onIAPPurchaseEvent
        // the player money is not yet incremented.
        yield return null;
        
        // The flag makes IsRewardPending true and makes the next OnEnable keep the current cards.
        _isRewardPendingBecauseBoughtIAP = true;

        gameObject.SetActive(false);
        // Switching UIPendingRewards off and on runs its disable and enable callbacks again.
        UIPendingRewards.instance.gameObject.SetActive(false);
        UIPendingRewards.instance.gameObject.SetActive(true);
    }

    private IEnumerator ShowMaxBlueprintsReached(Blueprint b)
    {
        yield return new WaitForSeconds(1f);
        maxBlueprintsReached.maxBlueprintReached = b;
        maxBlueprintsReached.gameObject.SetActive(true);
    }

    private IEnumerator ShowCloseButton()
    {
        yield return new WaitForSeconds(1.5f);
        closeButton.gameObject.SetActive(true);
        yield return null;
    }

    // UI Events ==========================================
    public void OnClickButtonClose()
    {
        // Sends the FTUE continue events, sends mission analytics only when the rewards came from
        // the safe mystery list, clears the rewards, hides the panel and raises
        // onBlueprintRewardPanelClosed.
        PlayerStats playerStats = PlayerStats.instance;

        {
            if (GameManager.instance != null)
            {
                StageData stageData = GameManager.instance.stage;
                if (stageData.IsCampaign())
                {
                    if(stageData.campaign.region == 1)
                        DeltaDNAManager.SendFTUERewardContinue(stageData.campaign.order);
                }
            }
        }

        if(DeltaDNAManager.GetLastFTUEStep().Equals("Tutorial_Crate_Clasic_Reward_End"))
            DeltaDNAManager.SendFTUE("Tutorial_Crate_Clasic_Reward_Continue");

        if (_sendMissionRewardsAnalytics)
		{
            DeltaDNAManager.SendMissionRewardEvent(_discoveredBlueprints);
        }
        
        _rewards.Clear();
        
        gameObject.SetActive(false);
        EventManager.instance.onBlueprintRewardPanelClosed.Invoke();
    }
}
