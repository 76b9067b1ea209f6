/// <summary>
/// Obstacle shapes: single, short and long types, double- and triple-lane types, and Spill.
/// </summary>
public enum ObstacleType
{
	SingleType1 = 0,
	ShortType1,
	LongType1,
	SingleType2,
    SingleType3,
    DoubleLaneType1,
    DoubleLaneType2,
    TripleLaneType1,
    Spill,
}
