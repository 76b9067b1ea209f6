using UnityEngine;

/// <summary>
/// A car driven along the track by the engine: its speed comes from CarRef, its place is TValue on
/// CurrentSegment.
/// </summary>
public class NPCCar : MonoBehaviour
{
	public Car CarRef;

	[HideInInspector]
	public TrackSegment CurrentSegment;
	[HideInInspector]
	public float TValue;
}
