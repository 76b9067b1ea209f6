/*
 * Gives the minigame editor its own asset folder, filled with copies of the TurningTiles_Gears
 * images. The tests then drive the MinigameEditor scene by typing into fields and clicking
 * buttons. After each export they read the JSON back from Assets/Puzzles/Data, and they check that
 * loading it restores the grids and pieces. Dispose deletes both the folder and the exported file
 * after every test. The last test round-trips MinigameData through Json without the scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorrorio.MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The minigame editor, on a minigame folder of its own that the test removes with its export.</summary>
[Collection("engine")]
public class MinigameEditorTests : IDisposable
{
	const string Id = "EditorTest";
	const string Folder = "Assets/Puzzles/Resources/MinigameAssets/" + Id;
	const string Exported = "Assets/Puzzles/Data/" + Id + ".txt";
	const string Ed = "MinigameEditor/";

	public MinigameEditorTests()
	{
		TestEnv.Start();
		// Copying with overwrite lets the constructor succeed even when the folder already holds
		// these files.
		Directory.CreateDirectory(Folder);
		foreach (string png in Directory.GetFiles("Assets/Puzzles/Resources/MinigameAssets/TurningTiles_Gears"))
		{
			File.Copy(png, Path.Combine(Folder, Path.GetFileName(png)), true);
		}
	}

	public void Dispose()
	{
		// The delete is recursive. File.Delete does not throw when no export was written.
		Directory.Delete(Folder, true);
		File.Delete(Exported);
	}

	static void StartEdit(string kind, string id, int rows, int solutions)
	{
		TestEnv.Load("MinigameEditor", 1);
		// Columns is always 2, so rows 2 gives the four tiles that the tests index 0 to 3.
		Commands.Run("type " + Ed + "ControlPanel/ID " + id, "type " + Ed + "ControlPanel/Name Test", "type " + Ed + "ControlPanel/Rows " + rows,
			"type " + Ed + "ControlPanel/Columns 2", "type " + Ed + "ControlPanel/Solutions " + solutions);
		// kind can name several mode toggles separated by spaces, and they are clicked in order.
		// "TurningTiles" alone clicks none.
		if (kind != "TurningTiles")
		{
			Commands.Run(kind.Split(' ').Select(k => "click " + Ed + "ControlPanel/" + k).ToArray());
		}
		Commands.Run("click " + Ed + "ControlPanel/Start");
	}

	static void Run(params string[] clicks)
	{
		Commands.Run(clicks.Select(c => "click " + Ed + c).ToArray());
	}

	static GridTile[] Tiles(string grid)
	{
		return PuzzleTests.Find(Ed + grid).GetComponentsInChildren<GridTile>();
	}

	static Dictionary<string, object> ExportedJson()
	{
		return (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Exported));
	}

	static Dictionary<string, object> Tile(Dictionary<string, object> json, string grid, int position)
	{
		// JSON object keys are strings, so the tile position is looked up by its text, such as
		// "3".
		return (Dictionary<string, object>)((Dictionary<string, object>)((Dictionary<string, object>)json["allTileData"])[grid])[position.ToString()];
	}

	[Fact]
	public void MakeExportAndLoadTurningTilesAndPuzzlePieces()
	{
		StartEdit("TurningTiles", Id, 2, 2);
		GridTile[] tiles = Tiles("GridPanel/Grid");
		Assert.Equal(4, tiles.Length);
		// The asset panel starts on "bg". One Next then selects gear0.
		Assert.Equal("bg", PuzzleTests.Find(Ed + "AssetPanel/Name").GetComponent<Text>().text);
		Commands.Click(tiles[0].gameObject);
		Run("AssetPanel/Next", "AssetPanel/Assign", "TileInfoPanel/Rotate", "TileInfoPanel/Rotate");
		Commands.Click(tiles[3].gameObject);
		// Two Previous steps from gear0 give gear3. CanRotate is then cleared on tile 3 before the
		// editor switches to the Solution1 grid.
		Run("AssetPanel/Previous", "AssetPanel/Previous", "AssetPanel/Assign", "TileInfoPanel/CanRotate", "GridPanel/Solution1");
		Commands.Click(tiles[0].gameObject);
		// On Solution1, one Rotate gives tile 0 an angle of 90 while Starting keeps 180.
		// PartOfSolution clears isPartOfSolution there only.
		Run("TileInfoPanel/Rotate", "TileInfoPanel/PartOfSolution", "GridPanel/Starting");
		Commands.Click(tiles[3].gameObject);
		// Back on Starting, this Rotate is what gives tile 3 its exported 90.
		Run("TileInfoPanel/Rotate", "ControlPanel/Export");

		Dictionary<string, object> json = ExportedJson();
		Assert.Equal(new[] { "Starting", "Solution1", "Solution2" }, ((Dictionary<string, object>)json["allTileData"]).Keys);
		Assert.Equal(new object[] { "gear0", 180L, true, true }, new[] { "textureName", "rotateAngle", "canRotate", "isPartOfSolution" }.Select(k => Tile(json, "Starting", 0)[k]));
		Assert.Equal(new object[] { "gear3", 90L, false }, new[] { "textureName", "rotateAngle", "canRotate" }.Select(k => Tile(json, "Starting", 3)[k]));
		Assert.Equal(new object[] { "gear0", 90L, false }, new[] { "textureName", "rotateAngle", "isPartOfSolution" }.Select(k => Tile(json, "Solution1", 0)[k]));
		// Solution2 was never opened, yet its tile 3 carries gear3 in the export.
		Assert.Equal("gear3", Tile(json, "Solution2", 3)["textureName"]);

		TestEnv.Start();
		TestEnv.Load("MinigameEditor", 1);
		Commands.Run("type " + Ed + "ControlPanel/ID " + Id);
		Run("ControlPanel/Load");
		tiles = Tiles("GridPanel/Grid");
		// Only tiles 0 and 3 were given a texture, so tiles 1 and 2 load with no sprite.
		Assert.Equal(new[] { "gear0", null, null, "gear3" }, tiles.Select(t => t.image.sprite?.name));
		Assert.Equal(180f, Mathf.Round(tiles[0].image.transform.eulerAngles.z));
		Assert.True(PuzzleTests.Shown(Ed + "GridPanel/Solution2"));
		Assert.False(PuzzleTests.Shown(Ed + "GridPanel/Solution3"));
		Commands.Click(tiles[1].gameObject);
		Run("AssetPanel/Assign");
		// Assigning to a tile that loaded empty must log no exception.
		Assert.DoesNotContain(TestEnv.Logs, line => line.StartsWith("Exception"));

		StartEdit("PuzzlePieces", Id, 2, 0);
		tiles = Tiles("PuzzleGrid/Pieces/Grid");
		string pieces = Ed + "PuzzleGrid/Pieces/";
		for (int i = 0; i < 4; i++)
		{
			// Piece i goes to screen point (800 + 100·i, 300) for the start layout, so gear1
			// starts at (900, 300).
			PuzzleTests.Drag(PuzzleTests.Find(pieces + "gear" + i), 800 + 100 * i, 300);
		}
		Run("ControlPanel/SaveStart");
		for (int i = 0; i < 4; i++)
		{
			// For the solution, piece i is dropped on tile 3 − i, so gear1 lies on tile 2.
			PuzzleTests.Drag(PuzzleTests.Find(pieces + "gear" + i), tiles[3 - i].gameObject);
		}
		Run("ControlPanel/SaveSolution", "ControlPanel/Export");
		json = ExportedJson();
		Assert.Null(json["allTileData"]);
		Dictionary<string, object> start = (Dictionary<string, object>)((Dictionary<string, object>)json["PiecesStart"])["gear1"];
		Dictionary<string, object> solution = (Dictionary<string, object>)((Dictionary<string, object>)json["PiecesSolution"])["gear1"];
		// Pieces are stored in a different frame from the screen: gear1's start point (900, 300)
		// is exported as (360, −160).
		Assert.Equal(new object[] { 360L, -160L, 0L, -100L }, new[] { start["x"], start["y"], solution["x"], solution["y"] });

		TestEnv.Start();
		TestEnv.Load("MinigameEditor", 1);
		Commands.Run("type " + Ed + "ControlPanel/ID " + Id);
		Run("ControlPanel/Load");
		// After the load, pieces sit at their solution places and the PuzzlePieces toggle is on.
		// ShowStart moves gear1 back to (900, 300).
		Assert.Equal(Tiles("PuzzleGrid/Pieces/Grid")[2].transform.position, PuzzleTests.Find(pieces + "gear1").transform.position);
		Assert.True(PuzzleTests.Find(Ed + "ControlPanel/PuzzlePieces").GetComponent<Toggle>().isOn);
		Run("ControlPanel/ShowStart");
		Assert.Equal(new Vector3(900, 300, 0), PuzzleTests.Find(pieces + "gear1").transform.position);
	}

	[Fact]
	public void StartNeedsAnIdWithAFolderAndRowsAndColumns()
	{
		string[] messages = new[] { "", "NoSuchFolder", Id }.Select(id =>
		{
			// The three cases are an empty id, an id with no folder, and the real id with 0 rows.
			// Each one leaves the grid panel hidden and Start clickable, and shows its message.
			StartEdit("TurningTiles", id, id == Id ? 0 : 2, 1);
			Assert.False(PuzzleTests.Shown(Ed + "GridPanel"));
			Assert.True(PuzzleTests.Find(Ed + "ControlPanel/Start").GetComponent<Button>().interactable);
			return PuzzleTests.Find(Ed + "MessagePanel/Text").GetComponent<Text>().text;
		}).ToArray();
		Assert.Equal(new[] { "The id can't be empty", "There is no folder call NoSuchFolder in the asset folder", "Rows must be higher than 1" }, messages);
	}

	[Fact]
	public void ExportKeepsOnlyTheGridsTheSolutionsNeed()
	{
		// Both toggles are clicked, PuzzlePieces first, and the export's type is TurningTiles.
		// With one solution, only Starting and Solution1 are kept, and the piece entries are null.
		StartEdit("PuzzlePieces TurningTiles", Id, 2, 1);
		Run("ControlPanel/Export");
		Dictionary<string, object> json = ExportedJson();
		Assert.Equal((long)MinigameType.TurningTiles, json["type"]);
		Assert.Equal(new[] { "Starting", "Solution1" }, ((Dictionary<string, object>)json["allTileData"]).Keys);
		Assert.Null(json["PiecesStart"]);
		Assert.Null(json["PiecesSolution"]);
	}

	[Fact]
	public void MinigameDataRoundTripsThroughJson()
	{
		MinigameData data = new MinigameData { ID = "m1", name = "Gears", type = MinigameType.PuzzlePieces, rows = 2, columns = 3, solutions = 1, backgroundImage = "m1bg", scaleFactorGid = 0.5f };
		data.PiecesStart = new Dictionary<string, Vector2> { { "a", new Vector2(1.5f, -2) } };
		data.allTileData = new Dictionary<GridType, Dictionary<int, TileData>> { { GridType.Solution2, new Dictionary<int, TileData> { { 4, new TileData { position = 4, x = 1, y = 1, rotateAngle = 270, textureName = "t", canRotate = false } } } } };
		string json = Json.Serialize(data.ToDictionary());
		MinigameData back = new MinigameData((Dictionary<string, object>)Json.Deserialize(json));
		// Serializing the rebuilt data must give the same string, so every field and the
		// enum-keyed tile grids survive. PiecesSolution was never set and comes back null.
		Assert.Equal(json, Json.Serialize(back.ToDictionary()));
		Assert.Equal(MinigameType.PuzzlePieces, back.type);
		Assert.Equal(new Vector2(1.5f, -2), back.PiecesStart["a"]);
		Assert.Null(back.PiecesSolution);
		Assert.Equal(270, back.allTileData[GridType.Solution2][4].rotateAngle);
	}
}
