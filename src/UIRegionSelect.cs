/*
 * Fills a horizontal scroll with one region card per region in inventory order and centers it on
 * the region of the next campaign stage to complete. Region selections are forwarded to
 * regionStages.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UIRegionSelect : MonoBehaviour 
{
	public ScrollRect regionsScroll;
	public UIRegionButton regionButtonPrefab;

	public UIRegionStages regionStages;

	void Start () 
	{
		float pixelWidth = regionsScroll.GetComponentInParent<Canvas>().pixelRect.width;
		HorizontalLayoutGroup layout = regionsScroll.content.GetComponent<HorizontalLayoutGroup>();
		// Pads each side by a quarter of the canvas pixel width, e.g. 480 pixels on a 1920-pixel
		// canvas.
		layout.padding.left = layout.padding.right = (int)(pixelWidth * 0.25f);

		List<RegionData> regions = InventoryData.instance.regions;
		StageData defaultStage = PlayerStats.instance.GetNextStageCampaignToComplete();
		int defaultRegion = regions.Count - 1;
		if (defaultStage != null)
		{
			defaultRegion = defaultStage.campaign.region;
		}

		for (int i = 0; i < regions.Count; i++)
		{
			RegionData region = regions[i];
			
			UIRegionButton regionButton = Instantiate(regionButtonPrefab);
			regionButton.data = region;
			regionButton.transform.SetParent(regionsScroll.content, false);
		}

		// Started by name, so the region number is passed as the coroutine's single argument.
		StartCoroutine("CenterScrollInRegion", defaultRegion);
	}

	IEnumerator CenterScrollInRegion(int numRegion)
	{
		// A short wait lets the layout place the new cards before their positions are read.
		yield return new WaitForSeconds(0.01f);

		Transform content = regionsScroll.content;
		// numRegion is used as a 1-based child index, and out-of-range values leave the scroll
		// where it is.
		if (numRegion <= content.childCount)
		{
			Transform region = content.GetChild(numRegion - 1);

			// Moves the content by the offset from the card to the content origin, so the card
			// lands where that origin was.
			Vector3 position = content.position - region.position;

			content.Translate(position);
		}

		yield return null;
	}

	void OnEnable()
	{
		EventManager.instance.onRegionSelected.AddListener(OnRegionSelected);
	}
	
	void OnDisable()
	{
		EventManager.instance.onRegionSelected.RemoveListener(OnRegionSelected);
	}

	void OnRegionSelected(RegionData region)
	{
		regionStages.data = region;
	}
}
