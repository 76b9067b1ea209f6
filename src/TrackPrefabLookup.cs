/*
 * Maps segment and obstacle enum values to prefab transforms assigned in the Inspector. It also
 * exposes the pickup prefab and picks a random powerup prefab. TrackBuilder passes whatever these
 * methods return to its spawn pools.
 */
using UnityEngine;

/// <summary>
/// Stores references to track prefabs.
/// </summary>
public class TrackPrefabLookup : MonoBehaviour
{
    public Transform TrackStraightSegment;
    public Transform TrackLongLeftCurveSegment;
    public Transform TrackShortLeftCurveSegment;
    public Transform TrackLongRightCurveSegment;
    public Transform TrackShortRightCurveSegment;
    public Transform TrackOutroSegment;
    public Transform TrackTutorialSegment;

    public Transform SingleType1Prefab;
    public Transform ShortType1Prefab;
    public Transform LongType1Prefab;

    public Transform SingleType2Prefab;

    public Transform SingleType3Prefab;

    public Transform DoubleLaneType1Prefab;
    public Transform DoubleLaneType2Prefab;

    public Transform TripleLaneType1Prefab;

    public Transform ObstacleOilSpillPrefab;

    public Transform PickupsPrefab;

    /// <summary>
    /// GetRandomPowerupPrefab picks from these uniformly. TrackBuilder places the chosen powerup
    /// only if it is unlocked.
    /// </summary>
    public Transform[] PowerupPrefabs;

    public Transform GetPrefabRefForSegmentType(SegmentType type)
    {
        switch (type)
        {
            case SegmentType.Straight:
                return TrackStraightSegment;
            case SegmentType.LongLeftCurve:
                return TrackLongLeftCurveSegment;
            case SegmentType.ShortLeftCurve:
                return TrackShortLeftCurveSegment;
            case SegmentType.LongRightCurve:
                return TrackLongRightCurveSegment;
            case SegmentType.ShortRightCurve:
                return TrackShortRightCurveSegment;
            case SegmentType.Outro:
                return TrackOutroSegment;
            case SegmentType.Tutorial:
                return TrackTutorialSegment;
            default:
                // Unknown segment types throw, whereas unknown obstacle types below return null.
                throw new System.ArgumentException("Invalid segment type: " + type);
        }
    }

    public Transform GetRandomPowerupPrefab()
    {
        // An empty array gives null, which TrackBuilder checks before placing a powerup.
        if (PowerupPrefabs.Length == 0)
        {
            return null;
        }
        // The integer overload of Random.Range excludes its maximum, so with three prefabs the
        // index is 0, 1 or 2.
        return PowerupPrefabs[Random.Range(0, PowerupPrefabs.Length)];
    }

    public Transform GetPrefabRefForObstacleType(ObstacleType type)
    {
        switch (type)
        {
            case ObstacleType.SingleType1:
                return SingleType1Prefab;
            case ObstacleType.ShortType1:
                return ShortType1Prefab;
            case ObstacleType.LongType1:
                return LongType1Prefab;
            case ObstacleType.SingleType2:
                return SingleType2Prefab;
            case ObstacleType.SingleType3:
                return SingleType3Prefab;
            case ObstacleType.DoubleLaneType1:
                return DoubleLaneType1Prefab;
            case ObstacleType.DoubleLaneType2:
                return DoubleLaneType2Prefab;
            case ObstacleType.TripleLaneType1:
                return TripleLaneType1Prefab;
            case ObstacleType.Spill:
                return ObstacleOilSpillPrefab;
            default:
                // Obstacle types without a mapping yield null.
                return null;
        }
    }
}
