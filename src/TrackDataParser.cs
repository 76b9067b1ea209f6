/*
 * Turns a JSON track description into SegmentData arrays grouped by difficulty and answers lookups
 * from them. The constructor deserializes the text and builds every cache at once, so the getters
 * only return prebuilt arrays and never reparse. Each of the five categories under "segments" is
 * parsed into its own array. Those arrays are then joined into an all-segments array and a
 * gameplay array of easy, medium and hard. The difficulty dictionary points at these same array
 * objects, so each segment instance is shared between every view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrackDataParser
{
    /// <summary>
    /// Deserialized JSON root, read by InitCaches and copied by GetRawData.
    /// </summary>
    private Dictionary<string, object> _data;

    private SegmentData[] _allSegments;
    private SegmentData[] _gameplaySegments;
    private SegmentData[] _transitionSegments;
    private SegmentData[] _specialSegments;
    private SegmentData[] _easySegments;
    private SegmentData[] _mediumSegments;
    private SegmentData[] _hardSegments;
    private Dictionary<SegmentDifficulty, SegmentData[]> _difficultyLookup;

    public TrackDataParser(string rawData)
    {
        // MiniJSON yields nested Dictionary<string, object> and List<object> values with integers
        // boxed as long, which is why the helpers below cast through those types.
        _data = Lorrorio.MiniJSON.Json.Deserialize(rawData) as Dictionary<string, object>;
        InitCaches();
    }

    /// <summary>
    /// Linear search in easy, medium, hard, transition, special order; the first matching ID wins,
    /// and null comes back when none matches.
    /// </summary>
    public SegmentData GetSegment(string id)
    {
        int i = 0, len = _allSegments.Length;
        for (; i < len; i++)
        {
            if (_allSegments[i].ID == id)
            {
                return _allSegments[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Gets a list of segments in the given difficulty.
    /// </summary>
    /// <param name="difficulty">The difficulty of the segments to get</param>
    /// <returns>A list of segments of the specified type.</returns>
    public SegmentData[] GetSegmentsForDifficulty(SegmentDifficulty difficulty)
    {
        // A difficulty outside the seven keys set in InitCaches throws KeyNotFoundException. The
        // result is the cached array itself, not a copy.
        return _difficultyLookup[difficulty];
    }

    /// <summary>
    /// Gets all the segments.
    /// </summary>
    /// <returns>The all segments.</returns>
    public SegmentData[] GetAllSegments()
    {
        return _allSegments;
    }

    /// <summary>
    /// Gets all the segments for actual gameplay (easy, medium, hard).
    /// </summary>
    /// <returns>The gameplay segments.</returns>
    public SegmentData[] GetGameplaySegments()
    {
        return _gameplaySegments;
    }

    /// <summary>
    /// Get all the transition track pieces. (Bottleneck, straight only areas)
    /// </summary>
    /// <returns>The transition segments.</returns>
    public SegmentData[] GetTransitionSegments()
    {
        return _transitionSegments;
    }

    /// <summary>
    /// Gets all the special segments. (Tutorial, outro)
    /// </summary>
    /// <returns>The special segments.</returns>
    public SegmentData[] GetSpecialSegments()
    {
        return _specialSegments;
    }

    public Dictionary<string, object> GetRawData()
    {
        // Only the top level is copied; nested lists and dictionaries are still the parsed
        // objects.
        return new Dictionary<string, object>(_data);
    }

    private void InitCaches()
    {
        // Every category key must exist under "segments". A value that is not a list becomes null
        // through the as-cast, and FillSegmentList turns that into an empty array.
        var segmentsData = _data["segments"] as Dictionary<string, object>;
        _easySegments = FillSegmentList(segmentsData["easy"] as List<object>, SegmentDifficulty.Easy);
        _mediumSegments = FillSegmentList(segmentsData["medium"] as List<object>, SegmentDifficulty.Medium);
        _hardSegments = FillSegmentList(segmentsData["hard"] as List<object>, SegmentDifficulty.Hard);
        _transitionSegments = FillSegmentList(segmentsData["transition"] as List<object>, SegmentDifficulty.Transition);
        _specialSegments = FillSegmentList(segmentsData["special"] as List<object>, SegmentDifficulty.Special);

        // Argument order sets the order of the combined array, and so which duplicate ID
        // GetSegment finds first.
        FillList(out _allSegments, _easySegments, _mediumSegments, _hardSegments, _transitionSegments, _specialSegments);
        FillList(out _gameplaySegments, _easySegments, _mediumSegments, _hardSegments);

        _difficultyLookup = new Dictionary<SegmentDifficulty, SegmentData[]>(6);
        _difficultyLookup[SegmentDifficulty.Any] = _allSegments;
        _difficultyLookup[SegmentDifficulty.Gameplay] = _gameplaySegments;
        _difficultyLookup[SegmentDifficulty.Easy] = _easySegments;
        _difficultyLookup[SegmentDifficulty.Medium] = _mediumSegments;
        _difficultyLookup[SegmentDifficulty.Hard] = _hardSegments;
        _difficultyLookup[SegmentDifficulty.Transition] = _transitionSegments;
        _difficultyLookup[SegmentDifficulty.Special] = _specialSegments;
    }

    /// <summary>
    /// Sums the input lengths, allocates once, then copies each array at a running offset. Example:
    /// lengths 3, 2 and 4 give size 9, with copies starting at 0, 3 and 5.
    /// </summary>
    private void FillList(out SegmentData[] list, params SegmentData[][] lists)
    {
        int i;
        int numLists = lists.Length;
        int size = 0;
        i = 0;
        for (; i < numLists; i++)
        {
            size += lists[i].Length;
        }

        list = new SegmentData[size];

        int cursor = 0;
        i = 0;
        for (; i < numLists; i++)
        {
            lists[i].CopyTo(list, cursor);
            cursor += lists[i].Length;
        }
    }

    private SegmentData[] FillSegmentList(List<object> originalList, SegmentDifficulty difficulty)
    {
        // Returning an empty array rather than null keeps later Length reads and concatenation
        // working.
        if (originalList == null)
        {
            return new SegmentData[0];
        }

        int count = originalList.Count;
        SegmentData[] segmentDatas = new SegmentData[count];

        for (int i = 0; i < count; i++)
        {
            var cursor = originalList[i] as Dictionary<string, object>;

            SegmentData currSegment = new SegmentData();
            // id, type, obstacles, pickups, powerup and path are read by indexer without checks,
            // so every segment entry needs all of them.
            currSegment.ID = cursor["id"] as string;
            currSegment.Type = TrackSegmentParsingUtils.GetSegmentType(cursor["type"] as string);
            currSegment.Obstacles = ParseObstacles(cursor["obstacles"] as List<object>);
            currSegment.Pickups = ParsePickups(cursor["pickups"] as List<object>);
            currSegment.Powerup = ParsePowerup(cursor["powerup"] as Dictionary<string, object>);
            currSegment.Path = ParsePath(cursor["path"] as List<object>);

            // Event lists are optional; when the key is absent the field keeps its SegmentData
            // default.
            if (cursor.ContainsKey("enterEvents"))
            {
                currSegment.EnterSegmentEvents = ParseSegmentEventsList(cursor["enterEvents"] as List<object>);
            }
            if (cursor.ContainsKey("leaveEvents"))
            {
                currSegment.LeaveSegmentEvents = ParseSegmentEventsList(cursor["leaveEvents"] as List<object>);
            }

            currSegment.Difficulty = difficulty;
            // Without a "tracks" key a segment has three tracks; TrackBuilder uses this count to
            // centre lane indices.
            if(cursor.ContainsKey("tracks"))
            {
                currSegment.TrackCount = TrackSegmentParsingUtils.GetSegmentTracks(cursor["tracks"] as string);
            }
            else
            {
                currSegment.TrackCount = SegmentTrackCount.Three;
            }

            segmentDatas[i] = currSegment;
        }

        return segmentDatas;
    }

    /// <summary>
    /// Each entry needs a "type" string and a "pos" object; JSON order is kept.
    /// </summary>
    private ObstacleData[] ParseObstacles(List<object> originalList)
    {
        int count = originalList.Count;
        ObstacleData[] datas = new ObstacleData[count];

        for (int i = 0; i < count; i++)
        {
            var cursor = originalList[i] as Dictionary<string, object>;

            ObstacleData data = new ObstacleData();
            data.Type = TrackSegmentParsingUtils.GetObstacleType(cursor["type"] as string);
            data.Position = GetPosition(cursor["pos"] as Dictionary<string, object>);
            datas[i] = data;
        }

        return datas;
    }

    private PickupData[] ParsePickups(List<object> originalList)
    {
        int count = originalList.Count;
        PickupData[] datas = new PickupData[count];

        for (int i = 0; i < count; i++)
        {
            var cursor = originalList[i] as Dictionary<string, object>;

            PickupData data = new PickupData();
            data.Source = TrackSegmentParsingUtils.GetPickupSource(cursor["source"] as string);
            data.Position = GetPosition(cursor["pos"] as Dictionary<string, object>);
            datas[i] = data;
        }

        return datas;
    }

    /// <summary>
    /// Only a position is stored; TrackBuilder picks the powerup prefab at build time.
    /// </summary>
    private PowerupData ParsePowerup(Dictionary<string, object> data)
    {
        var output = new PowerupData();
        output.Position = GetPosition(data["pos"] as Dictionary<string, object>);
        return output;
    }

    private int[] ParsePath(List<object> originalList)
    {
        int[] path = new int[originalList.Count];
        for (int i = 0, len = originalList.Count; i < len; i++)
        {
            // Unboxing must match the boxed type exactly, so each value is unboxed as long and
            // then narrowed to int.
            path[i] = (int)(long)originalList[i];
        }

        return path;
    }

    private TrackEventType[] ParseSegmentEventsList(List<object> list)
    {
        if (list == null || list.Count == 0)
        {
            return new TrackEventType[0];
        }

        int count = list.Count;

        TrackEventType[] events = new TrackEventType[count];
        for (int i = 0; i < count; i++)
        {
            events[i] = TrackSegmentParsingUtils.GetTrackEventType((string)list[i]);
        }

        return events;
    }

    /// <summary>
    /// {"x": 2, "y": 5} becomes (2, 5), which TrackBuilder reads as lane index and row.
    /// </summary>
    private Vector2 GetPosition(Dictionary<string, object> positionData)
    {
        float x = (long)positionData["x"];
        float y = (long)positionData["y"];
        return new Vector2(x, y);
    }
}
