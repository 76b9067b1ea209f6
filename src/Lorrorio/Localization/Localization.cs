using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Lorrorio.Localization
{
	/// <summary>
	/// The text table: a first line "locales|en-US|fr-FR|..." then one "KEY|text|text|..." per line,
	/// a text per locale in the same order ("\n" in a text is a line break). A key with no text in
	/// the current locale gives the key itself.
	/// </summary>
	public static class Localization
	{
		public class LocalizationData
		{
			/// <summary>
			/// Locale code to that locale's texts by key, in the file's order.
			/// </summary>
			public Dictionary<string, Dictionary<string, string>> LocaleMap = new Dictionary<string, Dictionary<string, string>>();
		}

		/// <summary>
		/// The PlayerPrefs key that keeps the locale chosen last.
		/// </summary>
		public const string kLanguageKey = "Language";

		private static string _locale;

		public static LocalizationData Data { get; private set; }

		/// <summary>
		/// Reads the table and selects its first locale.
		/// </summary>
		public static void Load(string path)
		{
			LocalizationData data = new LocalizationData();
			string[] locales = null;
			foreach (string line in File.ReadAllLines(path))
			{
				if (line.Length == 0)
				{
					continue;
				}
				string[] cells = line.Split('|');
				if (locales == null)
				{
					locales = cells;
					for (int i = 1; i < locales.Length; i++)
					{
						data.LocaleMap[locales[i]] = new Dictionary<string, string>();
					}
					continue;
				}
				for (int i = 1; i < cells.Length && i < locales.Length; i++)
				{
					if (cells[i].Length > 0)
					{
						data.LocaleMap[locales[i]][cells[0]] = cells[i].Replace("\\n", "\n");
					}
				}
			}
			Data = data;
			_locale = locales[1];
		}

		/// <summary>
		/// A locale the table does not hold is ignored; one it holds is kept in PlayerPrefs.
		/// </summary>
		public static void SetLocale(string locale)
		{
			if (Data != null && Data.LocaleMap.ContainsKey(locale))
			{
				_locale = locale;
				PlayerPrefs.SetString(kLanguageKey, locale);
				PlayerPrefs.Save();
			}
		}

		public static string GetLocale()
		{
			return _locale;
		}

		public static string GetString(string key)
		{
			string text;
			if (Data != null && Data.LocaleMap[_locale].TryGetValue(key, out text))
			{
				return text;
			}
			return key;
		}
	}
}
