using UnityEngine;

/// <summary>
/// The puzzle's popup: the instruction text, or the hints of the PuzzleRoot above it. It is shown
/// while its GameObject is active.
/// </summary>
public class PuzzleUIPopup : MonoBehaviour
{
	[SerializeField] private LocalizedText _instructionLabel;
	[SerializeField] private LocalizedText[] _hintLabels;

	private string _instructionKey = string.Empty;

	public void ShowInstruction(string key)
	{
		_instructionKey = key;
		ShowInstruction();
	}

	public void ShowInstruction()
	{
		TogglePopup(false);
	}

	/// <summary>
	/// Shows the popup with the hints (true) or the last instruction (false).
	/// </summary>
	public void TogglePopup(bool showHints)
	{
		gameObject.SetActive(true);
		PuzzleRoot root = GetComponentInParent<PuzzleRoot>();
		if(_instructionLabel != null)
		{
			_instructionLabel.gameObject.SetActive(!showHints);
			_instructionLabel.SetTextKey(_instructionKey);
		}
		for(int i = 0; i < _hintLabels.Length; i++)
		{
			string key = root != null ? root.GetHintID(i) : string.Empty;
			_hintLabels[i].gameObject.SetActive(showHints && key != string.Empty);
			if(key != string.Empty)
			{
				_hintLabels[i].SetTextKey(key);
			}
		}
	}

	public void HidePopup()
	{
		gameObject.SetActive(false);
	}
}
