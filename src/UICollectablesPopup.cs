/*
 * Popup that opens the "CollectablePopup" for a given collectable id, with no close callback.
 */
using UnityEngine;

public class UICollectablesPopup : UIPopup
{
    public void ShowCollectable(string id)
    {
        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("CollectablePopup", null, id);
    }
}
