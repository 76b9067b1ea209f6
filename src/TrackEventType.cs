using UnityEngine;

/// <summary>
/// Implicitly numbered, with EnablePlayerControls as 0.
/// </summary>
public enum TrackEventType {
	EnablePlayerControls,
	DisablePlayerControls,
	CloseCall,
	CinematicMoment
}
