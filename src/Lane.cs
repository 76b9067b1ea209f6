/*
 * Lanes as signed offsets from Center, from minus two to plus two; None is 99, outside that range.
 */
using UnityEngine;

public enum Lane
{
	FarLeft 	= -2,
	Left		= -1,
	Center		= 0,
	Right		= 1,
	FarRight 	= 2,

	None		= 99
}
