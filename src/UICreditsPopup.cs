/*
 * Popup for the credits. Its Init only forwards the parameters to the base popup.
 */
using UnityEngine;

public class UICreditsPopup : UIPopup
{
    public override void Init(string[] parameters)
    {
        base.Init(parameters);
    }
}
