/*
 * Shows a message by passing it to the text field as a localization key, not as literal text.
 */
using UnityEngine;

public class MessagePanelController : MonoBehaviour {

    public LocalizedText textField;

    public void ShowMessage(string message)
    {
        textField.SetTextKey(message);
    }
}
