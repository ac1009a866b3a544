// Stands in for UnityEngine.Debug: writes to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>True in a development build: when the environment variable GAME_DEVELOPMENT_BUILD is "1"; else a release player.</summary>
		public static bool isDebugBuild => Environment.GetEnvironmentVariable("GAME_DEVELOPMENT_BUILD") == "1";

		public static void Log(object message) => Write(LogType.Log, message, null);
		/// <summary>
		/// The context is ignored here; Unity attaches it to the console entry so the object can be
		/// picked out.
		/// </summary>
		public static void Log(object message, Object context) => Write(LogType.Log, message, null);
		public static void LogWarning(object message) => Write(LogType.Warning, message, null);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, null);
		public static void LogError(object message) => Write(LogType.Error, message, null);
		public static void LogError(object message, Object context) => Write(LogType.Error, message, null);
		public static void LogException(Exception exception) => LogException(exception, null);

		public static void LogException(Exception exception, Object context)
			=> Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text + (string.IsNullOrEmpty(stackTrace) ? "" : "\n" + stackTrace));
			Application.RaiseLog(text, stackTrace ?? string.Empty, type);
		}
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}
}
