/*
 * Menu of buttons that each open one prototype puzzle scene by name. Awake hides the
 * return-to-menu button, and each scene method shows it again just before loading, so the button
 * is active whenever a prototype is entered from here.
 */
using UnityEngine;

public class PuzzleProtosMenu : MonoBehaviour
{

/// <summary>
/// Must be assigned in the inspector, because Awake dereferences it at once.
/// </summary>
public GameObject GoToMenuButton;

public void Awake()
{
	GoToMenuButton.SetActive(false);
}

	// Use this for initialization
	void Start ()
	{
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Application.Quit has no effect when playing in the editor.
	/// </summary>
	public void Quit()
	{
		Application.Quit();
	}

	/// <summary>
	/// The button is switched on before the load, so it is still present in the new scene only if
	/// its object survives the load, for example through DontDestroyOnLoad.
	/// </summary>
	public void GoToE1_P1_B14_Puzzle_Flow_WindTunnel()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P1_B14_Puzzle_Flow_WindTunnel");
	}

	/// <summary>
	/// Each name must match a scene in the build settings, or the load fails with an error.
	/// </summary>
	public void GoToE1_P1_B23_Puzzle_Draw_ChopWood()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P1_B23_Puzzle_Draw_ChopWood");
	}

	public void GoToE1_P1_B32_Puzzle_Jigsaw_BuildGlider()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P1_B32_Puzzle_Jigsaw_BuildGlider");
	}

	public void GoToE1_P1_B40_Puzzle_Link_RepairChain()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P1_B40_Puzzle_Link_RepairChain");
	}

	/// <summary>
	/// The string passed to LoadLevel is the only thing that differs between these methods.
	/// </summary>
	public void GoToE1_P2_B2_Puzzle_Pachinko_ChargeCapsule()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P2_B2_Puzzle_Pachinko_ChargeCapsule");
	}

	public void GoToE1_P3_B11_Puzzle_Recipe_MakeBiscuits()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P3_B11_Puzzle_Recipe_MakeBiscuits");
	}
	public void GoToE1_P3_B13_Puzzle_Cooking_BakeBiscuits()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P3_B13_Puzzle_Cooking_BakeBiscuits");
	}

	public void GoToE1_P3_B24_Puzzle_Draw_SewWindsock()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P3_B24_Puzzle_Draw_SewWindsock");
	}

	public void GoToE1_P3_B34_Puzzle_Jigsaw_BuildAnemometer()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P3_B34_Puzzle_Jigsaw_BuildAnemometer");
	}
	/// <summary>
	/// Loads a different scene from the E1_P2 and E2_P2 methods, even though they share a suffix.
	/// </summary>
	public void GoToE1_P4_B2_Puzzle_Pachinko_ChargeCapsule()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E1_P4_B2_Puzzle_Pachinko_ChargeCapsule");
	}
	

	public void GoToE2_P1_B13_Puzzle_Jigsaw_TranslateHieroglyphics()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E2_P1_B13_Puzzle_Jigsaw_TranslateHieroglyphics");
	}
	public void GoToE2_P1_B38_Puzzle_Jigsaw_MakeOver()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E2_P1_B38_Puzzle_Jigsaw_MakeOver");
	}
	public void GoToE2_P2_B2_Puzzle_Pachinko_ChargeCapsule()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E2_P2_B2_Puzzle_Pachinko_ChargeCapsule");
	}
	public void GoToE2_P3_B5_Puzzle_Jigsaw_TranslateHieroglyphics()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E2_P3_B5_Puzzle_Jigsaw_TranslateHieroglyphics");
	}
	public void GoToE2_P3_B11_Puzzle_Jigsaw_GetIntoPalace()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E2_P3_B11_Puzzle_Jigsaw_GetIntoPalace");
	}
	public void GoToE2_P3_B28_Puzzle_Jigsaw_NavigateRoom()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("E2_P3_B28_Puzzle_Jigsaw_NavigateRoom");
	}

	public void GoToPuzzlePiecesWires()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("PuzzlePiecesWires");
	}



	public void GoToRG_Main()
	{
		GoToMenuButton.SetActive(true);
		Application.LoadLevel("RG_Main");
	}
}
