/*
 * At start, loads the localization table from streaming assets, sets the en-US locale and logs the
 * string for the key TEST. Loading must come before setting the locale and reading a string.
 */
using UnityEngine;
using System.IO;
using Lorrorio.Localization;

public class LocalizationTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
        string path = Path.Combine(Application.streamingAssetsPath, "Localization.bytes");
        Localization.Load(path);
        Localization.SetLocale("en-US");
        string text = Localization.GetString("TEST");
        Debug.Log(text);
	}
}
