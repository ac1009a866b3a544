using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the screen from Input (touches, or the mouse when there are none). A finger held down
/// counts as touching the screen; a vertical stroke of 5% of the screen height is a swipe up or
/// down, kept for a quarter of a real second until a state uses it. A finger that swiped no longer
/// counts as touching.
/// </summary>
public class ScreenTouchManager : MonoBehaviour
{
	public static ScreenTouchManager instance = null;

	public bool isTouchEnabled = true;

	private const float SWIPE_MIN_SCREEN_FRACTION = 0.05f;
	private const float SWIPE_LIFETIME = 0.25f;
	private const int MOUSE_FINGER_ID = -1;

	private class Stroke
	{
		public Vector2 start;
		public bool swiped;
	}

	private Dictionary<int, Stroke> _strokes = new Dictionary<int, Stroke>();
	private List<int> _seenFingers = new List<int>();
	private bool _touching;
	private float _swipeUpRemaining;
	private float _swipeDownRemaining;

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

	private void Update()
	{
		_swipeUpRemaining -= Time.unscaledDeltaTime;
		_swipeDownRemaining -= Time.unscaledDeltaTime;
		_touching = false;
		_seenFingers.Clear();

		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
				Track(touch.fingerId, touch.position, !ended);
			}
		}
		else if (Input.GetMouseButton(0))
		{
			Track(MOUSE_FINGER_ID, Input.mousePosition, true);
		}

		// Fingers lifted since the last frame end their strokes.
		List<int> fingers = new List<int>(_strokes.Keys);
		for (int i = 0; i < fingers.Count; i++)
		{
			if (!_seenFingers.Contains(fingers[i]))
			{
				_strokes.Remove(fingers[i]);
			}
		}

		if (!isTouchEnabled)
		{
			_touching = false;
			_swipeUpRemaining = 0f;
			_swipeDownRemaining = 0f;
		}
	}

	private void Track(int fingerId, Vector2 position, bool held)
	{
		Stroke stroke;
		if (!_strokes.TryGetValue(fingerId, out stroke))
		{
			stroke = new Stroke();
			stroke.start = position;
			_strokes[fingerId] = stroke;
		}

		float deltaY = position.y - stroke.start.y;
		if (!stroke.swiped && Mathf.Abs(deltaY) >= Screen.height * SWIPE_MIN_SCREEN_FRACTION)
		{
			stroke.swiped = true;
			if (deltaY > 0f)
			{
				_swipeUpRemaining = SWIPE_LIFETIME;
			}
			else
			{
				_swipeDownRemaining = SWIPE_LIFETIME;
			}
		}

		if (held)
		{
			_seenFingers.Add(fingerId);
			if (!stroke.swiped)
			{
				_touching = true;
			}
		}
	}

	public bool IsTouchingScreen()
	{
		return isTouchEnabled && _touching;
	}

	/// <summary>
	/// True once per swipe up: the swipe is used up.
	/// </summary>
	public bool UseSwipeUp()
	{
		if (isTouchEnabled && _swipeUpRemaining > 0f)
		{
			_swipeUpRemaining = 0f;
			return true;
		}
		return false;
	}

	/// <summary>
	/// True once per swipe down: the swipe is used up.
	/// </summary>
	public bool UseSwipeDown()
	{
		if (isTouchEnabled && _swipeDownRemaining > 0f)
		{
			_swipeDownRemaining = 0f;
			return true;
		}
		return false;
	}
}
