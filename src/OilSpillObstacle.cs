/*
 * Places an oil spill in one lane by shifting its material's texture offset and enabling only the
 * matching collision box, and on despawn moves it under its pool's transform at the world origin.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// You know what an oil spill is.
/// </summary>
public class OilSpillObstacle : MonoBehaviour, ITrackElement {
    public MeshRenderer Mesh;
    public GameObject CollisionBoxCenter;
    public GameObject CollisionBoxLeft;
    public GameObject CollisionBoxRight;

    private Transform _transform;
    private Lane _lane;
    private Material _material;

    private readonly Vector2 _leftTextureOffset = new Vector2(-0.6f, 0);
    private readonly Vector2 _centerTextureOffset = new Vector2(-1.4f, 0);
    private readonly Vector2 _rightTextureOffset = new Vector2(-2.2f, 0);

    public void SetLane(Lane lane) {
        // _lane starts at the enum's default value, so a first request for that same lane is
        // skipped and leaves offsets and boxes as they are.
        if (lane == _lane || lane == Lane.None) return;

        if (lane == Lane.Left) {
            _material.mainTextureOffset = _leftTextureOffset;
            CollisionBoxCenter.SetActive(false);
            CollisionBoxLeft.SetActive(true);
            CollisionBoxRight.SetActive(false);
        } else if (lane == Lane.Right) {
            _material.mainTextureOffset = _rightTextureOffset;
            CollisionBoxCenter.SetActive(false);
            CollisionBoxLeft.SetActive(false);
            CollisionBoxRight.SetActive(true);
        } else {
            _material.mainTextureOffset = _centerTextureOffset;
            CollisionBoxCenter.SetActive(true);
            CollisionBoxLeft.SetActive(false);
            CollisionBoxRight.SetActive(false);
        }
        _lane = lane;
    }

    public void OnDespawned(SpawnPool pool) {
        _transform.parent = pool.transform;
        _transform.position = Vector3.zero;
    }
    
    void Awake() {
        // Reading Mesh.material gives this renderer its own material instance, so offsets set here
        // don't affect other renderers using the shared asset.
        _material = Mesh.material;
        _transform = transform;
    }
}
