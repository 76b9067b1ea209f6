/*
 * Where a pickup comes from: Lightning at zero or Crane at one.
 */
using UnityEngine;

public enum PickupSource
{
	Lightning = 0,
	Crane
}
