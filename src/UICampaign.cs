/*
 * Builds the region scroll and expands one region. The order of preference is a requested welcome
 * stage (whose info panel also opens after 0.5 seconds), then a requested welcome region, then a
 * region found by scanning the campaign. The static welcome fields and autoFocusRegion act as
 * one-shot requests and are reset at the end of Start. While enabled, the menu listens for
 * onStagePlayBought and loads the Game scene for that stage.
 */
using System.Collections;
using UnityEngine;

public class UICampaign : UIMenu
{
	public static bool autoFocusRegion = true;
	public static RegionData welcomeRegion;
	public static StageData welcomeStage;

	public UIRegionsScroll regionsScroll;
	public UIStageInfoPanel stageInfo;

	public void PreloadCampaign()
	{
		regionsScroll.Initialize(false);
	}
	
	private void Start()
	{
		regionsScroll.Initialize(false);

		if (autoFocusRegion)
		{
			if (welcomeStage != null)
			{
				// The region is looked up by the stage's campaign region order; if none is found,
				// nothing expands and the info panel stays closed.
				RegionData region = InventoryData.instance.GetRegionByOrder(welcomeStage.campaign.region);
				if (region != null)
				{
					regionsScroll.ExpandRegion(region, true);
					stageInfo.stage = welcomeStage;
					StartCoroutine(ShowStageInfoPanelAfterDelay(0.5f));
				}
			}
			else if (welcomeRegion != null)
			{
				regionsScroll.ExpandRegion(welcomeRegion, true);
			}
			else
			{
				RegionData region = null;
				RegionData firstUnlockedRegion = null;
				int order = 1;
				// Orders 1, 2, 3 and so on are scanned until GetRegionByOrder returns null. A
				// pending-unlock region takes priority. Otherwise firstUnlockedRegion ends up as
				// the highest-order unlocked region: with regions 1 to 3 unlocked and 4 locked, it
				// is region 3.
				while (true)
				{
					RegionData r = InventoryData.instance.GetRegionByOrder(order);
					if (r == null)
					{
						break;
					}
					if (PlayerStats.instance.pendingUnlockRegion == order)
					{
						region = r;
					}

					// Save the unlocked region for highlighting later
					if (!PlayerStats.instance.IsCampaignRegionLocked(order)) {
						firstUnlockedRegion = r;
					}

					order += 1;
				}
				if (region != null)
				{
					regionsScroll.ExpandRegion(region, false);
				}
				// If there were no new victories, highlight a region instead
				else if (firstUnlockedRegion != null) 
				{
					regionsScroll.ExpandRegion(firstUnlockedRegion, true);
				}
			}
		}

		// Clearing the requests means the next Start falls back to the scan unless a caller sets
		// them again.
		welcomeStage = null;
		welcomeRegion = null;
		autoFocusRegion = true;
	}

	private void OnEnable()
	{
		EventManager.instance.onStagePlayBought.AddListener(OnStagePlayBought);
	}

	private void OnDisable()
	{
		EventManager.instance.onStagePlayBought.RemoveListener(OnStagePlayBought);
	}

	private IEnumerator ShowStageInfoPanelAfterDelay (float delay)
	{
		yield return new WaitForSeconds(delay);
		stageInfo.PushForm();
		yield return null;
	}

	private void OnStagePlayBought(StageData stage)
	{
		// The stage is stored in the static field before the scene switch.
		GameManager.loadingStage = stage;

		Loading.LoadNextScene("Game");
	}
}
