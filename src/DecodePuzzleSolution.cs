using UnityEngine;
using System.Collections.Generic;

public class DecodePuzzleSolution : MonoBehaviour {

	/// <summary>
	/// The code solution.
	/// </summary>
	public string[] CodeSolution;

	// Use this for initialization
	void Start () {
		DecodePuzzleManager manager = gameObject.GetComponentInParent<DecodePuzzleManager>();
		manager.RegisterSolution(this);
	}

	/// <summary>
	/// Validates the puzzle solution.
	/// </summary>
	/// <returns><c>true</c>, if solution was validated, <c>false</c> otherwise.</returns>
	/// <param name="slots">Code slots.</param>
	public bool ValidateSolution(List<DecodePuzzleCodeSlot> slots)
	{
		// An empty slot contributes its own expected Code, so it compares as if filled correctly.
		// For example, an empty slot expecting "7" reads as "7".
		string[] code = new string[slots.Count];
		for(int i = 0; i < slots.Count; i++)
		{
			code[i] = slots[i].Code;
			if(slots[i].LinkedTile != null)
			{
				code[i] = slots[i].LinkedTile.Code;
			}
		}

		// The array must have exactly one entry per slot. Entries compare in the manager's
		// Order-sorted slot order.
		if(CodeSolution.Length == code.Length)
		{
			bool valid = true;
			for(int i = 0; i < CodeSolution.Length; i++)
			{
				valid &= CodeSolution[i] == code[i];
			}

			return valid;
		}

		return false;
	}
}
