/// <summary>
/// Pause popup that opens audio settings or unloads the episode to return home.
/// </summary>
public class UIPausePopup : UIPopup
{

    public void OpenAudioSettings()
    {
        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("AudioPopup");
    }

    public void GoToMenu()
    {
        SingletonBehaviour<EpisodeManager>.Instance.UnloadEpisode(true);
    }
}
