/*
 * Parent-options popup whose buttons open the episode-removal popup and the support and legal
 * popup.
 */
using UnityEngine;


public class UIParentPopup : UIPopup
{
    public void OpenEpisodesPopup()
    {
        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("RemoveEpisodesPopup");
    }

    public void OpenCustomerServicePopup()
    {
        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("SupportANLegalPopup");
    }
}
