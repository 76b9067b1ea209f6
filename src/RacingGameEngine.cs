/*
 * Moves the track instead of the player: each frame the player's speed advances a curve parameter
 * t along the current segment, every active segment is moved by the negated point reached, and the
 * player root turns toward that point's tangent. Segments come from a TrackBuilder, are queued
 * when passed and recycled in LateUpdate, with one new segment requested per sweep. NPC cars are
 * parented onto segments and placed by their own t. Passing the last active segment pauses the
 * game and raises the score and end-game events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The main class for the racing game itself. A lot happens in this class.
/// </summary>
public class RacingGameEngine : MiniGameEngine {
	/// <summary>
	/// Step added to _rTime each frame; starting from 0 it reaches 1 after 40 frames.
	/// </summary>
	private const float ROTATION_LERP_SPEED = 0.025f;

	[SerializeField]
	private Car _playerCar;

	[SerializeField]
	private NPCCar[] NPCCars;
	
	[SerializeField]
	private Transform _playerRoot;

	[SerializeField]
	private TrackBuilder _trackBuilder;

	private bool _builderIsOutOfSegments;
	private RacingGameModel _model;
	private MinigameDispatcher _dispatcher;

	/// <summary>
	/// How many segments are requested before play starts.
	/// </summary>
	[SerializeField]
	private int _segmentBuffer = 4;

	private int _currentSegmentIndex;
	private float _t;
	private float _rTime;
	private bool _paused;
	
	private List<TrackSegment> _activeTrackSegments = new List<TrackSegment>();
	private Queue<TrackSegment> _markedSegments = new Queue<TrackSegment>();

	public override bool Paused {
		get { return _paused; }
		set {
			// Repeated sets are ignored so OnPause fires only on a real change.
			if (_paused == value) return;

			_paused = value;
			if (_dispatcher.OnPause != null) _dispatcher.OnPause(value);
		}
	}

	protected override void Awake() {
		base.Awake();

		_model = RacingGameModel.Instance;
		_dispatcher = MinigameDispatcher.Instance;

		_t = 0;
		_rTime = 0;
		_currentSegmentIndex = 0;

		_trackBuilder.OutOfSegments += OnBuilderIsOutOfSegments;
	}
	
	private IEnumerator Start() {
		// Waiting one frame lets other components' Start methods run before the track is built and
		// OnEngineReady is raised.
		yield return 0;
		
		for (int i = 0, n = _segmentBuffer; i < n; i++) RequestNextSegment();
        // The first segment is recorded here because only later segments are recorded on entry.
        TrackSegment initialSegment = _activeTrackSegments[0];
        _model.RecordSegment(initialSegment.OriginalSegmentData);
        PlaceNPCCars();
         
        if (_dispatcher.OnEngineReady != null) _dispatcher.OnEngineReady();
        _model.StartMonitoringGameplayTime();
    }

    private void PlaceNPCCars()
    {
        if (NPCCars.Length == 0) return;

        var initialSegment = _activeTrackSegments[0];
        var length = initialSegment.Length;

        for (int i = 0, n = NPCCars.Length; i < n; i++)
        {
            var car = NPCCars[i];
            // An NPC's starting z divided by the first segment's length gives its t; on a segment
            // of length 100, z = 25 gives t = 0.25.
            var npcTValue = car.transform.position.z / length;
            PlaceNPCCar(car, initialSegment, npcTValue);
        }
    }
	
	private void Update() {
		if (_paused) return;

        float newT = UpdatePlayerCar();
        // -1 means no segment is left under the player, so nothing moves this frame.
        if (newT == -1) return;
	    
        UpdateNPCCars();

        Quadratic currentVisualCurve = _activeTrackSegments[_currentSegmentIndex].GetCurve(true);
        Quaternion rotationToTarget = Quaternion.FromToRotation(Vector3.forward, currentVisualCurve.GetTangentAt(newT));
        // _rTime restarts at 0 on each segment change, so the root eases toward the new tangent
        // instead of snapping.
        _playerRoot.rotation = Quaternion.Slerp(_playerRoot.rotation, rotationToTarget, _rTime);

        // Moving every segment by the negated current point brings the player's spot on the track
        // to the origin.
        Vector3 trackOffset = currentVisualCurve.GetPointAt(newT) * -1;
		for (int i = 0, n = _activeTrackSegments.Count; i < n; i++) {
			var segment = _activeTrackSegments[i];
            segment.MoveBy(trackOffset);
		}
		
		_t = newT;

		if (_rTime < 1) {
			_rTime += ROTATION_LERP_SPEED;
		} else {
			_rTime = 1;
		}
	}

    private float UpdatePlayerCar() {
        float distanceTravelled = _playerCar.CurrentSpeed * Time.deltaTime;
        float t;

        // One frame's move may cross several segments; the loop repeats until t fits in the
        // current one. Example: _t 0.9, length 100, distance 20 gives t 1.1; 10 is left over, and
        // on a next segment of length 50 t becomes 0.2.
        while (true) {
            if (_currentSegmentIndex >= _activeTrackSegments.Count) {
                return -1;
            }
            var segmentLength = _activeTrackSegments[_currentSegmentIndex].Length;
            var tValueChange = distanceTravelled / segmentLength;
            t = _t + tValueChange;
            if (t > 1)
            {
                EnterNextSegment(ref distanceTravelled, tValueChange);
            }

            if (t <= 1) break;
        }

        return t;
    }

    private void UpdateNPCCars()
    {
	    for (int i = 0, n = NPCCars.Length; i < n; i++)
	    {
	        var car = NPCCars[i];
	        var segment = car.CurrentSegment;
	        var carTValue = car.TValue;
	        var npcDistanceTravelled = car.CarRef.CurrentSpeed * Time.deltaTime;
	        var npcTValueChange = npcDistanceTravelled / segment.Length;
            carTValue = carTValue + npcTValueChange;
	        if (carTValue > 1)
	        {
	            // The excess over 1 on the old segment becomes t on the next; TValue 0.9 plus a
	            // change of 0.3 gives 0.2.
	            carTValue = npcTValueChange - (1 - car.TValue);
	            // If the NPC's segment is no longer active, IndexOf returns -1 and the car moves
	            // to the first active segment.
	            var currIdx = _activeTrackSegments.IndexOf(segment);
	            currIdx++;
	            if (currIdx >= _activeTrackSegments.Count)
	            {
	                // With no segment after the NPC's, the car stays where it was this frame.
	                continue;
	            }
	            segment = _activeTrackSegments[currIdx];
	        }
	        PlaceNPCCar(car, segment, carTValue);
	    }
	}

    private void PlaceNPCCar(NPCCar npc, TrackSegment segment, float t) {
        var npcTransform = npc.transform;
        // Parenting to the segment makes the NPC move along with it; position and rotation are
        // local, taken from GetCurve(false).
        npcTransform.parent = segment.transform;
        var quadratic = segment.GetCurve(false);
        npcTransform.localPosition = quadratic.GetPointAt(t);
        npcTransform.localRotation = Quaternion.FromToRotation(Vector3.forward, quadratic.GetTangentAt(t));
        npc.CurrentSegment = segment;
        npc.TValue = t;
    }
	
	private void RequestNextSegment() {
		// Once the builder reports it is out of segments, requests add nothing and the list stops
		// growing.
		if (_builderIsOutOfSegments) return;
		
		_activeTrackSegments.Add(_trackBuilder.BuildNextSegment().GetComponent<TrackSegment>());
	}
	
	private void EnterNextSegment(ref float distance, float delta) {
		// The passed segment stays in the list and is only queued, so indices stay valid until the
		// LateUpdate sweep.
		_markedSegments.Enqueue(_activeTrackSegments[_currentSegmentIndex]);
		_activeTrackSegments[_currentSegmentIndex].PrepareForRemoval();

		// Keeps only the distance past the segment's end: (1 - _t)/delta is the share of this
		// frame's move used up on the old segment.
		distance = distance * (1 - (1 - _t)/delta);
		_currentSegmentIndex++;

		_t = 0;
		_rTime = 0;
		
		// Passing the last active segment ends the game: pausing stops Update, then the final
		// score and end-game events are sent.
		if (_currentSegmentIndex >= _activeTrackSegments.Count) {
			Paused = true;
			if (_dispatcher.UpdateScore != null) _dispatcher.UpdateScore(_model.Score);
			if (_dispatcher.OnEndGame != null) _dispatcher.OnEndGame();
		} else {
			_model.RecordSegment(_activeTrackSegments[_currentSegmentIndex].OriginalSegmentData);
		}
	}
	
	private void LateUpdate() {
		// The most recently marked segment is kept; once two or more are queued, all but the last
		// are recycled and exactly one new segment is requested.
		if (_markedSegments.Count > 1) {
			Sweep();
			RequestNextSegment();
		}
	}
	
	private void Sweep() {
		while (_markedSegments.Count > 1) {
			TrackSegment marked = _markedSegments.Dequeue();
			_activeTrackSegments.Remove(marked);
			// Each removed segment lies before the current one, so the index shifts down to keep
			// pointing at the same segment.
			_currentSegmentIndex--;
			
			_trackBuilder.RecycleSegment(marked.transform);
		}
	}
	
	private void OnBuilderIsOutOfSegments() {
		_builderIsOutOfSegments = true;
	}
}
