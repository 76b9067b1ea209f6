/*
 * Lists a remove button for each episode that is downloaded and not built in. Each button removes
 * the episode's files, broadcasts "EpisodeDeleted" and then destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIEpisodePopup : UIPopup
{
    [SerializeField]
    private GameObject removeButtonTemplate;
    [SerializeField]
    private GameObject buttonList;

    public override void Init(string[] parameters)
    {
        var episodes = SingletonBehaviour<EpisodeManager>.Instance.GetEpisodes();
        for (int i = 0; i < episodes.Length; i++)
        {
            var episode = episodes[i];
            // Built-in episodes can't be removed, so they get no button.
            if (SingletonBehaviour<EpisodeManager>.Instance.IsEpisodeBuiltIn(episode))
            {
                continue;
            }

            if (SingletonBehaviour<EpisodeManager>.Instance.IsEpisodeDowloaded(episode))
            {
                var button = Instantiate(removeButtonTemplate);
                button.transform.SetParent(buttonList.transform, false);
                // The label key comes from the episode id, upper-cased. For example, an id of
                // "ep2" gives "UI_REMOVE_EP2".
                button.GetComponentInChildren<LocalizedText>().SetTextKey(string.Format("UI_REMOVE_{0}", episode).ToUpper());
                // The episode variable is declared inside the loop, so each listener captures its
                // own id.
                button.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SingletonBehaviour<Updater>.Instance.RemoveEpisode(episode);
                    Messenger.Broadcast("EpisodeDeleted");
                    Destroy(button.gameObject);
                });
            }
        }
    }
}
