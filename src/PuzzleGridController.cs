/*
 * Lays out a picture puzzle. It sizes the grid and the pieces area at 100 units per cell, creates
 * numbered grid cells, and turns every sprite in a minigame resource folder into a piece sized to
 * that sprite. The sprite named "bg" becomes the background.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleGridController : MonoBehaviour {
    #region Variables

    public GameObject baseTile;

    public GameObject gridContainer;

    public RectTransform piecesContainer;

    public Image bg;
    
    #endregion

    public void AdjustGridLayout(int columns, int rows)
    {
        gridContainer.GetComponent<GridLayoutGroup>().constraintCount = columns;
        // At 100 units per cell, 4 columns and 3 rows give 400 by 300.
        piecesContainer.sizeDelta = new Vector2(columns * 100, rows*100);
        bg.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(columns * 100, rows * 100);
    }

    public void DrawGrid(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject newTile = GameObject.Instantiate(baseTile);
            // Cells are numbered 0 to count-1 in creation order.
            newTile.GetComponent<GridTile>().tileData.position = i;
            newTile.GetComponent<RectTransform>().SetParent(gridContainer.GetComponent<RectTransform>());
            newTile.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
    }

    public void CreateAssetPrefabs(string id)
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>("MinigameAssets/" + id);
        for(int i=0; i<sprites.Length; ++i)
        {
            // "bg" becomes the background, while "BG" is skipped and becomes neither a piece nor
            // the background.
            if (sprites[i].name != "bg" && sprites[i].name != "BG")
            {
                GameObject newPiece = GameObject.Instantiate(Resources.Load<GameObject>("PuzzlePieceTile"));

                newPiece.name = sprites[i].name;
                Image newImage = newPiece.GetComponent<Image>();
                newImage.sprite = sprites[i];
                newImage.SetNativeSize();
                newImage.preserveAspect = true;

                RectTransform trans = newPiece.GetComponent<RectTransform>();

                newPiece.transform.SetParent(piecesContainer);
                // All pieces start stacked at the container's anchor point.
                trans.anchoredPosition = Vector2.zero;
                trans.localScale = Vector3.one;

                // Each piece takes the pixel size of its sprite's rect.
                trans.sizeDelta = new Vector2(sprites[i].rect.width, sprites[i].rect.height);

                newPiece.AddComponent<Piece>();
            }
            else if(sprites[i].name == "bg")
            {
                bg.sprite = sprites[i];
            }
        }
    }
}
