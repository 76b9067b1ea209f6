/*
 * Runs a connect-the-dots puzzle. Init draws the fixed lines from each point to its close link
 * points and builds the list of open links still to draw. Update lets the player drag the mouse
 * from point to point, and each open link traced draws a line and is removed from that list.
 * Points change state and colour to show where the next line can go, and registered indicators
 * light up as their pairs are drawn. Once no open links remain, the puzzle reports success and
 * swaps in the finished image.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawingPuzzleManager : MonoBehaviour {

	public DrawingPuzzlePoint[]	Points;

	public GameObject 			PointContainer;
	public GameObject			LinesContainer;
	public GameObject			BackgroundImage;
	public GameObject			FinishedImage;

	public Camera				DrawingCamera;
	public Color				LineColor = new Color(0.31f, 0.53f, 0.96f);

	/// <summary>
	/// This is the point the current stroke continues from. It stays null until the mouse first
	/// hits a point.
	/// </summary>
	private DrawingPuzzlePoint	_originPoint;
	private LineRenderer		_currentLine;	

	public Color				MarkerColorFree;
	public Color				MarkerColorNextAvailable;
	public Color				MarkerColorConnected;

	public GameObject			LinePrefab;

	private List<DrawingPuzzlePointPairIndicator> _pairIndicatorList = new List<DrawingPuzzlePointPairIndicator>();

	/// <summary>
	/// These are the open links still to draw, with one entry per unordered pair of points.
	/// </summary>
	public List<DrawingPuzzlePointPair>		RemainingLines = new List<DrawingPuzzlePointPair>();

	// Use this for initialization
	void Start () {
		Init();
	}

	public void Reset()
	{
		Init (); 
	}

	public void Init()
	{
		// The image swap runs only when all four objects are assigned; otherwise it is skipped.
		if(BackgroundImage != null && FinishedImage != null && PointContainer != null && LinesContainer != null)
		{
			PointContainer.SetActive(true);
			LinesContainer.SetActive(true);
			BackgroundImage.SetActive(true);
			FinishedImage.SetActive(false);
		}

		// The old origin is freed so that the next press starts a fresh stroke.
		if(_originPoint != null)
		{
			_originPoint.State = DrawingPuzzlePointState.Free;
		}
		_originPoint = null;

		foreach(DrawingPuzzlePoint point in Points)
		{
			point.ColorFree = MarkerColorFree;
			point.ColorNextAvailable = MarkerColorNextAvailable;
			point.ColorConnected = MarkerColorConnected;
		}

		{
			// Every existing line is destroyed before redrawing, so calling Init again does not
			// stack duplicate lines.
			LineRenderer[] lineRends = LinesContainer.GetComponentsInChildren<LineRenderer>();
			foreach(LineRenderer rend in lineRends)
			{
				Destroy(rend.gameObject);
			}

			RemainingLines.Clear();

			foreach(DrawingPuzzlePoint point in Points)
			{
				point.State = DrawingPuzzlePointState.Free;
				foreach(DrawingPuzzlePoint closePoint in point.CloseLinkPoints)
				{
					GameObject newLineGo = Instantiate(LinePrefab);
					_currentLine = newLineGo.GetComponent<LineRenderer>();
					_currentLine.SetPosition(0, new Vector3(point.transform.position.x, point.transform.position.y, LinesContainer.transform.position.z));
					_currentLine.SetPosition(1, new Vector3(closePoint.transform.position.x, closePoint.transform.position.y, LinesContainer.transform.position.z));
					_currentLine.gameObject.transform.SetParent(LinesContainer.transform);

					_currentLine.SetColors(LineColor, LineColor);

				}

				// A point with no open links has nothing left to draw, so it starts as Connected.
				if(point.OpenLinkPoints.Length == 0)
				{
					point.State = DrawingPuzzlePointState.Connected;
				}

				foreach(DrawingPuzzlePoint openPoint in point.OpenLinkPoints)
				{
					DrawingPuzzlePointPair pair = new DrawingPuzzlePointPair(point, openPoint);
					DrawingPuzzlePointPair otherPair = null;
					// This skips a link already added from its other end: if A lists B and B lists
					// A, only the first pair A–B is kept.
					foreach(DrawingPuzzlePointPair otherLine in RemainingLines)
					{
						if(otherLine.Compare(pair))
						{
							otherPair = otherLine;
						}
					}

					if(otherPair == null)
					{
						RemainingLines.Add(pair);
					}
				}


			}
		}
	}

	/// <summary>
	/// Lights the indicator at once if it marks a fixed close link, because those lines are already
	/// drawn by Init.
	/// </summary>
	public void RegisterLineIndicator(DrawingPuzzlePointPairIndicator indicator)
	{
		_pairIndicatorList.Add(indicator);
		foreach(DrawingPuzzlePoint point in Points)
		{
			foreach(DrawingPuzzlePoint linkedPoint in point.CloseLinkPoints)
			{
				if(indicator.IsPairIndicator(point, linkedPoint))
				{
					indicator.SetOnState(true);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// This is checked every frame, so SucceedPuzzle is sent on each frame for as long as no
		// open links remain.
		if(RemainingLines.Count == 0)
		{
			SendMessageUpwards("SucceedPuzzle");
			if(BackgroundImage != null && FinishedImage != null && PointContainer != null && LinesContainer != null)
			{
				PointContainer.SetActive(false);
				LinesContainer.SetActive(false);
				BackgroundImage.SetActive(false);
				FinishedImage.SetActive(true);
			}
		}

		// Holding the left button both starts a stroke and extends it. Nothing resets the origin
		// on release, so the last point reached stays the origin until Init runs.
		if(Input.GetMouseButton(0))
		{
			Vector3 mousePos = Input.mousePosition;
			Vector3 worldMouse = DrawingCamera.ScreenToWorldPoint(mousePos);
			Vector2 worldPoint = new Vector2(worldMouse.x, worldMouse.y);

			// Only colliders on the "Puzzle" layer count as hits.
			Collider2D coll = Physics2D.OverlapPoint(worldPoint, LayerMask.GetMask("Puzzle"));

			if(coll == null) return;

			// The first point touched becomes the origin, and its neighbours with undrawn links
			// are marked NextAvailable.
			if(_originPoint == null)
			{
				_originPoint = coll.GetComponent<DrawingPuzzlePoint>();
				_originPoint.State = DrawingPuzzlePointState.Connected;
				
				foreach(DrawingPuzzlePoint point in _originPoint.OpenLinkPoints)
				{
					DrawingPuzzlePointPair pair = null;
					foreach(DrawingPuzzlePointPair otherPair in RemainingLines)
					{
						if(otherPair.Compare(point, _originPoint))
						{
							pair = otherPair;
						}
					}

					// A Connected point keeps its colour.
					if(pair != null && point.State != DrawingPuzzlePointState.Connected)
					{
						point.State = DrawingPuzzlePointState.NextAvailable;
					}
				}
			}
			else
			{
				DrawingPuzzlePoint point = coll.GetComponent<DrawingPuzzlePoint>();

				// Hovering over the origin itself, or over a collider without a point, does
				// nothing.
				if(point != null && point != _originPoint)
				{
					DrawingPuzzlePointPair pair = null;
					foreach(DrawingPuzzlePointPair passedPair in RemainingLines)
					{
						if(passedPair.Compare(point, _originPoint))
						{
							pair = passedPair;
						}
					}

					// Only a pair still in RemainingLines draws a line. Reaching a point with no
					// open link to the origin, or one already drawn, leaves the stroke as it is.
					if(pair != null)
					{
						RemainingLines.Remove(pair);

						foreach(DrawingPuzzlePointPairIndicator indicator in _pairIndicatorList)
						{
							if(indicator.IsPairIndicator(_originPoint, point))
							{
								indicator.SetOnState(true);
							}
						}

						// The old origin's hints are cleared before the origin moves on; a
						// neighbour already Connected keeps its state.
						foreach(DrawingPuzzlePoint checkPoint in _originPoint.OpenLinkPoints)
						{
							if(checkPoint.State == DrawingPuzzlePointState.NextAvailable)
							{
								checkPoint.State = DrawingPuzzlePointState.Free;
							}
						}
						point.State = DrawingPuzzlePointState.Connected;
						_originPoint.State = DrawingPuzzlePointState.Connected;

						{

							GameObject newLineGo = Instantiate(LinePrefab);
							_currentLine = newLineGo.GetComponent<LineRenderer>();
							_currentLine.SetPosition(0, new Vector3(_originPoint.transform.position.x, _originPoint.transform.position.y, LinesContainer.transform.position.z));
							_currentLine.SetPosition(1, new Vector3(point.transform.position.x, point.transform.position.y, LinesContainer.transform.position.z));
							_currentLine.gameObject.transform.SetParent(LinesContainer.transform);
							
							_currentLine.SetColors(LineColor, LineColor);

							// The reached point becomes the new origin, so dragging A to B and
							// then B to C draws two lines in one drag.
							_originPoint = point;

							foreach(DrawingPuzzlePoint checkPoint in _originPoint.OpenLinkPoints)
							{
								pair = null;
								foreach(DrawingPuzzlePointPair otherPair in RemainingLines)
								{
									if(otherPair.Compare(checkPoint, _originPoint))
									{
										pair = otherPair;
									}
								}

								if(pair != null && checkPoint.State != DrawingPuzzlePointState.Connected)
								{
									checkPoint.State = DrawingPuzzlePointState.NextAvailable;
								}
							}
						}
					}
				}
			}

		}
	}
}
