/// <summary>
/// Tile kinds of the level-decode puzzle: right, up, down and jump, numbered from zero.
/// </summary>
public enum LevelDecodePuzzleTileType
{
	RIGHT = 0,
	UP,
	DOWN,
	JUMP
}
