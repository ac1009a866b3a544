/*
 * Pins a UI element to its world position at Start, rewriting it every LateUpdate so movement from
 * earlier in the frame is undone.
 */
using UnityEngine;

public class UIFixedPosition : MonoBehaviour
{
	private RectTransform _rectTransform;
	private Vector3 _fixedPosition;

	private void Start()
	{
		_rectTransform = GetComponent<RectTransform>();

		_fixedPosition = _rectTransform.position;
	}

	private void LateUpdate()
	{
		_rectTransform.position = _fixedPosition;
	}
}
