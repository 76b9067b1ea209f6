using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the data of the clicked tile and passes toggle changes up the hierarchy.
/// </summary>
public class TileInfoPanelController : MonoBehaviour {
    /// <summary>
    /// Position of a picture inside the grid.
    /// </summary>
    public Text position;

    /// <summary>
    /// X coordinate of the picture.
    /// </summary>
    public Text x;

    /// <summary>
    /// Y coordinate of the picture.
    /// </summary>
    public Text y;

    /// <summary>
    /// Name of an image stored inside the minigame resource folder.
    /// </summary>
    public Text imageName;

    /// <summary>
    /// Rendered image of a minigame resource.
    /// </summary>
    public Image tileImage;

    /// <summary>
    /// Indicator if the tile can be rotated.
    /// </summary>
    public Toggle rotateToggle;

    /// <summary>
    /// Shows whether the tile counts toward the solution.
    /// </summary>
    public Toggle partOfSolutionToggle;

    /// <summary>
    /// Called through SendMessage from a parent object, with the clicked tile's data.
    /// </summary>
    public void OnTileClicked(TileData tileData)
    {
        DisplayTileData(tileData);
    }

    public void OnCanRotateSelect()
    {
        SendMessageUpwards("OnCanRotateSelected", rotateToggle.isOn, SendMessageOptions.DontRequireReceiver);
    }

    public void OnIsPartOfSolutionSelect()
    {
        SendMessageUpwards("OnIsPartOfSolutionSelected", partOfSolutionToggle.isOn, SendMessageOptions.DontRequireReceiver);
    }

    #region Helper Functions
    private void DisplayTileData(TileData tileData)
    {
        position.text = tileData.position.ToString();
        x.text = tileData.x.ToString();
        y.text = tileData.y.ToString();
        imageName.text = tileData.textureName;

        // Setting isOn fires the toggle's value-changed event when the value actually changes. So
        // if the handlers below are wired to it, displaying a tile also sends them.
        rotateToggle.isOn = tileData.canRotate;
        partOfSolutionToggle.isOn = tileData.isPartOfSolution;
    }
    #endregion
}
