/*
 * Turns arrays of track event types, sent through the dispatcher when segments are entered or
 * left, into calls of the matching specific dispatcher events, one per entry and in array order.
 */
using UnityEngine;

/// <summary>
/// Simple component that re-dispatches events on the global dispatcher.
/// </summary>
public class TrackEventTranslator : MonoBehaviour {
    private MinigameDispatcher _dispatcher;

    private void Start() {
        _dispatcher = MinigameDispatcher.Instance;
        _dispatcher.OnTrackEventsReceived += OnTrackEventsReceived;
    }

    private void OnTrackEventsReceived(TrackEventType[] events) {
        // Null or empty arrays are accepted; segments without events produce nothing.
        if (events == null || events.Length == 0) return;

        for (int i = 0, n = events.Length; i < n; i++) Redispatch(events[i]);
    }

    private void Redispatch(TrackEventType trackEventType) {
        // Event types not listed here are ignored, and each event is raised only when it has
        // subscribers.
        switch (trackEventType) {
            case TrackEventType.EnablePlayerControls:
                if (_dispatcher.OnEnablePlayerControls != null) _dispatcher.OnEnablePlayerControls();
                break;
            case TrackEventType.DisablePlayerControls:
                if (_dispatcher.OnDisablePlayerControls != null) _dispatcher.OnDisablePlayerControls();
                break;
            case TrackEventType.CloseCall:
                if (_dispatcher.OnCloseCallSegmentEntered != null) _dispatcher.OnCloseCallSegmentEntered();
                break;
            case TrackEventType.CinematicMoment:
                if (_dispatcher.OnCinematicMomentSegmentEntered != null) _dispatcher.OnCinematicMomentSegmentEntered();
                break;
        }
    }
    
}
