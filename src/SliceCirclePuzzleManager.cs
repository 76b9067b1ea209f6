/*
 * Runs a cutting puzzle: the player presses on one marker and drags to another to draw a line, and
 * each completed line slices the log sprites under logRoot along that segment. Update counts
 * logRoot's children. Reaching nbrOfPiecesGoal tints everything valid and sends SucceedPuzzle
 * upward. Overshooting the goal, or using all targetNbrOfSlices without reaching it, tints
 * everything invalid and calls Reset after a short wait. Reset removes the lines, frees the
 * markers and puts a fresh copy of the template log under logRoot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SliceCirclePuzzleManager : MonoBehaviour
{
	[SerializeField] int nbrOfPiecesGoal;
	/// <summary>
	/// Shown once in Start, then set to 0 so the first Update sees a change against logRoot's child
	/// count and refreshes the display.
	/// </summary>
	int _nbrOfPieces = 1;

	PuzzleRoot _root;

	[SerializeField] int targetNbrOfSlices;
	int _currentNbrSlices;

	[SerializeField] Transform bkg;
	[SerializeField] Transform log;
	[SerializeField] Transform linesContainer;
	[SerializeField] LocalizedText nbSliceText;
	[SerializeField] LocalizedText nbPiecesText;
	[SerializeField] Transform logRoot;
	[SerializeField] Camera sliceCamera;
	[SerializeField] GameObject SliceNumberPrefab;
	/// <summary>
	/// After a slice, pieces whose bounding-box area falls below this are destroyed.
	/// </summary>
	[SerializeField] float minSurfaceCut;
	public Color MarkerColorOn;
	public Color MarkerColorOff;

	SliceMarker _originSelected;
	LineRenderer _currentLine;
	List<LineRenderer> _currentLines = new List<LineRenderer> ();
	List<SliceMarker> _currentMarkers = new List<SliceMarker>();
	List<SpriteSlicer2DSliceInfo>_slicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();
	ValidTinter[] _validTints;
	[SerializeField] GameObject[] LogMarkers;
	[SerializeField] GameObject SlicePrefab;

	void Start ()
	{
		_root = this.gameObject.GetComponentInParent<PuzzleRoot> ();

		nbPiecesText.FormatText (_nbrOfPieces, nbrOfPiecesGoal);
		nbSliceText.FormatText (_currentNbrSlices, targetNbrOfSlices);

		_nbrOfPieces = 0;
		Reset ();
	}

	void Update ()
	{
		// Both outcome checks below run only on a frame where the piece count changed.
		if (_nbrOfPieces != logRoot.childCount) {
			_nbrOfPieces = logRoot.childCount;

			for (int i = 0; i < LogMarkers.Length; i++) {
				// Shows one marker per piece, up to the number of markers.
				LogMarkers [i].SetActive (i < _nbrOfPieces);
			}

			nbPiecesText.FormatText (_nbrOfPieces, nbrOfPiecesGoal);
			if (_nbrOfPieces == nbrOfPiecesGoal) {
				foreach (ValidTinter validTint in _validTints) {
					validTint.SetTransition (ValidTinterState.VALID, false);
				}
				this.gameObject.SendMessageUpwards ("SucceedPuzzle");
			}
	
			if (_nbrOfPieces > nbrOfPiecesGoal || (_currentNbrSlices == targetNbrOfSlices && _nbrOfPieces != nbrOfPiecesGoal)) {
				StartCoroutine (InvalidAndReset ());
			}
		}

		if (Input.GetMouseButton (0) && !_root.IsPopupShown()) {

			Vector3 mousePosition = Input.mousePosition;
			// Uses the depth from the camera to the background, so the converted point lies on the
			// puzzle plane.
			mousePosition.z = Mathf.Abs (sliceCamera.transform.position.z - bkg.position.z);

			Vector3 mouseInCamera = sliceCamera.ScreenToWorldPoint (mousePosition);

			Vector2 originPosition = new Vector2 (mouseInCamera.x, mouseInCamera.y);
			Collider2D cirCol = Physics2D.OverlapPoint (originPosition, LayerMask.GetMask ("Puzzle"));

			if (cirCol == null) {
				return;
			}
	
			if (_currentNbrSlices < targetNbrOfSlices) {
				if (_originSelected == null) {
					SliceMarker marker = cirCol.GetComponent<SliceMarker> ();

					// A marker already used by a cut cannot start a new one.
					if (marker != null && marker.IsPartOfACut) {
						return;
					}

					if (marker != null && _originSelected == null) {
						_originSelected = marker;
						_originSelected.SetState (SliceMarkerState.ON);

						GameObject newSlice = GameObject.Instantiate (SlicePrefab);
						newSlice.transform.parent = linesContainer;
						_currentLine = newSlice.GetComponent<LineRenderer> ();
						_currentLine.SetPosition (0, _originSelected.transform.position);
						_currentLine.SetPosition (1, _originSelected.transform.position);
					}
				}
	
				else { 
					SliceMarker marker = cirCol.GetComponent<SliceMarker> ();

					// The hovered marker must be free and must not list the origin among its
					// unconnectable markers.
					if (marker != null && marker != _originSelected && marker.CanConnectToMarker (_originSelected)) {
						marker.SetState (SliceMarkerState.ON);

						Slice (_originSelected.transform.position, marker.transform.position);

						marker.IsPartOfACut = true;
						_originSelected.IsPartOfACut = true;

						_currentLine.SetPosition (0, _originSelected.transform.position);
						_currentLine.SetPosition (1, marker.transform.position);
						_currentLine.gameObject.transform.SetParent (linesContainer);
						_currentMarkers.Add (_originSelected);
						_currentMarkers.Add (marker);
						_currentLines.Add (_currentLine);

						_currentLine = null;
						_originSelected = null;

						_currentNbrSlices++;
						nbSliceText.FormatText (_currentNbrSlices, targetNbrOfSlices);
					} else {
						// While no valid second marker is under the pointer, the line's free end
						// follows the pointer.
						_currentLine.SetPosition (1, mouseInCamera);
					}
				}
			} 
		} 

		// Releasing the button before reaching a second marker discards the unfinished line and
		// frees its origin.
		if (Input.GetMouseButtonUp (0) && _currentLine != null && _originSelected != null && !_root.IsPopupShown()) {
			GameObject.Destroy (_currentLine.gameObject);
			_originSelected.Reset ();
			_originSelected = null;

		}
	}

	/// <summary>
	/// Slices every sprite along the segment, then numbers the surviving pieces. Area here is the
	/// width times the height of the collider's bounding box. Example: with minSurfaceCut 1 and
	/// children of area 0.5, 0 and 3, the first is destroyed, the second is skipped and the third
	/// is labelled 1.
	/// </summary>
	private void Slice(Vector3 origin, Vector3 destination) {
		SpriteSlicer2D.SliceAllSprites (origin, destination, true, ref _slicedSpriteInfo);

		int nbrOfPiecesFound = 0;
		for (int i = 0; i < logRoot.childCount; i++) {
			GameObject currentLog = logRoot.GetChild (i).gameObject;

			if (currentLog != null && currentLog.GetComponent<PolygonCollider2D> () != null) {
				float polySurface = currentLog.GetComponent<PolygonCollider2D> ().bounds.size.x * currentLog.GetComponent<PolygonCollider2D> ().bounds.size.y;

				if (polySurface > 0 && polySurface < minSurfaceCut) {
					Destroy(currentLog);
				}
				else if (polySurface > 0) {
					TextMesh tMesh = currentLog.GetComponentInChildren<TextMesh> ();

					if (tMesh == null && SliceNumberPrefab != null) {
						GameObject newText = GameObject.Instantiate (SliceNumberPrefab);
						newText.transform.parent = currentLog.transform;
						Vector3 logCenter = currentLog.GetComponent<PolygonCollider2D> ().bounds.center;
						newText.transform.position = new Vector3 (logCenter.x, logCenter.y, newText.transform.position.z);
						tMesh = newText.GetComponent<TextMesh> ();
					}

					nbrOfPiecesFound++;

					if (tMesh != null) {
						tMesh.text = nbrOfPiecesFound.ToString ();
					}
				}
			}
		}
	}

	/// <summary>
	/// Tints everything invalid, waits 0.75 seconds, then resets the puzzle.
	/// </summary>
	private IEnumerator InvalidAndReset() {
		
		foreach (ValidTinter currentTint in _validTints) {
			currentTint.SetTransition (ValidTinterState.INVALID, false);
		}


		yield return new WaitForSeconds (0.75f);
		Reset ();
	}

	public void Reset() {
		
		 _currentNbrSlices = 0;

		if (_currentLine != null && _originSelected != null) {
			GameObject.Destroy (_currentLine.gameObject);
			_originSelected.Reset ();
			_originSelected = null;
		}

		foreach (SliceMarker currentMarker in _currentMarkers) {
			currentMarker.Reset ();
		}
		_currentMarkers.Clear ();

		foreach (LineRenderer curLine in _currentLines) {
			GameObject.Destroy (curLine.gameObject);
		}
		_currentLines.Clear ();

		logRoot.DestroyAllChildrenImmediate ();

		// A copy of the template log is added as the new starting piece.
		GameObject initialLog = GameObject.Instantiate (log.gameObject);
		initialLog.transform.parent = logRoot;
		initialLog.SetActive (true);

		nbSliceText.FormatText (_currentNbrSlices, targetNbrOfSlices);

		// Gathered again on each Reset, inactive ones included. Start calls Reset, so they are set
		// before the first Update uses them.
		_validTints = this.gameObject.GetComponentsInChildren<ValidTinter> (true);
		
	}
		
}
