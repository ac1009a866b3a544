// Stands in for UnityEngine.Time; advanced by Engine.Frame (realtime values are the frames' unscaled time too).
namespace UnityEngine
{
	public static class Time
	{
		internal static float _time, _deltaTime, _fixedTime;
		internal static bool _inFixedStep;
		static float _timeScale = 1f;

		/// <summary>Scaled seconds since start (the fixed step's time inside FixedUpdate).</summary>
		public static float time => _inFixedStep ? _fixedTime : _time;
		public static float deltaTime => _inFixedStep ? fixedDeltaTime : _deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
			// No cap at Unity's maximumDeltaTime: a long frame's dt passes in whole into deltaTime
			// and time.
			_deltaTime = dt * _timeScale;
			_time += _deltaTime;
		}

		internal static void Reset()
		{
			_time = _deltaTime = _fixedTime = 0f;
			_inFixedStep = false;
			_timeScale = 1f;
			fixedDeltaTime = 0.02f;
			unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
