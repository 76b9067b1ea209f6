using UnityEngine;
using PathologicalGames;

/// <summary>
/// Gets segments from the Track Data Selector and places them into the game world.
/// </summary>
[RequireComponent(typeof(TrackPrefabLookup))]
public class TrackBuilder : MonoBehaviour
{
    /// <summary>
    /// Each segment is split into this many rows along its length. A segment 40 units long gives a
    /// grid size of 5, so an element in row 3 sits at z = 15.
    /// </summary>
    public const float NUM_ROWS_PER_SEGMENTS = 8.0f;
    private const string SEGMENT_POOL_NAME = "TrackSegment";
    private const string OBSTACLE_POOL_NAME = "Obstacle";

    public System.Action OutOfSegments;

    private RacingGameModel _model;
    private TrackPrefabLookup _prefabLookup;

    private SpawnPool _segmentPool;
    private SpawnPool _obstaclePool;
    private Transform _lastSegmentCreated;
    private float _nextSegmentRotation;
    private ITrackSegmentSelector _segmentSelector;
    private World _world;
    private float _gridSize;

    private void Awake()
    {
        _prefabLookup = GetComponent<TrackPrefabLookup>();
        // The cast yields null when no component implements the interface. Throwing here makes the
        // builder fail in Awake rather than at the first BuildNextSegment.
        _segmentSelector = (ITrackSegmentSelector)GetComponent(typeof(ITrackSegmentSelector));
        if (_segmentSelector == null)
        {
            throw new MissingComponentException("Track builder must be accompanied by a component that implements ITrackSegmentSelector.");
        }
        // listen for track segment selector completion
        _segmentSelector.OnComplete += OnOutOfSegments;
    }

    private void Start()
    {
        _model = SingletonBehaviour<RacingGameModel>.Instance;
        _world = SingletonBehaviour<World>.Instance;

        // Fetch required pools
        if (!PoolManager.Pools.TryGetValue(SEGMENT_POOL_NAME, out _segmentPool))
        {
            throw new System.Collections.Generic.KeyNotFoundException("PoolManager does not contain a pool named " + SEGMENT_POOL_NAME);
        }
        if (!PoolManager.Pools.TryGetValue(OBSTACLE_POOL_NAME, out _obstaclePool))
        {
            throw new System.Collections.Generic.KeyNotFoundException("PoolManager does not contain a pool named " + OBSTACLE_POOL_NAME);
        }

        // This must run after the pool lookups, because it spawns from _segmentPool.
        CacheGridSize();
    }

    /// <summary>
    /// Spawns the next segment in the track as decided by the TrackSegmentSelector.
    /// </summary>
    /// <returns>The spawned segment.</returns>
    public Transform BuildNextSegment()
    {
        // get segment data for next segment and spawn it
        SegmentData segmentData = _segmentSelector.Next();
        Transform segmentTransform = AddSegment(segmentData);
        // AddSegment aligns the new piece to _lastSegmentCreated, so this must only be assigned
        // after AddSegment returns.
        _lastSegmentCreated = segmentTransform;
        return segmentTransform;
    }

    public void RecycleSegment(Transform segmentRef)
    {
        // recycle obstacles first
        var elements = segmentRef.GetComponent<TrackSegment>().TrackElements;
        // TrackSegment.OnDespawned clears this list, so the elements have to be despawned before
        // the segment. Elements that this pool does not report as spawned are skipped.
        for (int i = 0, len = elements.Count; i < len; i++)
        {
            var el = elements[i];
            if (_obstaclePool.IsSpawned(el) == false)
            {
                continue;
            }
            _obstaclePool.Despawn(el);
        }

        // then segments
        _segmentPool.Despawn(segmentRef);
    }

    /// <summary>
    /// Adds the specified segment to the track. Aligns it with the previous segment spawned.
    /// </summary>
    /// <param name="segmentData">Outline of the track you want to add.</param>
    private Transform AddSegment(SegmentData segmentData)
    {
        var prefab = _prefabLookup.GetPrefabRefForSegmentType(segmentData.Type);
        var trackSegmentTransform = _segmentPool.Spawn(prefab);
        var trackSegment = trackSegmentTransform.GetComponent<TrackSegment>();
        trackSegment.OriginalSegmentData = segmentData;

        // place track elements
        PlaceTrackElements(segmentData, trackSegment);

        // align this segment with the previous one
        Vector3 p0;
        Vector3 offset;
        // Both curves are read before their transforms apply. The offset moves this segment's
        // start p0 onto the previous segment's end p2, or onto the origin for the first segment.
        Quadratic curve = trackSegment.GetCurve(preTransform: true);
        p0 = curve.p0;
        if (_lastSegmentCreated == null)
        {
            offset = Vector3.zero - p0;
        }
        else
        {
            var lastCurve = _lastSegmentCreated.GetComponent<TrackSegment>().GetCurve(preTransform: true);
            offset = lastCurve.p2 - p0;
        }

        // Translate and Rotate both act in the segment's own space. The offset is applied before
        // the turn is added.
        trackSegmentTransform.Translate(offset);
        trackSegmentTransform.Rotate(Vector3.up, _nextSegmentRotation);
        // Rotation accumulates over every earlier segment. With angles 90 then -45, the first
        // segment turns 0, the second 90, the third 45.
        _nextSegmentRotation += trackSegment.SegmentAngle;

        _world.UpdateWorldRotation(_nextSegmentRotation);
        return trackSegmentTransform;
    }

    /// <summary>
    /// Places any obstacles, powerups, or pickups on the track.
    /// </summary>
    /// <param name="segmentData">Track data.</param>
    /// <param name="targetSegment">The segment to add the obstacles to.</param>
    private void PlaceTrackElements(SegmentData segmentData, TrackSegment targetSegment)
    {
        // The lane mapping in PlaceTrackElement relies on the enum's numeric value being the
        // number of lanes.
        int trackCount = (int)segmentData.TrackCount;
        ObstacleData[] obstacles = segmentData.Obstacles;
        PickupData[] pickups = segmentData.Pickups;

        int i;
        int len;

        // room for more than just obstacles, but this is a pretty important generalization,
        // because obstacles, pickups and powerups are very similar in what they configure
        // for the TrackBuilder to do.
        i = 0;
        len = obstacles.Length;
        Transform lookup;
        for (; i < len; i++)
        {
            var data = obstacles[i];
            lookup = _prefabLookup.GetPrefabRefForObstacleType(data.Type);
            PlaceTrackElement(lookup, targetSegment, data.Position, trackCount);
        }

        i = 0;
        len = pickups.Length;
        for (; i < len; i++)
        {
            lookup = _prefabLookup.PickupsPrefab;
            PlaceTrackElement(lookup, targetSegment, pickups[i].Position, trackCount);
        }

        var maxGameSegments = _model.GameSegmentsBetweenPowerups;
        // Counts the segment being built, hence the +1. With 5 between powerups, one is tried when
        // 4, 9, 14... segments have been seen, and only after the tutorial.
        if (_model.IsTutorialComplete == true && (_model.GameplaySegmentsSeen + 1) % maxGameSegments == 0)
        {
            lookup = _prefabLookup.GetRandomPowerupPrefab();
            // A random prefab is picked first. If its type is still locked, or there are no
            // prefabs, this segment gets no powerup and no other prefab is tried.
            if (lookup != null && _model.IsPowerupUnlocked((int)lookup.gameObject.GetComponent<Powerup>().Type))
            {
                PlaceTrackElement(lookup, targetSegment, segmentData.Powerup.Position, trackCount);
            }
        }
    }

    private void PlaceTrackElement(Transform lookup, TrackSegment parent, Vector2 position, int trackCount)
    {
        var trackElementTransform = _obstaclePool.Spawn(lookup);
        // this just moves it so it's on a valid lane
        // i.e. if trackCount = 2, then becomes [-1, 1]
        Lane lane = (Lane)((int)position.x - (trackCount - 1) / 2);
        var trackElement = (ITrackElement)trackElementTransform.GetComponent(typeof(ITrackElement));
        trackElement.SetLane(lane);
        parent.AddElement(trackElementTransform);
        // This must come after AddElement, because the waiting room zeroes localPosition when it
        // parents the element. AddElementsToSelf later keeps this row offset.
        trackElementTransform.localPosition = new Vector3(0, 0, _gridSize * position.y);
    }

    /// <summary>
    /// Caches off the grid size so elements can be placed.
    /// </summary>
    private void CacheGridSize()
    {
        // A straight segment is spawned only to measure it. Its length sets the grid size used for
        // every segment type.
        Transform segment = _segmentPool.Spawn(_prefabLookup.TrackStraightSegment);
        _gridSize = segment.gameObject.GetComponent<TrackSegment>().Length / NUM_ROWS_PER_SEGMENTS;
        _segmentPool.Despawn(segment);
    }

    private void OnOutOfSegments()
    {
        if (OutOfSegments != null)
        {
            OutOfSegments();
        }
    }
}
