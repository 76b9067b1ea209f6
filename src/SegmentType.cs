/*
 * Segment shapes: straight, short or long curves in either direction, outro and tutorial.
 */
using UnityEngine;

public enum SegmentType
{
	Straight,
	ShortLeftCurve,
	ShortRightCurve,
	LongLeftCurve,
	LongRightCurve,
	Outro,
	Tutorial,
}
