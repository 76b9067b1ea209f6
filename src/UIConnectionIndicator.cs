/*
 * Shows a status overlay for server connections, driven only by "ServerConnectionUpdate" messages
 * that carry a connection type, a status and a progress value. Each message picks a localization
 * key for the type and status, then decides whether the overlay is visible, whether the loading
 * visuals show and whether a dismiss button is offered. Success and ConnectionType.None hide the
 * overlay. Failure and NoInternet keep it visible with a dismiss button and no loading visuals,
 * until Dismiss or a later message hides it.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIConnectionIndicator : MonoBehaviour
{
    /// <summary>
    /// Localization keys, one per connection type and status. The no-internet key is shared by
    /// every type.
    /// </summary>
    private const string kDataCheckOngoing = "GENERIC_DATACHECK_ONGOING";
    private const string kDataCheckSuccess = "GENERIC_DATACHECK_SUCCESS";
    private const string kDataCheckFailure = "GENERIC_DATACHECK_FAILURE";
    private const string kDataDownloadOngoing = "GENERIC_DATADOWNLOAD_ONGOING";
    private const string kDataDownloadSuccess = "GENERIC_DATADOWNLOAD_SUCCESS";
    private const string kDataDownloadFailure = "GENERIC_DATADOWNLOAD_FAILURE";

    private const string kFileCheckOngoing = "GENERIC_FILECHECK_ONGOING";
    private const string kFileCheckSuccess = "GENERIC_FILECHECK_SUCCESS";
    private const string kFileCheckFailure = "GENERIC_FILECHECK_FAILURE";
    private const string kFileDownloadOngoing = "GENERIC_FILEDOWNLOAD_ONGOING";
    private const string kFileDownloadSuccess = "GENERIC_FILEDOWNLOAD_SUCCESS";
    private const string kFileDownloadFailure = "GENERIC_FILEDOWNLOAD_FAILURE";

    private const string kStoreOngoing = "GENERIC_STORE_ONGOING";
    private const string kStoreSuccess = "GENERIC_STORE_SUCCESS";
    private const string kStoreFailure = "GENERIC_STORE_FAILURE";    

    private const string kNoInternet = "GENERIC_NO_INTERNET";

    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private LocalizedText _connectionText;
    [SerializeField]
    private GameObject _loadingIndicator;
    [SerializeField]
    private Image _loadingProgress;
    [SerializeField]
    private GameObject _dismissButton;

    private bool _displaying;

    private void Awake()
    {
		// Subscribed before the root is hidden, so any update sent after Awake can show the
		// overlay.
		Messenger.AddListener<ConnectionType, ConnectionStatus, float>("ServerConnectionUpdate", OnConnectionUpdate);
        _root.SetActive(false);
        _displaying = false;
    }

    private void OnDestroy()
    {
		Messenger.RemoveListener<ConnectionType, ConnectionStatus, float>("ServerConnectionUpdate", OnConnectionUpdate);
    }

    private void OnConnectionUpdate(ConnectionType type, ConnectionStatus status, float progress)
    {
        // Defaults give the Ongoing look: overlay visible, loading shown, no dismiss. A status or
        // type not matched below keeps these defaults and leaves the previous text in place.
        bool displayIndicator = true;
        bool displayDismiss = false;
        bool displayLoading = true;

        switch (type)
        {
            // Each type block follows the same pattern. Ongoing keeps the defaults, Success hides
            // the overlay, and Failure and NoInternet swap the loading visuals for the dismiss
            // button.
            case ConnectionType.DataCheck:
                switch(status)
                {
                    case ConnectionStatus.Ongoing:
                        _connectionText.SetTextKey(kDataCheckOngoing);
                        break;
                    case ConnectionStatus.Success:
                        _connectionText.SetTextKey(kDataCheckSuccess);
                        // The success text is set but never seen, because the root is hidden
                        // further down.
                        displayIndicator = false;
                        break;
                    case ConnectionStatus.Failure:
                        _connectionText.SetTextKey(kDataCheckFailure);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                    // No-internet uses the shared key whatever the connection type.
                    case ConnectionStatus.NoInternet:
                        _connectionText.SetTextKey(kNoInternet);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                }
                break;
            case ConnectionType.DataDownload:
                switch (status)
                {
                    case ConnectionStatus.Ongoing:
                        _connectionText.SetTextKey(kDataDownloadOngoing);
                        break;
                    case ConnectionStatus.Success:
                        _connectionText.SetTextKey(kDataDownloadSuccess);
                        displayIndicator = false;
                        break;
                    case ConnectionStatus.Failure:
                        _connectionText.SetTextKey(kDataDownloadFailure);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                    case ConnectionStatus.NoInternet:
                        _connectionText.SetTextKey(kNoInternet);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                }
                break;
            case ConnectionType.FileCheck:
                switch (status)
                {
                    case ConnectionStatus.Ongoing:
                        _connectionText.SetTextKey(kFileCheckOngoing);
                        break;
                    case ConnectionStatus.Success:
                        _connectionText.SetTextKey(kFileCheckSuccess);
                        displayIndicator = false;
                        break;
                    case ConnectionStatus.Failure:
                        _connectionText.SetTextKey(kFileCheckFailure);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                    case ConnectionStatus.NoInternet:
                        _connectionText.SetTextKey(kNoInternet);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                }
                break;
            case ConnectionType.FileDownload:
                switch (status)
                {
                    case ConnectionStatus.Ongoing:
                        _connectionText.SetTextKey(kFileDownloadOngoing);
                        break;
                    case ConnectionStatus.Success:
                        _connectionText.SetTextKey(kFileDownloadSuccess);
                        displayIndicator = false;
                        break;
                    case ConnectionStatus.Failure:
                        _connectionText.SetTextKey(kFileDownloadFailure);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                    case ConnectionStatus.NoInternet:
                        _connectionText.SetTextKey(kNoInternet);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                }
                break;
            // Store transactions follow the same pattern as the data and file operations.
            case ConnectionType.StoreTransaction:
                switch (status)
                {
                    case ConnectionStatus.Ongoing:
                        _connectionText.SetTextKey(kStoreOngoing);
                        break;
                    case ConnectionStatus.Success:
                        _connectionText.SetTextKey(kStoreSuccess);
                        displayIndicator = false;
                        break;
                    case ConnectionStatus.Failure:
                        _connectionText.SetTextKey(kStoreFailure);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                    case ConnectionStatus.NoInternet:
                        _connectionText.SetTextKey(kNoInternet);
                        displayDismiss = true;
                        displayLoading = false;
                        break;
                }
                break;
            // None clears the overlay without touching the text.
            case ConnectionType.None:
                displayIndicator = false;
                break;
        }

        if(displayIndicator)
        {
            // The root is shown first and its children are then set for this message. The same
            // progress is written even when loading is hidden.
            _root.SetActive(true);
            _loadingIndicator.SetActive(displayLoading);
            // The progress goes straight into the image fill. For example, 0.25 fills a quarter of
            // the bar.
            _loadingProgress.fillAmount = progress;
            _dismissButton.SetActive(displayDismiss);
        }
        else
        {
            _root.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the overlay, for example from the dismiss button after a failure. The next update
    /// message can show it again.
    /// </summary>
    public void Dismiss()
    {
        _root.SetActive(false);
    }
}
