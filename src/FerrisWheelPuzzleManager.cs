using UnityEngine;

/// <summary>
/// The player fills slots with spin codes. Once every slot is filled the wheel plays the queued
/// steps, and its final angle decides success.
/// </summary>
public class FerrisWheelPuzzleManager : DecodePuzzleManager
{
	protected bool _validationAnim = false;
	protected bool _gameover = false;

	public FerrisWheelPuzzleSpinner WheelSpinner;

	public float ValidRotationAngle = 0.0f;

	void Update()
	{
		//Sort the slots to get them in the right order, and not only their drawing
		if (_orderSlots)
		{
			// Exchange sort by Order. It runs once each time the flag is set.
			_orderSlots = false;
			for(int i = 0; i < _slots.Count; ++i)
			{
				for(int j = i+1; j < _slots.Count; ++j)
				{
					if(_slots[i].Order > _slots[j].Order)
					{
						DecodePuzzleCodeSlot temp = _slots[j];
						_slots[j] = _slots[i];
						_slots[i] = temp;
					}
				}
			}
		}
	}

    void LateUpdate()
    {
		//validationAnim plays until it's complete, _gameover implements the final action for when the game (or reward) is successfully finished.
        if( _validationAnim == true && _gameover == false)
        {
            if(WheelSpinner.Rotating == false )
            {
                // eulerAngles.z is reported in 0 to 360. A target of 90 matches 89.95, and a
                // target of -90 matches 270.
                if ( Mathf.Abs( Mathf.DeltaAngle( ValidRotationAngle, WheelSpinner.WheelTransform.eulerAngles.z) ) < 0.1f )
                {
                    SendMessageUpwards("SucceedPuzzle");
                    _gameover = true;
                }
                else
                {
                    // A wrong final angle resets the wheel and the slots, so the player can try
                    // again.
                    Reset ();
                }
                _validationAnim = false;
            }
        }
        else
        {
            // The spin starts as soon as every slot is filled. Correctness is judged only from the
            // final angle.
            bool checkAllValid = true;
            bool checkAllFilled = true;
			foreach(DecodePuzzleCodeSlot slot in _slots)
			{
				checkAllValid = checkAllValid && slot.ValidLink ();
				checkAllFilled = checkAllFilled && slot.LinkedTile != null;
			}

            if( checkAllFilled == true )
            {
				_validationAnim = true;
                WheelSpinner.RotationStarted = true;
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
		WheelSpinner.Reset();
		_validationAnim = false;
    }
}
