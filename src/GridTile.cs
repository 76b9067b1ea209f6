/*
 * A grid cell that snaps dropped pieces and code tiles onto its position and reports clicks and
 * drops to parent objects. It remembers a dropped Piece so that CheckIfValid can later lock it
 * when its validPosition is true, or clear the cell's locked piece otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GridTile : MonoBehaviour, IDropHandler {
    public TileData tileData;

    public UnityEngine.UI.Image image;

    public GameObject select;

    public GameObject CorrectTile;

    Piece _tempCorrectTile;

    public void OnClick()
    {
        SendMessageUpwards("OnTileClicked", this, SendMessageOptions.DontRequireReceiver);
    }

    public void Selected(bool value)
    {
        select.SetActive(value);
    }

    public void Rotate()
    {
        // Each call turns the image 90 degrees clockwise.
        image.gameObject.GetComponent<RectTransform>().Rotate(new Vector3(0,0,-90));
    }

    public virtual void OnDrop(PointerEventData eventData)
    {
        GameObject current = eventData.pointerDrag;
        
        _tempCorrectTile = current.GetComponent<Piece>();
        DecodePuzzleCodeTile codeTile = null;

        if (  _tempCorrectTile == null )
        {
            // A code tile is only looked for when the dragged object has no Piece.
            codeTile = current.GetComponent<DecodePuzzleCodeTile>();
        }

        // A Piece is taken only if it is not already validly placed and this cell holds no locked
        // piece. Code tiles are always taken.
        if ( ( _tempCorrectTile != null && _tempCorrectTile.validPosition == false && CorrectTile == null) || codeTile != null  )
        { 
            // Parenting to the cell and zeroing anchoredPosition moves the object to the cell's
            // anchor point. Reparenting to the grandparent then keeps that world position.
            current.transform.SetParent(this.transform);
            RectTransform trans = current.GetComponent<RectTransform>();

            trans.anchoredPosition = Vector2.zero;

            current.transform.SetParent(this.transform.parent.parent);

            SendMessageUpwards("OnPieceEndDrag", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void CheckIfValid()
    {

        if ( _tempCorrectTile != null && _tempCorrectTile.validPosition == true )
        {
            CorrectTile = _tempCorrectTile.gameObject;
            CorrectTile.GetComponent<PuzzlePieceTileDrag>().LockedPosition = true;
        }
        else
        {
            CorrectTile = null;
        }
    }
}
