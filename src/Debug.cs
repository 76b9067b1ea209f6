/*
 * Wraps UnityEngine.Debug so each message is also echoed to Console, and lets one listener,
 * logCallback, observe Unity's log stream. Because of the Conditional attributes, calls to most
 * methods are dropped at compile time unless the calling code defines LOGGING_INFO,
 * LOGGING_WARNING, LOGGING_ERROR or LOGGING_DEBUG.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public static class Debug
{
	public delegate void LogCallback(string message, string stackTrace, LogType type);

	/// <summary>
	/// Single delegate fed both by Unity's logMessageReceived event and directly by LogDebug; null
	/// means no listener.
	/// </summary>
	public static LogCallback logCallback;

	/// <summary>
	/// Runs on first use of this class, so Unity messages logged before then are not forwarded to
	/// logCallback.
	/// </summary>
	static Debug()
	{
		Application.logMessageReceived += HandlyUnityLogCallback;
	}

	private static void HandlyUnityLogCallback(string message, string stackTrace, LogType type)
	{
		if (logCallback != null)
		{
			logCallback(message, stackTrace, type);
		}
	}

	[Conditional("LOGGING_INFO")]
	public static void DrawRay(Vector3 startPos, Vector3 direction)
	{
		UnityEngine.Debug.DrawRay(startPos, direction);
	}

	[Conditional("LOGGING_INFO")]
	public static void DrawRay(Vector3 startPos, Vector3 direction, Color color, float duration = 0f, bool depthTest = true)
	{
		UnityEngine.Debug.DrawRay(startPos, direction, color, duration, depthTest);
	}

	[Conditional("LOGGING_INFO")]
	public static void DrawLine(Vector3 start, Vector3 end)
	{
		UnityEngine.Debug.DrawLine(start, end);
	}

	[Conditional("LOGGING_INFO")]
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
	{
		UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
	}

	/// <summary>
	/// Console receives the message's text form while Unity also gets context, the object linked to
	/// the log entry.
	/// </summary>
	[Conditional("LOGGING_INFO")]
	public static void Log(object message, UnityEngine.Object context = null)
	{
		Console.WriteLine(message);
		UnityEngine.Debug.Log(message, context);
	}

	[Conditional("LOGGING_INFO")]
	public static void LogFormat(string message, params object[] args)
	{
		// Console gets the raw format string; only Unity substitutes args into it.
		Console.WriteLine(message);
		UnityEngine.Debug.LogFormat(message, args);
	}

	[Conditional("LOGGING_INFO")]
	public static void LogFormat(UnityEngine.Object context, string message, params object[] args)
	{
		Console.WriteLine(message);
		UnityEngine.Debug.LogFormat(context, message, args);
	}

	[Conditional("LOGGING_WARNING")]
	public static void LogWarning(object message, UnityEngine.Object context = null)
	{
		Console.WriteLine("WARNING: " + message);
		UnityEngine.Debug.LogWarning(message, context);
	}

	[Conditional("LOGGING_WARNING")]
	public static void LogWarningFormat(string message, params object[] args)
	{
		Console.WriteLine(message);
		UnityEngine.Debug.LogWarningFormat(message, args);
	}

	[Conditional("LOGGING_WARNING")]
	public static void LogWarningFormat(UnityEngine.Object context, string message, params object[] args)
	{
		Console.WriteLine(message);
		UnityEngine.Debug.LogWarningFormat(context, message, args);
	}

	[Conditional("LOGGING_ERROR")]
	public static void LogError(object message, UnityEngine.Object context = null)
	{
		Console.WriteLine("ERROR: " + message);
		UnityEngine.Debug.LogError(message, context);
	}

	[Conditional("LOGGING_ERROR")]
	public static void LogErrorFormat(string message, params object[] args)
	{
		Console.WriteLine(message);
		UnityEngine.Debug.LogErrorFormat(message, args);
	}

	[Conditional("LOGGING_ERROR")]
	public static void LogErrorFormat(UnityEngine.Object context, string message, params object[] args)
	{
		Console.WriteLine(message);
		UnityEngine.Debug.LogErrorFormat(context, message, args);
	}

	/// <summary>
	/// Unity has no fatal level, so this reaches Unity as an ordinary error and only the Console
	/// line is marked FATAL.
	/// </summary>
	[Conditional("LOGGING_ERROR")]
	public static void LogFatal(object message, UnityEngine.Object context = null)
	{
		Console.WriteLine("FATAL: " + message);
		UnityEngine.Debug.LogError(message, context);
	}

	/// <summary>
	/// Console gets just the exception message, while Unity's LogException receives the whole
	/// exception with its stack trace.
	/// </summary>
	[Conditional("LOGGING_ERROR")]
	public static void LogException(Exception exception, UnityEngine.Object context = null)
	{
		Console.WriteLine("EXCEPTION: " + exception.Message);
		UnityEngine.Debug.LogException(exception, context);
	}

	/// <summary>
	/// Skips Unity's log: text goes to Console and straight to logCallback with a stack trace
	/// captured at this call and LogType.Log. A null message throws at ToString.
	/// </summary>
	[Conditional("LOGGING_DEBUG")]
	public static void LogDebug(object message, UnityEngine.Object context = null)
	{
		Console.WriteLine("DEBUG: " + message);
		if (logCallback != null)
		{
			logCallback(message.ToString(), StackTraceUtility.ExtractStackTrace(), LogType.Log);
		}
	}

	[Conditional("LOGGING_INFO")]
	public static void Break()
	{
		UnityEngine.Debug.Break();
	}

	public static void Assert(bool condition)
	{
	}

	public static void Assert(bool condition, string message)
	{
	}

	/// <summary>
	/// Unlike the methods above, this and the two properties below have no Conditional attribute,
	/// so calls stay in every build.
	/// </summary>
	public static void ClearDeveloperConsole()
	{
		UnityEngine.Debug.ClearDeveloperConsole();
	}

	public static bool developerConsoleVisible
	{
		get
		{
			return UnityEngine.Debug.developerConsoleVisible;
		}
		set
		{
			UnityEngine.Debug.developerConsoleVisible = value;
		}
	}

	public static bool isDebugBuild
	{
		get
		{
			return UnityEngine.Debug.isDebugBuild;
		}
	}
}
