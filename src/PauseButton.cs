/*
 * Makes the pause button non-interactable on victory, failure or pre-die events, listening only
 * while enabled. EnableButton is only ever called with false, so this class never makes the button
 * interactable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButton : MonoBehaviour {
	public Button button;

	void OnEnable () {
		EventManager.instance.onGameVictory.AddListener (OnGameVictory);
		EventManager.instance.onGameFail.AddListener (OnGameFail);
		EventManager.instance.onGamePreDie.AddListener (OnGamePreDie);
	}

	void OnDisable () {
		EventManager.instance.onGameVictory.RemoveListener (OnGameVictory);
		EventManager.instance.onGameFail.RemoveListener (OnGameFail);
		EventManager.instance.onGamePreDie.RemoveListener (OnGamePreDie);
	}

	private void OnGameVictory () {
		EnableButton (false);
	}

	private void OnGameFail () {
		EnableButton (false);
	}

	private void OnGamePreDie () {
		EnableButton (false);
	}

	private void EnableButton (bool enable) {
		button.interactable = enable;
	}
}
