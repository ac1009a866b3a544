/*
 * On Start, expands the region of order 1. On the first Update, it points the tutorial's pulse
 * target and hide button at that region's button, enables the tutorial and disables itself, so
 * this setup runs once.
 */
using UnityEngine;

public class UITutorialCampaignRegion : MonoBehaviour {

	public UITutorial tutorial;
	public UIRegionsScroll regionsScroll;

	private void Start () {
		this.regionsScroll.ExpandRegion (InventoryData.instance.GetRegionByOrder(1), false);
	}

	private void Update(){
		UIRegionExpandable expandable = this.regionsScroll.GetRegionExpandable (1);

		this.tutorial.overrideTargetAnimation = expandable.GetRegionButton().transform;
		this.tutorial.buttonHideSender = expandable.GetRegionButton().button;

		this.tutorial.enabled = true;
		this.enabled = false;
	}
}
