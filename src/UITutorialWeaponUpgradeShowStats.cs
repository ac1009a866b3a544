/*
 * While enabled, listens for two upgrade animation events. Either one hides the upgrade item panel
 * and deactivates this object, and that runs OnDisable, which removes both listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class UITutorialWeaponUpgradeShowStats : MonoBehaviour {

	public UITutorial tutorial;
	public Transform upgradeItemPanel;

	private void OnEnable(){
		// Each AddListener here matches a RemoveListener in OnDisable, so the handlers never
		// outlive the enabled state.
		EventManager.instance.onUpgradeItemAnimationPanelClosed.AddListener (this.OnUpgradeItemAnimationPanelClosed);
		EventManager.instance.onUpgradeItemStatsAnimationFinished.AddListener (this.OnUpgradeItemStatsAnimationFinished);
	}

	private void OnDisable(){
		EventManager.instance.onUpgradeItemAnimationPanelClosed.RemoveListener (this.OnUpgradeItemAnimationPanelClosed);
		EventManager.instance.onUpgradeItemStatsAnimationFinished.RemoveListener (this.OnUpgradeItemStatsAnimationFinished);
	}

	private void OnUpgradeItemAnimationPanelClosed(){
		this.upgradeItemPanel.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
	}

	private void OnUpgradeItemStatsAnimationFinished(){
		this.upgradeItemPanel.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
	}
}
