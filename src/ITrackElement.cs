/// <summary>
/// Anything placed on the track that can be assigned a single Lane.
/// </summary>
public interface ITrackElement
{
    void SetLane(Lane lane);
}
