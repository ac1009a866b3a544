/*
 * For campaign stages, fills the mission start panel with the stage icon, region and stage names,
 * and three mission rows marked with their completion. The panel starts hidden. After half a
 * second it appears with a sound if it should be shown, and only then does the start button work.
 * The first accepted click starts the tutorial or the game and then deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionStartPanelHUD : MonoBehaviour {
	public Transform panel;
	public Image imageStageIcon;
	public Text textRegion;
	public Text textStage;
	public UIMissionRow missionRow1;
	public UIMissionRow missionRow2;
	public UIMissionRow missionRow3;

	public AudioClip audioClipEnter;
	public AudioClip audioClipExit;

	private bool _showTutorial;
	private bool _canStartGame;

	void Start () {
		bool showPanel = false;

		StageData stage = GameManager.instance.stage;

		if (stage.IsCampaign ()) {
			RegionData region = InventoryData.instance.GetRegionByOrder (stage.campaign.region);

			imageStageIcon.sprite = stage.GetIcon();
			textRegion.text = region.GetLongLocalizedName();
			textStage.text = stage.GetLocalizedName();

			PlayerStats.StageCampaignProgress campaignProgress = stage.GetCampaignProgress ();

			missionRow1.mission = stage.campaign.mission1;
			missionRow1.SetComplete (campaignProgress.mission1Completed);

			missionRow2.mission = stage.campaign.mission2;
			missionRow2.SetComplete (campaignProgress.mission2Completed);

			missionRow3.mission = stage.campaign.mission3;
			missionRow3.SetComplete (campaignProgress.mission3Completed);

			// The tutorial runs only if the stage has one and its first mission is not yet
			// complete.
			_showTutorial = stage.tutorial != null && !campaignProgress.mission1Completed;

			// The panel shows for every campaign stage except region 1, order 1, which waits until
			// its first mission is complete. Non-campaign stages never show it, but starting still
			// becomes possible after the delay.
			if ((stage.campaign.region != 1 || stage.campaign.order != 1) || campaignProgress.mission1Completed) {
				showPanel = true;
			}
		}

		panel.gameObject.SetActive (false);
		StartCoroutine (EnableGameStarterCoroutine(showPanel));
	}

	private IEnumerator EnableGameStarterCoroutine (bool showPanel) {
		yield return new WaitForSeconds (0.5f);

		if (showPanel) {
			AudioManager.instance.guiSource.PlayOneShot(audioClipEnter);
			panel.gameObject.SetActive (true);
		}

		_canStartGame = true;

		yield return null;
	}

	public void OnMissionStartButtonClick () {
		// Ignores clicks before the delay ends and after the game has started.
		if (_canStartGame) {
			DeltaDNAManager.SendMissionStartedEvent ();

			if (_showTutorial) {
				GameManager.instance.StartTutorial ();
				AudioManager.instance.guiSource.PlayOneShot(audioClipExit);
			} else {
				GameManager.instance.StartGame ();
			}

			gameObject.SetActive (false);
			_canStartGame = false;
		}
	}
}
