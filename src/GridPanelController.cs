/*
 * Builds and fills a UI grid of tiles for a minigame, loading each tile's sprite and the
 * background from a resource folder named by the id. DrawGrid only instantiates and records the
 * tiles. AssignTileData must come after it, because it reads the recorded tiles and the data
 * dictionary by a running index that starts at 0. The panel also scales either the grid or the
 * background from a slider, shows a chosen number of solution toggles, and passes the selected
 * toggle's grid type up to parent objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GridPanelController : MonoBehaviour {
    private List<GridTile> _tiles = new List<GridTile>();

    public Scrollbar scaleSlider;
    public GameObject background;
    public GameObject starting;

    public GameObject gridContainer;

    public List<GameObject> solutions;

    public GameObject tilePrefab;

    /// <summary>
    /// Starts true, so the slider scales the background until ScaleGrid is called.
    /// </summary>
    bool scaleBackground = true;

    public void DrawGrid(int rows, int columns)
    {
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                // Tiles are not parented here; AssignTileData later parents them to gridContainer.
                GameObject tile = GameObject.Instantiate(tilePrefab);

                GridTile gridTile = tile.GetComponent<GridTile>();

                // The list is appended to and never cleared, so AssignTileData's index from 0
                // always reads the earliest tiles created.
                _tiles.Add(gridTile);
            }
        }
    }

    public void AssignTileData(int rows, int columns, Dictionary<int, TileData> data, string id)
    {
        int count = 0;

        resize(rows, columns);

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                // The index runs row by row, so with 3 columns the cell in row 1, column 2 is
                // index 5. The data dictionary needs a key for every index, or the lookup throws
                // KeyNotFoundException.
                RectTransform rect = _tiles[count].gameObject.GetComponent<RectTransform>();
                rect.SetParent(gridContainer.GetComponent<RectTransform>());
                rect.localScale = new Vector3(1, 1, 1);

                GridTile gridTile = _tiles[count];
                gridTile.tileData = data[count];
                gridTile.image.gameObject.GetComponent<RectTransform>().localRotation = new Quaternion(0,0,0,0);
                // The stored angle is negated, so 90 becomes a z rotation of -90, the same
                // clockwise direction as GridTile.Rotate.
                gridTile.image.gameObject.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, data[count].rotateAngle * (-1)));

                gridTile.tileData.textureName = data[count].textureName;



                // An empty name clears the sprite but leaves image.enabled as it was.
                if (gridTile.tileData.textureName != string.Empty)
                {
                    // Sprites load from "MinigameAssets/<id>/<textureName>".
                    UnityEngine.Sprite sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("MinigameAssets/" + id + "/" + data[count].textureName);
                    gridTile.image.sprite = sprite;
                    gridTile.image.enabled = true;
                }
                else
                {
                    gridTile.image.sprite = null;
                }
                count++;
            }
        }

        // The layout group is enabled only after every tile has been parented, so one layout pass
        // places them all.
        gridContainer.GetComponent<GridLayoutGroup>().enabled = true;

        background.GetComponent<UnityEngine.UI.Image>().sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("MinigameAssets/" + id + "/bg");
        background.GetComponent<UnityEngine.UI.Image>().preserveAspect = true;

    }

    private void resize(int rows, int columns)
    {
        // The container is sized from the prefab's rect, so 100 by 50 tiles in 4 columns and 3
        // rows give a 400 by 150 container.
        Rect rect = tilePrefab.GetComponent<RectTransform>().rect;

        gridContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(rect.width * columns, rect.height * rows);
    }

    #region Event Handlers

    public void UpdateScaling()
    {
        if (!scaleBackground)
        {
            // Scaling the unit vector gives the slider value on all three axes.
            gridContainer.GetComponent<RectTransform>().localScale = Vector3.Scale(new Vector3(1, 1, 1), new Vector3(scaleSlider.value, scaleSlider.value, scaleSlider.value));
            SendMessageUpwards("OnGridScaled", scaleSlider.value, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            background.GetComponent<RectTransform>().localScale = Vector3.Scale(new Vector3(1, 1, 1), new Vector3(scaleSlider.value, scaleSlider.value, scaleSlider.value));
            SendMessageUpwards("OnBackgroundScaled", scaleSlider.value, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ScaleGrid()
    {
        scaleBackground = false;
    }

    public void ScaleBg()
    {
        scaleBackground = true;
    }

    public void HandleSolutionsDisplay(int numberOfSolutions)
    {
        // All toggles are hidden first, then the first numberOfSolutions are shown. That count
        // must not exceed solutions.Count, or the list index throws.
        for(int i=0; i<solutions.Count; ++i)
        {
            solutions[i].gameObject.SetActive(false);
        }

        for(int i=0; i<numberOfSolutions; ++i)
        {
            solutions[i].gameObject.SetActive(true);
        }
    }

    public void OnSolutionChange(UnityEngine.UI.Toggle toggle)
    {
        if (toggle.isOn)
        {
            GridType gridType = ToggleNameToType(toggle.name);
            SendMessageUpwards("UpdateActiveGrid", gridType, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    #endregion

    /// <summary>
    /// Any toggle name not listed here maps to Starting.
    /// </summary>
    private GridType ToggleNameToType(string name)
    {
        switch(name)
        {
            case "Starting":
                return GridType.Starting;
            case "Solution1":
                return GridType.Solution1;
            case "Solution2":
                return GridType.Solution2;
            case "Solution3":
                return GridType.Solution3;
            case "Solution4":
                return GridType.Solution4;
            case "Solution5":
                return GridType.Solution5;
        }

        return GridType.Starting;
    }
}
