/*
 * A collectable item: Collect fires the Collect animation trigger, disables its collider so it
 * cannot be taken twice and clears collectable, while Reset restores the saved local pose, the
 * collider and the flag and fires the Reset trigger.
 */
using UnityEngine;

/// <summary>
/// Pickups are the rewards awareded to players on traversing through a pickup series.
/// This class keeps track of the functionality.
/// </summary>
[RequireComponent(typeof(Animator))]
public class Pickup : MonoBehaviour {
    [SerializeField]
    private Collider _collider;

    private Animator _animator;
    private Transform _transform;
    private Vector3 _position;
    private Quaternion _rotation;

    private static readonly int _resetKey = Animator.StringToHash("Reset");
    private static readonly int _collectKey = Animator.StringToHash(  "Collect");

    public bool collectable { get; private set; }

    void Awake() {
        _animator = GetComponent<Animator>();
        _transform = transform;
        // The local pose is captured once here so every Reset can undo any movement made after
        // Awake.
        _position = _transform.localPosition;
        _rotation = _transform.localRotation;
        collectable = true;
    }

    public void Collect() {
        _animator.SetTrigger(_collectKey);
        _collider.enabled = false;
        collectable = false;
    }

    public void Reset() {
        _transform.localPosition = _position;
        _transform.localRotation = _rotation;
        _animator.SetTrigger(_resetKey);
        _collider.enabled = true;
        collectable = true;
    }
}
