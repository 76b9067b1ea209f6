/*
 * On despawn, returns each pickup in the series to the holder with no local rotation and resets it
 * so it is collectable again.
 */
using UnityEngine;

public class PickupSeries : MonoBehaviour {
    [SerializeField]
    private Transform _pickupsHolder;

    Pickup[] _pickups;

    void Awake() {
        _pickups = GetComponentsInChildren<Pickup>(true);
    }

    public void OnDespawned() {
        for (int i = 0, n = _pickups.Length; i < n; i++) {
            _pickups[i].transform.localRotation = Quaternion.identity;
            _pickups[i].transform.parent = _pickupsHolder;
            _pickups[i].Reset();
        }
    }
}
