/*
 * Holds a serialized key and a UI Text; setting key calls RefreshText, and SetText writes a string
 * into uiText.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigamePanel : MonoBehaviour {

	[SerializeField] private string _key;
	public string key
	{
		get { return _key; }
		set{ _key = value; RefreshText(); }
	}

	public Text uiText;

	void Awake () {
	
	}

	public void RefreshText()
	{
	}

	private void SetText(string text)
	{
		uiText.text = text;
	}
}
