using System.Collections;
using System.Collections.Generic;
using System.IO;
using Lorrorio.ContentManager;
using Lorrorio.MiniJSON;
using Lorrorio.Unity.BuildTools;
using UnityEngine;

/// <summary>
/// Holds the manifest of the asset bundles on the content server, as last downloaded, from the
/// time it wakes.
/// </summary>
public class AssetManager : SingletonBehaviour<AssetManager>
{
	public AssetBundleManifest manifest { get; private set; }

	protected override void OnSingletonAwake()
	{
		StartCoroutine(LoadManifest());
	}

	public IEnumerator LoadManifest()
	{
		string path = ContentManager.GetPersistentDataPath(ContentDownloader.kBundleManifest, ConfiguredItem.bundle, false);
		if (File.Exists(path))
		{
			List<object> bundles = (List<object>)Json.Deserialize(File.ReadAllText(path));
			manifest = new AssetBundleManifest(bundles.ConvertAll(b => (string)b).ToArray());
		}
		yield break;
	}
}
