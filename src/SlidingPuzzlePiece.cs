using UnityEngine;

/// <summary>
/// position is the cell index the piece occupies, numbered row by row.
/// </summary>
public class SlidingPuzzlePiece : MonoBehaviour {
    public int position;
	// Use this for initialization
	void Start () {


     
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



}
