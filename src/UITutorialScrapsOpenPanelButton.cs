/*
 * On Start, gives the tutorial the upgrade button if it is active in the hierarchy, and the unlock
 * button otherwise. It then enables the tutorial and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialScrapsOpenPanelButton : MonoBehaviour {

	public UITutorial tutorial;
	public Button upgradeButton, unlockButton;

	// Use this for initialization
	void Start(){
		if (this.upgradeButton.gameObject.activeInHierarchy) {
			// Setting targetInFront also makes this button the pulse target, because UITutorial
			// falls back to it when no override is set.
			this.tutorial.targetInFront = this.upgradeButton.transform;
			this.tutorial.buttonHideSender = this.upgradeButton;
		} else {
			this.tutorial.targetInFront = this.unlockButton.transform;
			this.tutorial.buttonHideSender = this.unlockButton;
		}

		this.tutorial.enabled = true;
		this.enabled = false;
	}
}
