using UnityEngine;

public class GoToMenu : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// The button survives scene loads so each puzzle scene can return to the menu.
		DontDestroyOnLoad(gameObject);		
	}

	// Update is called once per frame
	void Update () {
	
	}


	public void OnGoToMenu()
	{	
		// Hidden while the menu shows; the menu's buttons show it again.
		gameObject.SetActive(false);
		Application.LoadLevel("PuzzleProtosMenu");
	}


}
