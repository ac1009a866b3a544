// Stands in for UnityEngine.Application: data folder (GAME_DATA_DIR), platform, version, OpenURL/Quit logged, log event.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>The folder named by the environment variable GAME_DATA_DIR, else "game-data" in the temp folder; created.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string version => "1.0.0";
		public static string identifier => "com.example.shooter";
		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Logs the URL instead of opening it.</summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

		/// <summary>Logs and sets Engine.QuitRequested; the host ends its loop.</summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}
}
