/*
 * Scrolls two fog images leftward forever; fog2 trails fog1 by one width, so the pair hides the
 * wrap.
 */
using UnityEngine;

public class UIFog : MonoBehaviour
{
	public RectTransform fog1;
	public RectTransform fog2;

	private float _width;
	private float _offsetX;

	private void Start()
	{
		_width = GetComponent<RectTransform>().rect.width;
	}

	private void Update()
	{
		// Speed is a tenth of the width per second: width 800 moves 80 per second, wrapping from 0
		// back to just under 800.
		_offsetX = Mathf.Repeat(_offsetX - Time.deltaTime * _width * 0.1f, _width);

		fog1.localPosition = new Vector3(_offsetX, fog1.localPosition.y, fog1.localPosition.z);
		fog2.localPosition = new Vector3(_offsetX - _width, fog2.localPosition.y, fog2.localPosition.z);
	}
}
