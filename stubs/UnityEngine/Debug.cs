// Stands in for Unity's Debug, LogType and StackTraceUtility (engine stand-in; no Unity here): logs go to Host.LogSink and Application.logMessageReceived
using System;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() => Environment.StackTrace;
	}

	public static class Debug
	{
		public static bool developerConsoleVisible { get; set; }
		/// <summary>
		/// Always true here; Unity reports false in release players.
		/// </summary>
		public static bool isDebugBuild => true;

		static void Write(LogType type, object message)
		{
			var m = message?.ToString() ?? "Null";
			Host.LogSink?.Invoke(type, m);
			// Application.logMessageReceived gets an empty stack trace here, where Unity normally
			// passes the calling script's stack trace.
			Application.RaiseLog(m, "", type);
		}

		public static void Log(object message, Object context = null) => Write(LogType.Log, message);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogFormat(Object context, string format, params object[] args) => LogFormat(format, args);
		public static void LogWarning(object message, Object context = null) => Write(LogType.Warning, message);
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarningFormat(format, args);
		public static void LogError(object message, Object context = null) => Write(LogType.Error, message);
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogErrorFormat(Object context, string format, params object[] args) => LogErrorFormat(format, args);

		public static void LogException(Exception exception, Object context = null)
		{
			Host.LogSink?.Invoke(LogType.Exception, exception.ToString());
			Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		// Nothing is drawn.
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
		/// <summary>
		/// Break pauses nothing here; in Unity it pauses the editor.
		/// </summary>
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
	}
}
