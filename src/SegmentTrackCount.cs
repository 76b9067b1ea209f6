/*
 * Lane counts a segment can have; each member's value equals its count, three or five.
 */
using UnityEngine;

public enum SegmentTrackCount
{
	Three = 3,
	Five = 5
}
