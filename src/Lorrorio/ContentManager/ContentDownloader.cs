using System.Collections;
using System.Collections.Generic;
using System.IO;
using Lorrorio.MiniJSON;
using Lorrorio.Unity.BuildTools;
using UnityEngine;

namespace Lorrorio.ContentManager
{
	/// <summary>
	/// Pulls content from the content server, a folder that the build configuration names, into
	/// the persistent data path. Each kind of content is a subfolder named after its ConfiguredItem.
	/// </summary>
	public class ContentDownloader
	{
		public const string kBundleManifest = "manifest.json";

		private static ContentDownloader _instance;

		public static ContentDownloader Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ContentDownloader();
				}
				return _instance;
			}
		}

		public static bool IsServerReachable()
		{
			return Application.internetReachability != NetworkReachability.NotReachable && Directory.Exists(BuildInfo.ContentServerPath);
		}

		public static string GetServerPath(ConfiguredItem configuredItem)
		{
			return Path.Combine(BuildInfo.ContentServerPath, configuredItem.ToString());
		}

		/// <summary>
		/// A folder needs no session or device match, so there is nothing to wait for.
		/// </summary>
		public IEnumerator Init(List<ContentServiceInfo> contentServiceInfos, List<string> deviceRequirements)
		{
			yield break;
		}

		/// <summary>
		/// Data: every file the server holds. Bundles: the manifest, and the bundles already
		/// downloaded (an episode's new bundles come through UpdateContent).
		/// </summary>
		public AggregateAssetDownloadRequest UpdateRequiredContent(ConfiguredItem configuredItem)
		{
			List<string> names = new List<string>();
			string server = GetServerPath(configuredItem);
			if (IsServerReachable() && Directory.Exists(server))
			{
				if (configuredItem == ConfiguredItem.bundle)
				{
					names.Add(kBundleManifest);
					foreach (object bundle in (List<object>)Json.Deserialize(File.ReadAllText(Path.Combine(server, kBundleManifest))))
					{
						if (File.Exists(ContentManager.GetPersistentDataPath((string)bundle, configuredItem, false)))
						{
							names.Add((string)bundle);
						}
					}
				}
				else
				{
					foreach (string file in Directory.GetFiles(server))
					{
						names.Add(Path.GetFileName(file));
					}
				}
			}
			return UpdateContent(names, configuredItem);
		}

		public AggregateAssetDownloadRequest UpdateContent(List<string> names, ConfiguredItem configuredItem)
		{
			return new AggregateAssetDownloadRequest(names, configuredItem);
		}
	}
}
