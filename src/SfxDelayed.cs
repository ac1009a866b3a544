/*
 * Spawns each queued prefab at its position, with no rotation, once its delay has passed, then
 * destroys its own object when nothing is left pending.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns effects after their delays (scaled time), then destroys its own object.
/// </summary>
public class SfxDelayed : MonoBehaviour
{
	public class SfxDelay
	{
		public Transform prefab;
		public Vector3 position;
		public float delay;

		public SfxDelay(Transform prefab, Vector3 position, float delay)
		{
			this.prefab = prefab;
			this.position = position;
			this.delay = delay;
		}
	}

	private List<SfxDelay> _pending = new List<SfxDelay>();
	private float _elapsed;

	public void AddSfx(SfxDelay sfx)
	{
		_pending.Add(sfx);
	}

	private void Update()
	{
		// Delays count in scaled time from this object's first Update, not from each AddSfx call.
		_elapsed += Time.deltaTime;

		for (int i = _pending.Count - 1; i >= 0; i--)
		{
			if (_elapsed >= _pending[i].delay)
			{
				Instantiate(_pending[i].prefab, _pending[i].position, Quaternion.identity);
				_pending.RemoveAt(i);
			}
		}

		// An object with an empty queue at its first Update destroys itself at once.
		if (_pending.Count == 0)
		{
			Destroy(gameObject);
		}
	}
}
