/*
 * Sizes a HUD rectangle to the on-screen extent of the target's solid Enemy-layer colliders,
 * padded by 100 units, and places it over the target. Each frame it follows the target, and it
 * destroys itself once the target is gone.
 */
using UnityEngine;

// UI in game that follows an object
public class InGameTargetHUD : MonoBehaviour {

	private RectTransform _rectTransform;
	[HideInInspector]
	public Transform targetTransform;

	private void Start () {

		_rectTransform = GetComponent<RectTransform> ();

		int layerEnemy = LayerMask.NameToLayer ("Enemy");
		Bounds bounds = new Bounds (Vector3.zero, Vector3.zero);
		foreach (Collider2D col in targetTransform.GetComponentsInChildren<Collider2D> ()) {
			if (col.isTrigger == false && col.gameObject.layer == layerEnemy) {
				// A zero-size bounds means no collider has been added yet; encapsulating into the
				// initial origin box would stretch the box to include the world origin.
				if (bounds.size.sqrMagnitude == 0) {
					bounds.center = col.bounds.center;
					bounds.size = col.bounds.size;
				} else {
					bounds.Encapsulate (col.bounds);
				}
			}
		}

		if (bounds.size.sqrMagnitude > 0) {
			RectTransform rootRectTransform = _rectTransform.root.GetComponent<RectTransform> ();
			Vector2 v = UITools.WorldToScreenSpacePoint (rootRectTransform, bounds.max) - UITools.WorldToScreenSpacePoint (rootRectTransform, bounds.min);
			_rectTransform.sizeDelta = v + (Vector2.one * 100f);
		}

		if (targetTransform != null) {
			UITools.WorldToScreenSpace (_rectTransform, targetTransform.position);
		}
	}

	private void Update () {

		if (targetTransform != null) {
			UITools.WorldToScreenSpace (_rectTransform, targetTransform.position);
		} else {
			Destroy (gameObject);
		}
	}
}
