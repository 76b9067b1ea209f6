/*
 * Base class for popups. UIPopupManager calls its lifecycle hooks, all empty here, as popups open,
 * close, hide and regain focus.
 */
using UnityEngine;

public class UIPopup : MonoBehaviour
{
    public delegate void OnCloseHandler(UIPopup poup);

    public OnCloseHandler OnCloseCallback;
    public bool alwaysVisible;

    public virtual void Init(string[] parameters)
    {
    }

    public virtual void OnOpened()
    {
    }

    public virtual void OnClosed()
    {
    }

    public virtual void OnShown()
    {
    }

    public virtual void OnHidden()
    {
    }

    public virtual void OnFocusGained()
    {
    }

    public virtual void OnFocusLost()
    {
    }

    /// <summary>
    /// Closes whatever popup is on top of the manager's stack.
    /// </summary>
    public virtual void Close()
    {
        SingletonBehaviour<UIPopupManager>.Instance.ClosePopup();
    }
}
