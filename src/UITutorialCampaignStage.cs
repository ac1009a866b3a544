/*
 * On Start, expands the region of order 1 with true. On the first Update, it puts the region
 * button and stage 1's button into the tutorial's disable list, targets stage 2's button, enables
 * the tutorial and then disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITutorialCampaignStage : MonoBehaviour {

	public UITutorial tutorial;
	public UIRegionsScroll regionsScroll;

	private void Start () {
		this.regionsScroll.ExpandRegion (InventoryData.instance.GetRegionByOrder(1), true);
	}

	private IEnumerator ToggleLayout(){
		this.regionsScroll.scrollHorizontalLayout.enabled = false;
		yield return new WaitForSeconds (0.1f);
		this.regionsScroll.scrollHorizontalLayout.enabled = true;
	}

	private void Update(){
		UIRegionExpandable expandable = this.regionsScroll.GetRegionExpandable (1);

		UnityEngine.UI.Button
			buttonExpandable = expandable.GetRegionButton ().button,
			buttonLocked = expandable.GetStageButton(1).button,
			buttonUnlocked = expandable.GetStageButton(2).button;

		// Hide other buttons
		this.tutorial.disableButtons.Add (buttonExpandable);
		this.tutorial.disableButtons.Add (buttonLocked);

		this.tutorial.overrideTargetAnimation = buttonUnlocked.transform;
		this.tutorial.buttonHideSender = buttonUnlocked;

		this.tutorial.enabled = true;
		this.enabled = false;
	}
}
