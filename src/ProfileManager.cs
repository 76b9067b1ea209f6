using System.Collections.Generic;
using System.IO;
using Lorrorio.Core;
using Lorrorio.MiniJSON;
using UnityEngine;

/// <summary>
/// Profile slots 1 to 3, each saved as JSON ({"items": {"&lt;itemId&gt;": quantity}}). The current
/// profile is remembered in PlayerPrefs and loaded again when the manager wakes.
/// </summary>
public class ProfileManager : IndestructibleSingletonBehaviour<ProfileManager>
{
	private const string kCurrentProfileKey = "CurrentProfileId";

	private Dictionary<string, object> _saveData;

	public int currentProfileId { get; private set; }

	protected override void OnSingletonAwake()
	{
		SwitchProfile(PlayerPrefs.GetInt(kCurrentProfileKey, 1));
	}

	public bool ProfileExists(int id)
	{
		return File.Exists(SaveManager.GetSavePath(id));
	}

	/// <summary>
	/// Creates the profile's save when new, makes it current and broadcasts OnProfileLoaded.
	/// </summary>
	public void SwitchProfile(int id)
	{
		currentProfileId = id;
		PlayerPrefs.SetInt(kCurrentProfileKey, id);
		PlayerPrefs.Save();
		_saveData = ProfileExists(id) ? Json.Deserialize(File.ReadAllText(SaveManager.GetSavePath(id))) as Dictionary<string, object> : null;
		if (_saveData == null)
		{
			_saveData = NewSaveData();
			Save();
		}
		Messenger.Broadcast("OnProfileLoaded");
	}

	/// <summary>
	/// Deletes the profile's save; the current profile starts again empty.
	/// </summary>
	public void ResetProfile(int id)
	{
		File.Delete(SaveManager.GetSavePath(id));
		if (id == currentProfileId)
		{
			_saveData = NewSaveData();
		}
	}

	/// <summary>
	/// The current profile's data; change it, then Save.
	/// </summary>
	public Dictionary<string, object> GetSaveData()
	{
		return _saveData;
	}

	public void Save()
	{
		File.WriteAllText(SaveManager.GetSavePath(currentProfileId), Json.Serialize(_saveData));
	}

	private static Dictionary<string, object> NewSaveData()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["items"] = new Dictionary<string, object>();
		return data;
	}
}
