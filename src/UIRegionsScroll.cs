/*
 * Fills a horizontal scroll with one expandable entry per region, found by asking for orders 1, 2,
 * 3… until none is returned, plus a trailing empty entry once no campaign stage is left to
 * complete. Selecting a region toggles its expansion. A focus coroutine then expands or collapses
 * the entries, rebuilds the layout and scrolls so that the focused region's first unfinished
 * stage, or its header, sits at a chosen viewport spot. Expansion requests are stored in shared
 * fields that the coroutine reads and clears, and they only start it after initialization.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections;

public class UIRegionsScroll : MonoBehaviour
{
	public ScrollRect scroll;
	public HorizontalLayoutGroup scrollHorizontalLayout;
	public UIRegionExpandable regionExpandablePrefab;
	public UIStageInfoPanel stagePanel;

	bool _initialized;
	RegionData _regionToFocus;
	bool _expandRegionToFocus;
	Coroutine _focusRegionCoroutine;

	/// <summary>
	/// Rebuilds only on the first call unless force is set; existing entries are destroyed first,
	/// so a forced call replaces them rather than appending.
	/// </summary>
	public void Initialize(bool force = false)
	{
		if (!_initialized || force)
		{
			scroll.content.DestroyChildren();

			// Region orders are taken to start at 1 and be contiguous: the first missing order
			// ends the loop.
			int regionTotalCount = 1;
			RegionData regionData = InventoryData.instance.GetRegionByOrder(regionTotalCount);
			while (regionData != null)
			{
				// create regions
				UIRegionExpandable regionExpandable = Instantiate(regionExpandablePrefab);
				regionExpandable.region = regionData;
				regionExpandable.transform.SetParent(scroll.content, false);
				regionExpandable.Initialize();

				regionTotalCount++;
				regionData = InventoryData.instance.GetRegionByOrder(regionTotalCount);
			}

			// empty region at the end (only if campaign is completed)
			if (PlayerStats.instance.GetNextStageCampaignToComplete() == null)
			{
				UIRegionExpandable regionExpandable = Instantiate(regionExpandablePrefab);
				// A null region marks the empty trailing entry; unlike the region entries, it is
				// not initialized.
				regionExpandable.region = null;
				regionExpandable.transform.SetParent(scroll.content, false);
			}

			// place scroll at the beginning
			scroll.normalizedPosition = Vector2.zero;

			_initialized = true;
		}
	}

	void Start()
	{
		Initialize();
		// The layout rebuild runs 0.1 s after the entries from Initialize have been created.
		StartCoroutine(RebuildLayout());
	}

	void OnEnable()
	{
		EventManager.instance.onRegionSelected.AddListener(OnRegionSelected);
		EventManager.instance.onStageSelected.AddListener(OnStageSelected);
	}

	void OnDisable()
	{
		EventManager.instance.onRegionSelected.RemoveListener(OnRegionSelected);
		EventManager.instance.onStageSelected.RemoveListener(OnStageSelected);
	}

	IEnumerator RebuildLayout()
	{
		yield return new WaitForSeconds(0.1f);

		// re-build layout
		LayoutRebuilder.ForceRebuildLayoutImmediate(scroll.content.GetComponent<RectTransform>());
	}

	IEnumerator FocusRegionCoroutine()
	{
		// The request fields are read only after this 0.1 s wait, so the latest request stored in
		// the meantime is the one applied.
		yield return new WaitForSeconds(0.1f);

		// expand / collapse regions
		UIRegionExpandable targetRegionExpandable = null;
		if (_regionToFocus != null)
		{
			for (int i = 0; i < scroll.content.childCount; i++)
			{
				UIRegionExpandable current = scroll.content.GetChild(i).GetComponent<UIRegionExpandable>();
				// Every other entry is collapsed and its region button fades, so at most the
				// focused region ends up expanded.
				if (current.region == _regionToFocus)
				{
					current.Expand(_expandRegionToFocus);
					targetRegionExpandable = current;
				}
				else
				{
					current.Expand(false);
					current.GetRegionButton().PlayFadeAnimation();
				}
			}
		}

		// Clears the request, so a later run without a new one expands nothing and scrolls
		// nowhere.
		_regionToFocus = null;
		_expandRegionToFocus = false;

		// wait until end of frame to rebuild the layout
		yield return new WaitForEndOfFrame();

		// re-build layout
		LayoutRebuilder.ForceRebuildLayoutImmediate(scroll.content.GetComponent<RectTransform>());

		// focus on region and stage
		RectTransform rectToFocus = null;
		Vector2 viewportPosToFocus = Vector2.zero;
		if (targetRegionExpandable != null)
		{
			UIRegionButton regionButton = targetRegionExpandable.regionButton;
			UIStageButton stageButton = null;
			if (targetRegionExpandable.IsExpanded())
			{
				// Walks the stage buttons by order from 1 and stops at the first one whose first
				// mission is incomplete; if every stage is complete, the last one is kept.
				// Example: stages 1 and 2 done, 3 not: stage 3 is focused.
				int stageOrderNumber = 1;
				while (true)
				{
					UIStageButton current = targetRegionExpandable.GetStageButton(stageOrderNumber);
					if (current == null)
					{
						// no more stages
						break;
					}

					stageButton = current;

					// if the stage has not been complete yet, break!
					if (!current.stage.GetCampaignProgress().mission1Completed)
					{
						break;
					}

					// next order
					stageOrderNumber++;
				}
			}

			if (stageButton != null)
			{
				rectToFocus = stageButton.GetComponent<RectTransform>();
				RectTransform rectRegionBtn = regionButton.GetComponent<RectTransform>();

				// horizontal
				float viewportSizeX = scroll.viewport.rect.size.x;
				// The width of two stages with their spacing: the area kept visible to the right
				// of the focus point.
				float focusTargetSizeX = (rectToFocus.rect.size.x
													   + scrollHorizontalLayout.spacing) * 2f; // we show 2 stages! therefore: stage size + 2 spaces!
				// The x position of the chosen stage's centre is the region button width, half the
				// outer spacing and the left padding, then (order − 1) inner spacings and (order −
				// 0.5) stage widths. Example: button 200, outer spacing 20, padding 10, inner
				// spacing 10, stage 100, order 3 gives 220 + 20 + 250 = 490.
				float regionXPosition = (rectRegionBtn.rect.size.x + scrollHorizontalLayout.spacing * 0.5f + targetRegionExpandable.stagesHorizontalLayout.padding.left) +
									  + targetRegionExpandable.stagesHorizontalLayout.spacing * (stageButton.stage.campaign.order - 1) + rectToFocus.rect.size.x * (stageButton.stage.campaign.order - 0.5f);
				float viewportFocusPosX;
				// Shifts left so the two-stage area fits in the viewport: with a viewport of 800
				// and an area of 240, a position of 600 becomes 560.
				if (regionXPosition + focusTargetSizeX > viewportSizeX)
				{
					viewportFocusPosX = viewportSizeX - focusTargetSizeX;
				}
				else
				{
					viewportFocusPosX = regionXPosition;
				}

				// vertical
				viewportPosToFocus = new Vector2(viewportFocusPosX, scroll.viewport.rect.size.y * 0.5f);
			}
			else
			{
				rectToFocus = regionButton.GetComponent<RectTransform>();
				// With no expanded stage to target, the region button is centred in the viewport.
				viewportPosToFocus = new Vector2(scroll.viewport.rect.size.x * 0.5f, scroll.viewport.rect.size.y * 0.5f);
			}
		}
		
		if(rectToFocus != null)
		{
			// do several times waiting for end of frame in between to make sure it moves!
			for (int i = 0; i < 5; i++)
			{
				// Called once per frame over five frames.
				scroll.FocusTargetInViewportPosition(rectToFocus, viewportPosToFocus);
				yield return null;
			}
		}
	}

	/// <summary>
	/// Region orders are 1-based and map to child index order − 1; the order just past the last
	/// region can return the empty trailing entry, and larger orders return null.
	/// </summary>
	public UIRegionExpandable GetRegionExpandable(int regionOrder)
	{
		if (scroll.content.childCount >= regionOrder)
		{
			return scroll.content.GetChild(regionOrder - 1).GetComponent<UIRegionExpandable>();
		}

		return null;
	}

	/// <summary>
	/// Before initialization the request is only stored, and the next focus run applies it. Any
	/// running focus coroutine is stopped, so only the latest request scrolls.
	/// </summary>
	public void ExpandRegion(RegionData region, bool expand)
	{
		_regionToFocus = region;
		_expandRegionToFocus = expand;

		if (_initialized)
		{
			// stop focus coroutine
			if (_focusRegionCoroutine != null)
			{
				StopCoroutine(_focusRegionCoroutine);
			}

			_focusRegionCoroutine = StartCoroutine(FocusRegionCoroutine());
		}
	}

	public void ToggleExpandRegion(RegionData region)
	{
		_regionToFocus = region;
		for (int i = 0; i < scroll.content.childCount; i++)
		{
			UIRegionExpandable current = scroll.content.GetChild(i).GetComponent<UIRegionExpandable>();
			if (current.region == region)
			{
				// Requests the opposite of the entry's current state; if no entry matches, the
				// previous expand flag is kept.
				_expandRegionToFocus = !current.IsExpanded();
				break;
			}
		}

		if (_initialized)
		{
			// stop focus coroutine
			if (_focusRegionCoroutine != null)
			{
				StopCoroutine(_focusRegionCoroutine);
			}

			_focusRegionCoroutine = StartCoroutine(FocusRegionCoroutine());
		}
	}

	#region listeners
	void OnRegionSelected(RegionData region)
	{
		ToggleExpandRegion(region);
	}

	void OnStageSelected(StageData stage)
	{
		stagePanel.stage = stage;
		stagePanel.PushForm();
	}
	#endregion
}
