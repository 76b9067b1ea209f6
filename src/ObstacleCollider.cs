using UnityEngine;

/// <summary>
/// Colliders are not built in the same manner as obstacles. The purpose of a collider is to provide directionality to
/// the impact. As a result, the collider provides an impact magnitude and direction to an obstacle.
/// </summary>
[RequireComponent(typeof(ParticleCollision))]
public class ObstacleCollider : MonoBehaviour {
    private ParticleCollision _collisionController;
    private RacingGameModel _gameModel;

    void Awake() {
        _collisionController = GetComponent<ParticleCollision>();
        _gameModel = RacingGameModel.Instance;
    }

    void OnCollisionEnter(Collision collision) {
        // Only the first contact point is used.
        ContactPoint point = collision.contacts[0];

        ObstacleElementCollider collider = point.otherCollider.gameObject.GetComponent<ObstacleElementCollider>();
        if (collider == null) return;
        // The direction runs from the other collider toward this one, and only its x is used as
        // the lateral force.
        Vector3 forceNormalized = (transform.position - point.otherCollider.transform.position).normalized;

        // Boost scales the forward force by 1.6, so 0.5 becomes 0.8.
        if (_gameModel.IsPowerupActive(PowerupType.Boost)) {
            _collisionController.Collide(collider.Car.CurrentAccelerationProgress*1.6f, forceNormalized.x);
        } else {
            _collisionController.Collide(collider.Car.CurrentAccelerationProgress, forceNormalized.x);
        }
        collider.Car.Collide();
    }
}
