using UnityEngine;

/// <summary>
/// ClosePuzzle destroys puzzleRoot half a second later, not at once.
/// </summary>
public class TempClosePuzzle : MonoBehaviour
{
    public GameObject puzzleRoot;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
           
    public void ClosePuzzle()
    {
        Destroy(puzzleRoot,0.5f);
    }

    
}
