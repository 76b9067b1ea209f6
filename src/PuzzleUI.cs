/*
 * Lets UI events report success or failure by sending SucceedPuzzle or FailPuzzle up the
 * hierarchy.
 */
using UnityEngine;

public class PuzzleUI : MonoBehaviour
{
	public void Success ()
	{
		this.SendMessageUpwards("SucceedPuzzle");
	}

	public void Fail ()
	{
		this.SendMessageUpwards("FailPuzzle");
	}
}
