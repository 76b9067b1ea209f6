using System;

/// <summary>
/// The track data's words to the enums, by name and case-insensitively ("shortLeftCurve", "spill",
/// "crane", "closeCall", "three" or "3"). An unknown word throws an ArgumentException naming it.
/// </summary>
public static class TrackSegmentParsingUtils
{
	public static SegmentType GetSegmentType(string word)
	{
		return Parse<SegmentType>(word);
	}

	public static ObstacleType GetObstacleType(string word)
	{
		return Parse<ObstacleType>(word);
	}

	public static PickupSource GetPickupSource(string word)
	{
		return Parse<PickupSource>(word);
	}

	public static TrackEventType GetTrackEventType(string word)
	{
		return Parse<TrackEventType>(word);
	}

	public static SegmentTrackCount GetSegmentTracks(string word)
	{
		return Parse<SegmentTrackCount>(word);
	}

	private static T Parse<T>(string word) where T : struct
	{
		T value;
		if (word == null || !Enum.TryParse(word, true, out value) || !Enum.IsDefined(typeof(T), value))
		{
			throw new ArgumentException("Unknown " + typeof(T).Name + " in the track data: " + word);
		}
		return value;
	}
}
