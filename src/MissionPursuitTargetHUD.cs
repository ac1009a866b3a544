/*
 * Moves through three panels for a pursuit mission: a distance countdown, then "target acquired",
 * then "target destroyed". Update checks only whichever panel is active, so the stages advance in
 * order and never go back.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionPursuitTargetHUD : MonoBehaviour {
	public Transform pursuitRoot;
	public Transform targetAcquiredRoot;
	public Transform targetDestroyedRoot;
	public Text textRemainingDistance;

	private Terrain2D _terrain;
	private float _distance;

	void Start () {
		_terrain = Terrain2D.GetTerrain2D ();
		_distance = GameManager.instance.mainMission.arg1;

		pursuitRoot.gameObject.SetActive (true);
		targetAcquiredRoot.gameObject.SetActive (false);
		targetDestroyedRoot.gameObject.SetActive (false);
	}

	void Update () {
		if (pursuitRoot.gameObject.activeSelf) {
			// Mission arg1 minus the distance covered, rounded up. With 500 and 499.2 this gives
			// 1. The switch to "acquired" happens once the result reaches 0 or less.
			int remainingDistance = Mathf.CeilToInt (_distance - _terrain.distance);

			if (remainingDistance > 0) {
				textRemainingDistance.text = remainingDistance.ToString (); 
			} else {
				pursuitRoot.gameObject.SetActive (false);
				targetAcquiredRoot.gameObject.SetActive (true);
			}
		} else if (targetAcquiredRoot.gameObject.activeSelf) {
			// A null pursuit target ends the acquired stage.
			if (EnemyManager.instance.GetPursuitTarget () == null) {
				targetAcquiredRoot.gameObject.SetActive (false);
				targetDestroyedRoot.gameObject.SetActive (true);
			}
		}
	}
}
