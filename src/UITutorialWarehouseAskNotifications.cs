/*
 * When enabled, waits until the crate showroom is active and the header is in its show position.
 * It then waits until the notification form is inactive, activates the next step and deactivates
 * itself. Every wait checks once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITutorialWarehouseAskNotifications : MonoBehaviour {

	public Transform crateShowroom;
	public Transform formAskNotifications;
	public Transform nextTutorialStep;

	private void OnEnable(){
		StartCoroutine (this.ShowFormAskNotifications ());
	}

	private IEnumerator ShowFormAskNotifications(){
		while (!this.crateShowroom.gameObject.activeInHierarchy) {
			yield return null;
		}

		// Wait until the header is in position
		while (!UIHeader.instance.IsInShowPosition()) {
			yield return null;
		}
		// If the form is already inactive, the next step is reached on the coroutine's first run.
		StartCoroutine (this.CheckFormAskNotificationsVisibility ());
	}

	private IEnumerator CheckFormAskNotificationsVisibility(){
		while (this.formAskNotifications.gameObject.activeSelf) {
			yield return null;
		}

		// Navigate
		this.nextTutorialStep.gameObject.SetActive( true );
		// Deactivating this object stops both coroutines.
		this.gameObject.SetActive (false);
	}
}
