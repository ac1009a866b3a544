/*
 * Hides the home button on the first campaign stage (region 1, order 1) until its first mission is
 * complete. The hide-UI button is shown only in development builds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseHUD : MonoBehaviour {
	public Button homeButton;

	[Header("Development")]
	public Button hideUIButton;

	void Start () {
		StageData stage = GameManager.instance.stage;

		if (stage.IsCampaign () && stage.campaign.region == 1 && stage.campaign.order == 1 && !stage.GetCampaignProgress().mission1Completed) {
			homeButton.gameObject.SetActive (false);
		}

		hideUIButton.gameObject.SetActive (PlayerPrefsHelper.IsDevelopmentBuild ());
	}

	public void OnHideUIButtonClicked () {
		CanvasHUD hud = CanvasHUD.GetHUD ();

		// Hides the whole HUD by adding a CanvasGroup with alpha 0. If the HUD already has a
		// CanvasGroup, nothing changes.
		if (hud.GetComponent<CanvasGroup>() == null) {
			CanvasGroup cg = hud.gameObject.AddComponent (typeof(CanvasGroup)) as CanvasGroup;
			cg.alpha = 0;
		}
	}
}
