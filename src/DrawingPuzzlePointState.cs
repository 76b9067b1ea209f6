/// <summary>
/// The states of a drawing-puzzle point: free, next available or connected.
/// </summary>
public enum DrawingPuzzlePointState
{
	Free,
	NextAvailable,
	Connected
}
