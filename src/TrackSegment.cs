using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps track of spawned objects and data for this segment.
/// Also takes care of the visibility of parts of itself.
/// </summary>
[RequireComponent(typeof(QuadraticBezierCurve))]
public class TrackSegment : MonoBehaviour
{
    [HideInInspector]
    public SegmentData OriginalSegmentData;
    public float SegmentAngle;

    private MeshRenderer[] _renderers;
    private QuadraticBezierCurve _curve;
    private Transform _transform;
    private TrackElementsWaitingRoom _waitingRoom;
    private Transform _elementsRoot;

    private bool _isPopulated;
    private float _viewDistance;

    /// <summary>
    /// -1 means not yet measured. The length is computed once from the curve points and kept,
    /// including across pool reuse.
    /// </summary>
    private float _length = -1f;
    private List<Transform> _trackElements = new List<Transform>(24);

    /// <summary>
    /// The approximate length of this track segment.
    /// </summary>
    public float Length
    {
        get
        {
            if (_length == -1f)
            {
                _length = BezierMath.GetQuadraticLength(_curve.Points[0], _curve.Points[1], _curve.Points[2]);
            }
            return _length;
        }
    }

    public Transform ElementsRoot
    {
        get
        {
            return _elementsRoot;
        }
    }

    public List<Transform> TrackElements
    {
        get
        {
            return _trackElements;
        }
    }

    private void Awake()
    {
        _curve = GetComponent<QuadraticBezierCurve>();
        _transform = transform;
        _waitingRoom = SingletonBehaviour<TrackElementsWaitingRoom>.Instance;
        // Stored squared so MoveBy can compare it with sqrMagnitude without a square root. A
        // ViewDistance of 100 is stored as 10000.
        _viewDistance = Mathf.Pow(SingletonBehaviour<RacingGameModel>.Instance.ViewDistance, 2);

        // Created once per instance in Awake, so the root survives despawn and respawn through the
        // pool.
        _elementsRoot = new GameObject("TrackElementsRoot").transform;
        _elementsRoot.parent = _transform;
        _elementsRoot.localPosition = Vector3.zero;
        _elementsRoot.localRotation = Quaternion.identity;
    }

    public void MoveBy(Vector3 movement)
    {
        _transform.position += movement;
        if (!_isPopulated)
        {
            // Distance is measured from the world origin. Once it falls inside the view distance,
            // the elements move under this segment.
            if (_transform.position.sqrMagnitude < _viewDistance)
            {
                // Set first so the elements move only once per spawn. OnSpawned resets the flag.
                _isPopulated = true;
                AddElementsToSelf();
            }
        }
    }

    /// <summary>
    /// Add a track element to this segment. Tell the track element to store itself in the waiting room.
    /// </summary>
    /// <param name="element"></param>
    public void AddElement(Transform element)
    {
        _trackElements.Add(element);
        _waitingRoom.Add(element);
    }

    /// <summary>
    /// No longer needed in the game.
    /// Cache needed elements in the waiting room so they are not despawned with the segment.
    /// </summary>
    public void PrepareForRemoval()
    {
        ReturnElements();
    }

    public Quadratic GetCurve(bool preTransform = false)
    {
        return _curve.AsStruct(preTransform);
    }

    public void OnSpawned()
    {
        _isPopulated = false;
    }

    public void OnDespawned()
    {
        // Clears only the list. The elements are despawned separately, by
        // TrackBuilder.RecycleSegment.
        _trackElements.Clear();
    }

    private void AddElementsToSelf()
    {
        int i = 0, len = _trackElements.Count;
        for (; i < len; i++)
        {
            var trackElement = _trackElements[i];
            // Setting parent keeps world position, so localPosition is restored. That carries the
            // row offset set in the waiting room over to the segment.
            var currPos = trackElement.localPosition;
            trackElement.parent = _elementsRoot;
            trackElement.localPosition = currPos;
        }
    }

    private void ReturnElements()
    {
        for (int i = 0, len = _trackElements.Count; i < len; i++)
        {
            _waitingRoom.Add(_trackElements[i]);
        }
    }
}
