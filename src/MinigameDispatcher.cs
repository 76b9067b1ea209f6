using System;

/// <summary>
/// The minigame's events, one delegate each: listeners add themselves, raisers check for null.
/// </summary>
public class MinigameDispatcher : SingletonManager<MinigameDispatcher>
{
	public Action OnEngineReady;
	public Action<bool> OnPause;
	public Action OnEndGame;
	public Action<int> UpdateScore;
	public Action<TrackEventType[]> OnTrackEventsReceived;
	public Action OnEnablePlayerControls;
	public Action OnDisablePlayerControls;
	public Action OnCloseCallSegmentEntered;
	public Action OnCinematicMomentSegmentEntered;
	public Action<PowerupType> OnPowerupActivated;
	public Action<PowerupType> OnPowerupDeactivated;
	public Action OnTutorialComplete;
}
