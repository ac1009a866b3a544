using UnityEngine;

/// <summary>
/// The level's camera: its Camera and centre, the shakes asked by hits and explosions (in real
/// time, so slow motion does not stretch them), and the texture the water effects read the game
/// view from.
/// </summary>
public class GameCamera : MonoBehaviour
{
	public static GameCamera instance = null;

	private const float SMALL_SHAKE_STRENGTH = 0.1f;
	private const float SMALL_SHAKE_DURATION = 0.2f;
	private const float BIG_SHAKE_STRENGTH = 0.25f;
	private const float BIG_SHAKE_DURATION = 0.35f;
	private const float HUGE_SHAKE_STRENGTH = 0.5f;
	private const float HUGE_SHAKE_DURATION = 0.6f;

	private Camera _camera;
	private RenderTexture _gameRenderTexture;

	private Vector3 _shakeOffset = Vector3.zero;
	private float _shakeStrength;
	private float _shakeDuration;
	private float _shakeRemaining;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public Camera GetCamera()
	{
		if (_camera == null)
		{
			_camera = GetComponent<Camera>();
		}
		return _camera;
	}

	/// <summary>
	/// The centre of the view, leaving out any shake.
	/// </summary>
	public Vector2 GetCenter()
	{
		return transform.position - _shakeOffset;
	}

	/// <summary>
	/// Made once, the size of the camera's view in pixels.
	/// </summary>
	public RenderTexture GetGameRenderTexture()
	{
		if (_gameRenderTexture == null)
		{
			_gameRenderTexture = new RenderTexture(GetCamera().pixelWidth, GetCamera().pixelHeight, 24);
		}
		return _gameRenderTexture;
	}

	public void SmallShake()
	{
		Shake(SMALL_SHAKE_STRENGTH, SMALL_SHAKE_DURATION);
	}

	public void BigShake()
	{
		Shake(BIG_SHAKE_STRENGTH, BIG_SHAKE_DURATION);
	}

	public void HugeShake()
	{
		Shake(HUGE_SHAKE_STRENGTH, HUGE_SHAKE_DURATION);
	}

	/// <summary>
	/// A shake weaker than what is left of the running one is ignored.
	/// </summary>
	private void Shake(float strength, float duration)
	{
		float currentStrength = (_shakeRemaining > 0f) ? _shakeStrength * _shakeRemaining / _shakeDuration : 0f;
		if (strength >= currentStrength)
		{
			_shakeStrength = strength;
			_shakeDuration = duration;
			_shakeRemaining = duration;
		}
	}

	private void LateUpdate()
	{
		Vector3 offset = Vector3.zero;
		if (_shakeRemaining > 0f)
		{
			_shakeRemaining = Mathf.Max(0f, _shakeRemaining - Time.unscaledDeltaTime);
			// The shake fades out linearly over its duration.
			float strength = _shakeStrength * _shakeRemaining / _shakeDuration;
			offset = new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0f);
		}

		// Only the change of offset is applied, so the camera keeps any move made elsewhere.
		transform.position += offset - _shakeOffset;
		_shakeOffset = offset;
	}
}
