using System.IO;
using UnityEngine;

/// <summary>
/// Where the profiles' saves live: profile_&lt;id&gt;.json under the persistent data path.
/// </summary>
public static class SaveManager
{
	public const int kProfileCount = 3;

	public static string GetSavePath(int profileId)
	{
		return Path.Combine(Application.persistentDataPath, string.Format("profile_{0}.json", profileId));
	}

	/// <summary>
	/// Deletes every profile's saved data.
	/// </summary>
	public static void ResetSaveData()
	{
		ProfileManager profiles = SingletonBehaviour<ProfileManager>.Instance;
		for (int id = 1; id <= kProfileCount; id++)
		{
			profiles.ResetProfile(id);
		}
	}
}
