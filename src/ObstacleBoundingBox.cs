using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Simple class to disable obstacle collision and rigidbody when no car is close enough.
/// </summary>
public class ObstacleBoundingBox : MonoBehaviour {
    private List<Collider> _childColliders;
    private List<GameObject> _childrenWithRigidBodies;
    // How many colliders are inside the trigger now.
    private int _collidersInside;

    void Awake() {
        // GetComponentsInChildren includes this object. Its own collider and rigidbody are removed
        // so the trigger that switches the rest stays on.
        _childColliders = new List<Collider>(GetComponentsInChildren<Collider>());

        var childRigidbodies = new List<Rigidbody>(GetComponentsInChildren<Rigidbody>());

        if (GetComponent<Collider>() != null) {
            _childColliders.Remove(GetComponent<Collider>());
        }
        if (GetComponent<Rigidbody>() != null) childRigidbodies.Remove(GetComponent<Rigidbody>());

        _childrenWithRigidBodies = new List<GameObject>(childRigidbodies.Count);
        for (int i = 0, n = childRigidbodies.Count; i < n; i++) {
            _childrenWithRigidBodies.Add(childRigidbodies[i].gameObject);
        }
            
        // Children start with collisions off until something enters the trigger.
        SetCollisionsEnabled(false);
    }

    private void SetCollisionsEnabled(bool enable) {
        int i = 0;
        int l = _childColliders.Count;
        for (; i < l; i++) {
            _childColliders[i].enabled = enable;
        }

        i = 0;
        l = _childrenWithRigidBodies.Count;
        for (; i < l; i++) {
            // Rigidbody owners are deactivated as whole objects rather than just their colliders.
            _childrenWithRigidBodies[i].SetActive(enable);
        }
    }

    private void OnTriggerEnter(Collider other) {
        _collidersInside++;
        SetCollisionsEnabled(true);
    }

    private void OnTriggerExit(Collider other) {
        // Collisions stay on while another car is still inside.
        if (--_collidersInside <= 0) {
            SetCollisionsEnabled(false);
        }
    }
}
