/*
 * A direction tile that goes back through Reset after a drag unless a drop handler has locked it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class LevelDecodePuzzleTile : DecodePuzzleCodeTile, IEndDragHandler
{
    public LevelDecodePuzzleTileType TileType;

    public void OnEndDrag(PointerEventData eventData)
    {
        StartCoroutine(ResetIfNotLocked());
    }

    private IEnumerator ResetIfNotLocked()
    {
        // The check runs at the end of the frame, after that frame's drop handling has had the
        // chance to set LockedPosition.
        yield return new WaitForEndOfFrame();
        if (LockedPosition == false)
        {
            Reset();
        }
    }
}
