using Lorrorio.MiniJSON;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class handles all of the logic for the minigame editing mode.
/// </summary>
public class MinigameEditing : MonoBehaviour
{
    /// <summary>
    /// All the serialized variables you need to set.
    /// </summary>
    public GridPanelController gridPanelController;
    public AssetPanelController assetPanelController;
    public TileInfoPanelController tileInfoPanelController;
    public PuzzleGridController puzzleGridController;
    public MessagePanelController messagePanelController;
    public ControlPanelController controlPanelController;
    /// <summary>
    /// the current matrix the player is editing
    /// </summary>
    private GridType _activeGrid;

    /// <summary>
    /// The current editor tiles the player last clicked on
    /// </summary>
    private GridTile _selectedTile;

    /// <summary>
    /// The current puzzle's data
    /// </summary>
    private MinigameData _minigameData;

    /// <summary>
    /// Starts the edit based on a data object
    /// </summary>
    /// <param name="data">The puzzle data to set up the editor</param>
    public void StartEdit(MinigameData data)
    {
        //If the data is valid, create the dictionnaries based on the grid type.
        if (ValidateStarting(data))
        {
            // Once a valid start is made, the button is disabled. A second start would rebuild
            // every grid with fresh TileData and lose all edits.
            controlPanelController.startBtn.interactable = false;
            _minigameData = data;
            // This must run after _minigameData is assigned and before the Generate calls, because
            // GenerateGridPanel reads allTileData[GridType.Starting].
            CreateDictionnaries();

            //Generate the required data based on the minigame type
            if (data.type == MinigameType.TurningTiles || data.type == MinigameType.SlidingPuzzle)
            {
                GenerateGridPanel();
                GenerateAssetPanel();
                GenerateTilePanel();
            }
            else if (data.type == MinigameType.PuzzlePieces)
            {
                GeneratePuzzleGrid();
            }

            GenerateMessagePanel();
            // This matches the grid just drawn, so tile clicks read from and write to the Starting
            // dictionary.
            _activeGrid = GridType.Starting;
        }
    }

    /// <summary>
    /// Updates all the informaion about the Grid based on the _minigameData
    /// </summary>
    public void GenerateGridPanel()
    {
        gridPanelController.gameObject.SetActive(true);
        gridPanelController.DrawGrid(_minigameData.rows, _minigameData.columns);
        gridPanelController.AssignTileData(_minigameData.rows, _minigameData.columns,
            _minigameData.allTileData[GridType.Starting], _minigameData.ID);
        gridPanelController.HandleSolutionsDisplay(_minigameData.solutions);
    }

    /// <summary>
    /// Updates all the information about the Asset panel based on the _minigameData
    /// </summary>
    public void GenerateAssetPanel()
    {
        assetPanelController.gameObject.SetActive(true);
        assetPanelController.LoadResources(_minigameData.ID);
    }

    /// <summary>
    /// Shows the Message panel
    /// </summary>
    public void GenerateMessagePanel()
    {
        messagePanelController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Updates all the information about the Tile panel based on the _minigameData
    /// </summary>
    public void GenerateTilePanel()
    {
        tileInfoPanelController.gameObject.SetActive(true);
    }
    /// <summary>
    /// Handles a clicked tile in the grid panel
    /// </summary>
    /// <param name="tile">The tile the player clicked</param>
    public void OnTileClicked(GridTile tile)
    {
        //Update the backgorund to unselected if we haven't selected a tile yet.
        if (_selectedTile)
        {
            _selectedTile.Selected(false);
        }

        //Update the background of the tile
        _selectedTile = tile;
        _selectedTile.Selected(true);

        //Update the tile panel editor
        tileInfoPanelController.OnTileClicked(_minigameData.allTileData[_activeGrid][_selectedTile.tileData.position]);
    }

    /// <summary>
    /// Handles a clicked asset in the asset panel
    /// </summary>
    /// <param name="sp">The sprite for the clicked asset</param>
    public void OnAssignClicked(Sprite sp)
    {
        if (!_selectedTile)
        {
            return;
        }

        //Update the tile data
        _selectedTile.tileData.textureName = sp.name;
        tileInfoPanelController.OnTileClicked(_minigameData.allTileData[_activeGrid][_selectedTile.tileData.position]);

        //Update the tile texture
        _selectedTile.image.sprite = sp;
        _selectedTile.image.enabled = true;

        //If the mode is turning tiles, the sprites need to be updated for all grids of solution 
        if (_minigameData.type == MinigameType.TurningTiles)
        {
            //Update the minigame data
            GridType[] types = (GridType[])Enum.GetValues(typeof(GridType));
            // In TurningTiles mode the image is written into every grid the data holds (export
            // trims the unused ones), so all grids share one picture. Rotation, canRotate and
            // isPartOfSolution are still stored only in the active grid.
            for (int i = 0; i < types.Length; i++)
            {
                if (_minigameData.allTileData.ContainsKey(types[i]))
                {
                    _minigameData.allTileData[types[i]][_selectedTile.tileData.position].textureName = sp.name;
                }
            }
        }
        else
        {
            _minigameData.allTileData[_activeGrid][_selectedTile.tileData.position].textureName = sp.name;
        }

        //Reassign the tile editor data to the grid tile
        ReAssignTileData();
    }

    /// <summary>
    /// Rotates an editor tile 90 degrees when clicked
    /// </summary>
    public void RotateEditorTile()
    {
        if (!_selectedTile)
        {
            return;
        }

        //Rotate the tile
        _selectedTile.Rotate();
        // Adding 90 and wrapping at 360 keeps the angle in {0, 90, 180, 270}; for example, 270 +
        // 90 becomes 0.
        _selectedTile.tileData.rotateAngle += 90;

        //never rotate ut of bounds
        if (_selectedTile.tileData.rotateAngle >= 360)
        {
            _selectedTile.tileData.rotateAngle = 0;
        }

        //update the minigame data.
        _minigameData.allTileData[_activeGrid][_selectedTile.tileData.position].rotateAngle = _selectedTile.tileData.rotateAngle;
        ReAssignTileData();
    }

    /// <summary>
    /// Toggles the Matrix for dispaly based on which panel button is clicked
    /// </summary>
    /// <param name="type">the solution the player wants to edit</param>
    public void UpdateActiveGrid(GridType type)
    {
        _activeGrid = type;
        // The panel is redrawn from the chosen grid's own dictionary, so each solution shows its
        // own rotations and flags.
        ReAssignTileData();
    }

    /// <summary>
    /// Updates the last tile rotation bool based on a toggle in the tile editor panel
    /// </summary>
    /// <param name="value">The rotation bool</param>
    public void OnCanRotateSelected(bool value)
    {
        // The toggle can fire before any tile is clicked. The redraw still runs in that case.
        if (_selectedTile)
        {
            _selectedTile.tileData.canRotate = value;
            _minigameData.allTileData[_activeGrid][_selectedTile.tileData.position].canRotate = value; 
        }

        ReAssignTileData();
    }

    /// <summary>
    /// Updates if the last selected tile is part of the solution based on a toggle in the tile editor panel
    /// </summary>
    /// <param name="value">The solution bool</param>
    public void OnIsPartOfSolutionSelected(bool value)
    {
        if (_selectedTile)
        {
            _selectedTile.tileData.isPartOfSolution = value;
            _minigameData.allTileData[_activeGrid][_selectedTile.tileData.position].isPartOfSolution = value;
        }

        ReAssignTileData();
    }

    /// <summary>
    /// Updates the minigame data which holds the scale factor for the tile size
    /// </summary>
    /// <param name="value">The new scale factor</param>
    public void OnGridScaled(float value)
    {
        _minigameData.scaleFactorGid = value;
    }

    /// <summary>
    /// Updates the minigame data which holds the scale factor for the background tiles size
    /// </summary>
    /// <param name="value">The new scale factor</param>
    public void OnBackgroundScaled(float value)
    {
        _minigameData.scaleFactorBackground = value;
    }
    /// <summary>
    /// Reassigns all the tile data to the grid tiles
    /// This is base on when a value is changed by the player, and should be updated on screen for
    /// immediate feedback.
    /// </summary>
    private void ReAssignTileData()
    {
        gridPanelController.AssignTileData(_minigameData.rows, _minigameData.columns,
            _minigameData.allTileData[_activeGrid], _minigameData.ID);
    }

    /// <summary>
    /// Handles the generating of the static version of the puzzle for the loaded data
    /// </summary>
    public void GeneratePuzzleGrid()
    {
        puzzleGridController.gameObject.SetActive(true);
        
        //Adjust the layout of the grid mased on the rows and column
        puzzleGridController.AdjustGridLayout(_minigameData.columns, _minigameData.rows);
        // DrawGrid takes the total cell count, so 3 rows by 4 columns gives 12. AdjustGridLayout
        // takes columns first.
        puzzleGridController.DrawGrid(_minigameData.rows * _minigameData.columns);
        puzzleGridController.CreateAssetPrefabs(_minigameData.ID);
    }
    /// <summary>
    /// Loads the data from a puzzle file name.
    /// </summary>
    /// <param name="textfield">The textfield that holds the file name</param>
    public void LoadData(Text textfield)
    {
        //Read the data from a txt file in the forlder 'data'
        StreamReader reader = new StreamReader(Application.dataPath + "/Puzzles/Data/" + textfield.text + ".txt");
        // The whole JSON is expected on one line. ExportData writes it with WriteLine, so ReadLine
        // reads all of it back.
        string json = reader.ReadLine();
        reader.Close();

        //Deserialize the data back into a MinigameData object.
        Dictionary<string, object> rawData = (Dictionary<string, object>)Json.Deserialize(json);
        // Tile dictionaries now come from the file instead of CreateDictionnaries, so only the
        // grids that survived trimming at export are present.
        _minigameData = new MinigameData(rawData);
        controlPanelController.OnReload(_minigameData);

        //Generate the required data based on the minigame type
        if (_minigameData.type == MinigameType.TurningTiles || _minigameData.type == MinigameType.SlidingPuzzle)
        {
            GenerateGridPanel();
            GenerateAssetPanel();
            GenerateTilePanel();
            // The active grid is reset only for grid-based types, because PuzzlePieces has no
            // tile grid.
            _activeGrid = GridType.Starting;
        }
        else if (_minigameData.type == MinigameType.PuzzlePieces)
        {
            GeneratePuzzleGrid();
        }

        GenerateMessagePanel();

        //Reposition the puzzle pieces if need be.
        if(_minigameData.type == MinigameType.PuzzlePieces || _minigameData.type == MinigameType.SlidingPuzzle)
        {
            Piece[] pieces = FindObjectsOfType<Piece>();
            for (int i = 0; i < pieces.Length; i++)
            {
                //The intro piece keeps its position
                if (pieces[i].name != "intro")
                {
                    pieces[i].gameObject.GetComponent<RectTransform>().anchoredPosition = _minigameData.PiecesSolution[pieces[i].name]; 
                }
            }
        }
    }

    /// <summary>
    /// Shows the _MinigameData.PiecesStart data onto the siplay.
    /// </summary>
    public void ShowPuzzlePiecesStartState()
    {
        Piece[] pieces = FindObjectsOfType<Piece>();
        for (int i = 0; i < pieces.Length; i++)
        {
            // Unlike LoadData, this excludes no piece, so "intro" must also have a key in
            // PiecesStart.
            pieces[i].gameObject.GetComponent<RectTransform>().anchoredPosition = _minigameData.PiecesStart[pieces[i].name];
        }
    }

    /// <summary>
    /// Shows the _MinigameData.PiecesSolution data onto the siplay.
    /// </summary>
    public void ShowPuzzlePiecesSolutionState()
    {
        Piece[] pieces = FindObjectsOfType<Piece>();
        for (int i = 0; i < pieces.Length; i++)
        {
            // Every piece, including "intro", must have a key in PiecesSolution.
            pieces[i].gameObject.GetComponent<RectTransform>().anchoredPosition = _minigameData.PiecesSolution[pieces[i].name];
        }
    }

    /// <summary>
    /// Exports the minigame data as a dic and then serializes it into a text file with a name
    /// equal to the minigame ID.
    /// </summary>
    public void ExportData()
    {
        if (ValidateExport(_minigameData))
        {
            // TrimDictionaries changes the live _minigameData, not a copy, so the removed grids
            // and nulled fields stay gone for the rest of this editing session.
            TrimDictionaries();
            string serializeString = Json.Serialize(_minigameData.ToDictionary());
            
            // The file is named by ID in the folder LoadData reads from. StreamWriter(path)
            // overwrites an existing file with the same ID.
            StreamWriter writer = new StreamWriter(Application.dataPath + "/Puzzles/Data/" + _minigameData.ID + ".txt");
            writer.WriteLine(serializeString);
            writer.Close();
        }
    }

    /// <summary>
    /// Creates a 3D dictionnary { TileType, { position, tiledata} }
    /// This is how we will keep track of 4 solution and it's tile data
    /// </summary>
    private void CreateDictionnaries()
    {
        // There is one position-to-TileData dictionary per GridType value, all filled to the same
        // rows x columns size.
        _minigameData.allTileData = new Dictionary<GridType, Dictionary<int, TileData>>();
        var types = Enum.GetValues(typeof(GridType));
        for (int i = 0; i < types.Length; i++)
        {
            GridType ty = (GridType)types.GetValue(i);
            _minigameData.allTileData[ty] = new Dictionary<int, TileData>();
        }

        //For each grid type, fill all the index data from the Minigame rows and columns.
        for (int i = 0; i < types.Length; i++)
        {
            GridType ty = (GridType)types.GetValue(i);
            int position = 0;
            for (int r = 0; r < _minigameData.rows; r++)
            {
                for (int c = 0; c < _minigameData.columns; c++)
                {
                    // Positions are row-major: position = r * columns + c, so with 3 columns the
                    // tile at row 1, column 2 gets 5. x holds the column and y the row.
                    _minigameData.allTileData[ty][position] = new TileData();
                    _minigameData.allTileData[ty][position].position = position;
                    _minigameData.allTileData[ty][position].x = c;
                    _minigameData.allTileData[ty][position].y = r;

                    position++;
                }
            }
        }
    }

    /// <summary>
    /// The minigame geenrates all the dictionnaries at the start.
    /// if some solution are not necessary, we remove them from the file export
    /// </summary>
    private void TrimDictionaries()
    {
        if (_minigameData.type == MinigameType.TurningTiles || _minigameData.type == MinigameType.SlidingPuzzle)
        {
            // Solutions = N keeps Starting and the solution grids up to N. Any other value (0, or
            // 5 and above) removes nothing.
            switch (_minigameData.solutions)
            {
                case 1:
                    _minigameData.allTileData.Remove(GridType.Solution2);
                    _minigameData.allTileData.Remove(GridType.Solution3);
                    _minigameData.allTileData.Remove(GridType.Solution4);
                    _minigameData.allTileData.Remove(GridType.Solution5);
                    break;
                case 2:
                    _minigameData.allTileData.Remove(GridType.Solution3);
                    _minigameData.allTileData.Remove(GridType.Solution4);
                    _minigameData.allTileData.Remove(GridType.Solution5);
                    break;
                case 3:
                    _minigameData.allTileData.Remove(GridType.Solution4);
                    _minigameData.allTileData.Remove(GridType.Solution5);
                    break;
                case 4:
                    _minigameData.allTileData.Remove(GridType.Solution5);
                    break;
                default:
                    break;
            }

            // Grid-based types never use piece positions, and PuzzlePieces never uses the tile
            // grid, so the unused half is left out of the file.
            _minigameData.PiecesStart = null;
            _minigameData.PiecesSolution = null;
        }

        if (_minigameData.type == MinigameType.PuzzlePieces)
        {
            _minigameData.allTileData = null;
        }
    }

    /// <summary>
    /// Goes through the tile data held in the dictionnaries
    /// </summary>
    private void LogDictionnaries()
    {
        var types = Enum.GetValues(typeof(GridType));
        for (int j = 0; j < types.Length; j++)
        {
            GridType ty = (GridType)types.GetValue(j);
            if (_minigameData.allTileData.ContainsKey(ty))
            {
                foreach (KeyValuePair<int, TileData> kvp in _minigameData.allTileData[ty])
                {

                }
            }
        }
    }

    /// <summary>
    /// Validate the puzzle starting data.
    /// </summary>
    /// <param name="data">the puzzle data</param>
    /// <returns>if the data is valid</returns>
    private bool ValidateStarting(MinigameData data)
    {
        //The id can't empty
        if (string.IsNullOrEmpty(data.ID))
        {
            messagePanelController.ShowMessage("The id can't be empty");
            return false;
        }

        //The folder must exist in the resource folder
        if (!Directory.Exists("Assets/Puzzles/Resources/MinigameAssets/" + data.ID))
        {
            messagePanelController.ShowMessage("There is no folder call " + data.ID + " in the asset folder");
            return false;
        }

        //Rows must be positive
        if (data.rows < 1)
        {
            messagePanelController.ShowMessage("Rows must be higher than 1");
            return false;
        }

        //Column must be positive
        if (data.columns < 1)
        {
            messagePanelController.ShowMessage("Columns must be higher than 1");
            return false;
        }

        //Solutions must be positive
        if (data.type == MinigameType.TurningTiles && data.solutions < 1)
        {
            messagePanelController.ShowMessage("Solutions must be higher than 0");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Validate the puzzle export data.
    /// </summary>
    /// <param name="data">the puzzle data</param>
    /// <returns>if the data is valid</returns>
    private bool ValidateExport(MinigameData data)
    {
        //The puzzle data must be properly set
        if (data.type == MinigameType.PuzzlePieces)
        {
            // The solution is checked before the start, so when both are missing only the solution
            // message appears.
            if (data.PiecesSolution == null || data.PiecesSolution.Count == 0)
            {
                messagePanelController.ShowMessage("You need to save a solution");
                return false;
            }

            if (data.PiecesStart == null || data.PiecesStart.Count == 0)
            {
                messagePanelController.ShowMessage("You need to save a starting");
                return false;
            }
        }
        return true;
    }
}
