/*
 * Bobs the object up and down forever. Each half cycle eases a vertical offset to a random target,
 * above zero and then below zero in turn. Only the change in offset is added each frame, so other
 * movement of the object is kept.
 */
using System.Collections;
using UnityEngine;

using DG.Tweening;

public class Turbulence : MonoBehaviour
{
    private float _offset;

	private bool _goUp = true;

    public float maxAmplitude = 1f;

    public float halfCycleDuration = 3f;

    private bool _initialized;

    private void Start()
    {
        _initialized = true;
        StartCoroutine(LoopCoroutine());
    }

    private void OnEnable()
    {
        if (_initialized)
        {
            // Start launches the loop the first time; this relaunches it when the GameObject is
            // reactivated, since deactivation stops its coroutines.
            StartCoroutine(LoopCoroutine());
        }
    }

    IEnumerator LoopCoroutine()
	{
		while (true)
		{
			yield return StartCoroutine(CycleCoroutine());
			_goUp = !_goUp;
		}
	}

    IEnumerator CycleCoroutine()
    {
        float fromOffset = _offset;

        // Intentional GC allocation: this is done once per cycle
        float toOffset;
        if (_goUp)
        {
            toOffset = Random.Range(0f, maxAmplitude * 0.5f);
        }
        else
        {
            toOffset = Random.Range(-maxAmplitude * 0.5f, 0f);
        }

        float elapsed = 0f;

        while (elapsed < halfCycleDuration)
        {
            // MoveTowards clamps elapsed at halfCycleDuration, so the last step lands exactly on t
            // = 1 and reaches the target.
            elapsed = Mathf.MoveTowards(elapsed, halfCycleDuration, Time.deltaTime);
            float t = elapsed / halfCycleDuration;
            float easingT = Easing.Cubic.InOut(t);

            float lastOffset = _offset;

            _offset = Mathf.Lerp(fromOffset, toOffset, easingT);

            float movement = _offset - lastOffset;
            Vector3 pos = transform.position;
            pos.y += movement;
            transform.position = pos;
            yield return null;
        }
    }
}
