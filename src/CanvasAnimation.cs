using UnityEngine;

/// <summary>
/// Moves a canvas element (target_manual, or this object when it is not set) from its initial to
/// its target local position. It plays in real seconds when enabled and stops when disabled. A
/// looping animation goes back and forth until it is stopped; otherwise it ends at the target
/// position and, with deactivateOnFinish, switches the target off.
/// </summary>
public class CanvasAnimation : MonoBehaviour
{
	public GameObject target_manual;
	/// <summary>
	/// True while the animation runs.
	/// </summary>
	public bool isActive;

	[Header("Timing")]
	public float duration = 0.3f;
	public float delay = 0f;
	public bool loop = false;
	public bool deactivateOnFinish = false;

	[Header("Position")]
	public Vector3 initial_Position;
	public Vector3 target_Position;

	private float _elapsed;

	private void OnEnable()
	{
		Starting();
	}

	private void OnDisable()
	{
		// The target stays where it is; callers that need a rest position set it themselves.
		isActive = false;
	}

	/// <summary>
	/// Switches the animation on and plays it from the start.
	/// </summary>
	public void Play()
	{
		enabled = true;
		Starting();
	}

	/// <summary>
	/// Plays the animation from the start; the target takes its initial position at once.
	/// </summary>
	public void Starting()
	{
		_elapsed = 0f;
		isActive = true;
		Apply(0f);
	}

	private void Update()
	{
		if (!isActive)
		{
			return;
		}

		_elapsed += Time.unscaledDeltaTime;
		float time = Mathf.Max(0f, _elapsed - delay);

		if (loop)
		{
			Apply(duration > 0f ? Mathf.PingPong(time / duration, 1f) : 1f);
			return;
		}

		float t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
		Apply(t);

		if (t >= 1f)
		{
			isActive = false;
			if (deactivateOnFinish)
			{
				GetTarget().SetActive(false);
			}
		}
	}

	private GameObject GetTarget()
	{
		return target_manual != null ? target_manual : gameObject;
	}

	private void Apply(float t)
	{
		GetTarget().transform.localPosition = Vector3.Lerp(initial_Position, target_Position, t);
	}
}
