/*
 * Stores two points as a link. Both Compare overloads ignore order, so A–B matches B–A, which the
 * manager relies on to find and remove links.
 */
using UnityEngine;

public class DrawingPuzzlePointPair {
	private DrawingPuzzlePoint _startPoint;
	private DrawingPuzzlePoint _endPoint;

	public DrawingPuzzlePointPair(DrawingPuzzlePoint start, DrawingPuzzlePoint end)
	{
		_startPoint = start;
		_endPoint = end;
	}

	public bool Compare(DrawingPuzzlePoint point1, DrawingPuzzlePoint point2)
	{
		return (point1 == _startPoint && point2 == _endPoint) || (point2 == _startPoint && point1 == _endPoint) ;
	}

	public bool Compare(DrawingPuzzlePointPair pair)
	{
		return Compare(pair._startPoint, pair._endPoint);
	}
}
