/*
 * Holds a puzzle point's link lists and state, and recolours its sprite whenever State is set.
 * Close links are drawn at start; open links must be drawn by the player.
 */
using UnityEngine;

public class DrawingPuzzlePoint : MonoBehaviour {

	public Color 					ColorFree;
	public Color 					ColorNextAvailable;
	public Color					ColorConnected;

	private SpriteRenderer			_rend;

	private DrawingPuzzlePointState	_state;
	public DrawingPuzzlePointState	State
	{
		get {return _state;}
		set{
			_state = value;

			switch(_state)
			{
			
			case DrawingPuzzlePointState.Free:
				_rend.color = ColorFree;
				break;
			
			case DrawingPuzzlePointState.NextAvailable:
				_rend.color = ColorNextAvailable;
				break;
		
			case DrawingPuzzlePointState.Connected:
				_rend.color = ColorConnected;
				break;
			}
		}
	}

	public DrawingPuzzlePoint[] CloseLinkPoints;
	public DrawingPuzzlePoint[] OpenLinkPoints;

	/// <summary>
	/// _rend is fetched in Awake so that State can already be set when the manager runs Init from
	/// Start.
	/// </summary>
	private void Awake()
	{
		_rend = gameObject.GetComponent<SpriteRenderer>();
	}
}
