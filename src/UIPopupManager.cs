/*
 * Keeps open popups on a stack. A new popup is loaded by name from Resources under "Popups",
 * parented to the manager and pushed on top. The popup below loses focus and is deactivated unless
 * alwaysVisible. Closing pops the top, runs its callback, destroys it and restores the one below.
 * The background stays active while any popup is open.
 */
using Lorrorio.Analytics;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupManager : SingletonBehaviour<UIPopupManager>
{
    private const string kPopupFolder = "Popups";

    [SerializeField]
    private GameObject _background;
    [SerializeField]
    private GameObject _testMessagePopup;

    private Stack<UIPopup> _popups;

    protected override void OnSingletonAwake()
    {
        _popups = new Stack<UIPopup>();
    }

    private void Update()
    {
        // Escape closes the top popup. With none open on the menu scene, it asks to quit and quits
        // only when the confirmation's result is true.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_popups.Count > 0)
            {
                ClosePopup();
            }
            else if (Application.loadedLevelName == "Scene_Menu")
            {
                OpenPopup("ExitAppPopup", (popup) =>
                {
                    if (((UIConfirmationPopup)popup).result)
                    {
                        Application.Quit();
                    }
                });
            }
        }
    }

    public void OpenPopup(string popupType)
    {
        OpenPopup(popupType, null);
    }

    public void OpenPopup(string popupType, UIPopup.OnCloseHandler onClose, params string[] parameters)
    {
        _background.SetActive(true);

        UIPopup popup = GameObject.Instantiate(Resources.Load<UIPopup>(string.Format("{0}/{1}", kPopupFolder, popupType)));
        popup.transform.SetParent(transform, false);
        if (onClose != null)
        {
            popup.OnCloseCallback = onClose;
        }
        popup.Init(parameters);
        popup.OnOpened();

        // The previous top is hidden only after the new popup's Init and OnOpened, so those run
        // while both are active.
        if (_popups.Count > 0)
        {
            UIPopup currentPopup = _popups.Peek();
            currentPopup.OnFocusLost();
            if (!currentPopup.alwaysVisible)
            {
                currentPopup.OnHidden();
                currentPopup.gameObject.SetActive(false);
            }
        }

        popup.OnShown();
        popup.OnFocusGained();
        _popups.Push(popup);
    }

    public void ClosePopup()
    {
        if (_popups.Count > 0)
        {
            UIPopup popup = _popups.Pop();
            popup.OnClosed();
            // The callback runs before Destroy so it can still read the popup's fields, such as a
            // confirmation result.
            if (popup.OnCloseCallback != null)
            {
                popup.OnCloseCallback(popup);
            }
            Destroy(popup.gameObject);

            if(_popups.Count > 0)
            {
                UIPopup currentPopup = _popups.Peek();
                if(!currentPopup.alwaysVisible)
                {
                    currentPopup.gameObject.SetActive(true);
                    currentPopup.OnShown();
                }
                currentPopup.OnFocusGained();
            }
            else
            {
                _background.SetActive(false);
            }
        }
    }
}
