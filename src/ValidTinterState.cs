/// <summary>
/// Tint states for ValidTinter: the original colour, the valid flash and the invalid flash.
/// </summary>
public enum ValidTinterState
{
	NORMAL = 0,
	VALID,
	INVALID
}
