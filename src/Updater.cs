/*
 * Downloads content and episode bundles as coroutines on a persistent singleton. Each step is
 * reported by a "ServerConnectionUpdate" broadcast carrying a ConnectionType, a ConnectionStatus
 * and a progress value. UpdateContent initialises ContentDownloader with data and bundle services,
 * updates each in turn, then broadcasts "ContentUpdated". DownloadEpisode runs DoDownloadEpisode,
 * which downloads every manifest bundle whose name contains the episode ID and finishes with
 * "EpisodeDownloaded". Both paths set the shared downloading flag, so an episode request is
 * refused while another transfer runs. RemoveEpisode deletes the episode's persisted bundle
 * folder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Unity.BuildTools;
using Lorrorio.ContentManager;
using Lorrorio.Localization;
using System.IO;

public class Updater : IndestructibleSingletonBehaviour<Updater>
{
    /// <summary>
    /// Set while a transfer request is in flight. DoDownloadEpisode reads it to reject overlapping
    /// requests.
    /// </summary>
    public bool downloading { get; private set; }
    public float progress { get; private set; }
    /// <summary>
    /// Only DoDownloadEpisode moves progress. It ends at 1 whether the download succeeded or
    /// failed.
    /// </summary>
    public bool isDone { get { return progress >= 1.0f; } }

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        downloading = false;
        progress = 0f;
    }

    public IEnumerator UpdateContent()
    {
        // Announces the data check, then yields so the actual work begins on the next frame.
        Messenger.Broadcast(
            "ServerConnectionUpdate",
            ConnectionType.DataCheck,
            ConnectionStatus.Ongoing,
            1f);
        yield return null;

        var bundleContentServiceInfo = new ContentServiceInfo(ServiceId.AmazonS3Pull, ConfiguredItem.bundle);
        var dataContentServiceInfo = new ContentServiceInfo(ServiceId.AmazonS3Pull, ConfiguredItem.data);

        // Data is listed before bundles, so the loop below updates data first.
        List<ContentServiceInfo> contentServiceInfoList = new List<ContentServiceInfo>() {
            dataContentServiceInfo,
            bundleContentServiceInfo,
        };
        
        List<string> deviceRequirements = new List<string>();

        // Waits for ContentDownloader to finish initialising with both services before any update
        // request is made.
        yield return  StartCoroutine(ContentDownloader.Instance.Init(contentServiceInfoList, deviceRequirements));

        foreach (ContentServiceInfo contentServiceInfo in contentServiceInfoList)
        {
            // The bundle service reports as FileDownload and the data service as DataDownload.
            ConnectionType connectionType = contentServiceInfo == bundleContentServiceInfo ?
                ConnectionType.FileDownload : ConnectionType.DataDownload;

            AggregateAssetDownloadRequest request = ContentDownloader.Instance.UpdateRequiredContent(contentServiceInfo.ConfiguredItem);

            downloading = true;
            Messenger.Broadcast(
                "ServerConnectionUpdate",
                connectionType,
                ConnectionStatus.Ongoing,
                request.Progress);
            
            // Polls once per frame and rebroadcasts the request's progress after each frame until
            // the request is done.
            while (!request.IsDone)
            {
                yield return null;
                Messenger.Broadcast(
                    "ServerConnectionUpdate",
                    connectionType,
                    ConnectionStatus.Ongoing,
                    request.Progress);
            }
            downloading = false;
                        
            // A failed item is reported and skipped. The loop still continues, and ContentUpdated
            // is broadcast regardless of failures.
            if (!string.IsNullOrEmpty(request.Error))
            {
                Messenger.Broadcast(
                    "ServerConnectionUpdate",
                    connectionType,
                    ConnectionStatus.Failure,
                    request.Progress);
                continue;
            }

            Messenger.Broadcast(
                "ServerConnectionUpdate",
                connectionType,
                ConnectionStatus.Success,
                request.Progress);
        }

        Messenger.Broadcast("ContentUpdated");
    }
    
	public void DownloadEpisode(string episodeID)
    {
        // Starts the download without waiting; callers learn the outcome only through the
        // broadcasts.
        StartCoroutine(DoDownloadEpisode(episodeID));
    }

    public IEnumerator DoDownloadEpisode(string episodeID)
    {
        Messenger.Broadcast(
            "ServerConnectionUpdate",
            ConnectionType.FileCheck,
            ConnectionStatus.Ongoing,
            1f);
        yield return null;

        // With no reachable network, the request ends at once with NoInternet, before the busy
        // check.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Messenger.Broadcast(
                "ServerConnectionUpdate",
                ConnectionType.FileDownload,
                ConnectionStatus.NoInternet,
                1f);
            yield break;
        }

        // Any running transfer, including UpdateContent's, makes this request fail instead of
        // queueing.
        if (downloading)
        {
            Messenger.Broadcast(
                "ServerConnectionUpdate",
                ConnectionType.FileDownload,
                ConnectionStatus.Failure,
                1f);
            yield break;
        }

        var bundles = AssetManager.Instance.manifest.GetAllAssetBundles();
        
        progress = 0f;


        List<string> episodeBundles = new List<string>();
        // Matching is by substring, so every bundle whose name contains episodeID anywhere is
        // included. With no match, the download call still runs with an empty list.
        for (int i = 0; i < bundles.Length; i++)
        {
            if (bundles[i].Contains(episodeID))
            {
                episodeBundles.Add(bundles[i]);
            }
        }
        
        
        Messenger.Broadcast(
            "ServerConnectionUpdate",
            ConnectionType.FileDownload,
            ConnectionStatus.Ongoing,
            0f);
        // Set before the yield, so a second request in the meantime is rejected as busy.
        downloading = true;
        yield return null;

        var request =  ContentDownloader.Instance.UpdateContent(episodeBundles, ConfiguredItem.bundle);

        // progress mirrors the request each frame, so isDone stays false until the final
        // assignment below.
        while (!request.IsDone)
        {
            progress = request.Progress;
            Messenger.Broadcast(
                "ServerConnectionUpdate",
                ConnectionType.FileDownload,
                ConnectionStatus.Ongoing,
                progress);

            yield return null;
        }

        // Success and failure both clear downloading and set progress to 1. A later download can
        // then start, and isDone becomes true.
        if (!string.IsNullOrEmpty(request.Error))
        {
            Messenger.Broadcast(
                "ServerConnectionUpdate",
                ConnectionType.FileDownload,
                ConnectionStatus.Failure,
                1f);
        }
        else
        {
            Messenger.Broadcast(
                "ServerConnectionUpdate",
                ConnectionType.FileDownload,
                ConnectionStatus.Success,
                1f);
        }

        downloading = false;
        progress = 1f;
        // One frame passes after the final status before EpisodeDownloaded is broadcast.
        yield return null;

        Messenger.Broadcast("EpisodeDownloaded");
    }


    public void RemoveEpisode(string episodeID)
    {
       // Deletes the episode's persisted bundle folder and everything in it; a missing folder is
       // simply ignored.
       var path =  ContentManager.GetPersistentDataPath(episodeID, ConfiguredItem.bundle, false);

       if (Directory.Exists(path))
       {
           Directory.Delete(path, true);
       }
    }

}
