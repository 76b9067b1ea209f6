using UnityEngine;

/// <summary>
/// A piece covering one or more grid cells. Each CellsCoor entry is an offset from SourceGridTile,
/// and the piece only attaches when every covered cell exists and is free.
/// </summary>
public class RotatingJigsawPiece : MonoBehaviour {

	public bool NeedExit = true;
	public bool RandomizeRotation = true;
	public RotatingJigsawGridTile SourceGridTile;	// if != null, it is connected, so reset it to null before set anything to this
	public Vector2[] CellsCoor;	// relative to its sourcetile's coor (can be negative)


	// Click n move
	private RotatingJigsawManager _manager;
	private float _unselectedZPos;
	private SpriteRenderer _spriteRenderer;
	public Transform MoveHandleObj;

	public bool ConnectedToExit;
	// Reset back to original config
	private Vector3 _originalPosition;
	private Quaternion _originalRotation;
	private Vector2[] _originalCellsCoor;

	// Coloring for selection
	public Color SelectedColor;
	private Color _originalColor;
	private int _originalSortingOrder;
	
	// Use this for initialization
	void Start () {
		if(RandomizeRotation)
		{
			// Random.value is in [0,1], so this is usually 0 to 3 quarter turns. A value of
			// exactly 1 gives 4, which is a full turn and lands on the same orientation.
			int numOfRotations = (int)(UnityEngine.Random.value * 4f);
			for(int i = 0; i < numOfRotations; i++)
			{
				// Rotate also turns CellsCoor, so the cell offsets stay matched to the sprite.
				Rotate(true);
			}
		}

		_manager = GetComponentInParent<RotatingJigsawManager>();
		_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		_unselectedZPos = gameObject.transform.localPosition.z;	//returns the z value
		
		// Used for resetting
		_originalPosition = gameObject.transform.position;
		_originalRotation = gameObject.transform.rotation;
		// Cloned so later in-place rotations of CellsCoor leave the saved copy untouched.
		_originalCellsCoor = (Vector2[])CellsCoor.Clone();
		_originalColor = _spriteRenderer.color;
		_originalSortingOrder = _spriteRenderer.sortingOrder;

		Init();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Init () {
		// Reset back to original config
		gameObject.transform.position = _originalPosition;
		gameObject.transform.rotation = _originalRotation;
		CellsCoor = (Vector2[])_originalCellsCoor.Clone();
		ConnectedToExit = false;
		SourceGridTile = null;
		Unselect();
	}

	/// <summary>
	/// Clockwise maps (x,y) to (y,-x). For example, (1,0) becomes (0,-1): a cell to the right ends
	/// up below. Four turns in one direction restore the offsets.
	/// </summary>
	public void Rotate (bool clockwise) {
		gameObject.transform.Rotate(0,0,clockwise ? -90 : 90);
		for(int i = 0; i < CellsCoor.Length; i++)
		{
			if(clockwise)
				CellsCoor[i] = new Vector2(CellsCoor[i].y, -CellsCoor[i].x);
			else
				CellsCoor[i] = new Vector2(-CellsCoor[i].y, CellsCoor[i].x);
		}
	}

	public void Select (Vector3 currentMousePos) {

		// If another piece is selected, deselect it
		if (_manager.SelectedPiece != null)
			_manager.SelectedPiece.Unselect();
		_manager.SelectedPiece = this;
		
		// Set the 'handle' position (the point where the mouse first selected the sprite relative to its object)
		MoveHandleObj.position = currentMousePos;
		
		// Coloring for selection
		_spriteRenderer.color = SelectedColor;
		// Lifts the selected piece above the others. Unselect restores the saved order instead of
		// subtracting 10, so repeated selects do not drift.
		_spriteRenderer.sortingOrder += 10;
	}

	public void Unselect () {
		// De-coloring for selection
		_spriteRenderer.color = _originalColor;
		_spriteRenderer.sortingOrder = _originalSortingOrder;
	}

	public void SetPosition (Vector2 currentMousePosXY) {
		// I have two pieces of position information:
		// MoveHandleObj.position: the point where we hold/click it
		// gameObject.transform.position: the position of the object's center



		// offset, so the point we selected will remain from the where the mouse is
		Vector3 offset = new Vector3(
			gameObject.transform.position.x - MoveHandleObj.position.x,
			gameObject.transform.position.y - MoveHandleObj.position.y,
			gameObject.transform.position.z);

		// Keeps the grabbed point under the cursor: new center = mouse + (center - handle). Z is
		// left as it was.
		gameObject.transform.position = new Vector3(
			currentMousePosXY.x + offset.x, 
			currentMousePosXY.y + offset.y,
			offset.z);
	}

	/// <summary>
	/// Frees only tiles that still point at this piece, then detaches it.
	/// </summary>
	public void ClearConnectedTiles () {
		if(SourceGridTile != null)
		{
			// Check if it is currently connected to a tile (currently on a tile)
			foreach(Vector2 cellCoor in CellsCoor)
			{
				RotatingJigsawGridTile tile = _manager.GetTileByCoor((int)(SourceGridTile.Position.x + cellCoor.x), (int)(SourceGridTile.Position.y + cellCoor.y));
				
				if(tile != null && tile.ConnectedPiece == this)
				{
					tile.ConnectedPiece = null;
				}
			}

			SourceGridTile = null;
		}
		ConnectedToExit = false;
	}



	public void SetPositionOnGrid (RotatingJigsawGridTile sourceTile)
	{
		// Clearing first lets the piece's own old cells count as vacant at the new spot. If
		// placement then fails, the piece is left unconnected.
		ClearConnectedTiles();
		
		// Check if all of the tile is currently vacant (grid ver)
		bool allCellsFree = true;
		foreach(Vector2 cellCoor in CellsCoor)
		{
			RotatingJigsawGridTile tile = _manager.GetTileByCoor((int)(sourceTile.Position.x + cellCoor.x), (int)(sourceTile.Position.y + cellCoor.y));
			if(tile == null || tile.ConnectedPiece != null)
			{
				allCellsFree = false;
			}
		}

		// Connect the tile
		if(allCellsFree)
		{
			SourceGridTile = sourceTile;
			
			// Connect tile
			foreach(Vector2 cellCoor in CellsCoor)
			{
				RotatingJigsawGridTile tile = _manager.GetTileByCoor((int)(sourceTile.Position.x + cellCoor.x), (int)(sourceTile.Position.y + cellCoor.y));
				
				// Covering any exit tile is enough to mark the piece as connected to the exit.
				if(tile.ExitTile)
					ConnectedToExit = true;
				tile.ConnectedPiece = this;
			}
			// Slide the object to match the grid
			gameObject.transform.position = new Vector3(SourceGridTile.gameObject.transform.position.x, SourceGridTile.gameObject.transform.position.y, gameObject.transform.position.z);
		}
	}

	public bool Valid () {
		// A piece is valid when it sits on the grid, and also touches an exit tile if NeedExit is
		// set.
		return SourceGridTile != null && (!NeedExit || ConnectedToExit);
	}
}
