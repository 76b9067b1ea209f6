using System.IO;
using Lorrorio.Core;
using Lorrorio.Localization;
using UnityEngine;

/// <summary>
/// Loads the text table when it wakes and restores the language chosen last (Localization.SetLocale keeps it).
/// </summary>
public class LocalizationManager : IndestructibleSingletonBehaviour<LocalizationManager>
{
	private const string kTableFile = "Localization.bytes";

	protected override void OnSingletonAwake()
	{
		Localization.Load(Path.Combine(Application.streamingAssetsPath, kTableFile));
		Localization.SetLocale(PlayerPrefs.GetString(Localization.kLanguageKey, Localization.GetLocale()));
	}

	public void SetLanguage(string locale)
	{
		Localization.SetLocale(locale);
	}

	public string GetString(string key)
	{
		return Localization.GetString(key);
	}
}
