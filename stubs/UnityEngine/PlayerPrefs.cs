// Stands in for Unity's PlayerPrefs (engine stand-in; no Unity here): kept in PlayerPrefs.json under the persistent data path
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data; // values as "i:1", "f:0.5", "s:text"
		static string loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Data
		{
			get
			{
				var path = FilePath;
				// The file is read again whenever Application.persistentDataPath changes or Reload
				// clears the cache. Unity's PlayerPrefs is not kept under that path.
				if (data == null || loadedFrom != path)
				{
					data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
					loadedFrom = path;
				}
				return data;
			}
		}

		internal static void Reload() => data = null;

		static void Put(string key, string value) { Data[key] = value; Save(); }
		static string Get(string key, char type) => Data.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;

		public static void SetInt(string key, int value) => Put(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Put(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Put(key, "s:" + value);
		public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0f) { var v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }

		/// <summary>Every change is written at once; Save writes again.</summary>
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
	}
}
