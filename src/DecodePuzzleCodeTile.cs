using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One code piece. While it sits in a slot, it and the slot point at each other.
/// </summary>
public class DecodePuzzleCodeTile : MonoBehaviour, IBeginDragHandler
{
	/// <summary>
	/// The code. It should be one character since these represent a part of the scrambled code.
	/// </summary>
	public string Code;

	/// <summary>
	/// The place of origin for the tile.
	/// </summary>
	protected Vector3 _initialPosition;

	/// <summary>
	/// The manager.
	/// </summary>
	protected DecodePuzzleManager _manager;

	/// <summary>
	/// The drag controller.
	/// </summary>
	protected PuzzlePieceTileDrag _dragController;

	/// <summary>
	/// The linked slot.
	/// </summary>
	public DecodePuzzleCodeSlot LinkedSlot;

	/// <summary>
	/// Whether or not this piece can be moved. Set to <c>true</c> to make the piece permenant.
	/// </summary>
	public bool LockedPosition;

	private void Start()
	{
		// Reset returns the tile to this position, captured at Start.
		_initialPosition = gameObject.transform.position;
		_manager = GetComponentInParent<DecodePuzzleManager>();
		_manager.RegisterTile(this);
		_dragController = gameObject.GetComponent<PuzzlePieceTileDrag>();
	}

	public void Reset()
	{
		gameObject.transform.position = _initialPosition;
		LinkedSlot = null;
		LockedPosition = false;
		// The drag component is unlocked as well, or the tile would stay frozen after a reset.
		if(_dragController != null) _dragController.LockedPosition = false;
	}

	/// <summary>
	/// Picking up a tile clears the link on both sides, so the old slot reads as empty. A locked
	/// tile keeps its link.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
		if(!LockedPosition)
		{
			if(LinkedSlot != null)
			{
				LinkedSlot.LinkedTile = null;
			}

			LinkedSlot = null;
		}
	}
}
