/*
 * Singleton that parks track elements under one holder at (0, 0, -500), zeroing each element's
 * local position.
 */
using UnityEngine;

public class TrackElementsWaitingRoom : SingletonBehaviour<TrackElementsWaitingRoom>
{
    private Transform _transform;

    protected override void Awake()
    {
        base.Awake();
        _transform = transform;
        _transform.position = (Vector3.back) * 500;
    }

    public void Add(Transform element)
    {
        element.parent = _transform;
        element.localPosition = Vector3.zero;
    }
}
