/*
 * Builds a MinigameData from the panel's text fields and the chosen type, and sends it upward as
 * StartEdit. OnReload fills the fields back from existing data. The two save handlers record the
 * anchored positions of every Piece in the scene as the solution layout or the start layout. Those
 * handlers read _minigameData, so OnStartClick or OnReload must have set it first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlPanelController : MonoBehaviour {
	public Text minigameName;
	public Text minigameID;
	public Text rows, columns;
	public Text solution;
	public GameObject solutionsGo;
	public Button startBtn;
	public Toggle toggleTurningTiles;
	public Toggle togglePuzzlePieces;
	public Toggle toggleSlidingPuzzle;

	MinigameData _minigameData;
	MinigameType _type;

	/// <summary>
	/// TurningTiles stays the type until a toggle change says otherwise.
	/// </summary>
	void Awake() {
		_type = MinigameType.TurningTiles;
	}


	public void OnStartClick() {
		_minigameData = new MinigameData();
		_minigameData.rows = int.Parse(rows.text);
		_minigameData.columns = int.Parse(columns.text);
		_minigameData.ID = minigameID.text;
		// The background image name is the ID with "bg" appended, so ID "m1" gives "m1bg".
		_minigameData.backgroundImage =  minigameID.text+"bg";
		_minigameData.name = minigameName.text;
		_minigameData.type = _type;
		// Only TurningTiles and SlidingPuzzle read the solution count. int.Parse throws on
		// non-numeric text here, as it does for rows and columns above.
		if(_minigameData.type == MinigameType.TurningTiles || _minigameData.type == MinigameType.SlidingPuzzle)
			_minigameData.solutions = int.Parse(solution.text);
		
		// PuzzlePieces starts with empty position dictionaries, which the save handlers fill
		// later.
		if(_minigameData.type == MinigameType.PuzzlePieces) {
			_minigameData.PiecesStart = new System.Collections.Generic.Dictionary<string, Vector2>();
			_minigameData.PiecesSolution = new System.Collections.Generic.Dictionary<string, Vector2>();
		}

		SendMessageUpwards("StartEdit", _minigameData,SendMessageOptions.DontRequireReceiver);
	}

	public void OnReload(MinigameData data) {
		solution.text = data.solutions.ToString();
		rows.text = data.rows.ToString();
		columns.text = data.columns.ToString();
		minigameID.text = data.ID.ToString();
		minigameName.text = data.name.ToString();

		// This sets the matching toggle rather than _type, because _type changes only through
		// OnMinigameTypeChange.
		switch(data.type) {
		case MinigameType.PuzzlePieces:
			togglePuzzlePieces.isOn = true;
			break;
		case MinigameType.SlidingPuzzle:
			toggleSlidingPuzzle.isOn = true;
			break;
		case MinigameType.TurningTiles:
			toggleTurningTiles.isOn = true;
			break;
		}
		_minigameData = data;
	}

	/// <summary>
	/// Only the toggle being switched on acts, and it is matched by its GameObject name. A toggle
	/// with any other name leaves _type unchanged and hides the solutions field.
	/// </summary>
	public void OnMinigameTypeChange(Toggle targetToggle) {
		if(targetToggle.isOn) {
			switch(targetToggle.name) {
			case "TurningTiles":
				_type = MinigameType.TurningTiles;
				break;
			case "PuzzlePieces":
				_type = MinigameType.PuzzlePieces;
				break;
			case "SlidingPuzzle":
				_type = MinigameType.SlidingPuzzle;
				break;
			}

			// The solutions field is shown only for the two types whose solution count
			// OnStartClick reads.
			if(targetToggle.name != "TurningTiles" && targetToggle.name != "SlidingPuzzle")
				solutionsGo.SetActive(false);
			else
				solutionsGo.SetActive(true);
		}
	}

	/// <summary>
	/// The whole solution dictionary is replaced on each click, so it holds exactly the pieces
	/// present at that moment.
	/// </summary>
	public void OnSaveSolutionClick() {
		if( _minigameData.type == MinigameType.SlidingPuzzle ||
			_minigameData.type == MinigameType.PuzzlePieces) {

			_minigameData.PiecesSolution = new System.Collections.Generic.Dictionary<string, Vector2>();

			// Each piece is keyed by its GameObject name, so when pieces share a name only the
			// last one found is kept.
			Piece[] pieces = FindObjectsOfType<Piece>();

			for(int i = 0; i < pieces.Length; i++) {
				_minigameData.PiecesSolution[pieces[i].gameObject.name] = pieces[i].gameObject.GetComponent<RectTransform>().anchoredPosition;
			}
		}

	}

	public void OnSaveStartingClick() {
		if( _minigameData.type == MinigameType.SlidingPuzzle ||
		    _minigameData.type == MinigameType.PuzzlePieces) {
			
			_minigameData.PiecesStart = new System.Collections.Generic.Dictionary<string, Vector2>();
			
			Piece[] pieces = FindObjectsOfType<Piece>();
			
			for(int i = 0; i < pieces.Length; i++) {
				_minigameData.PiecesStart[pieces[i].gameObject.name] = pieces[i].gameObject.GetComponent<RectTransform>().anchoredPosition;
			}
		}
	}
}
