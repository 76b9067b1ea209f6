// The grid minigames: each Puzzle reads Assets/Puzzles/Data/<id>.txt and plays under a PuzzleRoot.
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void TurningTiles()
	{
		SceneParts.Camera();
		TurningTiles game = BuildPuzzleRoot("TurningTiles_Gears").AddComponent<TurningTiles>();
		GameObject tile = GridPrefab("TurningTile");
		tile.AddComponent<Image>();
		tile.AddComponent<Button>().onClick.AddPersistentListener(tile.AddComponent<TurningTile>(), "OnTileClicked");
		game.tilePanel = GridTiles(game, GridBoard(game, "TurningTiles_Gears", tile), new Vector2(0.5f, 0.5f));
	}

	public static void SlidingPuzzle()
	{
		SceneParts.Camera();
		GameObject puzzle = BuildPuzzleRoot("SlidingPuzzle_Map");
		SlidingPuzzle game = puzzle.AddComponent<SlidingPuzzle>();
		game.pieceMovingManager = puzzle.AddComponent<PIeceMovingManager>();
		GameObject board = GridBoard(game, "SlidingPuzzle_Map", GridTilePrefab());
		game.tilePanel = GridTiles(game, board, new Vector2(0, 1));
		game.piecesPanel = GridPanel("Pieces", board, new Vector2(0, 1));
	}

	public static void PuzzlePiecesWires()
	{
		SceneParts.Camera();
		PuzzlePieces game = BuildPuzzleRoot("PuzzlePieces_Wires").AddComponent<PuzzlePieces>();
		PuzzlePieceTilePrefab();
		game.gridRT = GridPanel("Grid", GridBoard(game, "PuzzlePieces_Wires", GridTilePrefab()), new Vector2(0, 1));
		game.tilePanel = GridTiles(game, game.gridRT.gameObject, new Vector2(0, 1));
	}

	/// <summary>The data file, the tile prefab, and the board with its canvas and background.</summary>
	static GameObject GridBoard(Puzzle game, string id, GameObject tilePrefab)
	{
		game.file = new TextAsset(File.ReadAllText("Assets/Puzzles/Data/" + id + ".txt"));
		game.tilePrefab = tilePrefab;
		GameObject board = SceneParts.UI("Board", game.gameObject, 640, 360);
		game.canvas = board.AddComponent<Canvas>();
		game.minigameBg = SceneParts.UI("Background", board, 640, 360).AddComponent<Image>();
		return board;
	}

	/// <summary>The panel the tiles are laid out in (its GridLayoutGroup: 100 units a cell).</summary>
	static GameObject GridTiles(Puzzle game, GameObject parent, Vector2 pivot)
	{
		RectTransform tiles = GridPanel("Tiles", parent, pivot);
		game.gridLayout = tiles.gameObject.AddComponent<GridLayoutGroup>();
		return tiles.gameObject;
	}

	/// <summary>A 2x2 panel centred on the screen.</summary>
	static RectTransform GridPanel(string name, GameObject parent, Vector2 pivot)
	{
		RectTransform panel = SceneParts.UI(name, parent, 640 - 100 * (1 - 2 * pivot.x), 360 + 100 * (2 * pivot.y - 1)).GetComponent<RectTransform>();
		panel.pivot = pivot;
		panel.sizeDelta = new Vector2(200, 200);
		return panel;
	}

	static GameObject GridPrefab(string name)
	{
		GameObject prefab = Host.CreatePrefab(name);
		prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
		return prefab;
	}

	/// <summary>The tile of the editor and of the grids: GridTile, a click, its image and selection frame; top-left pivot as the pieces.</summary>
	static GameObject GridTilePrefab()
	{
		GameObject tile = GridPrefab("GridTile");
		tile.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
		tile.AddComponent<Image>();
		GridTile gridTile = tile.AddComponent<GridTile>();
		tile.AddComponent<Button>().onClick.AddPersistentListener(gridTile, "OnClick");
		gridTile.image = SceneParts.UI("Image", tile, 50, -50).AddComponent<Image>();
		gridTile.image.rectTransform.sizeDelta = new Vector2(100, 100);
		gridTile.select = SceneParts.UI("Select", tile, 50, -50);
		gridTile.select.AddComponent<Image>().color = Color.yellow;
		gridTile.select.SetActive(false);
		return tile;
	}

	/// <summary>"PuzzlePieceTile" as Resources holds it: a draggable image.</summary>
	static void PuzzlePieceTilePrefab()
	{
		GameObject piece = GridPrefab("PuzzlePieceTile");
		piece.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
		piece.AddComponent<Image>();
		piece.AddComponent<PuzzlePieceTileDrag>();
		Host.RegisterPrefab("PuzzlePieceTile", piece);
	}
}
