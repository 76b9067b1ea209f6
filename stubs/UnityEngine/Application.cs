// Stands in for Unity's Application, RuntimePlatform and NetworkReachability (engine stand-in; no Unity here)
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

		/// <summary>GAME_PERSISTENT_DATA when set, else ~/.local/share/game; created when missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		/// <summary>Loads at the end of the frame through the host's builder; an unknown scene logs an error.</summary>
		public static void LoadLevel(string name) => Host.QueueLoad(name, false);
		public static void LoadLevelAdditive(string name) => Host.QueueLoad(name, true);
		public static void Quit() => Host.QuitRequested = true;
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}
}
