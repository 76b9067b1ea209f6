/*
 * Swaps an obstacle for a burst of debris: Collide hides the base model, shows the particle object
 * this component created and emits with the given forces, and Reset restores the model and hides
 * the particles.
 */
using UnityEngine;

[SelectionBase]
public class ParticleCollision : MonoBehaviour
{
    [SerializeField]
    private GameObject _baseObstacle;
    [SerializeField]
    private ObstacleParticleSystem _obstacleParticleSystemPrefab;

    private GameObject _particleSystemGO;
    private ObstacleParticleSystem _particleSystem;

    void Awake()
    {
        _particleSystem = Object.Instantiate(_obstacleParticleSystemPrefab);
        _particleSystemGO = _particleSystem.gameObject;
        // The particle object becomes a sibling of this obstacle and sits at the parent's origin
        // with unit scale and no rotation.
        _particleSystemGO.transform.parent = transform.parent;
        _particleSystemGO.transform.localPosition = Vector3.zero;
        _particleSystemGO.transform.localScale = Vector3.one;
        _particleSystemGO.transform.localRotation = Quaternion.identity;
    }
    
    void Start()
    {
        _particleSystem.Init();
        Reset();
    }

    public void Collide(float forwardForce, float lateralForce)
    {
        _baseObstacle.SetActive(false);
        _particleSystemGO.SetActive(true);
        _particleSystem.Emit(forwardForce, lateralForce);
    }

    public void Reset()
    {
        // Guarded so Reset still restores the base model if no particle system exists.
        if (_particleSystem != null)
        {
            _particleSystem.Reset();
            _particleSystemGO.SetActive(false);
        }

        _baseObstacle.SetActive(true);
    }
}
