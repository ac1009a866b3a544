/*
 * Drives the victory screen. On enable it shows only the flash; when OnFlashFinished is called, it
 * opens the campaign or special-event panel according to the stage type. When the pending rewards
 * panel closes, it waits one second, picks which menu to open for campaign or event stages, and
 * loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class VictoryHUD : MonoBehaviour {

	public Transform victoryBackground;
	public Transform victoryFlash;
	public Transform victoryCampaignHUD;
	public Transform victorySpecialEventHUD;

	void OnEnable(){
		EventManager.instance.onPendingRewardsClosed.AddListener (OnPendingRewardsClosed);
		victoryBackground.gameObject.SetActive (false);
		victoryFlash.gameObject.SetActive (true);
		victoryCampaignHUD.gameObject.SetActive (false);
		victorySpecialEventHUD.gameObject.SetActive (false);
	}
	void OnDisable(){
		EventManager.instance.onPendingRewardsClosed.RemoveListener (OnPendingRewardsClosed);
	}

	void OnPendingRewardsClosed ()
	{
		StartCoroutine (GoToMenu ());
	}

	public void OnFlashFinished(){
		StageData stage = GameManager.instance.stage;
		if (stage.IsCampaign ()) {
			victoryCampaignHUD.gameObject.SetActive (true);
		} else if (stage.IsSpecialEvent ()) {
			victorySpecialEventHUD.gameObject.SetActive (true);
		}
	}

	private IEnumerator GoToMenu(){
		yield return new WaitForSeconds (1f);
		StageData stage = GameManager.instance.stage;
		if (stage.IsCampaign ()) {
			RegionData regionData = InventoryData.instance.GetRegionByOrder (stage.campaign.region);
			// When a next stage exists in this region, the campaign menu opens on this region;
			// after the region's last stage only the campaign menu is chosen.
			StageData nextStage = regionData.GetStageByOrder (stage.campaign.order + 1);
			if (nextStage != null) {
				//Always return where the player were
				MenuManager.welcomeMenu = MenuManager.Type.Campaign;
				UICampaign.welcomeRegion = regionData;
			} else {
				//Always return where the player were
				MenuManager.welcomeMenu = MenuManager.Type.Campaign;
			}
		} else if (stage.IsSpecialEvent ()) {
			MenuManager.welcomeMenu = MenuManager.Type.Events;
		}

		Loading.LoadNextScene ("Menu");
	}
}
