/*
 * Loops a shine image forever. After a random pause it grows downward from its top edge over half
 * of duration, then shrinks toward its bottom edge while fading over the other half, and repeats
 * until it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGridShining : MonoBehaviour
{
	public Image shine;
	public float duration = 1.5f;
	public RangeFloat randomWaitDuration = new RangeFloat(1f, 3f);

	private float _maxAlpha = 1;

	private void Start()
	{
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
		// Waiting one frame lets Start, which runs after OnEnable, record the prefab's alpha
		// before it is overwritten below.
		yield return null;

		shine.rectTransform.pivot = new Vector2(0.5f, 1);
		shine.transform.localScale = new Vector3(1, 0, 1);

		Color c = shine.color;
		c.a = _maxAlpha;
		shine.color = c;

		yield return new WaitForSeconds(randomWaitDuration.Random());

		float halfDuration = duration * 0.5f;
		float _elapsed = 0;
		while (_elapsed < halfDuration)
		{
			_elapsed += Time.deltaTime;

			Vector3 scale = shine.transform.localScale;
			scale.y = Mathf.InverseLerp(0, halfDuration, _elapsed);
			shine.transform.localScale = scale;

			yield return null;
		}

		StartCoroutine(ScaleDown());

		yield return null;
	}

	private IEnumerator ScaleDown()
	{
		shine.rectTransform.pivot = new Vector2(0.5f, 0);
		shine.transform.localScale = new Vector3(1, 1, 1);

		yield return null;

		float halfDuration = duration * 0.5f;
		float _elapsed = 0;
		while (_elapsed < halfDuration)
		{
			_elapsed += Time.deltaTime;

			Vector3 scale = shine.transform.localScale;
			scale.y = Mathf.InverseLerp(halfDuration, 0, _elapsed);
			shine.transform.localScale = scale;

			Color c = shine.color;
			// The factor only reaches 0.5 at the end, so alpha ends at half of _maxAlpha (for
			// example 0.8 fades to 0.4) before ScaleUp restores it.
			c.a = Mathf.Lerp(_maxAlpha, 0, _elapsed * 0.5f / halfDuration);
			shine.color = c;

			yield return null;
		}

		StartCoroutine(ScaleUp());

		yield return null;
	}
}
