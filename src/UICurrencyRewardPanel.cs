/*
 * Presents pending currency rewards one at a time and credits each one when claimed. OnEnable
 * queues gold rewards first, then money, then energy, all taken from PlayerStats. ShowNextReward
 * displays the head of the queue; once the queue is empty, it hides the panel and fires
 * onCurrencyRewardPanelClosed. Claiming removes the head from both the queue and
 * PlayerStats.pendingRewards, adds the currency, and after half a second shows the next reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyRewardPanel : MonoBehaviour
{
    public Image glowStar1;
    public Image glowStar2;
    public Image glowText;
    public Image rewardIcon;
    public Text rewardQuantityText;
    public Transform rewardFlash;
    public Transform graphicsRoot;
    public AudioClip audioClipShow;
    public AudioClip audioClipClaim;
    public CanvasAnimation popupAnimation;
    private List<PlayerStats.PendingReward> _currencyRewards = new List<PlayerStats.PendingReward>();

    /// <summary>
    /// Static, so it can be called without a panel instance. It checks the same three currency
    /// types that OnEnable collects.
    /// </summary>
    public static bool IsCurrencyRewardPending()
    {
        var stats       = PlayerStats.instance;
        var goldRewards = stats.GetCurrencyPendingRewards(CurrencyData.Type.Gold);
        var moneyRewards = stats.GetCurrencyPendingRewards(CurrencyData.Type.Money);
        var energyRewards = stats.GetCurrencyPendingRewards(CurrencyData.Type.Energy);
        return (goldRewards.Count > 0 || moneyRewards.Count > 0 || energyRewards.Count > 0);
    }

    void OnEnable()
    {
        // Cleared first because OnEnable runs each time the panel is shown. Without this, rewards
        // from an earlier showing would be queued twice.
        _currencyRewards.Clear();
        var stats       = PlayerStats.instance;
        _currencyRewards.AddRange(stats.GetCurrencyPendingRewards(CurrencyData.Type.Gold));
        _currencyRewards.AddRange(stats.GetCurrencyPendingRewards(CurrencyData.Type.Money));
        _currencyRewards.AddRange(stats.GetCurrencyPendingRewards(CurrencyData.Type.Energy));

        ShowNextReward();
    }

    void ShowNextReward()
    {
        if(_currencyRewards.Count > 0)
        {
            graphicsRoot.gameObject.SetActive(true);

            var reward          = _currencyRewards[0];
            var currency        = InventoryData.instance.GetCurrencyByType(reward.currencyType);
            rewardQuantityText.text     = currency.GetLocalizedName() + " " + reward.quantity.ToString();
            rewardIcon.sprite       = currency.card;
            rewardIcon.material     = null;
            var rewardColor         = currency.color;
            // Each tint takes only the RGB of the currency colour and keeps the element's own
            // alpha.
            glowStar1.color         = new Color(rewardColor.r, rewardColor.g, rewardColor.b, glowStar1.color.a);
            glowStar2.color         = new Color(rewardColor.r, rewardColor.g, rewardColor.b, glowStar2.color.a);
            glowText.color          = new Color(rewardColor.r, rewardColor.g, rewardColor.b, glowText.color.a);
            rewardQuantityText.color= new Color(rewardColor.r, rewardColor.g, rewardColor.b, rewardQuantityText.color.a);

            popupAnimation.isActive = true;
            popupAnimation.Play();
            AudioManager.instance.guiSource.PlayOneShot(audioClipShow);
        }
        else
        {
            // Also reached straight from OnEnable when nothing is pending, so the panel closes at
            // once but still fires the closed event.
            this.gameObject.SetActive(false);
            EventManager.instance.onCurrencyRewardPanelClosed.Invoke();
        }
    }

    public void OnClickButtonClaim()
    {
        var reward      = _currencyRewards[0];
        _currencyRewards.RemoveAt(0);
        // Removing the reward from PlayerStats as well as the local queue keeps it from being
        // offered again on a later showing.
        PlayerStats.instance.pendingRewards.Remove(reward);
        CurrencyManager.instance.AddCurrency(reward.currencyType, reward.quantity);

        AudioManager.instance.guiSource.PlayOneShot(audioClipClaim);
        rewardFlash.gameObject.SetActive(true);
        // The graphics stay hidden during the half-second delay. ShowNextReward reactivates them
        // if another reward remains.
        graphicsRoot.gameObject.SetActive(false);

        StartCoroutine(ShowNextRewardCoroutine());
    }

    IEnumerator ShowNextRewardCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        ShowNextReward();
    }
}
