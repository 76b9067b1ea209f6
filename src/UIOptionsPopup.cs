/*
 * Options popup that mirrors and changes audio settings, cycles the game language and opens
 * related popups. Init syncs toggles and icons with the audio manager and finds the current
 * language's position in the locale map. NextLanguage advances that position. Close reports the
 * final settings to analytics, then hands closing to the popup manager.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Localization;

public class UIOptionsPopup : UIPopup
{
    public Toggle muteMusicToggle;
    public GameObject musicOn;
    public GameObject musicOff;
    public Toggle muteVoiceToggle;
    public GameObject voiceOn;
    public GameObject voiceOff;
    [SerializeField]
    private GameObject _restorePurchasesButton;

    private int _selectedLanguageIndex;
    private string[] _languages;

    private void Awake()
    {
        // The restore-purchases button stays visible only on iPhone builds.
        if(Application.platform != RuntimePlatform.IPhonePlayer)
        {
            _restorePurchasesButton.SetActive(false);
        }
    }

    public override void Init(string[] parameters)
    {
        base.Init(parameters);

        muteMusicToggle.isOn = SingletonBehaviour<AudioManager>.Instance.IsMusicOn();
        musicOn.SetActive(muteMusicToggle.isOn);
        musicOff.SetActive(!muteMusicToggle.isOn);

        muteVoiceToggle.isOn = SingletonBehaviour<AudioManager>.Instance.IsSoundOn();
        voiceOn.SetActive(muteVoiceToggle.isOn);
        voiceOff.SetActive(!muteVoiceToggle.isOn);

        // The list follows the locale map's key order. If the current locale is not among the
        // keys, _selectedLanguageIndex keeps its previous value, zero on a fresh popup.
        _languages = new string[Localization.Data.LocaleMap.Count];
        Localization.Data.LocaleMap.Keys.CopyTo(_languages, 0);
        string currentLanguage = Localization.GetLocale();
        for (int i = 0; i < _languages.Length; i++)
        {
            if (_languages[i] == currentLanguage)
            {
                _selectedLanguageIndex = i;
                break;
            }
        }
    }

    public void NextLanguage()
    {
        // Wraps around: with three languages, index 2 becomes 0. Texts in this popup are refreshed
        // directly, and the broadcast lets other listeners, such as the main menu, refresh theirs.
        _selectedLanguageIndex = (_selectedLanguageIndex + 1) % _languages.Length;
        SingletonBehaviour<LocalizationManager>.Instance.SetLanguage(_languages[_selectedLanguageIndex]);
        foreach (LocalizedText text in transform.GetComponentsInChildren<LocalizedText>(true))
        {
            text.Refresh();
        }
        Messenger.Broadcast("OnLanguageChanged");
    }

    public void OpenParentOptions()
    {
        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("ParentOptionsPopup");
    }

    public void RestorePurchases()
    {
        SingletonBehaviour<IAPManager>.Instance.RestorePurchases();
    }

    public void OpenCredits()
    {
        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("CreditsPopup");
    }

    public void OnMuteMusicValueChanged(bool isOn)
    {
        SingletonBehaviour<AudioManager>.Instance.SetMusicState(isOn);
        musicOn.SetActive(isOn);
        musicOff.SetActive(!isOn);

    }

    public void OnMuteVoiceValueChanged(bool isOn)
    {
        SingletonBehaviour<AudioManager>.Instance.SetSoundState(isOn);
        voiceOn.SetActive(isOn);
        voiceOff.SetActive(!isOn);
    }

    public override void Close()
    {
        // Music and voice are read from which on-icon is active, matching the last toggle handler
        // or Init.
        SingletonBehaviour<AnalyticsManager>.Instance.TagEvent(AnalyticsEvents.Settings,
            "Music", musicOn.activeInHierarchy.ToString(),
            "Voice", voiceOn.activeInHierarchy.ToString(),
            "Language", _languages[_selectedLanguageIndex]);
        base.Close();
    }
}
