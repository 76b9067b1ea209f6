using UnityEngine;

/// <summary>
/// Shows the current language's text for key, formatted with the values FormatText gave, if any;
/// LocalizedText and LocalizedTextMesh say where the text goes.
/// </summary>
public abstract class LocalizedTextBase : MonoBehaviour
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
		Show(_formatValues != null ? string.Format(text, _formatValues) : text);
	}

	protected abstract void Show(string text);
}
