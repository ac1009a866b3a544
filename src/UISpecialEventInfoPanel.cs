/*
 * Shows one special event in a form: its name, description, preview, restriction rows and
 * mystery-reward rows, plus three difficulty tiers, each with a DPS recommendation, a prize count
 * text and a play button. UpdateInfo reads everything from specialEventData on every enable, so
 * the caller must assign that field before the panel is shown. While enabled, the panel listens to
 * two EventManager events and answers them with a DPS popup or a restrictions popup.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UISpecialEventInfoPanel : UIForm
{
    public SpecialEventData specialEventData;
    
    public Text textName;
    public Text textDescription;
    public Text textRestrictions;
    public Text textMisteryPrize;

    public Text textEasyPrizes;
    public Text textNormalPrizes;
    public Text textHardPrizes;
    
    public Transform previewContainer;
    public Transform restrictionsContainer;
    public Transform rewardsContainer;
    
    public UIPackShopRow rewardRowPrefab;
    public UIDPSStageRecommended dpsRecommendationEasy;
    public UIDPSStageRecommended dpsRecommendationNormal;
    public UIDPSStageRecommended dpsRecommendationHard;
    
    public UIButtonPlay buttonPlayEasy;
    public UIButtonPlay buttonPlayNormal;
    public UIButtonPlay buttonPlayHard;

    public UIDpsPopup dpsPopup;
    
    public UIRestrictionsPopUp restrictionsPopup;
    public UIRestrictionRow restrictionRowPrefab;
    
    private void OnEnable()
    {
        // Refilling on every enable means a different event assigned between two showings is
        // picked up; if specialEventData is null, the previous content stays on screen.
        UpdateInfo();
        
        // Subscribing here and unsubscribing in OnDisable keeps a hidden panel from opening
        // popups, and stops a repeated show from adding a second listener.
        EventManager.instance.onStagePlayNotEnoughDPS.AddListener(OnStagePlayNotEnoughDPS);
        EventManager.instance.onStagePlayNotMetRestrictions.AddListener(OnStagePlayNotMetRestrictions);
    }

    private void OnDisable()
    {
        EventManager.instance.onStagePlayNotEnoughDPS.RemoveListener(OnStagePlayNotEnoughDPS);
        EventManager.instance.onStagePlayNotMetRestrictions.RemoveListener(OnStagePlayNotMetRestrictions);
    }

    private void UpdateInfo()
    {
        if (specialEventData != null)
        {
            textName.text = specialEventData.GetLocalizedName();
            textDescription.text = specialEventData.GetLocalizedDescription();
            textMisteryPrize.text = LanguageManager.Instance.GetTextValue("MisteryPrize") + ":";
            
            // Each container is emptied before it is refilled, so the rows and preview of a
            // previously shown event don't pile up.
            previewContainer.DestroyChildren();
            Transform preview = Instantiate(specialEventData.preview);
            // worldPositionStays false keeps the instance's own local layout values instead of
            // preserving its world position under the new parent.
            preview.SetParent(previewContainer, false);
            
            restrictionsContainer.DestroyChildren();
            for (int i = 0; i < specialEventData.restrictions.Count; ++i)
            {
                UIRestrictionRow row = Instantiate(restrictionRowPrefab);
                row.restriction = specialEventData.restrictions[i];
                row.transform.SetParent(restrictionsContainer, false);
                // The row's restriction is assigned first, because the check runs against the
                // player's equipment for that restriction.
                row.CheckRestricionMeetingsWithPlayerEquipment();
            }
            
            rewardsContainer.DestroyChildren();
            for (int i = 0; i < specialEventData.misteryRewards.Count; ++i)
            {
                Blueprint blueprint = specialEventData.misteryRewards[i];
                UIPackShopRow row = Instantiate(rewardRowPrefab);
                row.blueprint = blueprint;
                row.transform.SetParent(rewardsContainer, false);
            }
            
            dpsRecommendationEasy.stage = specialEventData.stageEasy;
            dpsRecommendationNormal.stage = specialEventData.stageNormal;
            dpsRecommendationHard.stage = specialEventData.stageHard;

            // Each of the three stages must have a non-null specialEvent block; it supplies both
            // the prize count and the energy cost used below.
            int numPrizesEasy = specialEventData.stageEasy.specialEvent.numPrizes;
            int numPrizesNormal = specialEventData.stageNormal.specialEvent.numPrizes;
            int numPrizesHard = specialEventData.stageHard.specialEvent.numPrizes;

            // Exactly 1 uses the separate singular text. Any other count, such as 3, is put into
            // the {0} slot of the localized WinPrizes text by string.Format.
            if (numPrizesEasy == 1)
            {
                textEasyPrizes.text = LanguageManager.Instance.GetTextValue("Win1Prize");
            } else
            {
                textEasyPrizes.text = string.Format(LanguageManager.Instance.GetTextValue("WinPrizes"), numPrizesEasy);
            }
            
            if (numPrizesNormal == 1)
            {
                textNormalPrizes.text = LanguageManager.Instance.GetTextValue("Win1Prize");
            } else
            {
                textNormalPrizes.text = string.Format(LanguageManager.Instance.GetTextValue("WinPrizes"), numPrizesNormal);
            }
            
            if (numPrizesHard == 1)
            {
                textHardPrizes.text = LanguageManager.Instance.GetTextValue("Win1Prize");
            } else
            {
                textHardPrizes.text = string.Format(LanguageManager.Instance.GetTextValue("WinPrizes"), numPrizesHard);
            }
            
            buttonPlayEasy.stage = specialEventData.stageEasy;
            buttonPlayNormal.stage = specialEventData.stageNormal;
            buttonPlayHard.stage = specialEventData.stageHard;

            // Each play button spends the energy cost of its own difficulty tier.
            buttonPlayEasy.energyQuantity = specialEventData.stageEasy.specialEvent.energyCost;
            buttonPlayNormal.energyQuantity = specialEventData.stageNormal.specialEvent.energyCost;
            buttonPlayHard.energyQuantity = specialEventData.stageHard.specialEvent.energyCost;
        }
    }

    public void OnStagePlayNotEnoughDPS(StageData stage)
    {
        // The popup is set up from the stage carried by the event, with that stage's own energy
        // cost on its play button.
        dpsPopup.stage = stage;
        dpsPopup.buttonPlay.energyQuantity = stage.specialEvent.energyCost;
        dpsPopup.PushForm();
    }
    
    public void OnStagePlayNotMetRestrictions(StageData stage)
    {
        // The list is cleared first so the popup shows only the restrictions of this stage's event
        // and nothing from an earlier call.
        restrictionsPopup.restrictions.Clear();
        restrictionsPopup.restrictions.AddRange(stage.specialEvent.specialEvent.restrictions);
        restrictionsPopup.PushForm();
    }
}
