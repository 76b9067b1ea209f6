/// <summary>
/// Fetches SegmentData by ID or at random, optionally narrowed to a difficulty, to gameplay or
/// transition segments, or to a direction.
/// </summary>
public interface ISegmentRepository
{
	SegmentData GetSegmentData(string segmentID);

	SegmentData GetRandomSegmentData();
    SegmentData GetRandomSegmentData(SegmentDifficulty difficulty);

    SegmentData GetRandomGameplaySegmentData();
    SegmentData GetRandomTransitionSegmentData();
    SegmentData GetRandomTransitionSegmentData(Direction direction);
}
