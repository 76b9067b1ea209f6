/*
 * Runs a grid puzzle where pieces are picked, dragged, rotated and dropped onto background tiles.
 * Start indexes the tiles by their Position into a Width by Height array. Update turns mouse input
 * into selection, dragging over the PuzzleBG layer, and snapping to the tile under the selected
 * piece on release. Validate and GetTileByCoor answer placement questions from that array, and on
 * every frame the puzzle counts as solved when every piece reports Valid.
 */
using UnityEngine;

public class RotatingJigsawManager : MonoBehaviour
{

    public RotatingJigsawGridTile[] tiles;

    public int Width;
    public int Height;

    public RotatingJigsawPiece[] Pieces;


    /// <summary>
    /// Indexed [x, y] by each tile's Position, truncated to int; any cell without a tile stays
    /// null.
    /// </summary>
    private RotatingJigsawGridTile[,] _arrangedTiles;
    [SerializeField]
    private Camera _puzzleCamera;

    private bool _dragPointer;
    private Vector2 _dragStart;
    public RotatingJigsawPiece SelectedPiece;
    // Whether the current press began on a piece. The selection outlives the press (the rotate
    // button turns it), but only a press on the piece drags it.
    private bool _pieceHeld;
    // Use this for initialization
    void Start()
    {
        _arrangedTiles = new RotatingJigsawGridTile[Width, Height];
        foreach (RotatingJigsawGridTile tile in tiles)
        {
            // Positions must lie within Width and Height or indexing throws; if two tiles share a
            // position, the later one is kept.
            _arrangedTiles[(int)tile.Position.x, (int)tile.Position.y] = tile;
        }

    }

    public void Reset()
    {
        foreach (RotatingJigsawPiece piece in Pieces)
        {
            piece.Init();
        }
        foreach (RotatingJigsawGridTile tile in tiles)
        {
            tile.Init();
        }
    }


    // Update is called once per frame
    void Update()
    {

        Vector3 mousePos = Input.mousePosition;
        Vector3 objPos = _puzzleCamera.ScreenToWorldPoint(mousePos);
        Vector2 objPos2D = new Vector2(objPos.x, objPos.y);

        

        if (Input.GetMouseButtonDown(0))
        {
            Collider2D hit = Physics2D.OverlapPoint(objPos2D, LayerMask.GetMask(new string[] {"Puzzle"}));
            _pieceHeld = false;
            if (hit != null)
            {
                RotatingJigsawPiece piece = hit.gameObject.GetComponentInParent<RotatingJigsawPiece>();
                if (piece != null)
                {
                    piece.Select(objPos);
                    _pieceHeld = true;
                }
            }
            _dragStart = objPos2D;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _dragPointer = false;
            _dragStart = Vector2.zero;
            if (SelectedPiece != null)
            {
                // The drop tile is found under the piece's own position, not under the pointer.
                Collider2D hit = Physics2D.OverlapPoint(SelectedPiece.transform.position, LayerMask.GetMask(new string[] {"PuzzleBG"}));
                if (hit != null)
                {
                    RotatingJigsawGridTile tile = hit.gameObject.GetComponent<RotatingJigsawGridTile>();
                    if (tile != null)
                    {
                        SelectedPiece.SetPositionOnGrid(tile);
                    }
                }
             
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // The piece moves only while the pointer is over the background layer; off it, the
            // piece stays where it was.
            Collider2D hit = Physics2D.OverlapPoint(objPos2D, LayerMask.GetMask(new string[] {"PuzzleBG"}));
            if (!_dragPointer && Vector2.Distance(_dragStart, objPos2D) > .02f)
            {
                _dragPointer = true;
            }
            if (SelectedPiece != null && _pieceHeld)
            {
                #region removeTile
                if (SelectedPiece.SourceGridTile != null)
                {
                    // This is called on every frame of the drag while the held piece still has a
                    // source tile.
                    SelectedPiece.ClearConnectedTiles();
                }
                #endregion
                if (hit != null)
                {

                    SelectedPiece.SetPosition(objPos2D);
                }

            }         
        }

        bool puzzleValid = true;
        foreach (RotatingJigsawPiece piece in Pieces)
        {
            // The non-short-circuit & calls Valid on every piece. SucceedPuzzle is sent on every
            // frame in which all pieces are valid, including when there are no pieces at all.
            puzzleValid = puzzleValid & piece.Valid();
        }

        if (puzzleValid)
        {
            SendMessageUpwards("SucceedPuzzle");
        }
    }

   
    public bool Validate(RotatingJigsawGridTile sourceTile, RotatingJigsawPiece sourcePiece)
    {
        bool tileValid = true;
        // For example, source tile (2, 1) with offset (1, 0) checks tile (3, 1). A tile is free
        // when its ConnectedPiece is null, and an empty CellsCoor returns true.
        foreach (Vector2 cellCoor in sourcePiece.CellsCoor)
        {
            // Cells are offsets from the source tile. Every covered cell must lie inside the grid
            // and be free.
            tileValid = tileValid & _arrangedTiles[(int)(sourceTile.Position.x + cellCoor.x), (int)(sourceTile.Position.y + cellCoor.y)].Valid();
        }

        return tileValid;


    }

    public void RotateSelectedPiece()
    {
        if (SelectedPiece != null)
        {
            SelectedPiece.ClearConnectedTiles();
            SelectedPiece.Rotate(true);
        }
    }

    public RotatingJigsawGridTile GetTileByCoor(int x, int y)
    {
        // GetUpperBound gives Width - 1 and Height - 1, so with Width 5 an x of 5 returns null
        // instead of throwing.
        if (x < 0 || x > _arrangedTiles.GetUpperBound(0) || y < 0 || y > _arrangedTiles.GetUpperBound(1))
        {
            return null;
        }

        return _arrangedTiles[x, y];
    }
}
