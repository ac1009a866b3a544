// Stands in for UnityEngine.Screen, SleepTimeout, Handheld and WWW (the device the host plays).
using System.Net;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static Rect safeArea => new Rect(0f, 0f, width, height);
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Handheld
	{
		/// <summary>Logs instead of vibrating.</summary>
		public static void Vibrate() => Debug.Log("Handheld.Vibrate");
	}

	public class WWW
	{
		/// <summary>URL-encodes as a form value (spaces as '+').</summary>
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
