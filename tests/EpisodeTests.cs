/*
 * Drives the Episode scene through command strings such as "drag", "key", "click" and "call
 * Messenger Broadcast". It checks the HUD by reading animator state names, CanvasGroup alpha and
 * logged lines. The constructor writes a profile file before the scene loads, so the inventory has
 * known entries to show. State and Alpha look a component up by its scene path each time they are
 * called, so they always read the current value. The "engine" collection keeps these tests from
 * running in parallel with the other classes that share the engine host.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The episode's HUD and the PlayMaker actions, played in the Episode scene.</summary>
[Collection("engine")]
public class EpisodeTests
{
	public EpisodeTests()
	{
		TestEnv.Start();
		// The profile has to exist before Load runs. The list assertions below expect exactly
		// these entries: an axe sprite and a "Rope" row with the count 3.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "profile_1.json"), "{\"items\": {\"axe\": 1, \"rope\": 3}}");
		TestEnv.Load("Episode");
	}

	static string State(string path, int layer = 0)
	{
		return Commands.Get(path).GetComponent<Animator>().GetCurrentStateName(layer);
	}

	static float Alpha(string path)
	{
		return Commands.Get(path).GetComponent<CanvasGroup>().alpha;
	}

	[Fact]
	public void PlayerUsesInventoryPhoneQuestAndPuzzle()
	{
		string list = Commands.Show("HUD/Inventory/List");
		Assert.Contains("sprite=axe", list);
		Assert.Contains("text=\"Rope\"", list);
		Assert.Contains("text=\"3\"", list);

		// Screen point (1000, 250) lands on the Stump target and raises OnItemDrop. The second
		// drag, to (500, 100), hits no target.
		Commands.Run("drag HUD/Inventory/List/InventoryItem(Clone) 1000 250");
		Assert.True(TestEnv.Logged("FSM Player: event OnItemDrop {DroppedItemId=axe, DropTarget=Stump"));
		// The first drop has already logged OnItemDrop, so without this clear the check after the
		// second drag would pass or fail on the old line.
		TestEnv.Logs.Clear();
		Commands.Run("drag HUD/Inventory/List/InventoryItem(Clone) 500 100");
		Assert.False(TestEnv.Logged("OnItemDrop"));

		Commands.Run("key Escape");
		Assert.Equal("Opened", State("HUD/Phone"));
		// Opening the inventory closes the phone, so the two panels are never both Opened here.
		Commands.Run("click HUD/Inventory/Button");
		Assert.Equal("Opened", State("HUD/Inventory"));
		Assert.Equal("Closed", State("HUD/Phone"));
		Commands.Run("key Escape");
		Assert.Equal("Closed", State("HUD/Inventory"));
		// Both panels are opened and closed again before the conversation starts. The three frames
		// then let the hide take effect: the phone's alpha drops to 0 and both panels end Closed.
		Commands.Run("key Escape", "click HUD/Inventory/Button", "call Messenger Broadcast OnConversationStart", "frames 3");
		Assert.Equal(0, Alpha("HUD/Phone"));
		Assert.Equal("Closed", State("HUD/Phone"));
		Assert.Equal("Closed", State("HUD/Inventory"));
		Commands.Run("call Messenger Broadcast OnConversationEnd");
		Assert.Equal(1, Alpha("HUD/Phone"));

		// The message carries a quest id and a QuestState. Two frames pass before the banner text
		// and its Shown state are read.
		Commands.Run("call Messenger Broadcast OnMainQuestUpdated QUEST_E1_CHOP_WOOD QuestState.Active", "frames 2");
		Assert.Contains("Chop wood for the fire", Commands.Show("HUD/QuestBanner"));
		Assert.Equal("Shown", State("HUD/QuestBanner/Panel"));

		Commands.Run("fsm Player ShowInteractionMarker");
		Vector3 marker = Commands.Get("InteractionMarkerPool(Clone)/InteractionMarkerCanvas(Clone)/Marker").transform.position;
		// The marker is checked against the same screen point (1000, 250) that the Stump drop used
		// above.
		Assert.Equal(new Vector2(1000, 250), new Vector2(marker.x, marker.y));

		// Starting the puzzle adds PuzzleRoot and hides the phone. The mouse path then draws a
		// closed stroke through five points, and "wait 6" lets the result reach the FSM.
		Commands.Run("fsm Player PlayPuzzle puzzleSceneName=E1_P1_B23_Puzzle_Draw_ChopWood succeeded=WON failed=LOST", "frames 2");
		Assert.NotNull(Host.Find("PuzzleRoot"));
		Assert.Equal(0, Alpha("HUD/Phone"));
		// Escape is pressed first, yet the puzzle still ends in WON, so the key does not abort it
		// here.
		Commands.Run("key Escape", "mouse 840 260 down", "mouse 840 460 hold", "mouse 640 520 hold", "mouse 440 460 hold", "mouse 440 260 hold", "mouse 440 260 up", "wait 6");
		Assert.True(TestEnv.Logged("FSM Player: event WON"));
		Assert.True(TestEnv.Logged("FSM Player: PlayPuzzle finished"));
		Assert.Null(Host.Find("PuzzleRoot"));
		Assert.Null(Host.Find("Camera"));
		Assert.Equal(1, Alpha("HUD/Phone"));
	}

	[Theory]
	[InlineData("OnConversationStart", "OnConversationEnd")]
	[InlineData("CutsceneStart", "CutsceneEnd")]
	[InlineData("PuzzleStarted", "PuzzleEnded")]
	public void HudHidesAndShowsInPairs(string hide, string show)
	{
		// For each pair, the hide message sets the inventory alpha to 0 and makes the pause menu
		// non-interactable, and Escape then leaves the phone Closed. The matching show message
		// undoes both.
		Messenger.Broadcast(hide);
		Assert.Equal(0, Alpha("HUD/Inventory"));
		Assert.False(Commands.Get("HUD/PauseMenu").GetComponent<CanvasGroup>().interactable);
		Commands.Run("key Escape");
		Assert.Equal("Closed", State("HUD/Phone"));
		Messenger.Broadcast(show);
		Assert.Equal(1, Alpha("HUD/Inventory"));
		Assert.True(Commands.Get("HUD/PauseMenu").GetComponent<CanvasGroup>().interactable);
	}

	[Fact]
	public void PlayPuzzleAnswersOneResultOnly()
	{
		// No frame runs between the three broadcasts. Only the first result, PuzzleFailed, becomes
		// an FSM event (LOST), and the later ones add nothing.
		Commands.Run("fsm Player PlayPuzzle puzzleSceneName=E1_P1_B23_Puzzle_Draw_ChopWood succeeded=WON failed=LOST");
		Messenger.Broadcast("PuzzleFailed");
		Messenger.Broadcast("PuzzleSucceeded");
		Messenger.Broadcast("PuzzleFailed");
		Assert.Single(TestEnv.Logs, line => line.Contains("FSM Player: event"));
		Assert.True(TestEnv.Logged("FSM Player: event LOST"));
		// Teardown needs frames to run: after three, PuzzleRoot and its Camera are gone and the
		// phone is shown again.
		Host.Frames(3);
		Assert.Null(Host.Find("PuzzleRoot"));
		Assert.Null(Host.Find("Camera"));
		Assert.Equal(1, Alpha("HUD/Phone"));
	}
}
