/*
 * Shows released prisoners against the target as "released/target". It animates each change and
 * queues a localized message when the count reaches the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionSavePrisonersHUD : MonoBehaviour {
	public Text textRemainingPrisoners;
	public CanvasAnimation valueChangedAnimation;
	public Sprite spriteMessagePrisoner;

	private int _targetPrisoners;
	private int _lastPrisoners;

	void Start () {
		_targetPrisoners = GameManager.instance.targetPrisoners;
		textRemainingPrisoners.text = string.Format ("0/{0}", _targetPrisoners);
	}

	void Update () {
		int numReleasedPrisoners = GameManager.instance.prisonersReleased;

		if (_lastPrisoners != numReleasedPrisoners) {
			textRemainingPrisoners.text = string.Format ("{0}/{1}", numReleasedPrisoners, _targetPrisoners);
			_lastPrisoners = numReleasedPrisoners;
			valueChangedAnimation.Starting ();

			// Checked only when the count changes, so the message is queued on reaching the
			// target, not every frame.
			if (numReleasedPrisoners == _targetPrisoners) {
				CanvasHUD.GetHUD ().messageEntry.Show (SmartLocalization.LanguageManager.Instance.GetTextValue ("MissionSavePrisonersCompleted"), spriteMessagePrisoner);
			}
		}
	}
}
