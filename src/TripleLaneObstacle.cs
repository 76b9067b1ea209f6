/// <summary>
/// Track element spanning 3 lanes.
/// </summary>
public class TripleLaneObstacle : AnimatorTrackElement {
    public override void SetLane(Lane lane) {
        // Every lane is shifted by one, unlike DoubleLaneObstacle, which shifts only non-negative
        // values.
        lane = lane + 1;
        base.SetLane(lane);
    }
}
