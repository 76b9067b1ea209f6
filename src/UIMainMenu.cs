/*
 * Runs the main menu's startup and its menu buttons. At start it announces an ongoing data check.
 * With network access it refreshes configuration, updates content and loads the asset manifest,
 * then queries store inventory. The episode list is rebuilt when a SKU update succeeds, fails, or
 * an episode is deleted. Offline, the list is built at once. A language change re-reads every
 * localized text under the menu.
 */
using System.Collections;
using UnityEngine;

public class UIMainMenu : SingletonBehaviour<UIMainMenu>
{
    [SerializeField]
    private UIEpisodes _episodes;
    [SerializeField]
    private GameObject _profiles;


    /// <summary>
    /// Each listener is removed again in OnSingletonDestroy. Both SKU results share one handler, so
    /// episodes appear whether or not the store query succeeds.
    /// </summary>
    protected override void OnSingletonAwake()
    {
        Messenger.AddListener("SkusUpdated", SkusUpdateDone);
        Messenger.AddListener("SkusUpdateFailed", SkusUpdateDone);
        Messenger.AddListener("EpisodeDeleted", SkusUpdateDone);
        Messenger.AddListener("OnLanguageChanged", LanguageChanged);
    }

    protected override void OnSingletonDestroy()
    {
        Messenger.RemoveListener("SkusUpdated", SkusUpdateDone);
        Messenger.RemoveListener("SkusUpdateFailed", SkusUpdateDone);
        Messenger.RemoveListener("EpisodeDeleted", SkusUpdateDone);
        Messenger.RemoveListener("OnLanguageChanged", LanguageChanged);
    }

    /// <summary>
    /// The one-frame yield lets listeners react to the first broadcast before the check starts. On
    /// the online path episodes are not shown here; they wait for one of the messages registered in
    /// OnSingletonAwake.
    /// </summary>
    private IEnumerator Start()
    {
        Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.DataCheck, ConnectionStatus.Ongoing, 1f);
        yield return 0;

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            yield return StartCoroutine(DoContentCheck());
            Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.DataCheck, ConnectionStatus.Success, 1f);
            SingletonBehaviour<IAPManager>.Instance.QueryInventory();
        }
        else
        {
            //no internet so just start episode display
            DisplayEpisodes();
            yield return 0;
            Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.DataCheck, ConnectionStatus.Success, 1f); //hack to close any server errors popups that may appear
        }
    }

    private void LanguageChanged()
    {
        //Request Translation Update again
        foreach (LocalizedText text in transform.GetComponentsInChildren<LocalizedText>(true))
        {
            text.Refresh();
        }
    }

    private void SkusUpdateDone()
    {
        //display episodes
        DisplayEpisodes();
    }

    /// <summary>
    /// Steps the configuration task's enumerator once per frame until MoveNext returns false, so
    /// the menu keeps rendering meanwhile. The content update finishes before the manifest load
    /// starts. In the editor without a bundle requirement, both are skipped and success is
    /// broadcast here and then again by Start.
    /// </summary>
    private IEnumerator DoContentCheck()
    {
		Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.DataCheck, ConnectionStatus.Ongoing, 1f);
		yield return 0;

		// perform config check then check for content
		Lorrorio.Core.TaskEnumerator request = Lorrorio.Core.TaskEnumeratorExtensions.ToTaskEnumerator(Lorrorio.Unity.BuildTools.BuildInfo.RefreshConfiguration());
		while (request.MoveNext())
		{
		    yield return 0;
		}

        if (Lorrorio.Unity.BuildTools.BuildInfo.EditorNeedsBundle || !Application.isEditor)
        {
            yield return StartCoroutine(SingletonBehaviour<Updater>.Instance.UpdateContent());
            yield return StartCoroutine(SingletonBehaviour<AssetManager>.Instance.LoadManifest());
        }
        else
        {
            Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.DataCheck, ConnectionStatus.Success, 1f);
        }
    }

    /// <summary>
    /// The manifest is reloaded first so the list is built from current episode data.
    /// </summary>
    private void DisplayEpisodes()
    {
        SingletonBehaviour<EpisodeManager>.Instance.ReloadEpisodeManifest();
        _episodes.UpdateEpisodesList();
    }

    public void OpenOptions()
    {
        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("OptionsPopup");
    }

    public void OpenMoreGames()
    {

        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("MoreGamesPopup");
    }

    public void ResetSaves()
    {
        SaveManager.ResetSaveData();
    }
}
