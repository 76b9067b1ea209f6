using System.Collections.Generic;

/// <summary>
/// The segments of a TrackDataParser, by ID or picked at random (UnityEngine.Random). A pick from
/// no segments gives null.
/// </summary>
public class TrackSegmentRepository : ISegmentRepository
{
	private TrackDataParser _parser;

	public TrackSegmentRepository(TrackDataParser parser)
	{
		_parser = parser;
	}

	public SegmentData GetSegmentData(string segmentID)
	{
		return _parser.GetSegment(segmentID);
	}

	public SegmentData GetRandomSegmentData()
	{
		return Pick(_parser.GetAllSegments());
	}

	public SegmentData GetRandomSegmentData(SegmentDifficulty difficulty)
	{
		return Pick(_parser.GetSegmentsForDifficulty(difficulty));
	}

	public SegmentData GetRandomGameplaySegmentData()
	{
		return Pick(_parser.GetGameplaySegments());
	}

	public SegmentData GetRandomTransitionSegmentData()
	{
		return Pick(_parser.GetTransitionSegments());
	}

	/// <summary>
	/// A transition segment that turns the given way (None: straight ahead).
	/// </summary>
	public SegmentData GetRandomTransitionSegmentData(Direction direction)
	{
		List<SegmentData> matching = new List<SegmentData>();
		foreach (SegmentData segment in _parser.GetTransitionSegments())
		{
			if (GetDirection(segment.Type) == direction)
			{
				matching.Add(segment);
			}
		}
		return Pick(matching.ToArray());
	}

	public static Direction GetDirection(SegmentType type)
	{
		switch (type)
		{
			case SegmentType.ShortLeftCurve:
			case SegmentType.LongLeftCurve:
				return Direction.Left;
			case SegmentType.ShortRightCurve:
			case SegmentType.LongRightCurve:
				return Direction.Right;
			default:
				return Direction.None;
		}
	}

	private static SegmentData Pick(SegmentData[] segments)
	{
		return segments.Length == 0 ? null : segments[UnityEngine.Random.Range(0, segments.Length)];
	}
}
