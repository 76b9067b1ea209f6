/// <summary>
/// Off and on states for a slice marker, with COUNT equal to two.
/// </summary>
public enum SliceMarkerState : int
{
	OFF = 0,
	ON,
	COUNT
}
