/*
 * A slot that accepts direction tiles only in order. A drop on any other slot is forwarded to the
 * manager's current slot. An accepted tile is snapped over the slot, starts the player's move and
 * advances the current slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelDecodePuzzleSlot : DecodePuzzleCodeSlot
{
    public override void OnDrop(PointerEventData eventData)
    {
        // Drops are ignored on a locked slot, with missing event data, for non-direction tiles, or
        // for tiles already locked.
        if(Locked == true || eventData == null || eventData.pointerDrag == null || eventData.pointerDrag.GetComponent<LevelDecodePuzzleTile>() == null || eventData.pointerDrag.GetComponent<LevelDecodePuzzleTile>().LockedPosition == true )
        {
            return;
        }
        // While the player is moving, the tile is sent back through its Reset and the drop has no
        // other effect.
        if (((LevelDecodePuzzleManager)_manager).Moving() == true && eventData != null && eventData.pointerDrag != null && eventData.pointerDrag.GetComponent<LevelDecodePuzzleTile>() != null)
        {
            eventData.pointerDrag.GetComponent<LevelDecodePuzzleTile>().Reset();
            return;
        }

        // Forwarding to the current slot is what makes the slots fill strictly in order.
        if(((LevelDecodePuzzleManager)_manager).CurrentSlot != this )
        {
            ((LevelDecodePuzzleManager)_manager).CurrentSlot.OnDrop(eventData);
            return;
        }

        base.OnDrop(eventData);


        LevelDecodePuzzleTile puzzleTile = eventData.pointerDrag.GetComponent<LevelDecodePuzzleTile>();
        if (puzzleTile != null)
        {

            Transform parent = puzzleTile.gameObject.transform.parent;
            // The tile is parented to the slot, its anchored position zeroed, then returned to its
            // old parent with its world position kept. It appears over the slot without changing
            // the hierarchy.
            puzzleTile.transform.SetParent(this.gameObject.transform);
            RectTransform trans = puzzleTile.GetComponent<RectTransform>();

            Vector2 DestinationVector = Vector2.zero;

            trans.anchoredPosition = DestinationVector;
            puzzleTile.transform.SetParent(parent, true );

            ((LevelDecodePuzzleManager)_manager).MovePlayerObject(puzzleTile.TileType);
        }

        ((LevelDecodePuzzleManager)_manager).SetNextSlot();
    }
}
