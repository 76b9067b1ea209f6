using UnityEngine;

/// <summary>
/// Shows the current language's text for key on this object's TextMesh.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class LocalizedTextMesh : LocalizedTextBase
{
	protected override void Show(string text)
	{
		GetComponent<TextMesh>().text = text;
	}
}
