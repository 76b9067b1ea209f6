using UnityEngine;

/// <summary>
/// Shows the current language's text for key on this object's TextMesh, formatted with the values
/// FormatText gave, if any.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class LocalizedTextMesh : MonoBehaviour
{
	public string key;

	private object[] _formatValues;

	private void OnEnable()
	{
		Refresh();
	}

	public void SetTextKey(string textKey)
	{
		key = textKey;
		_formatValues = null;
		Refresh();
	}

	public void FormatText(params object[] values)
	{
		_formatValues = values;
		Refresh();
	}

	public void Refresh()
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		string text = SingletonBehaviour<LocalizationManager>.Instance.GetString(key);
		GetComponent<TextMesh>().text = _formatValues != null ? string.Format(text, _formatValues) : text;
	}
}
