/*
 * Loads the episode list from JSON and answers questions about it: the ids, one episode's data,
 * whether it is built in or downloaded, and loading scenes in and out. The list is read on first
 * use through Episodes and again whenever ReloadEpisodeManifest is called, preferring the
 * downloaded file over the Resources copy. The downloaded check needs AssetManager's manifest to
 * be loaded.
 */
using System.Collections.Generic;
using System.IO;
using Lorrorio.ContentManager;
using Lorrorio.MiniJSON;
using Lorrorio.Unity.BuildTools;
using UnityEngine;

/// <summary>
/// The episode list: the one downloaded with the content server's data, else the one shipped in
/// Resources. An episode is downloaded when it is built in or its bundle folder holds every bundle
/// of it that the manifest names.
/// </summary>
public class EpisodeManager : SingletonBehaviour<EpisodeManager>
{
	private const string kEpisodeList = "episodes.json";
	private const string kMenuScene = "Scene_Menu";
	private const string kLoadScreen = "Scene_LoadScreen";

	private List<EpisodeData> _episodes;

	private List<EpisodeData> Episodes
	{
		get
		{
			// The first query reads the file, and later ones reuse the list until the next reload.
			if (_episodes == null)
			{
				ReloadEpisodeManifest();
			}
			return _episodes;
		}
	}

	public void ReloadEpisodeManifest()
	{
		string path = ContentManager.GetPersistentDataPath(kEpisodeList, ConfiguredItem.data, false);
		string text = File.Exists(path) ? File.ReadAllText(path) : Resources.Load<TextAsset>("Episodes").text;

		_episodes = new List<EpisodeData>();
		// Each entry must hold all six keys with those types; a missing key or a different type
		// throws, leaving the list partly filled.
		foreach (Dictionary<string, object> entry in (List<object>)Json.Deserialize(text))
		{
			_episodes.Add(new EpisodeData()
			{
				id = (string)entry["id"],
				title = (string)entry["title"],
				poster = (string)entry["poster"],
				preview = (string)entry["preview"],
				builtIn = (bool)entry["builtIn"],
				scene = (string)entry["scene"]
			});
		}
	}

	public string[] GetEpisodes()
	{
		return Episodes.ConvertAll(e => e.id).ToArray();
	}

	public EpisodeData GetEpisodeData(string id)
	{
		// Returns null when no entry has that id; with duplicate ids the first match wins.
		return Episodes.Find(e => e.id == id);
	}

	public bool IsEpisodeBuiltIn(string id)
	{
		return GetEpisodeData(id).builtIn;
	}

	public bool IsEpisodeDowloaded(string id)
	{
		// For an id "ep1", each manifest bundle whose name starts with "ep1/" must exist as a file
		// under the bundle path, and other episodes' bundles are ignored; with no matching
		// bundles, the folder existing is enough.
		return IsEpisodeBuiltIn(id) || (Directory.Exists(ContentManager.GetPersistentDataPath(id, ConfiguredItem.bundle, false))
			&& System.Array.TrueForAll(SingletonBehaviour<AssetManager>.Instance.manifest.GetAllAssetBundles(), b => !b.StartsWith(id + "/") || File.Exists(ContentManager.GetPersistentDataPath(b, ConfiguredItem.bundle, false))));
	}

	public void LoadEpisode(string id)
	{
		SingletonBehaviour<SceneManager>.Instance.LoadLevelWithLoadScreen(GetEpisodeData(id).scene, true, kLoadScreen);
	}

	public void UnloadEpisode(bool showLoadScreen)
	{
		if (showLoadScreen)
		{
			// With the load screen, the menu goes through SceneManager; otherwise it is loaded
			// directly.
			SingletonBehaviour<SceneManager>.Instance.LoadLevelWithLoadScreen(kMenuScene, true, kLoadScreen);
		}
		else
		{
			Application.LoadLevel(kMenuScene);
		}
	}
}
