/*
 * Lists the stages that can still give blueprints for item, one UIBlueprintStageFinderRow per
 * stage, rebuilt each time the form is enabled; item must be set before that. The scroll returns
 * to the top 0.1 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIBlueprintStageFinder : UIForm
{
    [HideInInspector]
    public PlayerItemData   item;

    public ScrollRect       scroll;
    public UIBlueprintStageFinderRow stageRowPrefab;

    // Unity Callbacks ====================================
    private void OnEnable()
    {
        UpdateInfo();
    }

    // Private ============================================
    private void UpdateInfo()
	{
        if (item != null)
        {
            scroll.content.DestroyChildren();

            List<StageData> ret = PlayerStats.instance.GetAvailableStagesContainingItemBlueprintReward(item, false);
            for(int i = 0; i < ret.Count; i++)
			{
                UIBlueprintStageFinderRow row = Instantiate<UIBlueprintStageFinderRow>(stageRowPrefab);
                row.SetInfo(ret[i], item);
                row.transform.SetParent(scroll.content, false);
            }

            StartCoroutine(InitializeScrollPosCoroutine());
        }
    }

    private IEnumerator InitializeScrollPosCoroutine()
    {
        // A vertical position of 1 is the top of a ScrollRect; the short wait lets the new rows be
        // laid out first.
        yield return new WaitForSeconds(0.1f);
        scroll.verticalNormalizedPosition = 1f;
    }
}
