using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A slot that takes one dropped code tile. It registers itself with the DecodePuzzleManager in a
/// parent object, and the manager checks it every frame.
/// </summary>
public class DecodePuzzleCodeSlot : GridTile
{
	/// <summary>
	/// The manager.
	/// </summary>
	protected DecodePuzzleManager _manager;

	/// <summary>
	/// The order index for the code slot.
	/// </summary>
	public int Order;

	/// <summary>
	/// The code that the slot is expecting to see.
	/// </summary>
	public string Code;

	/// <summary>
	/// Whether or not the slot is locked. When locked this slot accepts no dropped tiles and always counts as valid.
	/// </summary>
	/// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
	public bool Locked;

	/// <summary>
	/// The linked/currently placed tile.
	/// </summary>
	public DecodePuzzleCodeTile LinkedTile;

	/// <summary>
	/// Whether or not this particular position is considered valid on puzzle success. This allows for "codes" to be a single digit long.
	/// </summary>
	public bool EmptyIsValidSolution;

	/// <summary>
	/// Whether or not to make positions permenant on puzzle success.
	/// </summary>
	public bool LockOnValid;

	/// <summary>
	/// Check to see if this puzzle slot measures up.
	/// </summary>
	public bool ValidLink()
	{
		// A locked slot passes whatever it holds. An empty slot passes only when
		// EmptyIsValidSolution is set.
		bool valid = Locked || (LinkedTile != null && LinkedTile.Code == Code) || (EmptyIsValidSolution && LinkedTile == null);

		// Locking is a side effect of validation. The manager calls this every frame, so a correct
		// tile freezes as soon as it is placed, even while other slots are still wrong.
		if(valid && LockOnValid && LinkedTile != null && LinkedTile.gameObject.GetComponent<PuzzlePieceTileDrag>() != null)
		{
			LinkedTile.gameObject.GetComponent<PuzzlePieceTileDrag>().LockedPosition = true;
			// Both flags are set, so neither the drag component nor the tile's OnBeginDrag will
			// move or unlink it.
			LinkedTile.LockedPosition = true;
		}

		return valid;
	}

	private void Awake()
	{
		// Needs a DecodePuzzleManager in a parent. Registration order is arbitrary; the manager
		// sorts by Order afterwards.
		_manager = GetComponentInParent<DecodePuzzleManager>();
		_manager.RegisterSlot(this);
	}

	private void Start () {
	}

	public override void OnDrop(PointerEventData eventData)
	{
		if(Locked || eventData == null || eventData.pointerDrag == null)
			return;

		DecodePuzzleCodeTile tile = eventData.pointerDrag.GetComponent<DecodePuzzleCodeTile>();

		if(tile != null)
		{
			// A frozen tile cannot be moved into another slot.
			if(tile.LockedPosition) return;

			// A tile already here is pushed out, so it no longer points at this slot.
			if(LinkedTile != null && LinkedTile != tile) LinkedTile.LinkedSlot = null;
			LinkedTile = tile;
			LinkedTile.LinkedSlot = this;
		}

		base.OnDrop(eventData);
	}

	/// <summary>
	/// Reset this slot to be usable again.
	/// </summary>
	public void Reset()
	{
		LinkedTile = null;
	}
}
