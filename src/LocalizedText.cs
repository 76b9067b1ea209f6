using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current language's text for key on this object's Text, formatted with the values
/// FormatText gave, if any.
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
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
		GetComponent<Text>().text = _formatValues != null ? string.Format(text, _formatValues) : text;
	}
}
