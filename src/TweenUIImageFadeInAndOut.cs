/*
 * Pulses a UI Image's alpha between minFade and maxFade forever, each direction lasting duration.
 * The alpha is first set to the starting bound so the first leg starts from it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TweenUIImageFadeInAndOut : MonoBehaviour
{
	public float duration = 1;
	[Range(0,1)] public float minFade = 0;
	[Range(0,1)] public float maxFade = 1;
	public bool reverse = false;

	void Start()
	{
		var _image = GetComponent<Image>();

		// With reverse set, the image starts at maxFade and fades down first; otherwise it starts
		// at minFade and fades up.
		if (reverse)
		{
			var color = _image.color;
			color.a = maxFade;
			_image.color = color;
			
			var s = DOTween.Sequence()
	            .Append(_image.DOFade(minFade, duration))
	            .Append(_image.DOFade(maxFade, duration));

	        s.SetLoops(-1);
		}
		else
		{
			var color = _image.color;
			color.a = minFade;
			_image.color = color;

			var s = DOTween.Sequence()
	            .Append(_image.DOFade(maxFade, duration))
	            .Append(_image.DOFade(minFade, duration));

	        s.SetLoops(-1);
		}
	}
}
