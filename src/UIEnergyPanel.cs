/*
 * Energy shop panel. While enabled, a coroutine refreshes it every 0.1 s. At full energy it hides
 * the buy button, timer and video offer; below full, it shows the time to the next reload and
 * offers the video only at zero energy. Buying fills energy to the maximum, and a successful
 * rewarded video adds up to videoEnergy.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEnergyPanel : UIForm
{
    public UIFormButton buyButton;
    public UIFormButton videoButton;
    public Transform timeRoot;
    public Text timeText;
    public Text gainEnergyText;
    public CurrencyPrice fillEnergyPrice;
    public int videoEnergy  = 2;
    /// <summary>
    /// Stays -1 until this panel requests a video, then holds the ID that RequestAndPlayVideo
    /// returned.
    /// </summary>
    private int _videoRequestID = -1;

    void Start()
    {
        gainEnergyText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("VideoFreeEnergy"), videoEnergy);
        buyButton.SetPrice(fillEnergyPrice);
        UpdatePanel();
    }

    void OnEnable()
    {
        EventManager.instance.onVideoRewardSuccessEvent.AddListener(OnVideoRewardSuccessEvent);
        // The loop never ends on its own. Unity stops it when the object is deactivated, and it
        // restarts on the next enable.
        StartCoroutine(UpdatePanel());
    }

    void OnDisable()
    {
        EventManager.instance.onVideoRewardSuccessEvent.RemoveListener(OnVideoRewardSuccessEvent);
    }

    IEnumerator UpdatePanel()
    {
        while(true)
        {
            int energy      = PlayerStats.instance.currencyEnergy;
            int maxEnergy   = PlayerStats.instance.maxEnergy;
            if (energy >= maxEnergy)
            {
                buyButton.gameObject.SetActive       (false);
                timeRoot.gameObject.SetActive        (false);
                videoButton.gameObject.SetActive    (false);
            }
            else
            {
                buyButton.gameObject.SetActive(true);
                timeRoot.gameObject.SetActive(true);
                videoButton.gameObject.SetActive(energy == 0);

                System.TimeSpan t       = CurrencyManager.instance.GetRemainingTimeForNextEnergyReload();
                // Rebuilding the span from hours, minutes and seconds drops days and fractions, so
                // 0:04:37.8 prints as 00:04:37.
                System.TimeSpan shortTime = new System.TimeSpan(t.Hours, t.Minutes, t.Seconds);
                timeText.text           = shortTime.ToString();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }



    public void OnFillEnergyBought()
    {
        // Fills to the maximum: with a max of 10 and 3 held, the gain is 7. At or above the max,
        // nothing is added or reported.
        int gain    = PlayerStats.instance.maxEnergy - CurrencyManager.instance.GetCurrency(CurrencyData.Type.Energy);
        if (gain > 0)
        {
            CurrencyManager.instance.AddCurrency(CurrencyData.Type.Energy, gain);
            DeltaDNAManager.SendEnergyPurchaseEvent(gain, fillEnergyPrice.GetDeltaDNAVirtualCurrency());
        }
    }

    public void OnButtonVideoClicked()
    {
        _videoRequestID = VideoRewardManager.instance.RequestAndPlayVideo(true, DeltaDNAManager.AdReward.FillEnergy);
    }

    void OnVideoRewardSuccessEvent(int requestID)
    {
        // Ignores success events for videos that were requested elsewhere.
        if (_videoRequestID == requestID)
        {
            // Capped at the room left: with videoEnergy 2 and 9 of 10 held, 1 is added.
            int addEnergy   = Mathf.Min(videoEnergy, PlayerStats.instance.maxEnergy - CurrencyManager.instance.GetCurrency(CurrencyData.Type.Energy));
            if (addEnergy > 0)
            {
                CurrencyManager.instance.AddCurrency(CurrencyData.Type.Energy, addEnergy);
            }
            UpdatePanel();
        }
    }
}
