/*
 * Forwards a click to the shared reload-button event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReloadButtonHUD : MonoBehaviour {
	public void OnClick () {
		EventManager.instance.onReloadButtonClick.Invoke ();
	}
}
