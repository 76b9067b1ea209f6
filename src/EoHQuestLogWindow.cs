using UnityEngine;

/// <summary>
/// The phone's quest log: Open shows its panel (again, to show a change), Close hides it.
/// </summary>
public class EoHQuestLogWindow : MonoBehaviour
{
	public GameObject panel;

	public bool IsOpen { get; private set; }

	public void Open()
	{
		panel.SetActive(true);
		IsOpen = true;
	}

	public void Close()
	{
		panel.SetActive(false);
		IsOpen = false;
	}
}
