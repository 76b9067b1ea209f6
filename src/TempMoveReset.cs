using UnityEngine;

/// <summary>
/// Start disables this component. It only carries OriginalPos.
/// </summary>
public class TempMoveReset : MonoBehaviour 
{
	public Vector3 OriginalPos;
	
	void Start () 
	{
		enabled = false;
	}
}
