using System.IO;
using Lorrorio.Core;
using Lorrorio.Localization;
using UnityEngine;

/// <summary>
/// Loads the text table when it wakes and restores the language chosen last.
/// </summary>
public class LocalizationManager : IndestructibleSingletonBehaviour<LocalizationManager>
{
	private const string kTableFile = "Localization.bytes";
	private const string kLanguageKey = "Language";

	protected override void OnSingletonAwake()
	{
		Localization.Load(Path.Combine(Application.streamingAssetsPath, kTableFile));
		Localization.SetLocale(PlayerPrefs.GetString(kLanguageKey, Localization.GetLocale()));
	}

	public void SetLanguage(string locale)
	{
		Localization.SetLocale(locale);
		PlayerPrefs.SetString(kLanguageKey, Localization.GetLocale());
		PlayerPrefs.Save();
	}

	public string GetString(string key)
	{
		return Localization.GetString(key);
	}
}
