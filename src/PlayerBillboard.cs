/*
 * Keeps this UI rect over the player's world position plus offset. It moves on Awake, so it is
 * placed before the first frame, and again every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(RectTransform))]
public class PlayerBillboard : MonoBehaviour {
	public Vector2 offset = Vector2.zero;

	private RectTransform _rectTransform;

	void Awake () {
		_rectTransform = GetComponent<RectTransform> ();
		UpdatePosition ();
	}

	void Update () {
		UpdatePosition ();
	}

	private void UpdatePosition () {
		Mambo mambo = Mambo.GetPlayer ();

		UITools.WorldToScreenSpace (_rectTransform, mambo.transform.position + (Vector3) offset);
	}
}
