/*
 * Loads the TurningTiles, SlidingPuzzle and PuzzlePiecesWires scenes and plays them with clicks
 * and drags through the PuzzleTests helpers. Each game counts as won once its SuccessPopup is
 * shown. Two tests skip the input instead: they set tile or piece data directly and call
 * VerifyMatching. The last test builds a MinigamePanelManager in code, with no scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The three grid minigames played from their data files.</summary>
[Collection("engine")]
public class GridMinigameTests
{
	public GridMinigameTests()
	{
		TestEnv.Start();
	}

	static void Click(Component target, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			Commands.Click(target.gameObject);
		}
	}

	static float Angle(Component tile)
	{
		// Rounding comes before the modulo so that float noise near a full turn folds to 0. For
		// example, 359.9996 rounds to 360, and 360 % 360 gives 0. The expected values below
		// therefore lie in 0 to 359.
		return Mathf.Round(tile.transform.eulerAngles.z) % 360;
	}

	[Fact]
	public void TurningTilesToASolutionWinsAndFreezes()
	{
		TestEnv.Load("TurningTiles");
		TurningTile[] tiles = PuzzleTests.Find("PuzzleRoot/Puzzle/Board/Tiles").GetComponentsInChildren<TurningTile>();
		Assert.Equal(new[] { "gear0", "gear1", "gear2", "gear3" }, tiles.Select(t => t.GetComponent<Image>().sprite.name));
		// The start angles come from the data file: tiles 0 to 3 begin at 270, 0, 180 and 90.
		Assert.Equal(new[] { 270f, 0f, 180f, 90f }, tiles.Select(Angle));

		// One click leaves tile 1 at 0°. Three clicks on tile 0 alone do not win; the popup
		// appears only after tile 2's two clicks and a one-second wait.
		Click(tiles[1]);
		Assert.Equal(0f, Angle(tiles[1]));
		Click(tiles[0], 3);
		Assert.False(PuzzleTests.Shown("PuzzleRoot/Canvas/SuccessPopup"));
		Click(tiles[2], 2);
		Host.Wait(1);
		Assert.True(PuzzleTests.Shown("PuzzleRoot/Canvas/SuccessPopup"));
		// The click comes after the win, and tile 3 stays at 90°, so the board no longer turns.
		Click(tiles[3]);
		Assert.Equal(90f, Angle(tiles[3]));
	}

	[Fact]
	public void SlidingPuzzleSlidesIntoTheGapAndWins()
	{
		TestEnv.Load("SlidingPuzzle");
		GameObject map1 = PuzzleTests.Find("PuzzleRoot/Puzzle/Board/Pieces/map1");
		GameObject map2 = PuzzleTests.Find("PuzzleRoot/Puzzle/Board/Pieces/map2");
		// map2 starts at the screen centre (640, 360).
		Assert.Equal(new Vector3(640, 360, 0), map2.transform.position);

		Commands.Click(map1);
		Host.Wait(1);
		Assert.Equal(1, map1.GetComponent<SlidingPuzzlePiece>().position);
		Assert.False(PuzzleTests.Shown("PuzzleRoot/Canvas/SuccessPopup"));

		// After the slide, map2 holds position 2 and its x is 540 to one decimal place. Two
		// seconds are waited so the move can finish before the position and the popup are read.
		Commands.Click(map2);
		Host.Wait(2);
		Assert.Equal(2, map2.GetComponent<SlidingPuzzlePiece>().position);
		Assert.Equal(540, map2.transform.position.x, 1);
		Assert.True(PuzzleTests.Shown("PuzzleRoot/Canvas/SuccessPopup"));
		// Once the puzzle is won, the other pieces' buttons are switched off.
		Assert.False(map1.GetComponent<Button>().interactable);
	}

	[Fact]
	public void PuzzlePiecesLockInTheirPlacesAndWin()
	{
		TestEnv.Load("PuzzlePiecesWires");
		GridTile[] tiles = PuzzleTests.Find("PuzzleRoot/Puzzle/Board/Grid/Tiles").GetComponentsInChildren<GridTile>();
		string grid = "PuzzleRoot/Puzzle/Board/Grid/";

		// wire0 dropped on tile 1 is not its place, so it stays unlocked. Each wire i dropped on
		// tile i then locks and snaps to that tile's position.
		PuzzleTests.Drag(PuzzleTests.Find(grid + "wire0"), tiles[1].gameObject);
		Assert.False(PuzzleTests.Find(grid + "wire0").GetComponent<PuzzlePieceTileDrag>().LockedPosition);
		for (int i = 0; i < 4; i++)
		{
			PuzzleTests.Drag(PuzzleTests.Find(grid + "wire" + i), tiles[i].gameObject);
			Assert.True(PuzzleTests.Find(grid + "wire" + i).GetComponent<PuzzlePieceTileDrag>().LockedPosition);
			Assert.Equal(tiles[i].transform.position, PuzzleTests.Find(grid + "wire" + i).transform.position);
		}
		Host.Wait(1);
		Assert.True(PuzzleTests.Shown("PuzzleRoot/Canvas/SuccessPopup"));
	}

	[Fact]
	public void OnlyPartOfSolutionTilesCountAndAnySolutionWins()
	{
		TestEnv.Load("TurningTiles");
		TurningTiles game = PuzzleTests.Find("PuzzleRoot/Puzzle").GetComponent<TurningTiles>();
		TileData[] tiles = game.GetComponentsInChildren<TurningTile>().Select(t => t.tileData).ToArray();
		// Sets 3 and 4 differ only in tile 3 (90 against 0), and only set 3 wins. Sets 1 and 3
		// differ in tiles 0 and 2, yet both win.
		int[][] states = { new[] { 0, 0, 0, 90 }, new[] { 0, 0, 90, 0 }, new[] { 270, 0, 90, 90 }, new[] { 270, 0, 90, 0 } };
		bool[] wins = states.Select(angles =>
		{
			for (int i = 0; i < 4; i++)
			{
				tiles[i].rotateAngle = angles[i];
			}
			return game.VerifyMatching();
		}).ToArray();
		Assert.Equal(new[] { true, false, true, false }, wins);
	}

	[Fact]
	public void SlidingPuzzleMatchesWhenEveryPieceIsOnItsSprite()
	{
		TestEnv.Load("SlidingPuzzle");
		SlidingPuzzle game = PuzzleTests.Find("PuzzleRoot/Puzzle").GetComponent<SlidingPuzzle>();
		SlidingPuzzlePiece map2 = PuzzleTests.Find("PuzzleRoot/Puzzle/Board/Pieces/map2").GetComponent<SlidingPuzzlePiece>();
		Assert.False(game.VerifyMatching());
		// Setting map2 to position 2 makes every piece match. Moving map0 to position 3 breaks the
		// match again.
		map2.position = 2;
		Assert.True(game.VerifyMatching());
		PuzzleTests.Find("PuzzleRoot/Puzzle/Board/Pieces/map0").GetComponent<SlidingPuzzlePiece>().position = 3;
		Assert.False(game.VerifyMatching());
	}

	[Fact]
	public void ThePanelManagerShowsThePanelsItWasGiven()
	{
		GameObject go = new GameObject("Panels");
		// Unity holds back Awake and OnEnable of a component added to an inactive object until the
		// object is activated. Here they therefore run after the panel is already in the list.
		go.SetActive(false);
		MinigamePanelManager manager = go.AddComponent<MinigamePanelManager>();
		GameObject panel = new GameObject("Panel");
		panel.SetActive(false);
		manager.panels.Add(panel);
		go.SetActive(true);
		manager.ShowPanel(panel);
		Assert.True(panel.activeSelf);
	}
}
