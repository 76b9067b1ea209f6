/*
 * Horizontal direction as a signed unit: Left is minus one, None is zero and Right is plus one.
 */
using UnityEngine;

public enum Direction
{
	Left = -1,
	None = 0,
	Right = 1,
}
