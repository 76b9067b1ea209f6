/*
 * Yes/no popup whose result is read by the close callback; it is reset on every open.
 */
using UnityEngine;

public class UIConfirmationPopup : UIPopup
{
    public bool result { get; protected set; }

    public override void OnOpened()
    {
        // Reset here so that closing the popup any other way reads as declined.
        result = false;
    }

    public void Accept()
    {
        result = true;
        Close();
    }

    public void Decline()
    {
        result = false;
        Close();
    }
}
