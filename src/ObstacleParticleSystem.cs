using UnityEngine;

public class ObstacleParticleSystem : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _particleSystem;
    private Transform _transform;

    [SerializeField]
    private float _minimumForce = 10;
    [SerializeField]
    private float _maximumForce = 20;
    [SerializeField]
    private float _maximumSkew = 30;

    private ParticleSystem.Particle[] _emittedParticlesCache;
    
    void Awake()
    {
        // A single-element buffer lets the first emit edit its particle without allocating.
        _emittedParticlesCache = new ParticleSystem.Particle[1];
        _transform = transform;
    }

    public void Init()
    {
        _particleSystem.playOnAwake = false;
        _particleSystem.Stop();
        Reset();
    }

    public void Reset()
    {
        _transform.rotation = Quaternion.identity;
        _particleSystem.Clear();
    }

    public void Emit(float forwardForce, float lateralForce)
    {
        // Lerp clamps forwardForce to 0..1. With the defaults, 0.5 gives speed 15.
        float currentParticleForce = Mathf.Lerp(_minimumForce, _maximumForce, forwardForce);
        _particleSystem.startSpeed = currentParticleForce;
        // The rotation adds up across calls until Reset restores identity. Lateral 1 tilts the
        // emitter by 30 degrees.
        _transform.Rotate(Vector3.back, lateralForce * _maximumSkew);
        _particleSystem.Emit(1);
        // The buffer grows to hold the particles still alive, so setting them back keeps them all.
        if (_emittedParticlesCache.Length < _particleSystem.particleCount)
        {
            _emittedParticlesCache = new ParticleSystem.Particle[_particleSystem.particleCount];
        }
        int count = _particleSystem.GetParticles(_emittedParticlesCache);
        // The new particle is the last one.
        _emittedParticlesCache[count - 1].axisOfRotation = new Vector3(Random.Range(-0.25f, -1), Random.Range(0f, 1), Random.Range(0f, -0.5f)*lateralForce);
        _particleSystem.SetParticles(_emittedParticlesCache, count);
    }
}
