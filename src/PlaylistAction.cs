/// <summary>
/// The action applied to a playlist: none, start or stop.
/// </summary>
public enum PlaylistAction
{
	None = 0,
	Start,
	Stop
}
