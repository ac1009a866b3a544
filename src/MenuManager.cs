/*
 * Keeps a stack of menu types plus, for each top-level menu, a stack of forms, and applies both to
 * the scene only when OnFadeIn runs: at the end of Start, and whenever the event manager's
 * onFadeIn fires. Push, Pop, Replace and ReplaceAll only edit _stack, record removed entries in
 * _pop, choose the transition direction and call fadeScreen.Fade(). UpdateMenusActivity then hides
 * popped and buried menus, shows the top one and reactivates only its top form. On the first
 * pending-rewards close after Start, the class chooses a tutorial, an offer pack or a review
 * prompt, provided Start picked no tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class MenuManager : MonoBehaviour
{ 
    /// <summary>
    /// Values are grouped by tens, so sub-screens share their parent's tens digit (ArmoryBoots 45
    /// under Armory 40). GetMenuByType maps each group to one UIMenu. The int overloads of Push,
    /// Replace and ReplaceAll cast raw ints to these values.
    /// </summary>
    public enum Type
    {
        Home = 10, 
        Campaign = 20, 
        Events = 30, 
        Armory = 40,
        ArmoryWeapon = 41,
        ArmoryTrunk = 42,
        ArmoryArmor = 43,
        ArmoryLegs = 44,
        ArmoryBoots = 45,
        ArmoryBandana = 46,
        ArmoryGlasses = 47,
        ArmoryGrenade = 48,
        ArmoryHead = 49,
        Warehouse = 50,
        WarehouseCrateShowroom = 51,
        WarehouseCrateOpening = 52,
        WarehouseCrateShowroomClassic = 53,
        WarehouseCrateShowroomPremium = 54,
        WarehouseCrateShowroomEpic = 55,
        BlackMarket = 60,
        Shop = 70
    }
    
    public UIHeader     header;
    public Transform    loading;
    public FadeScreen   fadeScreen;
    public UIPrompt     prompt;
    public Transform    touchBlocker;

    [Header("Menus")]
    public UIMenu home;
    public UIMenu campaign;
    public UIMenu events;
    public UIMenu armory;
    public UIMenu warehouse;
    public UIMenu blackMarket;
    public UIMenu shop;
    
    [Header("Tutorials")]
    public Transform tutorialsContainer;
    public Transform tutorialWeaponUpgrade;
    public Transform tutorialWarehouse;
    public Transform tutorialBlackMarket;
    public Transform tutorialPremiumCrate;
    public Transform tutorialCampaign;
    public Transform tutorialScraps;
    public Transform tutorialCrateConveyorBelt;

    /// <summary>
    /// True from the moment Start picks a tutorial until EnableTutorial activates it one frame
    /// later. IsTutorialActive counts this flag, so OnFadeIn skips the menu animation during that
    /// gap.
    /// </summary>
    private bool    _willShowTutorial;

    [Header("Forms")]
    public Transform          formsRoot;
    public UIPackShopInfo     packShopInfoPanel;   
    public UIReviewGamePanelInteractive reviewGamePanel;
    public UIStatHelp         statHelp;
    public UIItemBlueprintHelp itemBlueprintHelp;
    public UIAllowNotifications allowNotificationsPanel;
    
    [Header("Review")] 
    public int[]        minLevelForShowingReview; 
    
    [Header("Animation")]
    public CanvasAnimation  animationIn;
    public CanvasAnimation  animationOut;
    /// <summary>
    /// Chooses animationIn (true) or animationOut on the next OnFadeIn. Push, Replace and
    /// ReplaceAll set it true; Pop and ClearAndSet set it false.
    /// </summary>
    private bool            _transitionIn = true;
    /// <summary>
    /// Passed to UIMenu.Show, so the shown menu knows whether it was reached by Pop.
    /// </summary>
    private bool            _isPopActivity;

    /// <summary>
    /// The top entry is the current menu. Start always puts Home at the bottom, and Pop never
    /// removes the last entry.
    /// </summary>
    private List<Type>                          _stack = new List<Type>();
    /// <summary>
    /// Menus removed since the last OnFadeIn. UpdateMenusActivity hides each one, clears its form
    /// stack, then empties this list.
    /// </summary>
    private List<Type>                          _pop = new List<Type>();
    /// <summary>
    /// Holds keys only for the seven top-level types added in Start. A sub-screen type such as
    /// ArmoryWeapon gets null from GetMenuFormStack, so its forms are shown without being tracked.
    /// </summary>
    private Dictionary<Type, List<UIForm>>      _forms = new Dictionary<Type, List<UIForm>>();

    public static MenuManager   instance;
    /// <summary>
    /// A one-shot request read by Start. If no tutorial is pending and the value is not Home, it is
    /// placed above Home and then reset to Home.
    /// </summary>
    public static Type          welcomeMenu = Type.Home;
    /// <summary>
    /// Static, so it lasts across instances of this component. Once any pack has been offered, the
    /// random pack step is skipped.
    /// </summary>
    private static bool         _didShowSessionIAPPack = false;
    public static bool          justLeveledUp = false;
    public static bool          justStageVictory = false;
    
    /// <summary>
    /// Start sets this true only when no tutorial was chosen. OnPendingRewardsClosed sets it false
    /// on every call, so offers and reviews are checked at most on the first close after Start.
    /// </summary>
    private bool _checkOffersAndReviewsOnPendingRewardsClosed = true;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        // Clears the static reference only if it still points here, so an instance whose Awake has
        // already replaced it keeps its reference.
        if (instance == this)
        {
            instance = null;
        }
    }

    private void Start()
    {
        // Every menu and form starts hidden; the first UpdateMenusActivity then shows only the top
        // of the stack.
        campaign.GetComponent<UICampaign>().PreloadCampaign();
        HideForms();
        EnableMenu(Type.Home, false);
        EnableMenu(Type.Campaign, false);
        EnableMenu(Type.Events, false);
        EnableMenu(Type.Armory, false);
        EnableMenu(Type.Warehouse, false);
        EnableMenu(Type.BlackMarket, false);
        EnableMenu(Type.Shop, false);
        
        // Form stacks exist only for top-level types; see _forms.
        _forms.Add(Type.Home, new List<UIForm>());
        _forms.Add(Type.Campaign, new List<UIForm>());
        _forms.Add(Type.Events, new List<UIForm>());
        _forms.Add(Type.Armory, new List<UIForm>());
        _forms.Add(Type.Warehouse, new List<UIForm>());
        _forms.Add(Type.BlackMarket, new List<UIForm>());
        _forms.Add(Type.Shop, new List<UIForm>());

        PlayerStats stats = PlayerStats.instance;
        
        // Home is always the bottom entry.
        _stack.Add(Type.Home);
        Transform availableTutorial = GetAvailableTutorial();
        if (availableTutorial != null)
        {
            _willShowTutorial = true;
            _checkOffersAndReviewsOnPendingRewardsClosed = false;
            // With a tutorial pending, offers and reviews are suppressed for this session of the
            // component, and no interstitial is tried.
            StartCoroutine(EnableTutorial(availableTutorial));
        }
        else
        {
            _willShowTutorial = false;
            if (welcomeMenu != Type.Home)
            {
                // Putting the welcome menu above Home makes the stack count 2, which turns on the
                // header's back and home buttons.
                _stack.Add(welcomeMenu);
                welcomeMenu = Type.Home;
            }

            _checkOffersAndReviewsOnPendingRewardsClosed = true;
            // A static interstitial is preferred; a video one is tried only when no static one is
            // available.
            if (AdInterstitialManager.instance.IsInterstitialAvailable(AdInterstitialTarget.Static))
            {
                AdInterstitialManager.instance.ShowInterstitial(AdInterstitialTarget.Static);
            }
            else if (AdInterstitialManager.instance.IsInterstitialAvailable(AdInterstitialTarget.Video))
            {
                AdInterstitialManager.instance.ShowInterstitial(AdInterstitialTarget.Video);
            }
        }
        
        // Called directly because no fade has happened yet to trigger it. This applies the initial
        // stack.
        OnFadeIn();
    }

    private Transform GetAvailableTutorial()
    {
        // Priority order: the first condition that holds wins, and null means no tutorial is due.
        PlayerStats stats = PlayerStats.instance;
    
        if (stats.IsTutorialCampaignAvailable())
        {
            return tutorialCampaign;
        }
        if (stats.IsTutorialWeaponUpgradeAvailable())
        {
            return tutorialWeaponUpgrade;
        }
        
        if (PlayerStats.showWarehouseTutorial)
        {
            return tutorialCrateConveyorBelt;
        }
                
        if (PlayerStats.showPremiumCrateTutorial)
        {
            return tutorialPremiumCrate;
        }
        
        if (PlayerStats.showBlackMarketTutorial)
        {
            return tutorialBlackMarket;
        }
        
        if (stats.isTutorialScrapsAvailable())
        {
            return tutorialScraps;
        }

        return null;
    }
    
    IEnumerator EnableTutorial(Transform tutorial)
    {
        // Activation waits until the end of the current frame; the pending flag is cleared only
        // after the object is active.
        yield return new WaitForEndOfFrame();
        tutorial.gameObject.SetActive(true);
        _willShowTutorial = false;
    }
    
    
    IEnumerator ShowOfferPack(IAPData iap)
    {
        // The blocker stays on during the 0.5 s delay, so taps cannot change menus before the
        // panel appears. packData is set before PushForm so the panel opens with this pack.
        touchBlocker.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        packShopInfoPanel.packData = iap;
        packShopInfoPanel.PushForm();
        touchBlocker.gameObject.SetActive(false);
    }
    
    IEnumerator ShowReviewPrompt()
    {
        touchBlocker.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // Uses the platform's native review request when available, otherwise the in-game review
        // panel form.
        if (NativeReviewRequest.CanShowIOSNativePrompt())
        {
            NativeReviewRequest.RequestReview();    
        }
        else
        {
            reviewGamePanel.PushForm();
        }
        touchBlocker.gameObject.SetActive(false);
    }
    
    private void OnEnable()
    {
        // EventManager.instance must exist whenever this component is enabled or disabled.
        EventManager.instance.onFadeIn.AddListener(OnFadeIn);
        EventManager.instance.onPendingRewardsClosed.AddListener(OnPendingRewardsClosed);
    }

    private void OnDisable()
    {
        EventManager.instance.onFadeIn.RemoveListener(OnFadeIn);
        EventManager.instance.onPendingRewardsClosed.RemoveListener(OnPendingRewardsClosed);
    }

    public bool IsTutorialActive()
    {
        // True while a tutorial is pending, or while any child of tutorialsContainer is active in
        // the hierarchy.
        bool result = _willShowTutorial;
        for (int i = 0; i < tutorialsContainer.childCount; i++)
        {
            result |= tutorialsContainer.GetChild(i).gameObject.activeInHierarchy;
        }
        return result;
    }
    
    private void OnFadeIn()
    {
        // Menus are updated first, so the animation targets the menu that is now active.
        UpdateMenusActivity();
        if (!IsTutorialActive())
        {
            UIMenu menu = GetMenuByType(GetCurrentMenu());
            if (_transitionIn)
            {
                animationOut.gameObject.SetActive(false);
                animationIn.target_manual = menu.gameObject;
                // Deactivating and then activating the animation object puts it through enable
                // again, even if it was already active.
                animationIn.gameObject.SetActive(false);
                animationIn.gameObject.SetActive(true);
            }
            else
            {
                animationIn.gameObject.SetActive(false);
                animationOut.target_manual = menu.gameObject;
                animationOut.gameObject.SetActive(false);
                animationOut.gameObject.SetActive(true);
            }
        }
    }
    
    private void OnPendingRewardsClosed()
    {
        Transform availableTutorial = GetAvailableTutorial();
        // A tutorial is shown here only while the home menu is active in the hierarchy; otherwise
        // the offer checks below may run instead.
        if (availableTutorial != null && home.gameObject.activeInHierarchy)
        {
            availableTutorial.gameObject.SetActive(true);
        } 
        else if (_checkOffersAndReviewsOnPendingRewardsClosed)
        {
            List<IAPData>   iaps = InventoryData.instance.GetAvailableIAPs();
            PlayerStats     playerStats = PlayerStats.instance;
            
            bool            showedIAPPack = false;
            bool            showedReview = false;
            
            // Rung 1, on level-up: the first unlocked pack that unlocks exactly at the current
            // level and has no IAP dependency.
            if (MenuManager.justLeveledUp)
            {
                for (int i = 0; i < iaps.Count; i++)
                {
                    IAPData iap = iaps[i];
                    if (iap.iapType == IAPData.Type.Pack && 
                        iap.IsUnlocked() && 
                        iap.playerLevelToUnlock == playerStats.level &&
                        !iap.useIAPDependency)
                    {
                        StartCoroutine(ShowOfferPack(iap));
                        showedIAPPack = true;
                        break;
                    }
                }
            }

            if (!showedIAPPack)
            { 
                // Rung 2, only if no pack was chosen: a review prompt after a level-up or stage
                // victory. Example with {3, 10}, one review already shown and level 8:
                // nextReviewLevel is 10, 8 < 10, so no prompt, and the code falls through to rung
                // 3.
                if (MenuManager.justLeveledUp || MenuManager.justStageVictory)
                {
                    // no iap pack so let's resort to the review prompt
                    if (playerStats.gameReviewed == false 
                        && playerStats.numReviewsShown < minLevelForShowingReview.Length)
                    {
                        int nextReviewLevel = minLevelForShowingReview[playerStats.numReviewsShown];
                        if (playerStats.level >= nextReviewLevel)
                        {
                            StartCoroutine(ShowReviewPrompt());
                            playerStats.numReviewsShown++;
                            // The incremented count is saved right away, so the same threshold is
                            // not reused later.
                            playerStats.Save(false);
                            showedReview = true;
                        }
                    }
                }
            }

            // last chance pack?
            if (!showedIAPPack && !showedReview)
            {
                for (int i = 0; i < iaps.Count; i++)
                {
                    IAPData iap = iaps[i];
                    if (iap.iapType == IAPData.Type.Pack           && 
                        iap.isLimitedTimeOffer                     &&
                        iap.IsLimitedTimeOfferLastChance())
                    {
                        StartCoroutine(ShowOfferPack(iap));
                        showedIAPPack = true;
                        break;
                    }
                }
            }
            
            // random show a pack once
            if (!showedIAPPack && !showedReview && !_didShowSessionIAPPack)
            {
                List<IAPData> packs = new List<IAPData>();
                for (int i = 0; i < iaps.Count; i++)
                {
                    IAPData iap = iaps[i];
                    if (iap.iapType == IAPData.Type.Pack)
                    {
                        packs.Add(iap);
                    }
                }

                if (packs.Count > 0)
                {
                    showedIAPPack = true;
                    // The int overload of Random.Range excludes the upper bound, so the index is
                    // always valid for packs.
                    IAPData iap = packs[UnityEngine.Random.Range(0, packs.Count)];
                    StartCoroutine(ShowOfferPack(iap));
                }
            }

            if (showedIAPPack)
            {
                _didShowSessionIAPPack = true;
            }
        }
        
        // Both flags are cleared on every call, whichever branch ran.
        MenuManager.justLeveledUp = false;
        MenuManager.justStageVictory = false;
        
        _checkOffersAndReviewsOnPendingRewardsClosed = false;
    }
    
    private void HideForms()
    {
        // Deactivates each direct child of formsRoot. The per-menu form lists are left intact, and
        // UpdateMenusActivity reactivates the right form from them.
        for (int i = 0; i < formsRoot.childCount; i++)
        {
            formsRoot.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ShowPrompt(string header, string description)
    {
        prompt.textHeader.text = header;
        prompt.textDescription.text = description;
        prompt.PushForm();
    }

    [EnumAction(typeof(MenuManager.Type))]
    public void Push(int type)
    {
        Push((Type)type);
    }

    [EnumAction(typeof(MenuManager.Type))]
    public void Replace(int type)
    {
        Replace((Type)type);
    }

    [EnumAction(typeof(MenuManager.Type))]
    public void ReplaceAll(int type)
    {
        ReplaceAll((Type)type);
    }
    
    public Type GetCurrentMenu()
    {
        // Returns Home on an empty stack, so callers never see an empty result.
        return _stack.Count > 0 ? _stack[_stack.Count - 1] : Type.Home;
    }

    private List<UIForm> GetMenuFormStack(Type menuType)
    {
        return _forms.ContainsKey(menuType) ? _forms[menuType] : null;
    }
    
    private List<UIForm> GetCurrentMenuFormStack()
    {
        Type key = GetCurrentMenu();
        return GetMenuFormStack(key);
    }

    public void Push(Type type)
    {
        // Pushing the menu already on top does nothing and starts no fade.
        if (_stack.Count > 0 && _stack[_stack.Count - 1] == type)
        {
            return;
        }

        _stack.Add(type);
        _transitionIn = true;
        _isPopActivity = false;
        fadeScreen.Fade();
    }

    public void Pop()
    {
        // Refuses to remove the last entry. The removed menu goes to _pop to be hidden and reset
        // on the next fade-in.
        if (_stack.Count > 1)
        {
            _pop.Add(_stack[_stack.Count - 1]);
            _stack.RemoveAt(_stack.Count - 1);
            _transitionIn = false;
            _isPopActivity = true;
            fadeScreen.Fade();
        }
    }
    
    public void Replace(Type type)
    {
        if (_stack.Count > 0 && _stack[_stack.Count - 1] == type)
        {
            return;
        }
        
        // With a single entry, that entry is kept and the new type is added above it. [Home] +
        // Replace(Shop) gives [Home, Shop]; [Home, Armory] + Replace(Shop) also gives [Home,
        // Shop].
        if (_stack.Count > 1)
        {
            _pop.Add(_stack[_stack.Count - 1]);
            _stack.RemoveAt(_stack.Count - 1);
        }
        _stack.Add(type);
        _transitionIn = true;
        _isPopActivity = false;
        fadeScreen.Fade();
    }
    
    public void ReplaceAll(Type type)
    {
        if (_stack.Count > 0 && _stack[_stack.Count - 1] == type)
        {
            return;
        }
            
        // Every entry goes to _pop, and Home is re-added at the bottom unless it is the target.
        // [Home, Armory, ArmoryWeapon] + ReplaceAll(Shop) gives [Home, Shop]. The early return
        // checks only the top, so a deeper stack whose top equals type is left unchanged.
        while(_stack.Count > 0)
        {
            _pop.Add(_stack[0]);
            _stack.RemoveAt(0);
        }

        if (type != Type.Home)
        {
            _stack.Add(Type.Home);
        }
        _stack.Add(type);
        _transitionIn = true;
        _isPopActivity = false;
        fadeScreen.Fade();
    }

    private void ClearAndSet(Type type)
    {
        // Like ReplaceAll, but Home is not re-added and the out animation is used.
        while(_stack.Count > 0)
        {
            _pop.Add(_stack[0]);
            _stack.RemoveAt(0);
        }
        _stack.Add(type);
        _transitionIn = false;
        _isPopActivity = false;
        fadeScreen.Fade();
    }

    public void PushForm(UIForm form)
    {
        // The previous top form is hidden before the new one is stacked. If the current menu has
        // no form stack, the form is only activated.
        List<UIForm> stack = GetCurrentMenuFormStack();
        if (stack != null)
        {
            if (stack.Count > 0)
            {
                stack[stack.Count - 1].gameObject.SetActive(false);
            }
        
            stack.Add(form);
        }
        form.gameObject.SetActive(true);
    }

    public void PopForm(UIForm form)
    {
        List<UIForm> stack = GetCurrentMenuFormStack();
        if (stack != null)
        {
            if (stack.Count > 0)
            {
                UIForm lastForm = stack[stack.Count - 1];
                // Only the top form can be popped; passing any other form changes nothing, not
                // even its visibility.
                if (lastForm == form)
                {
                    stack[stack.Count - 1].gameObject.SetActive(false);
                    stack.RemoveAt(stack.Count - 1);
                    if (stack.Count > 0)
                    {
                        // Reveals the form that was below the removed one.
                        stack[stack.Count - 1].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Maps a menu type to the screen value sent with each screen-change event; unmapped types give
    /// None.
    /// </summary>
    private DeltaDNAManager.Screen GetDeltaDNAScreen(Type menuType)
    {
        switch (menuType)
        {
            case Type.Home:                 return DeltaDNAManager.Screen.Home;
            case Type.Campaign:             return DeltaDNAManager.Screen.Campaign;
            case Type.Events:               return DeltaDNAManager.Screen.Events;
            
            case Type.Armory:               return DeltaDNAManager.Screen.Armory;
            case Type.ArmoryWeapon:         return DeltaDNAManager.Screen.ArmoryWeapon;
            case Type.ArmoryTrunk:          return DeltaDNAManager.Screen.ArmoryTrunk;
            case Type.ArmoryArmor:          return DeltaDNAManager.Screen.ArmoryArmor;
            case Type.ArmoryLegs:           return DeltaDNAManager.Screen.ArmoryLegs;
            case Type.ArmoryBoots:          return DeltaDNAManager.Screen.ArmoryBoots;
            case Type.ArmoryBandana:        return DeltaDNAManager.Screen.ArmoryBandana;
            case Type.ArmoryGlasses:        return DeltaDNAManager.Screen.ArmoryGlasses;
            case Type.ArmoryGrenade:        return DeltaDNAManager.Screen.ArmoryGrenade;
            case Type.ArmoryHead:           return DeltaDNAManager.Screen.ArmoryHead;
            
            case Type.Warehouse:            return DeltaDNAManager.Screen.WarehouseCrateSelect;
            case Type.WarehouseCrateShowroom:
            case Type.WarehouseCrateOpening:
                // The generic showroom and opening types are resolved by the warehouse's current
                // crate type; a crate type not listed breaks out to None. This assumes warehouse
                // is a UIWarehouse.
                switch ((warehouse as UIWarehouse).crateShowroom.crateType)
                {
                    case CrateData.Type.Classic: return DeltaDNAManager.Screen.WarehouseCrateClassic;
                    case CrateData.Type.Premium: return DeltaDNAManager.Screen.WarehouseCratePremium;
                    case CrateData.Type.Epic: return DeltaDNAManager.Screen.WarehouseCrateEpic;
                }
                break;
            case Type.WarehouseCrateShowroomClassic:    return DeltaDNAManager.Screen.WarehouseCrateClassic;
            case Type.WarehouseCrateShowroomPremium:    return DeltaDNAManager.Screen.WarehouseCratePremium;
            case Type.WarehouseCrateShowroomEpic:       return DeltaDNAManager.Screen.WarehouseCrateEpic;
            
            case Type.BlackMarket:          return DeltaDNAManager.Screen.BlackMarket;
            case Type.Shop:                 return DeltaDNAManager.Screen.Shop;
        }
        
        return DeltaDNAManager.Screen.None;
    }

    private void UpdateMenusActivity()
    {
        // Popped menus are processed before the current one is shown. After ReplaceAll(Home) from
        // [Home, Shop], Home is in _pop: it is hidden and its forms cleared, then shown again as
        // current with an empty form stack.
        for (int i = 0; i < _pop.Count; i++)
        {
            EnableMenu(_pop[i], false);
            ResetMenu(_pop[i]);
        }
        _pop.Clear();

        HideForms();

        // Deactivate all previous menus.
        for (int i = 0; i < _stack.Count - 1; i++)
        {
           // Sub-screens share one UIMenu, so this hide must come before the current menu is
           // shown. With [Home, Armory, ArmoryWeapon], the armory UIMenu is hidden for Armory,
           // then shown for ArmoryWeapon.
           EnableMenu(_stack[i], false); 
        }

        if (_stack.Count > 0)
        {
            Type current = _stack[_stack.Count - 1];
            DeltaDNAManager.SendScreenChangeEvent(GetDeltaDNAScreen(current));

            // Enable current menu.
            EnableMenu(current, true);

            // Manage forms activity
            List<UIForm> formStack = GetCurrentMenuFormStack();
            if (formStack != null)
            {
                for (int i = 0; i < formStack.Count; i++)
                {
                    // Only the top form of the current menu is left active; forms beneath it are
                    // kept in the list but hidden.
                    formStack[i].gameObject.SetActive(i == formStack.Count - 1);
                }
            }
        }

        // Toggle header buttons.
        header.backButton.gameObject.SetActive(_stack.Count >= 2);
        // Back and home buttons appear only when something sits above the bottom menu.
        header.homeButton.gameObject.SetActive(_stack.Count >= 2);
    }

    private UIMenu GetMenuByType(Type type)
    {
        // Every sub-screen value maps to its parent menu; values not listed give null, which
        // EnableMenu ignores.
        UIMenu result = null;
        switch (type)
        {
            case Type.Home:
                result = home;
                break;
            case Type.Campaign:
                result = campaign;
                break;
            case Type.Events:
                result = events;
                break;
            case Type.Armory:
            case Type.ArmoryWeapon:
            case Type.ArmoryTrunk:
            case Type.ArmoryArmor:
            case Type.ArmoryLegs:
            case Type.ArmoryBoots:
            case Type.ArmoryBandana:
            case Type.ArmoryGlasses:
            case Type.ArmoryGrenade:
            case Type.ArmoryHead:
                result = armory;
                break;
            case Type.Warehouse:
            case Type.WarehouseCrateShowroom:
            case Type.WarehouseCrateOpening:
            case Type.WarehouseCrateShowroomClassic:
            case Type.WarehouseCrateShowroomPremium:
            case Type.WarehouseCrateShowroomEpic:
                result = warehouse;
                break;
            case Type.BlackMarket:
                result = blackMarket;
                break;
            case Type.Shop:
                result = shop;
                break;
        }
        return result;
    }

    private void ResetMenu(Type type)
    {
        List<UIForm> stack = GetMenuFormStack(type);
        if (stack != null)
        {
            // Only forgets the forms; hiding them is left to HideForms.
            stack.Clear();
        }
    }

    private void EnableMenu(Type type, bool enable)
    {
        UIMenu menu = GetMenuByType(type);
        if (menu != null)
        {
            if (enable)
            {
                // Show receives the exact type, including sub-screens, together with the pop flag.
                menu.Show(type, _isPopActivity);
            }
            else
            {
                menu.Hide();
            }
        }
    }
}
