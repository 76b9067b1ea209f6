using UnityEngine;

/// <summary>
/// Obstacle active when placed in the world.
/// </summary>
public class Obstacle : MonoBehaviour {
    private ParticleCollision[] _particleObstacles;

    void Awake() {
        _particleObstacles = GetComponentsInChildren<ParticleCollision>();
    }

    /// <summary>
    /// Resets every child ParticleCollision so a pooled obstacle comes back intact.
    /// </summary>
    public void OnDespawned() {
        var size = _particleObstacles.Length;
        for (int i = 0; i < size; i++) {
            _particleObstacles[i].Reset();
        }
    }
}
