// The minigame editor: MinigameEditing with its panels, wired as a designer would.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void MinigameEditor()
	{
		// The editor's panels hang off one canvas root that carries MinigameEditing. Each panel's
		// controller is stored on MinigameEditing's public fields as it is created.
		SceneParts.Camera();
		GameObject root = SceneParts.UI("MinigameEditor", null, 640, 360);
		root.AddComponent<Canvas>();
		MinigameEditing editing = root.AddComponent<MinigameEditing>();
		PuzzlePieceTilePrefab();
		// The same tile prefab is shared by the grid panel and the puzzle grid.
		GameObject tilePrefab = GridTilePrefab();

		GameObject controlGo = SceneParts.UI("ControlPanel", root, 120, 400);
		ControlPanelController control = editing.controlPanelController = controlGo.AddComponent<ControlPanelController>();
		// EditorText, EditorButton and EditorToggle take x from the parent's world position, so
		// each panel's widgets line up in one column at the panel's x, and only y is given.
		control.minigameName = EditorText("Name", controlGo, 650, "");
		control.minigameID = EditorText("ID", controlGo, 620, "");
		control.rows = EditorText("Rows", controlGo, 590, "");
		control.columns = EditorText("Columns", controlGo, 560, "");
		control.solution = EditorText("Solutions", controlGo, 530, "");
		// solutionsGo is the object of the solution text itself, not a separate container.
		control.solutionsGo = control.solution.gameObject;
		ToggleGroup kinds = controlGo.AddComponent<ToggleGroup>();
		// All three kind toggles share one ToggleGroup, TurningTiles starts on, and each passes
		// itself to OnMinigameTypeChange.
		control.toggleTurningTiles = EditorToggle("TurningTiles", controlGo, 500, true, control, "OnMinigameTypeChange", kinds);
		control.togglePuzzlePieces = EditorToggle("PuzzlePieces", controlGo, 470, false, control, "OnMinigameTypeChange", kinds);
		control.toggleSlidingPuzzle = EditorToggle("SlidingPuzzle", controlGo, 440, false, control, "OnMinigameTypeChange", kinds);
		control.startBtn = EditorButton("Start", controlGo, 400, control, "OnStartClick");
		// The ID text component is the argument, so LoadData is handed the field rather than its
		// text at build time.
		EditorButton("Load", controlGo, 370, editing, "LoadData", control.minigameID);
		EditorButton("SaveStart", controlGo, 340, control, "OnSaveStartingClick");
		EditorButton("SaveSolution", controlGo, 310, control, "OnSaveSolutionClick");
		EditorButton("ShowStart", controlGo, 280, editing, "ShowPuzzlePiecesStartState");
		EditorButton("ShowSolution", controlGo, 250, editing, "ShowPuzzlePiecesSolutionState");
		EditorButton("Export", controlGo, 220, editing, "ExportData");

		GameObject gridGo = SceneParts.UI("GridPanel", root, 640, 400);
		GridPanelController grid = editing.gridPanelController = gridGo.AddComponent<GridPanelController>();
		grid.tilePrefab = tilePrefab;
		grid.background = SceneParts.UI("Background", gridGo, 640, 400);
		grid.background.AddComponent<Image>();
		grid.gridContainer = SceneParts.UI("Grid", gridGo, 640, 400);
		grid.gridContainer.AddComponent<GridLayoutGroup>();
		ToggleGroup grids = gridGo.AddComponent<ToggleGroup>();
		// The starting toggle and the five solution toggles share one group. Solution toggles sit
		// at y 110, 80, 50, 20 and -10.
		grid.starting = EditorToggle("Starting", gridGo, 140, true, grid, "OnSolutionChange", grids).gameObject;
		for (int i = 1; i <= 5; i++)
		{
			// The list is not created here, so grid.solutions must already hold a list when the
			// component is added.
			grid.solutions.Add(EditorToggle("Solution" + i, gridGo, 140 - 30 * i, false, grid, "OnSolutionChange", grids).gameObject);
		}
		grid.scaleSlider = SceneParts.UI("ScaleSlider", gridGo, 640, 660).AddComponent<Scrollbar>();
		// A Scrollbar serves as the scale slider, and each value change goes to UpdateScaling.
		grid.scaleSlider.onValueChanged.AddPersistentListener(grid, "UpdateScaling");
		EditorButton("ScaleGrid", gridGo, 630, grid, "ScaleGrid");
		EditorButton("ScaleBackground", gridGo, 600, grid, "ScaleBg");
		// The grid, asset, tile-info and puzzle panels start inactive; only the control and
		// message panels are visible at first.
		gridGo.SetActive(false);

		GameObject assetGo = SceneParts.UI("AssetPanel", root, 1120, 560);
		AssetPanelController asset = editing.assetPanelController = assetGo.AddComponent<AssetPanelController>();
		asset.image = SceneParts.UI("Image", assetGo, 1120, 620).AddComponent<Image>();
		asset.imageName = EditorText("Name", assetGo, 560, "");
		EditorButton("Previous", assetGo, 530, asset, "OnPreviousClick");
		EditorButton("Next", assetGo, 500, asset, "OnNextClick");
		EditorButton("Assign", assetGo, 470, asset, "OnAssignClick");
		assetGo.SetActive(false);

		GameObject tileGo = SceneParts.UI("TileInfoPanel", root, 1120, 260);
		TileInfoPanelController tile = editing.tileInfoPanelController = tileGo.AddComponent<TileInfoPanelController>();
		tile.position = EditorText("Position", tileGo, 400, "");
		tile.x = EditorText("X", tileGo, 370, "");
		tile.y = EditorText("Y", tileGo, 340, "");
		tile.imageName = EditorText("ImageName", tileGo, 310, "");
		tile.tileImage = SceneParts.UI("TileImage", tileGo, 1120, 260).AddComponent<Image>();
		// No group is passed, so the rotate and part-of-solution toggles act independently; both
		// start on.
		tile.rotateToggle = EditorToggle("CanRotate", tileGo, 200, true, tile, "OnCanRotateSelect");
		tile.partOfSolutionToggle = EditorToggle("PartOfSolution", tileGo, 170, true, tile, "OnIsPartOfSolutionSelect");
		EditorButton("Rotate", tileGo, 140, editing, "RotateEditorTile");
		tileGo.SetActive(false);

		GameObject puzzleGo = SceneParts.UI("PuzzleGrid", root, 640, 400);
		PuzzleGridController puzzle = editing.puzzleGridController = puzzleGo.AddComponent<PuzzleGridController>();
		puzzle.baseTile = tilePrefab;
		puzzle.bg = GridPanel("Bg", puzzleGo, new Vector2(0, 1)).gameObject.AddComponent<Image>();
		puzzle.piecesContainer = GridPanel("Pieces", puzzleGo, new Vector2(0, 1));
		// Bg and Pieces are siblings under the puzzle panel, while the grid container is nested
		// inside Pieces.
		puzzle.gridContainer = GridPanel("Grid", puzzle.piecesContainer.gameObject, new Vector2(0, 1)).gameObject;
		// The fixed-column constraint is chosen here, but the column count itself is not set.
		puzzle.gridContainer.AddComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		puzzleGo.SetActive(false);

		GameObject messageGo = SceneParts.UI("MessagePanel", root, 640, 40);
		editing.messagePanelController = messageGo.AddComponent<MessagePanelController>();
		// The message object carries both a Text and a LocalizedText.
		editing.messagePanelController.textField = EditorText("Text", messageGo, 40, "").gameObject.AddComponent<LocalizedText>();
	}

	static Text EditorText(string name, GameObject parent, float y, string text)
	{
		Text label = SceneParts.UI(name, parent, parent.transform.position.x, y).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button EditorButton(string name, GameObject parent, float y, Object target, string method, object argument = null)
	{
		Button button = SceneParts.Button(SceneParts.UI(name, parent, parent.transform.position.x, y), target, method, argument);
		// The label is a child at the button's height and shows the button's name as plain, not
		// localized, text.
		EditorText("Label", button.gameObject, y, name);
		return button;
	}

	/// <summary>A toggle that reports itself to target.method when it changes, in group when one is given.</summary>
	static Toggle EditorToggle(string name, GameObject parent, float y, bool on, Object target, string method, ToggleGroup group = null)
	{
		GameObject go = SceneParts.UI(name, parent, parent.transform.position.x, y);
		go.AddComponent<Image>();
		// The Image is added first, and the toggle starts in the given state before its listener
		// is attached.
		Toggle toggle = go.AddComponent<Toggle>();
		toggle.isOn = on;
		toggle.group = group;
		// The toggle itself is the listener argument, so one method can serve several toggles and
		// tell them apart.
		toggle.onValueChanged.AddPersistentListener(target, method, toggle);
		return toggle;
	}
}
