/*
 * Menu gathers the Scene_Menu paths and player actions that the tests share. These include rows
 * and their visible buttons, label text, answering the store gate, and a recorder for
 * ServerConnectionUpdate messages. MenuTests uses them to follow an episode through content check,
 * preview, purchase, an interrupted and then a resumed download, play, return and removal. It also
 * checks that two download requests made in one frame finish once. The remaining tests call
 * ContentDownloader directly to see which files it copies, and play the offline start and the
 * connection indicator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorrorio.ContentManager;
using Lorrorio.Localization;
using Lorrorio.Unity.BuildTools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Reading and driving Scene_Menu as a player does.</summary>
static class Menu
{
	/// <summary>
	/// Popup instances are found by this prefix plus the prefab name and "(Clone)".
	/// </summary>
	public const string Popups = "Canvas/Popups/";
	public const string Indicator = "Canvas/ConnectionIndicator/Root";

	public static GameObject Row(int index)
	{
		return Host.Find("Canvas/MainMenu/Episodes/List").transform.GetChild(index).gameObject;
	}

	public static string[] Buttons(int row)
	{
		// Button names are returned in this fixed order, keeping only the active ones. This lets
		// assertions compare arrays such as { "Buy", "Preview" } whatever the child order.
		return new[] { "Download", "Play", "Buy", "Preview" }.Where(b => Row(row).transform.Find(b).gameObject.activeSelf).ToArray();
	}

	public static string Text(string path)
	{
		return Host.Find(path).GetComponent<Text>().text;
	}

	/// <summary>Reads the gate's four number words and taps them, or taps a wrong first digit.</summary>
	public static void AnswerGate(bool right)
	{
		string gate = Popups + "ProceedToStorePopup(Clone)/";
		// The question holds four upper-case number words separated by ", ". Each word is matched
		// against the upper-cased localized strings ID_GENERIC_0 to ID_GENERIC_9. First throws if
		// no digit matches.
		string[] words = Text(gate + "Question").Split(", ");
		for (int i = 0; i < 4; i++)
		{
			int digit = Enumerable.Range(0, 10).First(d => Localization.GetString("ID_GENERIC_" + d).ToUpper() == words[i]);
			// A wrong answer changes only the first tap, to the next digit modulo 10, so 9 becomes
			// 0 and the tapped digit always differs.
			Commands.Run("click " + gate + "Button" + (right || i > 0 ? digit : (digit + 1) % 10));
		}
	}

	public static List<string> RecordConnectionUpdates()
	{
		List<string> updates = new List<string>();
		// The progress value is dropped, and each update is stored as "type status", for example
		// "DataDownload Success". Register this before loading the scene, or the early updates are
		// missed.
		Messenger.AddListener<ConnectionType, ConnectionStatus, float>("ServerConnectionUpdate", (type, status, progress) => updates.Add(type + " " + status));
		return updates;
	}

	public static string Persistent(string path)
	{
		return Path.Combine(Application.persistentDataPath, path);
	}
}

[Collection("engine")]
public class MenuTests
{
	public MenuTests()
	{
		TestEnv.Start();
	}

	[Fact]
	public void MenuChecksContentListsEpisodesThenDownloadsPlaysAndRemovesOne()
	{
		List<string> updates = Menu.RecordConnectionUpdates();
		TestEnv.Load("Scene_Menu", 20);

		Assert.Contains("DataCheck Ongoing", updates);
		Assert.Contains("DataDownload Success", updates);
		Assert.Contains("FileDownload Success", updates);
		Assert.False(Host.Find(Menu.Indicator).activeSelf);
		// Four rows are listed. Row 0 is owned and shows only Play, row 1 offers Buy and Preview
		// with its price, and row 3 has no price to show.
		Assert.Equal(4, Host.Find("Canvas/MainMenu/Episodes/List").transform.childCount);
		Assert.Equal("Episode 1: The Windy Valley", Menu.Text("Canvas/MainMenu/Episodes/List/Episode(Clone)/Title"));
		Assert.Equal(new[] { "Play" }, Menu.Buttons(0));
		Assert.Equal(new[] { "Buy", "Preview" }, Menu.Buttons(1));
		Assert.Equal("USD 2.99", Menu.Row(1).transform.Find("Price").GetComponent<Text>().text);
		Assert.Equal("Unavailable", Menu.Row(3).transform.Find("Price").GetComponent<Text>().text);

		Commands.Click(Menu.Row(1).transform.Find("Preview").gameObject);
		Assert.True(TestEnv.Logged("PlayFullScreenMovie: Videos/ep2_preview.mp4"));
		Assert.True(TestEnv.Logged("EpisodeAd {EpisodeID=ep2}"));

		// The purchase is approved before Buy is tapped. Once the gate is answered, row 1 offers
		// Download.
		GoogleIAB.ApproveNextPurchaseForTest();
		Commands.Click(Menu.Row(1).transform.Find("Buy").gameObject);
		Menu.AnswerGate(true);
		Host.Frames(2);
		Assert.Equal(new[] { "Download" }, Menu.Buttons(1));

		Commands.Click(Menu.Row(1).transform.Find("Download").gameObject);
		Host.Frames(2);
		// Going offline two frames into the download leaves part1 on disk. The episode still does
		// not count as downloaded, and the indicator reports the failure.
		Commands.Run("offline", "frames 2");
		Assert.Equal("Episode download failed", Menu.Text(Menu.Indicator + "/Text"));
		Assert.True(File.Exists(Menu.Persistent("bundle/ep2/part1")));
		Assert.False(SingletonBehaviour<EpisodeManager>.Instance.IsEpisodeDowloaded("ep2"));
		Commands.Run("online", "click " + Menu.Indicator + "/Dismiss");

		// The retry, after going back online, writes part2 and marks ep2 downloaded.
		Commands.Click(Menu.Row(1).transform.Find("Download").gameObject);
		Host.Frames(6);
		Assert.True(File.Exists(Menu.Persistent("bundle/ep2/part2")));
		Assert.True(SingletonBehaviour<EpisodeManager>.Instance.IsEpisodeDowloaded("ep2"));
		Assert.Equal(new[] { "Play" }, Menu.Buttons(1));

		Commands.Click(Menu.Row(1).transform.Find("Play").gameObject);
		// One frame after Play, the loading scene is current. Three more frames reach the Episode
		// scene.
		Host.Frame();
		Assert.Equal("Scene_LoadScreen", Application.loadedLevelName);
		Assert.Equal("Loading...", Menu.Text("Canvas/Loading"));
		Host.Frames(3);
		Assert.Equal("Episode", Application.loadedLevelName);
		Commands.Run("click HUD/Phone/HomeButton", "frames 20");
		Assert.Equal("Scene_Menu", Application.loadedLevelName);

		Commands.Run("click Canvas/MainMenu/OptionsButton", "click " + Menu.Popups + "OptionsPopup(Clone)/ParentsButton",
			"click " + Menu.Popups + "ParentOptionsPopup(Clone)/RemoveEpisodesButton");
		GameObject remove = Host.Find(Menu.Popups + "RemoveEpisodesPopup(Clone)/List/RemoveButton(Clone)");
		Assert.Equal("Remove episode 2", remove.GetComponentInChildren<Text>().text);
		Commands.Click(remove);
		Host.Frame();
		// Removing the episode deletes its whole bundle/ep2 folder and turns the row back to
		// Download.
		Assert.False(Directory.Exists(Menu.Persistent("bundle/ep2")));
		Assert.Equal(new[] { "Download" }, Menu.Buttons(1));

		// The host is reset and the scenes registered again. The menu then starts offline before
		// going online, so the two download calls below run on a fresh state.
		Host.Reset();
		Commands.RegisterScenes();
		Host.SetReachability(NetworkReachability.NotReachable);
		TestEnv.Load("Scene_Menu", 3);
		int downloads = 0;
		Messenger.AddListener("EpisodeDownloaded", () => downloads++);
		Commands.Run("online");
		// A double tap: two requests in one frame.
		Updater.Instance.DownloadEpisode("ep2");
		Updater.Instance.DownloadEpisode("ep2");
		Host.Frames(6);
		Assert.True(File.Exists(Menu.Persistent("bundle/ep2/part2")));
		// Both calls end in one finished download, so EpisodeDownloaded fires once.
		Assert.Equal(1, downloads);
	}

	[Fact]
	public void DownloaderCopiesOnlyMissingOrChangedFilesAndFailsWithoutTheServer()
	{
		List<string> bundles = new List<string> { "ep3/part1", "ep3/part2" };
		AggregateAssetDownloadRequest first = ContentDownloader.Instance.UpdateContent(bundles, ConfiguredItem.bundle);
		// The first request copies both files. The loop spins until it reports done.
		while (!first.IsDone)
		{
		}
		string kept = Menu.Persistent("bundle/ep3/part1");
		string changed = Menu.Persistent("bundle/ep3/part2");
		// part1 gets a fixed old write time and part2 gets new content. After the second update,
		// part1 keeps that time, so it was not rewritten, while part2 matches the server copy
		// again.
		DateTime old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		File.SetLastWriteTimeUtc(kept, old);
		File.WriteAllText(changed, "damaged");

		AggregateAssetDownloadRequest second = ContentDownloader.Instance.UpdateContent(bundles, ConfiguredItem.bundle);
		// The second request reports done at once, with progress 0 and no error.
		Assert.Equal(0f, second.Progress);
		Assert.True(second.IsDone);
		Assert.Null(second.Error);
		Assert.Equal(old, File.GetLastWriteTimeUtc(kept));
		Assert.Equal(File.ReadAllText(Path.Combine(BuildInfo.ContentServerPath, "bundle/ep3/part2")), File.ReadAllText(changed));

		Host.SetReachability(NetworkReachability.NotReachable);
		// With no network the request is done at once and carries a non-empty error.
		AggregateAssetDownloadRequest offline = ContentDownloader.Instance.UpdateContent(bundles, ConfiguredItem.bundle);
		Assert.True(offline.IsDone);
		Assert.False(string.IsNullOrEmpty(offline.Error));
	}

	[Fact]
	public void AnUnreachableServerIsAnErrorTheIndicatorShows()
	{
		TestEnv.Load("Scene_Menu", 20);
		// Going offline and asking for an update shows the indicator with its failure text and a
		// Dismiss button. Clicking Dismiss hides it again.
		Commands.Run("offline", "call Updater UpdateContent", "frames 3");

		Assert.True(Host.Find(Menu.Indicator).activeSelf);
		Assert.Equal("Episode download failed", Menu.Text(Menu.Indicator + "/Text"));
		Assert.True(Host.Find(Menu.Indicator + "/Dismiss").activeSelf);
		Commands.Run("click " + Menu.Indicator + "/Dismiss");
		Assert.False(Host.Find(Menu.Indicator).activeSelf);
	}

	[Fact]
	public void OfflineTheShippedListShowsAtOnceWithUnavailablePricesAndDownloadsSayNoInternet()
	{
		// Reachability is set before the load, so the menu starts offline. It still lists four
		// rows, counts ep1 as downloaded and shows no prices.
		Host.SetReachability(NetworkReachability.NotReachable);
		TestEnv.Load("Scene_Menu", 3);

		Assert.Equal(4, Host.Find("Canvas/MainMenu/Episodes/List").transform.childCount);
		Assert.Equal(new[] { "Play" }, Menu.Buttons(0));
		Assert.Equal(new[] { "Buy", "Preview" }, Menu.Buttons(2));
		Assert.Equal("Unavailable", Menu.Row(2).transform.Find("Price").GetComponent<Text>().text);
		Assert.True(SingletonBehaviour<EpisodeManager>.Instance.IsEpisodeDowloaded("ep1"));
		Assert.False(SingletonBehaviour<EpisodeManager>.Instance.IsEpisodeDowloaded("ep2"));

		// A download asked for while offline reports "No internet connection" and creates no ep2
		// folder.
		Commands.Run("call Updater DownloadEpisode ep2", "frames 2");
		Assert.Equal("No internet connection", Menu.Text(Menu.Indicator + "/Text"));
		Assert.False(Directory.Exists(Menu.Persistent("bundle/ep2")));
	}
}
