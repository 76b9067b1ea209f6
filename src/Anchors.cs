/// <summary>
/// Four corner anchors numbered from zero, pairing top or bottom with left or right.
/// </summary>
internal enum Anchors
{
	TOP_LEFT = 0,
	BOTTOM_LEFT,
	TOP_RIGHT,
	BOTTOM_RIGHT
}
