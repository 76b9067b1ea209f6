/*
 * Lets the player cycle through the available locales and apply one. Init loads the locale names
 * from the localization map and selects the current locale. Next and Previous wrap around the
 * list, and Confirm sets the new locale and reloads the menu scene through the load screen only if
 * the choice differs from the locale at open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILanguagePopup : UIPopup
{
    [SerializeField]
    private LocalizedText currentLanguageDisplay;

    private string _originalLanguage;
    private int _selectedLanguageIndex;
    private string[] _languages;

    public override void Init(string[] parameters)
    {
        _languages = new string[Lorrorio.Localization.Localization.Data.LocaleMap.Count];
        // The key order of the locale map fixes the cycling order.
        Lorrorio.Localization.Localization.Data.LocaleMap.Keys.CopyTo(_languages, 0);
        _originalLanguage = Lorrorio.Localization.Localization.GetLocale();
        for (int i = 0; i < _languages.Length; ++i)
        {
            if (_languages[i] == _originalLanguage)
            {
                // If the current locale isn't among the keys, the index keeps its previous value,
                // which is 0 on a new instance.
                _selectedLanguageIndex = i;
                break;
            }
        }
        currentLanguageDisplay.SetTextKey(_originalLanguage);
    }

    public void OnConfirmLanguageChange()
    {
        // Confirming the locale already in use does nothing, so there is no needless reload.
        if (_originalLanguage != _languages[_selectedLanguageIndex])
        {
            Lorrorio.Localization.Localization.SetLocale(_languages[_selectedLanguageIndex]);
            SingletonBehaviour<SceneManager>.Instance.LoadLevelWithLoadScreen("Scene_Menu", true, "Scene_LoadScreen");
        }
    }

    public void NextLanguage()
    {
        // Wraps forward. With 3 languages, index 2 becomes (2+1)%3 = 0.
        _selectedLanguageIndex = (_selectedLanguageIndex+1) % _languages.Length;
        currentLanguageDisplay.SetTextKey(_languages[_selectedLanguageIndex]);
    }

    public void PreviousLanguage()
    {
        // Adding the length keeps the operand non-negative. With 3 languages, index 0 becomes
        // (0-1+3)%3 = 2.
        _selectedLanguageIndex = (_selectedLanguageIndex - 1 + _languages.Length) % _languages.Length;
        currentLanguageDisplay.SetTextKey(_languages[_selectedLanguageIndex]);
    }
}
