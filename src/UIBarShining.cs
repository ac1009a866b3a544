/*
 * Loops a shine sweep on an image. After a random wait the shine grows from its left edge to full
 * width, then shrinks toward its right edge while fading out, and the cycle repeats. ScaleUp and
 * ScaleDown each start the other as a new coroutine, so the loop continues until OnDisable stops
 * all coroutines. The next OnEnable starts it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class UIBarShining : MonoBehaviour
{
	public Image shine;
	public float duration = 1.0f;

	public RangeFloat randomWaitDuration = new RangeFloat(1.0f, 3.0f);

	private float _maxAlpha = 1.0f;

	private void Start()
	{
		// The alpha set in the editor becomes the peak that each cycle restores and then fades
		// from.
		_maxAlpha = shine.color.a;
	}

	private void OnEnable()
	{
		StartCoroutine(ScaleUp());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator ScaleUp()
	{
		// On the first activation OnEnable runs before Start, so waiting one frame lets Start
		// record the editor alpha before it is reset below.
		yield return null;
		// Scale X to 0
		shine.rectTransform.pivot = new Vector2(0.0f, 0.5f);
		shine.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

		Color newColor = shine.color;
		newColor.a = _maxAlpha;
		shine.color = newColor;

		yield return new WaitForSeconds(randomWaitDuration.Random());

		// Scale X to original
		float scaleUpDuration = duration * 0.35f;
		float _elapsed = 0.0f;

		while(_elapsed < scaleUpDuration)
		{
			_elapsed += Time.deltaTime;

			Vector3 scale = shine.transform.localScale;
			scale.x = Mathf.InverseLerp(0.0f, scaleUpDuration, _elapsed);
			shine.transform.localScale = scale;

			yield return null;
		}

		StartCoroutine(ScaleDown());

		yield return null;
	}

	private IEnumerator ScaleDown()
	{
		// Keep scale
		shine.rectTransform.pivot = new Vector2(1.0f, 0.5f);
		shine.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		yield return null;

		// Scale X to 0
		float scaleDownDuration = duration * 0.65f;
		float _elapsed = 0.0f;

		while(_elapsed < scaleDownDuration)
		{
			_elapsed += Time.deltaTime;

			Vector3 scale = shine.transform.localScale;
			scale.x = Mathf.InverseLerp(scaleDownDuration, 0.0f, _elapsed);
			shine.transform.localScale = scale;

			Color newColor = shine.color;
			// Alpha reaches zero at 1/1.2 of the shrink time. With 0.65 s of shrinking the shine
			// is fully transparent at about 0.54 s, while its width is still about 17%.
			newColor.a = Mathf.Lerp(_maxAlpha, 0.0f, _elapsed * 1.2f / scaleDownDuration);
			shine.color = newColor;

			yield return null;
		}

		StartCoroutine(ScaleUp());

		yield return null;
	}
}
