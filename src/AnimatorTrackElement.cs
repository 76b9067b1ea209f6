using UnityEngine;

/// <summary>
/// This is a track element that uses Unity's mecanim animator in order to set the lane.
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimatorTrackElement : MonoBehaviour, ITrackElement {
    private Animator _animator;

    /// <summary>
    /// The hash is computed once for all instances.
    /// </summary>
    private static readonly int _laneKey = Animator.StringToHash("Lane");

    void Awake() {
        _animator = GetComponent<Animator>();
        // The animator skips transform updates while the element is not visible.
        _animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
    }

    public virtual void SetLane(Lane lane) {
        // The lane's enum integer value drives the "Lane" parameter.
        _animator.SetInteger(_laneKey, (int)lane);
    }
}
