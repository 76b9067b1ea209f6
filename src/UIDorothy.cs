/*
 * Fills the attached Text once at Start with a localized prompt, formatted with the app's version
 * build id.
 */
using Lorrorio.Unity.BuildTools;
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIDorothy : MonoBehaviour
{
	private const string kDorothyPromptKey = "UI_DOROTHY_PROMPT";

	void Start()
	{
		// The localized string's {0} placeholder receives the build id.
		GetComponent<Text>().text = string.Format(Localization.GetString(kDorothyPromptKey), BuildInfo.AppVersionBuildId);
	}
}
