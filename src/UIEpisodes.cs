/*
 * Rebuilds the episode list from the episode manager, with one prefab instance per episode, and
 * can trigger Buy on every entry.
 */
using UnityEngine;

public class UIEpisodes : MonoBehaviour
{
    [SerializeField]
    private GameObject _episodesList;
    [SerializeField]
    private GameObject _episodePrefab;

    public void UpdateEpisodesList()
    {
        string[] episodes = SingletonBehaviour<EpisodeManager>.Instance.GetEpisodes();

        // Old entries are destroyed first so that repeated updates don't duplicate rows.
        _episodesList.transform.DestroyAllChildren();
        for (int i = 0; i < episodes.Length; i++)
        {
            GameObject episode = Instantiate(_episodePrefab);
            episode.transform.SetParent(_episodesList.transform, false);

            var uiEpisode = episode.GetComponent<UIEpisode>();
            // Init also subscribes the entry to refresh messages. The entry removes those
            // subscriptions in OnDestroy when the list is rebuilt.
            uiEpisode.Init(episodes[i]);
        }
    }

	public void BuyAll ()
	{
		// Calls Buy on this object and every child with such a method, so each listed episode
		// opens its own store popup.
		BroadcastMessage("Buy");
	}
}
