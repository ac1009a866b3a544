/*
 * Shows one stage in the stage finder with how many blueprints of the chosen item it can still
 * give, and opens that stage's menu when clicked. SetInfo stores the stage and item and refreshes;
 * OnEnable also refreshes, and the null check makes it do nothing when the row is enabled before
 * SetInfo.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class UIBlueprintStageFinderRow : MonoBehaviour
{
    private StageData       _stage;
    private PlayerItemData  _item;

    public Text             regionText;
    public Text             stageText;
    public Button           button;
    public Image            blueprintIcon;
    public Text             blueprintsDescription;

    // Unity Callbacks ====================================
    private void OnEnable()
    {
        UpdateInfo();
    }

    // Public =============================================
    public void SetInfo(StageData stage, PlayerItemData item)
    {
        _stage = stage;
        _item = item;

        UpdateInfo();
    }

    // Private ============================================
    private void UpdateInfo()
    {
        if (_stage != null)
        {
            int numBlueprints = 0;

            if (_stage.IsCampaign())
            {
                RegionData region = InventoryData.instance.GetRegionByOrder(_stage.campaign.region);
                regionText.text = region.GetLongLocalizedName();
                stageText.text = _stage.GetLocalizedName();

                PlayerStats.StageCampaignProgress progress = PlayerStats.instance.GetStageCampaignProgress(_stage.campaign.region, _stage.campaign.order);

                // Campaign stages add up the missions that give this item and are not completed.
                // Example: mission1 gives 3 and mission3 gives 2, both open, which shows 5.
                if (_stage.campaign.mission1.blueprintItem == _item && !progress.mission1Completed)
                {
                    numBlueprints += _stage.campaign.mission1.blueprintQuantity;
                }

                if (_stage.campaign.mission2.blueprintItem == _item && !progress.mission2Completed)
                {
                    numBlueprints += _stage.campaign.mission2.blueprintQuantity;
                }

                if (_stage.campaign.mission3.blueprintItem == _item && !progress.mission3Completed)
                {
                    numBlueprints += _stage.campaign.mission3.blueprintQuantity;
                }
            }
            else if (_stage.IsSpecialEvent())
            {
                regionText.text = LanguageManager.Instance.GetTextValue("MenuEvents");
                stageText.text = _stage.specialEvent.specialEvent.GetLocalizedName();

                // Event stages show the largest single mystery reward for the item, not a sum:
                // rewards of 2 and 5 show 5.
                for(int i = 0; i < _stage.specialEvent.specialEvent.misteryRewards.Count; i++)
				{
                    Blueprint bp = _stage.specialEvent.specialEvent.misteryRewards[i];

                    if (bp.blueprintType == Blueprint.Type.PlayerItem && bp.playerItem == _item)
                    {
                        numBlueprints = Mathf.Max(numBlueprints, bp.quantity);
                    }
                }
            }
            
            // A stage of neither kind shows 0 blueprints and keeps the previous region and stage
            // texts.
            RarityData r = InventoryData.instance.GetRarityByType(_item.rarity);
            blueprintIcon.material = r.saturationMaterial;
            blueprintsDescription.text = string.Format(LanguageManager.Instance.GetTextValue("IAPPackRowBlueprints"), numBlueprints, _item.GetLocalizedNameTaggedWithRarityColor());
        }
    }

    // UI Events ==========================================
	public void OnButtonClicked()
	{
		if(_stage != null)
		{
			if (_stage.IsCampaign())
			{
				// The chosen stage or event is stored in the target screen's static field before
				// its menu is pushed.
				UICampaign.welcomeStage = _stage;
				MenuManager.instance.Push(MenuManager.Type.Campaign);
			}
			else if(_stage.IsSpecialEvent())
			{
				UIEvents.welcomeEvent = _stage.specialEvent.specialEvent;
				MenuManager.instance.Push(MenuManager.Type.Events);
			}
		}
	}
}
