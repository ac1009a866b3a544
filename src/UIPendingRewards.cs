/*
 * Runs a fixed chain of reward panels whenever its object is enabled: level experience, currency,
 * blueprints, then item unlocks, showing only those with something pending. Each Show method
 * either activates its panel and returns true or falls through to the next. The panel-closed
 * events resume the chain one step further. The last step finishes by saving, sending unlock
 * analytics, restoring the header and hiding this object. Header interaction stays disabled while
 * the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPendingRewards : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake; OnDestroy clears it only if it still points here.
    /// </summary>
    public static UIPendingRewards instance = null;

    public UILevelExperienceRewardPanel levelExperienceRewardPanel;
    public UICurrencyRewardPanel currencyRewardPanel;
    public UIBlueprintRewardPanel blueprintRewardPanel;
    public UIUnlockItemPanel unlockItemPanel;
    public CanvasAnimation hideAnimation;
    /// <summary>
    /// Both flags are true only when a panel was shown at enable time; completion then saves and
    /// plays the hide animation.
    /// </summary>
    private bool _hideWithAnimation = false;
    private bool _mustSave = false;
    private List<PlayerItemData> _justUnlockedItems = new List<PlayerItemData>();
    
    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void OnEnable()
    {
        _mustSave = false;
        EventManager.instance.onLevelExperiencePanelClosed.AddListener(OnLevelExperiencePanelClosed);
        EventManager.instance.onCurrencyRewardPanelClosed.AddListener(OnCurrencyRewardPanelClosed);
        EventManager.instance.onBlueprintRewardPanelClosed.AddListener(OnBlueprintRewardPanelClosed);
        EventManager.instance.onUnlockItemPanelClosed.AddListener(OnUnlockItemPanelClosed);

        if (UIHeader.instance)
        {
            UIHeader.instance.EnableInteraction(false);
        }

        // Reset before the chain starts because, with nothing pending, OnPendingRewardsComplete
        // runs inside this call and reads both flags. False makes it deactivate the object at once
        // without saving, and the assignment then stores false.
        _hideWithAnimation = false;
        _hideWithAnimation = _mustSave = ShowLevelExperienceRewardPanel();
    }

    void OnDisable()
    {
        EventManager.instance.onLevelExperiencePanelClosed.RemoveListener(OnLevelExperiencePanelClosed);
        EventManager.instance.onCurrencyRewardPanelClosed.RemoveListener(OnCurrencyRewardPanelClosed);
        EventManager.instance.onBlueprintRewardPanelClosed.RemoveListener(OnBlueprintRewardPanelClosed);
        EventManager.instance.onUnlockItemPanelClosed.RemoveListener(OnUnlockItemPanelClosed);

        if (UIHeader.instance)
        {
            UIHeader.instance.EnableInteraction(true);
        }
    }

    private bool ShowLevelExperienceRewardPanel()
    {
        if (UILevelExperienceRewardPanel.IsExperiencePending())
        {
            levelExperienceRewardPanel.gameObject.SetActive(true);
            return true;
        }

        return ShowCurrencyRewardPanel();
    }

    private bool ShowCurrencyRewardPanel()
    {
        if (UICurrencyRewardPanel.IsCurrencyRewardPending())
        {
            currencyRewardPanel.gameObject.SetActive(true);
            return true;
        }
        
        return ShowBlueprintRewardPanel();
    }

    private bool ShowBlueprintRewardPanel()
    {
        if (UIBlueprintRewardPanel.IsRewardPending())
        {
            if (UIHeader.instance != null)
            {
                // Blueprint and unlock panels hide the header over 0.5 s; completion shows it
                // again immediately.
                UIHeader.instance.Hide(0.5f);
            }

            blueprintRewardPanel.gameObject.SetActive(true);
            return true;
        }

        return ShowItemUnlockPanel();
    }

    private bool ShowItemUnlockPanel()
    {
        _justUnlockedItems.Clear();

        if (UIUnlockItemPanel.IsAnythingPending())
        {
            // Captured before the panel opens, so the unlock analytics sent on completion cover
            // these items.
            _justUnlockedItems = UIUnlockItemPanel.GetReadyToUnlockItems();

            if (UIHeader.instance != null)
            {
                UIHeader.instance.Hide(0.5f);
            }

            unlockItemPanel.gameObject.SetActive(true);
            return true;
        }

        OnPendingRewardsComplete();
        return false;
    }

    private void OnPendingRewardsComplete()
    {
        if (_mustSave)
        {
            PlayerStats.instance.Save(true);
            _mustSave = false;

            for (int i = 0; i < _justUnlockedItems.Count; i++)
            {
                PlayerItemData current = _justUnlockedItems[i];
                DeltaDNAManager.SendUnlockedItemEvent(current);
            }
        }

        _justUnlockedItems.Clear();

        if (UIHeader.instance != null)
        {
            UIHeader.instance.UpdateMessages();
            UIHeader.instance.Show(0.0f);
        }

        // Listeners hear this before the object hides or starts its hide animation.
        EventManager.instance.onPendingRewardsClosed.Invoke();

        if (_hideWithAnimation)
        {
            hideAnimation.Play();
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each closed handler resumes the chain at the next step, which checks its own pending state
    /// before showing anything.
    /// </summary>
    private void OnLevelExperiencePanelClosed()
    {
        ShowCurrencyRewardPanel();
    }

    private void OnCurrencyRewardPanelClosed()
    {
        ShowBlueprintRewardPanel();
    }

    private void OnBlueprintRewardPanelClosed()
    {
        ShowItemUnlockPanel();
    }

    private void OnUnlockItemPanelClosed()
    {
        OnPendingRewardsComplete();
    }
}
