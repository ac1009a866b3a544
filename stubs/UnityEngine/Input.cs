// Stands in for UnityEngine.Input: keys, mouse and touches are set by the host or a test (SetKey, SetMouse, SetTouches).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _pendingDown = new HashSet<KeyCode>(), _pendingUp = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static Touch[] _touches = new Touch[0];

		/// <summary>Presses or releases a key; GetKeyDown/GetKeyUp report it during the next frame.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && _held.Add(key)) _pendingDown.Add(key);
			else if (!pressed && _held.Remove(key)) _pendingUp.Add(key);
		}

		/// <summary>Moves the mouse and presses or releases its left button (KeyCode.Mouse0).</summary>
		public static void SetMouse(Vector3 position, bool pressed)
		{
			mousePosition = position;
			SetKey(KeyCode.Mouse0, pressed);
		}

		/// <summary>The touches of the frames that follow, until set again.</summary>
		public static void SetTouches(params Touch[] touches) { _touches = touches ?? new Touch[0]; }

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => _touches.Length;
		public static Touch[] touches => (Touch[])_touches.Clone();
		public static Touch GetTouch(int index) => _touches[index];

		public static bool GetKey(KeyCode key) => _held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

		internal static void BeginFrame()
		{
			_down.Clear();
			_up.Clear();
			_down.UnionWith(_pendingDown);
			_up.UnionWith(_pendingUp);
			_pendingDown.Clear();
			_pendingUp.Clear();
		}

		internal static void Reset()
		{
			_held.Clear();
			_pendingDown.Clear();
			_pendingUp.Clear();
			_down.Clear();
			_up.Clear();
			_touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}
}
