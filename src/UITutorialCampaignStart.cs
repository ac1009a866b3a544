/*
 * On Start, clears the static welcome region and welcome stage of UICampaign and turns off its
 * region auto-focus.
 */
using UnityEngine;

public class UITutorialCampaignStart : MonoBehaviour {

	private void Start () {
		UICampaign.welcomeRegion = null;
		UICampaign.welcomeStage = null;
		UICampaign.autoFocusRegion = false;
	}
}
