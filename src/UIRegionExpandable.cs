/*
 * Builds one region's card plus a row of its stage buttons and toggles whether that row is shown.
 * Initialize creates the card and one button per stage in order 1, 2, 3 and so on, until
 * GetStageByOrder returns null. The _initialized flag makes it run once, so callers can invoke it
 * before Start. Start then hides the stage row, and Expand shows or hides it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRegionExpandable : MonoBehaviour
{
    public Transform regionContainer;
    public Transform stagesContainer;
    public HorizontalLayoutGroup regionHorizontalLayout;
    public HorizontalLayoutGroup stagesHorizontalLayout;

    public UIRegionButton regionButtonPrefab;
    public UIStageButton stageButtonPrefab;
    public RegionData region;

    [HideInInspector] public UIRegionButton regionButton;

    private bool _initialized;

    public void Initialize()
    {
        if (!_initialized)
        {
            regionButton = Instantiate(regionButtonPrefab);
            regionButton.data = region;
            regionButton.transform.SetParent(regionContainer, false);

            // Load stages
            if (region != null)
            {
                // If the next campaign stage to complete is in an earlier region, every stage in
                // this region starts locked.
                bool areLockedByPreviousRegion = false;
                StageData campaignLastCompletedStage = PlayerStats.instance.GetNextStageCampaignToComplete();
                if (campaignLastCompletedStage != null && campaignLastCompletedStage.campaign.region < region.order)
                {
                    areLockedByPreviousRegion = true;
                }

                // Create all stages
                int i = 1;
                while (true)
                {
                    StageData stage = region.GetStageByOrder(i);
                    if (stage == null)
                    {
                        break;
                    }
                    UIStageButton stageButton = Instantiate(stageButtonPrefab);
                    stageButton.stage = stage;
                    stageButton.locked = areLockedByPreviousRegion;
                    stageButton.transform.SetParent(stagesContainer, false);
                    // Locking carries forward: after the first stage whose mission 1 is
                    // incomplete, all later ones are locked. That stage itself stays open, e.g.
                    // with stages 1 and 2 complete, stages 1 to 3 are open and 4 onward locked.
                    areLockedByPreviousRegion = areLockedByPreviousRegion || !stage.GetCampaignProgress().mission1Completed;
                    i++;
                }

                // Forces layout now so the stage buttons have their positions in the same frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate(stagesContainer.GetComponent<RectTransform>());
            }

            _initialized = true;
        }
    }

    private void Start()
    {
        // Deactivate stages and show only region
        Initialize();
        stagesContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns null until Initialize has added the card.
    /// </summary>
    public UIRegionButton GetRegionButton()
    {
        if (regionContainer.childCount > 0)
        {
            return regionContainer.GetChild(0).GetComponent<UIRegionButton>();
        }

        return null;
    }

    /// <summary>
    /// stageOrder is 1-based and maps to child stageOrder - 1; it returns null when it exceeds the
    /// number of stage buttons.
    /// </summary>
    public UIStageButton GetStageButton(int stageOrder)
    {
        if (stagesContainer.childCount >= stageOrder)
        {
            return stagesContainer.GetChild(stageOrder - 1).GetComponent<UIStageButton>();
        }

        return null;
    }

    /// <summary>
    /// Reports only the stage row's own active flag, not whether its parents are active.
    /// </summary>
    public bool IsExpanded()
    {
        return stagesContainer.gameObject.activeSelf;
    }

    public void Expand(bool expand)
    {
        stagesContainer.gameObject.SetActive(expand);

        // Only expanding region 1 sends the analytics event, with the next stage's order minus
        // one, e.g. 2 when stage 3 is next; nothing is sent while stage 1 is next.
        if (expand && region.order == 1)
        {
            StageData stage = PlayerStats.instance.GetNextStageCampaignToComplete();
            if (stage != null && stage.campaign.region == 1 && stage.campaign.order >= 2)
            {
                DeltaDNAManager.SendFTUEShowRegion1(stage.campaign.order - 1);
            }
        }
    }
}
