/*
 * Minigame kinds: puzzle pieces, sliding puzzle and turning tiles, numbered from zero.
 */
using UnityEngine;

public enum MinigameType
{
    PuzzlePieces = 0,	
	SlidingPuzzle,
	TurningTiles
}
