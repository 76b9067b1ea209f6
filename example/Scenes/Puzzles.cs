using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	// A puzzle session: PuzzleRoot with its popup, success popup and header buttons.
	// Returns "PuzzleRoot/Puzzle", under which the puzzle goes. Keys: PUZZLE_<id>_TITLE, _INSTRUCTION, _HINT_1.._HINT_<hints>.
	public static GameObject BuildPuzzleRoot(string puzzleId, int hints = 2, bool canBeReset = true)
	{
		throw new NotImplementedException();
	}

	// Wires the RESET header button of the PuzzleRoot just built to target.method (as a designer would).
	public static void WirePuzzleReset(Object target, string method)
	{
		throw new NotImplementedException();
	}
}
