/*
 * Popup that takes an episode id as its first parameter and, once the check is confirmed, buys
 * that id and closes.
 */
using UnityEngine;

public class UIBuyPopup : UIPopup
{
    private string _episodeId;

    public override void Init(string[] parameters)
    {
        _episodeId = parameters[0];
    }

    public void ConfirmParentalCheckAnswer()
    {
        SingletonBehaviour<IAPManager>.Instance.Purchase(_episodeId);
        Close();
    }
}
