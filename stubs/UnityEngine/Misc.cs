// Stands in for Unity's Handheld, WWW.EscapeURL, Hash128 and AssetBundleManifest (engine stand-in; no Unity here)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static class Handheld
	{
		/// <summary>Plays nothing: logs the movie's path and reports it played.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("PlayFullScreenMovie: " + path);
			return true;
		}
	}

	public class WWW
	{
		public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
	}

	public struct Hash128
	{
		string hex;
		public static Hash128 Parse(string hashString) => new Hash128 { hex = (hashString ?? "").ToLowerInvariant().PadRight(32, '0').Substring(0, 32) };
		public bool isValid => hex != null && hex.Trim('0').Length > 0;
		public override string ToString() => hex ?? new string('0', 32);
		public static bool operator ==(Hash128 a, Hash128 b) => a.ToString() == b.ToString();
		public static bool operator !=(Hash128 a, Hash128 b) => !(a == b);
		public override bool Equals(object o) => o is Hash128 h && this == h;
		public override int GetHashCode() => ToString().GetHashCode();
	}

	public class AssetBundleManifest : Object
	{
		readonly string[] bundles;
		public AssetBundleManifest(IEnumerable<string> bundleNames) { bundles = new List<string>(bundleNames).ToArray(); }
		public string[] GetAllAssetBundles() => (string[])bundles.Clone();
	}
}
