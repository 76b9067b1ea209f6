/// <summary>
/// Header buttons numbered from INSTRUCTIONS = 0.
/// </summary>
public enum UIPuzzleHeaderButtonType
{
	INSTRUCTIONS = 0,
	RESET,
	HINT
}
