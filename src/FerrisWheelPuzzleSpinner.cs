/*
 * Plays queued rotation steps on the wheel one at a time once RotationStarted is set, and keeps
 * every cabin upright. Each frame advances only the first step by the frame time. When that step's
 * time runs out, the wheel snaps to the step's end angle and the step is removed. Rotating turns
 * false on the first frame that finds the queue empty, and Reset clears the queue and the start
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class FerrisWheelPuzzleSpinner : MonoBehaviour {
    public Transform WheelTransform;
    [SerializeField]
    private Transform[] _cabinTransforms;
    [SerializeField]
    private FerrisWheelPuzzleSlot[] _ferrisWheelSlots;

    public bool Rotating = false;
    public bool RotationStarted = false;

	List <FerrisWheelPuzzleRotationEvent> currentEvents = new List<FerrisWheelPuzzleRotationEvent>();

	// Use this for initialization
	void Start () {
	
	}
	
    // Update is called once per frame
    void Update () {
        if( RotationStarted == true )
        {
            if( currentEvents.Count >= 1 )
            {
                Rotating = true;

				// On a step's first frame the end angle is fixed from the current z angle, and the
				// final snap to it cancels any drift from summing per-frame increments.
				if(currentEvents[0].CurrentTime == -1.0f)
				{
					currentEvents[0].EndAngle = WheelTransform.eulerAngles.z + currentEvents[0].RotationAngle;
					currentEvents[0].CurrentTime = currentEvents[0].RotationTotalTime;
				}

				// The last frame uses only the time left, so a step with 0.01 s remaining and a
				// 0.016 s frame turns for 0.01 s and never overshoots.
				float timeToUse = currentEvents[0].CurrentTime - Time.deltaTime >= 0.0f ? Time.deltaTime : currentEvents[0].CurrentTime;
				// The turn is proportional to the time used, so a 30 degree step lasting 1 s turns
				// 0.48 degrees in a 0.016 s frame.
				RotateWheel((currentEvents[0].RotationAngle) * (timeToUse / currentEvents[0].RotationTotalTime));

				currentEvents[0].CurrentTime -= timeToUse;

				if( currentEvents[0].CurrentTime <= 0.0f )
				{
					WheelTransform.eulerAngles = new Vector3 (0.0f, 0.0f, currentEvents[0].EndAngle);
					currentEvents.RemoveAt(0);
				}
            }
            else
            {
                Rotating = false;
            }
        }
        
    }

    public void OnRotateWheelClick()
    {
    }

	public void AddRotationEvent(List <FerrisWheelPuzzleRotationEvent> newEvents)
	{
		currentEvents.AddRange(newEvents);
	}

	public void RemoveRotationEvent(List <FerrisWheelPuzzleRotationEvent> oldEvents)
	{
		// Events are matched by reference because the event class does not override Equals, so
		// only the exact objects a slot added are removed.
		currentEvents.RemoveAll(oldEvents.Contains);
	}

    public void RotateWheel(float angleRotation)
    {
        WheelTransform.Rotate(0.0f, 0.0f, angleRotation);
        foreach( Transform cabinTransform in _cabinTransforms)
        {
            // Cabins are set back to identity world rotation after every wheel turn, so they stay
            // level while their parent spins.
            cabinTransform.rotation = Quaternion.identity;
        }
    }


    public void Reset()
    {
        WheelTransform.rotation = Quaternion.identity;
        currentEvents.Clear ();
        Rotating = false;
        RotationStarted = false;
        foreach (Transform cabinTransform in _cabinTransforms)
        {
            cabinTransform.rotation = Quaternion.identity;
        }
    }
}
