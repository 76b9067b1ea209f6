using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Lorrorio.MiniJSON;
using UnityEngine;

namespace Lorrorio.Unity.BuildTools
{
	public enum StoreId
	{
		GooglePlay,
		Amazon
	}

	public enum ServiceId
	{
		AmazonS3Pull
	}

	/// <summary>
	/// The build's settings, read from StreamingAssets/BuildConfiguration.json on first use and again
	/// by RefreshConfiguration.
	/// </summary>
	public static class BuildInfo
	{
		private const string kConfigurationFile = "BuildConfiguration.json";

		private static Dictionary<string, object> _configuration;

		public static string AppVersionBuildId { get { return GetString("AppVersionBuildId"); } }

		public static string BundleBuildIdentifier { get { return GetString("BundleBuildIdentifier"); } }

		public static StoreId AppStoreId { get { return (StoreId)Enum.Parse(typeof(StoreId), GetString("AppStoreId")); } }

		/// <summary>
		/// Empty when the build has no billing key.
		/// </summary>
		public static string ServiceGSTStoreKitDataGoogleInAppBillingKey { get { return GetString("ServiceGSTStoreKitDataGoogleInAppBillingKey"); } }

		public static bool EditorNeedsBundle { get { return (bool)Configuration["EditorNeedsBundle"]; } }

		/// <summary>
		/// The content server's folder, as a full path (the setting is relative to the working
		/// directory, the repository root).
		/// </summary>
		public static string ContentServerPath { get { return Path.GetFullPath(GetString("ContentServerPath")); } }

		public static IEnumerator RefreshConfiguration()
		{
			LoadConfiguration();
			yield return null;
		}

		private static Dictionary<string, object> Configuration
		{
			get
			{
				if (_configuration == null)
				{
					LoadConfiguration();
				}
				return _configuration;
			}
		}

		private static string GetString(string key)
		{
			return (string)Configuration[key];
		}

		private static void LoadConfiguration()
		{
			string path = Path.Combine(Application.streamingAssetsPath, kConfigurationFile);
			_configuration = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(path));
		}
	}
}
