using UnityEngine;

/// <summary>
/// One track segment as the track data describes it.
/// </summary>
public class SegmentData
{
	public string ID;
	public SegmentType Type;
	public SegmentDifficulty Difficulty;
	public SegmentTrackCount TrackCount;
	public ObstacleData[] Obstacles;
	public PickupData[] Pickups;
	public PowerupData Powerup;
	public int[] Path;
	public TrackEventType[] EnterSegmentEvents;
	public TrackEventType[] LeaveSegmentEvents;
}

/// <summary>
/// Position: x is the lane column, y the row within the segment.
/// </summary>
public class ObstacleData
{
	public ObstacleType Type;
	public Vector2 Position;
}

public class PickupData
{
	public PickupSource Source;
	public Vector2 Position;
}

public class PowerupData
{
	public Vector2 Position;
}
