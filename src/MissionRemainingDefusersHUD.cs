/*
 * Shows untouched defusers against the target count and animates each change. It lights a glow
 * while the count is at or above the target and queues a localized message when the count reaches
 * the target exactly.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionRemainingDefusersHUD : MonoBehaviour {
	public Text textRemainingDefusers;
	public CanvasAnimation valueChangedAnimation;
	public Transform completedGlow;
	public Sprite spriteMessageDefuser;

	private int _targetNumDefusers;
	private int _lastNumDefusers;

	void Start () {
		_targetNumDefusers = GameManager.instance.targetDefusers;
		textRemainingDefusers.text = string.Format ("0/{0}", _targetNumDefusers);

		completedGlow.gameObject.SetActive (false);
	}

	void Update () {
		int numUntouchedDefusers = GameManager.instance.defusers;

		if (_lastNumDefusers != numUntouchedDefusers) {
			textRemainingDefusers.text = string.Format ("{0}/{1}", numUntouchedDefusers, _targetNumDefusers);
			_lastNumDefusers = numUntouchedDefusers;
			valueChangedAnimation.Starting ();

			// The glow uses >=, so it stays on past the target. The message below is only queued
			// on a frame where the count changes to exactly the target.
			completedGlow.gameObject.SetActive (numUntouchedDefusers >= _targetNumDefusers);

			if (numUntouchedDefusers == _targetNumDefusers) {
				CanvasHUD.GetHUD ().messageEntry.Show (SmartLocalization.LanguageManager.Instance.GetTextValue ("MissionCompleteStageWithDefusersCompleted"), spriteMessageDefuser);
			}
		}
	}
}
