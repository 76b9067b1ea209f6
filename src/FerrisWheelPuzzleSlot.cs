/*
 * Turns a tile dropped on this slot into a queue of timed wheel-rotation steps for the spinner
 * found in a parent object. Each drop first takes this slot's earlier steps out of the spinner's
 * queue, then builds NbSteps new ones in the chosen direction and appends them after the steps
 * other slots have queued.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections.Generic;

/// <summary>
/// One step of wheel motion, where a CurrentTime of -1 marks a step the spinner has not started
/// yet.
/// </summary>
public class FerrisWheelPuzzleRotationEvent
{
	public float RotationAngle;
	public float RotationTotalTime;
	public float CurrentTime;

	public float StartAngle;
	public float EndAngle;
}

public class FerrisWheelPuzzleSlot : DecodePuzzleCodeSlot
{
	public int NbSteps = 0;

	public float RotationPerSteps = 0.0f;

	public float TimePerSteps = 0.0f;

	public bool Clockwise = false;

	public List <FerrisWheelPuzzleRotationEvent> events = new List<FerrisWheelPuzzleRotationEvent>();

    public void CreateFerrisWheelRotation()
    {
		if(LinkedTile != null)
		{
			// Any tile code other than "CW" means counterclockwise, and with no linked tile the
			// previous direction is kept.
			Clockwise = LinkedTile.Code == "CW";
		}

		FerrisWheelPuzzleSpinner spinner = gameObject.GetComponentInParent<FerrisWheelPuzzleSpinner>();
		if(spinner != null)
		{
			// Steps this slot queued for an earlier drop are taken back first.
			spinner.RemoveRotationEvent(events);
		}

		events = new List<FerrisWheelPuzzleRotationEvent>();
		for(int i = 0; i < NbSteps; i++)
		{
			FerrisWheelPuzzleRotationEvent event_ = new FerrisWheelPuzzleRotationEvent();

			event_.CurrentTime = -1.0f;
			// Clockwise is a negative z angle, so a RotationPerSteps of 30 gives -30 for each
			// step.
			event_.RotationAngle = Clockwise ? -RotationPerSteps : RotationPerSteps;
			event_.RotationTotalTime = TimePerSteps;

			events.Add(event_);
		}

		if(spinner != null)
		{
			// Steps are appended to the spinner's queue, after the other slots' steps.
			spinner.AddRotationEvent(events);
		}
    }

	public override void OnDrop(PointerEventData eventData)
	{
		base.OnDrop(eventData);

		CreateFerrisWheelRotation();
	}
}
