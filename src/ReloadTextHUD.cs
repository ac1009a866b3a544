/*
 * Blinks the reload text while the player's magazine is empty and hides it otherwise. It follows
 * the magazine across vehicle changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReloadTextHUD : MonoBehaviour {
	public Magazine magazine;
	public Text text;
	public AudioClip audioClipReload;

	private bool _blinking = false;
	private Sequence _sequence;

	void Start () {
		// Loops alpha to 0.6 and back to 1, every 0.5 s, forever. The loop is paused until the
		// magazine empties.
		_sequence = DOTween.Sequence().Append(text.DOFade(0.6f, 0.25f)).Append(text.DOFade(1.0f, 0.25f))
			.SetLoops(-1).Pause();

		text.color = new Color(text.color.r, text.color.g, text.color.b, 0.0f);
		magazine = Mambo.GetPlayer().vehicle.GetMagazine();
	}

	void Update () {
			// _blinking limits the changes to transitions: blinking starts when bullets reach 0
			// and stops when bullets return. Restart is not repeated every frame.
			if (_blinking) {
				if (magazine.numBullets > 0) {
					_sequence.Pause ();
					// Pausing leaves the text at some mid-fade alpha, so it is set to 0 to hide
					// it.
					text.color = new Color(text.color.r, text.color.g, text.color.b, 0.0f);

					_blinking = false;
				}
			} else {
				if (magazine.numBullets == 0) {
					text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
					_sequence.Restart(true);

					_blinking = true;
				}
			}
	}

	private void OnEnable () {
		EventManager.instance.onVehicleChangedEvent.AddListener (OnVehicleChanged);
	}

	private void OnDisable () {
		EventManager.instance.onVehicleChangedEvent.RemoveListener (OnVehicleChanged);
	}

	private void OnVehicleChanged (bool showEntry) {
		// The magazine comes from the vehicle, so it is fetched again after each vehicle change.
		magazine = Mambo.GetPlayer ().vehicle.GetMagazine ();
	}
}
