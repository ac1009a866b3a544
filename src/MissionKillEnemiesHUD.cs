/*
 * Shows kills against the target kill count as "kills/target" and plays an animation each time the
 * kill count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionKillEnemiesHUD : MonoBehaviour {
	public Text textRemainingEnemies;
	public CanvasAnimation valueChangedAnimation;

	private int _targetEnemies;
	private int _lastEnemies;

	void Start () {
		_targetEnemies = GameManager.instance.targetEnemyKills;
		textRemainingEnemies.text = string.Format ("0/{0}", _targetEnemies);
	}

	void Update () {
		int numKills = GameManager.instance.GetNumKills ();

		if (_lastEnemies != numKills) {
			// Kills are capped at the target, so 12 kills against a target of 10 show "10/10".
			textRemainingEnemies.text = string.Format ("{0}/{1}", Mathf.Min (numKills, _targetEnemies), _targetEnemies);
			_lastEnemies = numKills;
			valueChangedAnimation.Starting ();
		}
	}
}
