using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current language's text for key on this object's Text.
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizedText : LocalizedTextBase
{
	protected override void Show(string text)
	{
		GetComponent<Text>().text = text;
	}
}
