/*
 * Shows the mission's remaining time rounded up to whole seconds and refreshes it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionRemainingTimeHUD : MonoBehaviour {
	public Text textRemainingTime;
	public CanvasAnimation lastSecondsAnimation;
	public CanvasAnimation incrementAnimation;

	public AudioClip audioClipTick;
	public AudioClip audioClipAlarm;

	private int _lastRemainingTime;

	void Start () {
		_lastRemainingTime = Mathf.CeilToInt(GameManager.instance.missionRemainingTime);
		textRemainingTime.text = _lastRemainingTime.ToString ();
	}

	void Update () {
		int remainingTime = Mathf.CeilToInt(GameManager.instance.missionRemainingTime);

		// An increase plays the increment animation. Below 10, each change plays the last-seconds
		// animation plus a tick, or the alarm at 0. For example, 9.2 shows 10 and 8.9 shows 9,
		// which ticks.
		if (remainingTime > _lastRemainingTime) {
			incrementAnimation.Starting ();
		} else if (remainingTime < 10 && remainingTime != _lastRemainingTime) {
			lastSecondsAnimation.Starting ();

			if (remainingTime == 0) {
				AudioManager.instance.gameSource.PlayOneShot (audioClipAlarm);
			} else {
				AudioManager.instance.gameSource.PlayOneShot (audioClipTick);
			}
		}

		textRemainingTime.text = remainingTime.ToString ();
		_lastRemainingTime = remainingTime;
	}
}
