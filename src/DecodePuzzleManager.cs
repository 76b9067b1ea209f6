using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Collects the slots, tiles and solutions that register themselves, and tests the puzzle every
/// frame.
/// </summary>
public class DecodePuzzleManager : MonoBehaviour {

	/// <summary>
	/// The slots.
	/// </summary>
	protected List<DecodePuzzleCodeSlot> _slots = new List<DecodePuzzleCodeSlot>();

	/// <summary>
	/// The tiles.
	/// </summary>
	protected List<DecodePuzzleCodeTile> _tiles = new List<DecodePuzzleCodeTile>();

	/// <summary>
	/// The solutions that can satisfy this puzzle.
	/// </summary>
	protected List<DecodePuzzleSolution> _solutions = new List<DecodePuzzleSolution>();

	protected bool _orderSlots = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The sort runs once, on the first Update, after all slots have registered in Awake.
		// Solutions compare codes by list index, so this order matters. A slot registered later is
		// not sorted.
		if(_orderSlots)
		{
			// sort code slots by order
			_orderSlots = false;
			for(int i = 0; i < _slots.Count; i++)
			{
				for(int j = i+1; j < _slots.Count; j++)
				{
					if(_slots[i].Order > _slots[j].Order)
					{
						DecodePuzzleCodeSlot s = _slots[j];
						_slots[j] = _slots[i];
						_slots[i] = s;
					}
				}
			}
		}

		// check the puzzle against solutions.
		if(_solutions.Count > 0)
		{
			// SucceedPuzzle is sent every frame while a solution matches, once per matching
			// solution.
			foreach(DecodePuzzleSolution solution in _solutions)
			{
				if(solution.ValidateSolution(_slots))
				{
					SendMessageUpwards("SucceedPuzzle");

				}
			}
		}
		else
		{
			// if no solutions are defined, check to see if the default code matches
			bool valid = true;
			// There is no early exit, so every slot's ValidLink runs and each correct tile gets
			// locked. With no slots registered, this reports success.
			foreach(DecodePuzzleCodeSlot slot in _slots)
			{
				valid &= slot.ValidLink();
			}

			if(valid)
			{
				SendMessageUpwards("SucceedPuzzle");
			}
		}
		
	}

	/// <summary>
	/// Registers a code slot with the manager.
	/// </summary>
	/// <param name="slot">Slot.</param>
	public void RegisterSlot(DecodePuzzleCodeSlot slot)
	{
		_slots.Add(slot);
	}

	/// <summary>
	/// Registers a code tile with the manager.
	/// </summary>
	/// <param name="tile">Tile.</param>
	public void RegisterTile(DecodePuzzleCodeTile tile)
	{
		_tiles.Add(tile);
	}

	/// <summary>
	/// Registers a solution with the manager.
	/// </summary>
	/// <param name="solution">Solution.</param>
	public void RegisterSolution(DecodePuzzleSolution solution)
	{
		_solutions.Add(solution);
	}

	/// <summary>
	/// Reset all containing code slots and code tiles.
	/// </summary>
	public virtual void Reset()
	{
		foreach(DecodePuzzleCodeSlot slot in _slots)
		{
			slot.Reset();
		}

		foreach(DecodePuzzleCodeTile tile in _tiles)
		{
			tile.Reset();
		}
	}
}
