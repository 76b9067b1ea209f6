/*
 * One entry in the episode list. It shows the title, poster, price and whichever of the buy,
 * preview, download and play buttons fit the episode's ownership and download state. Init stores
 * the id, refreshes once and subscribes the refresh to the store, purchase and download messages,
 * so the buttons update after a purchase or download completes. Buying goes through a popup, and
 * the purchase starts only when the popup's result is true.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIEpisode : MonoBehaviour 
{
	[SerializeField]
	private LocalizedText _episodeTitle;
	[SerializeField]
	private Text _price;
	[SerializeField]
	private GameObject _downloadButton;
	[SerializeField]
	private GameObject _playButton;
	[SerializeField]
	private GameObject _buyButton;
	[SerializeField]
	private GameObject _previewButton;
	[SerializeField]
	private Image _poster;

	private string _id;

	public void Init(string id)
	{
		// The id must be set before RefreshData, because every lookup below uses it.
		_id = id;
		RefreshData();
		Messenger.AddListener("SkusUpdated", RefreshData);
		Messenger.AddListener("PurchaseCompleted", RefreshData);
		Messenger.AddListener("EpisodeDownloaded", RefreshData);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("SkusUpdated", RefreshData);
		Messenger.RemoveListener("PurchaseCompleted", RefreshData);
		Messenger.RemoveListener("EpisodeDownloaded", RefreshData);
	}

	void RefreshData()
	{
		EpisodeData data = SingletonBehaviour<EpisodeManager>.Instance.GetEpisodeData(_id);
		_episodeTitle.SetTextKey(data.title);
		bool isBuiltIn = SingletonBehaviour<EpisodeManager>.Instance.IsEpisodeBuiltIn(_id);

		// Built-in episodes count as owned and skip the store lookup, so their price text is left
		// as it is.
		bool isOwned = isBuiltIn;
		if(!isBuiltIn)
		{
			StoreData storeData = SingletonBehaviour<IAPManager>.Instance.GetStoreData(_id);
			isOwned = SingletonBehaviour<IAPManager>.Instance.IsContentOwned(_id);

			string price = SingletonBehaviour<IAPManager>.Instance.GetFormattedPrice(storeData.sku);
			// An empty or null formatted price shows the localized "unavailable" text instead.
			_price.text = !string.IsNullOrEmpty(price) ? price : Localization.GetString("GENERIC_UNAVAILABLE");
		}

		// Buy and preview are offered only for episodes that aren't owned.
		_previewButton.SetActive(!isOwned);
		_buyButton.SetActive(!isOwned);

		bool isDownloaded = SingletonBehaviour<EpisodeManager>.Instance.IsEpisodeDowloaded(_id);
		// An owned episode shows exactly one of download or play. For example, owned and not yet
		// downloaded shows only download.
		_downloadButton.SetActive(isOwned && !isDownloaded);
		_playButton.SetActive(isOwned && isDownloaded);

		_poster.sprite = Resources.Load<Sprite>(data.poster);
	}

	public void Play()
	{
		SingletonBehaviour<EpisodeManager>.Instance.LoadEpisode(_id);
	}

	public void PlayPreviewVideo ()
	{
		string video = SingletonBehaviour<EpisodeManager>.Instance.GetEpisodeData(_id).preview;
		// Episodes without a preview name do nothing. Otherwise the clip under "Videos/" plays
		// full screen and an analytics event is tagged with the episode id.
		if (!string.IsNullOrEmpty(video))
		{
			Handheld.PlayFullScreenMovie("Videos/" + video, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            SingletonBehaviour<AnalyticsManager>.Instance.TagEvent(AnalyticsEvents.EpisodeAd, new string[] {"EpisodeID", _id.ToString()});
		}
	}

	public void Buy()
	{
		SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("ProceedToStorePopup", (popup) =>
		{
			// The closed popup's result gates the purchase of this episode's id.
			if (((UIParentalGatePopup)popup).result)
			{
			    SingletonBehaviour<IAPManager>.Instance.Purchase(_id);
			}
		});
	}

	public void Download()
	{
		SingletonBehaviour<Updater>.Instance.DownloadEpisode(_id);
	}

    public void OpenCollectables()
    {
        // Opens the collectables popup with this episode's id as its parameter.
        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("CollectablesPopup", null, _id);
    }
}
