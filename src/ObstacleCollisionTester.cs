/*
 * Lets the Space key alternate between shattering the attached obstacle with the inspector's test
 * speed and angle and restoring it, for trying collisions without a car.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleCollision))]
public class ObstacleCollisionTester : MonoBehaviour
{
    private ParticleCollision _collision;

    [Range(-1, 1)]
    public float Test_CarAngle;

    [Range(0, 1)]
    public float Test_CarSpeed = 0.5f;

    private bool _shouldEmit = true;

    void Awake()
    {
        _collision = GetComponent<ParticleCollision>();
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Space))
        {

            if (_shouldEmit)
            {
                _collision.Collide(Test_CarSpeed, Test_CarAngle);
            }
            else
            {
                _collision.Reset();
            }
            // Flipping after each press makes presses alternate collide, reset, collide.
            _shouldEmit = !_shouldEmit;

        }
    }
}
