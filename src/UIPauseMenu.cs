/*
 * In-game pause menu that shows or hides its music, sound and home buttons together with a
 * click-behind field, tracking the state in isOpen. Start hides everything, so the menu begins
 * closed. The home button unloads the current episode.
 */
using UnityEngine;

public class UIPauseMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject _musicButton;
    [SerializeField]
    private GameObject _soundButton;
    [SerializeField]
    private GameObject _homeButton;

    [SerializeField]
    private GameObject _clickBehindField;

    public bool isOpen { get; private set; }

    private void Start()
    {
        _musicButton.SetActive(false);
        _soundButton.SetActive(false);
        _homeButton.SetActive(false);

        _clickBehindField.SetActive(false);

        isOpen = false;
    }

    public void ToggleMenu()
    {
        if (isOpen)
            Close();
        else
            Open();
    }

    public void Open()
    {
        _musicButton.SetActive(true);
        _soundButton.SetActive(true);
        _homeButton.SetActive(true);

        _clickBehindField.SetActive(true);

        isOpen = true;
    }

    public void Close()
    {
        _musicButton.SetActive(false);
        _soundButton.SetActive(false);
        _homeButton.SetActive(false);

        _clickBehindField.SetActive(false);

        isOpen = false;
    }

    public void OnHomeButtonClicked()
    {
        SingletonBehaviour<EpisodeManager>.Instance.UnloadEpisode(true);
    }
}
