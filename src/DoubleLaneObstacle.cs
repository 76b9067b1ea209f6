/// <summary>
/// Track element spanning 2 lanes.
/// </summary>
public class DoubleLaneObstacle : AnimatorTrackElement {
    public override void SetLane(Lane lane) {
        // Only non-negative lane values are shifted by one, so 0 becomes 1. Negative values pass
        // through unchanged.
        if (lane >= 0) {
            lane = lane + 1;
        }
        base.SetLane(lane);
    }
}
