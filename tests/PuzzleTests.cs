/*
 * Plays each puzzle scene through command strings, as a user would: TestEnv loads a scene, and
 * mouse, key, click and wait commands drive it before object positions, component state and shown
 * text are checked. Small helpers wrap the shared gestures (Find, Drag, Click) and checks (Shown,
 * AssertAt). AssertSucceeds is the shared ending of each test that solves a puzzle: it waits for
 * the success popup, then for the puzzle root to be removed, then looks for the success line in
 * the captured log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test per puzzle, played as a user through the example's commands.</summary>
[Collection("engine")]
public class PuzzleTests
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so TestEnv.Start runs before every test and each
	/// test begins from a reset engine and an empty log.
	/// </summary>
	public PuzzleTests()
	{
		TestEnv.Start();
	}

	internal static GameObject Find(string path)
	{
		// Trailing slashes are trimmed first, so a path that still ends in '/' from one of the
		// prefix constants resolves like the bare path.
		return Commands.Get(path.TrimEnd('/'));
	}

	internal static bool Shown(string path)
	{
		GameObject found = Host.Find(path);
		// A missing object gives false rather than throwing, and an object under an inactive
		// parent also counts as not shown.
		return found != null && found.activeInHierarchy;
	}

	internal static void Drag(GameObject dragged, float x, float y)
	{
		// The drag passes no drop target, which lets a test pull a tile out of a slot or drop an
		// object on a free point.
		Commands.Drag(dragged, Commands.ScreenPoint(dragged), new Vector3(x, y, 0), null);
	}

	internal static void Drag(GameObject dragged, GameObject target)
	{
		// The drag ends at the target's screen point and also passes the target itself as the
		// object dropped on.
		Commands.Drag(dragged, Commands.ScreenPoint(dragged), Commands.ScreenPoint(target), target);
	}

	internal static void Click(float x, float y)
	{
		// Press and release happen at the same point and are sent as one command batch.
		Commands.Run(string.Format("mouse {0} {1} down", x, y), string.Format("mouse {0} {1} up", x, y));
	}

	internal static void AssertAt(float x, float y, GameObject go)
	{
		// Compares to one decimal place, and z is never checked; the expected values are the
		// gesture's own screen numbers, e.g. a piece released at mouse 740 460 is checked at (740,
		// 460).
		Assert.Equal(x, go.transform.position.x, 1);
		Assert.Equal(y, go.transform.position.y, 1);
	}

	internal static void AssertSucceeds()
	{
		// Allows 0.6 s for the success popup to appear.
		Commands.Run("wait 0.6");
		Assert.True(Shown("PuzzleRoot/Canvas/SuccessPopup"));
		// After three more seconds the root must not be found at all, which is stronger than
		// hidden because Host.Find also returns inactive objects.
		Commands.Run("wait 3");
		Assert.Null(Host.Find("PuzzleRoot"));
		Assert.True(TestEnv.Logged("Success=true"));
	}

	[Fact]
	public void MenuLoadsAPuzzleAndTheBackButtonReturns()
	{
		TestEnv.Load("PuzzleProtosMenu");
		// Before any puzzle is opened, the back button exists but is inactive.
		Assert.False(Find("GoToMenuButton").activeSelf);
		Commands.Run("click Canvas/E1_P1_B23_Puzzle_Draw_ChopWood", "frames 1");
		Assert.NotNull(Host.Find("PuzzleRoot"));
		Assert.True(Shown("GoToMenuButton"));
		Commands.Run("click GoToMenuButton", "frames 1");
		Assert.Null(Host.Find("PuzzleRoot"));
		Assert.NotNull(Host.Find("Canvas/E1_P1_B23_Puzzle_Draw_ChopWood"));
		// Once back on the menu, no active root object named GoToMenuButton may remain.
		Assert.DoesNotContain(Host.Roots, root => root.name == "GoToMenuButton" && root.activeSelf);
	}

	[Fact]
	public void DrawingTracedToTheEndSucceeds()
	{
		TestEnv.Load("E1_P1_B23_Puzzle_Draw_ChopWood");
		// The intro popup holds the instructions; one Escape hides it and a second shows it again.
		Assert.Contains("trace the missing lines", Commands.Show("PuzzleRoot/Canvas/Popup"));
		Commands.Run("key Escape");
		Assert.False(Shown("PuzzleRoot/Canvas/Popup"));
		Commands.Run("key Escape");
		Assert.True(Shown("PuzzleRoot/Canvas/Popup"));
		DrawingPuzzleManager manager = Find("PuzzleRoot/Puzzle/DrawingPuzzle").GetComponent<DrawingPuzzleManager>();
		// P3, then P1 (no link to P3): ignored.
		Commands.Run("mouse 840 260 down", "mouse 440 260 hold");
		// The ignored move still leaves four lines, and P4 is expected in yellow at this point.
		Assert.Equal(4, manager.RemainingLines.Count);
		Assert.Equal(Color.yellow, Find("PuzzleRoot/Puzzle/DrawingPuzzle/Points/P4").GetComponent<SpriteRenderer>().color);
		// Passing over two more points removes two lines and switches Indicator3 to its link_on
		// sprite.
		Commands.Run("mouse 840 460 hold", "mouse 640 520 hold");
		Assert.Equal(2, manager.RemainingLines.Count);
		Assert.Equal("link_on", Find("PuzzleRoot/Puzzle/DrawingPuzzle/Indicator3").GetComponent<SpriteRenderer>().sprite.name);
		// The mouse is released only at the end, so the whole trace is a single stroke.
		Commands.Run("mouse 440 460 hold", "mouse 440 260 hold", "mouse 440 260 up");
		Assert.True(Shown("PuzzleRoot/Puzzle/DrawingPuzzle/Finished"));
		AssertSucceeds();
	}

	[Fact]
	public void DecodeTilesInTheirSlotsSucceed()
	{
		TestEnv.Load("E2_P1_B13_Puzzle_Jigsaw_TranslateHieroglyphics");
		const string D = "PuzzleRoot/Puzzle/Decode/";
		GameObject sun = Find(D + "Tiles/SUN"), bird = Find(D + "Tiles/BIRD"), water = Find(D + "Tiles/WATER"), lion = Find(D + "Tiles/LION");
		DecodePuzzleCodeSlot slot1 = Find(D + "Slots/Slot1").GetComponent<DecodePuzzleCodeSlot>();
		// Slot2 refuses SNAKE and keeps no linked tile.
		Drag(Find(D + "Tiles/SNAKE"), Find(D + "Slots/Slot2"));
		Assert.Null(Find(D + "Slots/Slot2").GetComponent<DecodePuzzleCodeSlot>().LinkedTile);
		Drag(lion, slot1.gameObject);
		AssertAt(340, 450, lion);
		Drag(bird, Find(D + "Slots/Slot3"));
		Drag(water, Find(D + "Slots/Slot4"));
		// Three tiles placed, one of them LION, do not solve the puzzle.
		Commands.Run("wait 0.6");
		Assert.False(Shown("PuzzleRoot/Canvas/SuccessPopup"));
		// Reset returns LION to (840, 200) and clears Slot1's link.
		Commands.Run("click PuzzleRoot/Canvas/Header/ResetButton");
		AssertAt(840, 200, lion);
		Assert.Null(slot1.LinkedTile);
		Drag(water, Find(D + "Slots/Slot4"));
		Drag(lion, slot1.gameObject);
		// SUN dropped on a slot that holds LION takes its place, so dragging LION away afterwards
		// leaves the link on SUN.
		Drag(sun, slot1.gameObject);
		Drag(lion, 640, 600);
		Assert.Same(sun.GetComponent<DecodePuzzleCodeTile>(), slot1.LinkedTile);
		Drag(sun, slot1.gameObject);
		// Dragging SUN from Slot1 to a free point unlinks the slot.
		Drag(sun, 640, 600);
		Assert.Null(slot1.LinkedTile);
		// Final layout: SUN in Slot1, BIRD in Slot3 and WATER still in Slot4 from after the reset.
		Drag(sun, slot1.gameObject);
		Drag(bird, Find(D + "Slots/Slot3"));
		AssertSucceeds();
	}

	[Fact]
	public void FerrisWheelTurnsAndResetsOrSucceeds()
	{
		TestEnv.Load("Puzzle_FerrisWheel");
		const string F = "PuzzleRoot/Puzzle/FerrisWheel/";
		GameObject slot1 = Find(F + "Spinner/Slots/Slot1"), slot2 = Find(F + "Spinner/Slots/Slot2"), cw1 = Find(F + "Tiles/CW1");
		Transform wheel = Find(F + "Spinner/Wheel").transform;
		Drag(cw1, slot1);
		Drag(Find(F + "Tiles/CW2"), slot2);
		// Filling both slots starts a turn; half a second in, the wheel is between 325 and 331
		// degrees while Cabin1 keeps a z angle of 0.
		Commands.Run("wait 0.5");
		Assert.InRange(wheel.eulerAngles.z, 325, 331);
		Assert.Equal(0, Find(F + "Spinner/Wheel/Cabin1").transform.eulerAngles.z, 1);
		// The CW pair does not solve it: two seconds later the wheel is back at 0, Slot1 is empty
		// and CW1 is back at (1000, 250).
		Commands.Run("wait 2");
		Assert.Equal(0, wheel.eulerAngles.z, 1);
		Assert.Null(slot1.GetComponent<FerrisWheelPuzzleSlot>().LinkedTile);
		AssertAt(1000, 250, cw1);
		GameObject ccw1 = Find(F + "Tiles/CCW1");
		Drag(ccw1, slot1);
		Drag(ccw1, slot1);
		Drag(cw1, slot2);
		// With CCW1 in Slot1 and CW1 in Slot2, the wheel ends at 60 degrees and the puzzle is
		// solved.
		Commands.Run("wait 2.2");
		Assert.Equal(60, wheel.eulerAngles.z, 1);
		AssertSucceeds();
	}

	[Fact]
	public void PathTilesLeadThePlayerToTheEnd()
	{
		TestEnv.Load("E2_P3_B28_Puzzle_Jigsaw_NavigateRoom");
		const string P = "PuzzleRoot/Puzzle/Room/";
		GameObject player = Find(P + "Player"), right1 = Find(P + "Tiles/RIGHT1"), right2 = Find(P + "Tiles/RIGHT2"), up = Find(P + "Tiles/UP");
		GameObject slot1 = Find(P + "Slots/Slot1"), slot3 = Find(P + "Slots/Slot3");
		Drag(right1, slot1);
		// Each tile in Slot1 moves the player one step; RIGHT1 ends at (330, 400) after a second.
		Commands.Run("wait 1");
		AssertAt(330, 400, player);
		// A tile in Slot3 sends the player back to (200, 400), empties Slot1 and returns RIGHT1 to
		// (300, 80).
		Drag(right2, slot3);
		Commands.Run("wait 1");
		AssertAt(200, 400, player);
		Assert.Null(slot1.GetComponent<LevelDecodePuzzleSlot>().LinkedTile);
		AssertAt(300, 80, right1);
		Drag(right1, slot1);
		// UP is dropped while the RIGHT1 move is still running and goes back to (660, 80); after a
		// second's wait the same drop is taken.
		Drag(up, slot1);
		AssertAt(660, 80, up);
		Commands.Run("wait 1");
		Drag(up, slot1);
		Commands.Run("wait 1");
		AssertAt(330, 530, player);
		// Slot1 takes tile after tile once each move has finished.
		Drag(right2, slot1);
		Commands.Run("wait 1");
		Drag(Find(P + "Tiles/JUMP"), slot1);
		Commands.Run("wait 0.3");
		// Part way through JUMP the player is above y 540; two seconds later it has landed at
		// (720, 400).
		Assert.True(player.transform.position.y > 540);
		Commands.Run("wait 2");
		AssertAt(720, 400, player);
		// RIGHT3 carries the player to (850, 400), which solves the room.
		Drag(Find(P + "Tiles/RIGHT3"), slot1);
		Commands.Run("wait 1");
		AssertAt(850, 400, player);
		AssertSucceeds();
	}

	internal static Vector3 Gap(int k)
	{
		// Adds 80·(cos a + cos b, sin a + sin b) to (640, 380), with a = k·60° and b = (k+1)·60°:
		// a point on the bisector of two neighbouring directions, 2·80·cos 30° ≈ 138.56 from the
		// centre. For k = 2, cos 120° + cos 180° = −1.5 gives x = 520 and sin 120° + sin 180° ≈
		// 0.866 gives y ≈ 449.28, the Link2 position checked in the chain test.
		float a = k * 60 * Mathf.Deg2Rad, b = (k + 1) * 60 * Mathf.Deg2Rad;
		return new Vector3(640 + 80 * (Mathf.Cos(a) + Mathf.Cos(b)), 380 + 80 * (Mathf.Sin(a) + Mathf.Sin(b)), 0);
	}

	[Fact]
	public void LinksDraggedIntoTheirGapsCloseTheChain()
	{
		TestEnv.Load("E1_P1_B40_Puzzle_Link_RepairChain");
		const string L = "PuzzleRoot/Puzzle/Chain/";
		// Link0 dropped at (300, 300) is still found at Gap(0) afterwards.
		Drag(Find(L + "Link0"), 300, 300);
		AssertAt(Gap(0).x, Gap(0).y, Find(L + "Link0"));
		Drag(Find(L + "Link2"), Gap(2).x, Gap(2).y);
		Drag(Find(L + "Link4"), Gap(4).x, Gap(4).y);
		// Once placed, Link2 is coloured green and becomes Link1's right neighbour.
		Assert.Contains("Link2 (520, 449.28) color=(0, 1, 0, 1)", Commands.Show("PuzzleRoot/Puzzle/Chain"));
		Assert.Same(Find(L + "Link2").GetComponent<LinkPuzzleLink>(), Find(L + "Link1").GetComponent<LinkPuzzleLink>().RightLink);
		// With Link5 still out, the chain gives no success.
		Commands.Run("wait 0.6");
		Assert.False(Shown("PuzzleRoot/Canvas/SuccessPopup"));
		Drag(Find(L + "Link5"), Gap(5).x, Gap(5).y);
		AssertSucceeds();
	}

	[Fact]
	public void PachinkoBallsScoreUpToTheThreshold()
	{
		// Only one start frame is run before the first launch.
		TestEnv.Load("E1_P2_B2_Puzzle_Pachinko_ChargeCapsule", 1);
		const string K = "PuzzleRoot/Puzzle/Pachinko/";
		// This drag comes before the popup is closed; it must not throw, and the ball stays at
		// (640, 120).
		Commands.Run("mouse 640 120 down", "mouse 900 120 hold", "mouse 900 120 up");
		Assert.False(TestEnv.Logged("Exception"));
		AssertAt(640, 120, Find(K + "PachinkoBall(Clone)"));
		// After closing the popup, a hold at 900 still leaves the ball at 640, and a release at
		// 700 puts it at 700.
		Commands.Run("click PuzzleRoot/Canvas/Popup/CloseButton", "mouse 640 120 down", "mouse 900 120 hold");
		AssertAt(640, 120, Find(K + "PachinkoBall(Clone)"));
		Commands.Run("mouse 700 120 hold", "mouse 700 120 up");
		AssertAt(700, 120, Find(K + "PachinkoBall(Clone)"));
		// touch runs the trigger callback directly with the ball as the other collider. Scoring is
		// 0 + 1 (Bonus1, then hidden) = 1, + 3 (Goal2) = 4, and after the respawn + 3 = 7, which
		// passes the threshold of 6.
		Commands.Run("touch " + K + "Bonus1 OnTriggerEnter2D " + K + "PachinkoBall(Clone)");
		Assert.Contains("text=\"1/6\"", Commands.Show(K + "UI"));
		Assert.False(Shown(K + "Bonus1"));
		Commands.Run("touch " + K + "Goal2 OnTriggerEnter2D " + K + "PachinkoBall(Clone)");
		Assert.Contains("text=\"4/6\"", Commands.Show(K + "UI"));
		// Scoring in a goal removes the ball, and a new one is shown 1.2 s later.
		Assert.Null(Host.Find(K + "PachinkoBall(Clone)"));
		Commands.Run("wait 1.2");
		Assert.True(Shown(K + "PachinkoBall(Clone)"));
		Commands.Run("touch " + K + "Goal2 OnTriggerEnter2D " + K + "PachinkoBall(Clone)");
		Assert.Contains("text=\"7/6\"", Commands.Show(K + "UI"));
		AssertSucceeds();
	}

	[Fact]
	public void RecipeMixedWithTheRightAmountsSucceeds()
	{
		TestEnv.Load("E1_P3_B11_Puzzle_Recipe_MakeBiscuits");
		const string C = "PuzzleRoot/Puzzle/Recipe/";
		RecipePuzzleIngredient flour = Find(C + "Flour").GetComponent<RecipePuzzleIngredient>();
		RecipePuzzleIngredient butter = Find(C + "Butter").GetComponent<RecipePuzzleIngredient>();
		Click(300, 320);
		// Clicked before the popup is closed, the flour stays at level 0.
		Assert.Equal(0, flour.CurrentLevel);
		Commands.Run("click PuzzleRoot/Canvas/Popup/CloseButton");
		Click(300, 320);
		Click(640, 200);
		Click(980, 320);
		// Six frames let the clicks take effect before the level, buttons and bowl sprite are
		// checked.
		Commands.Run("frames 6");
		Assert.Equal(3, flour.CurrentLevel);
		string show = Commands.Show(C + "Flour");
		// Carriage returns are stripped so the match on the trailing newline holds whether Show
		// ends lines with CRLF or LF.
		Assert.Contains("Level3 (300, 320) sprite=level_button\n", show.Replace("\r", ""));
		Assert.Contains("Level4 (300, 380) sprite=level_button color=(0.78, 0.78, 0.78, 0.5)", show);
		Assert.Equal("bowl_2", Find(C + "Bowl").GetComponent<SpriteRenderer>().sprite.name);
		// Mixing with the butter at the wrong level turns it red and gives no success.
		Click(640, 80);
		Commands.Run("wait 0.5");
		Assert.Equal(Color.red, Find(C + "Butter").GetComponent<SpriteRenderer>().color);
		Assert.False(Shown("PuzzleRoot/Canvas/SuccessPopup"));
		// One more click brings the butter to level 2, and mixing again succeeds.
		Click(980, 320);
		Assert.Equal(2, butter.CurrentLevel);
		Click(640, 80);
		AssertSucceeds();
	}

	[Fact]
	public void JigsawPiecesPlacedOnTheFrameSucceed()
	{
		TestEnv.Load("E1_P1_B32_Puzzle_Jigsaw_BuildGlider");
		const string J = "PuzzleRoot/Puzzle/Jigsaw/";
		GameObject piece1 = Find(J + "Piece1"), piece3 = Find(J + "Piece3");
		// Piece1 dragged from its tray spot at (150, 600) stays where it is released.
		Commands.Run("mouse 150 600 down", "mouse 700 500 hold", "mouse 740 460 hold", "mouse 740 460 up");
		AssertAt(740, 460, piece1);
		// A second drag elsewhere leaves Piece1 where it was.
		Commands.Run("mouse 540 260 down", "mouse 640 360 hold", "mouse 640 360 up");
		AssertAt(740, 460, piece1);
		Commands.Run("click PuzzleRoot/Canvas/Header/ResetButton");
		// Reset returns Piece1 to (150, 600), and it is not valid there.
		AssertAt(150, 600, piece1);
		Assert.False(piece1.GetComponent<RotatingJigsawPiece>().Valid());
		// Clicking Piece3 selects it, so the rotate button turns it to 270 degrees.
		Click(250, 160);
		Commands.Run("click " + J + "UI/RotateButton");
		Assert.Equal(270, piece3.transform.eulerAngles.z, 1);
		Commands.Run("mouse 250 160 down", "mouse 540 360 hold", "mouse 540 360 up");
		AssertAt(540, 360, piece3);
		Commands.Run("mouse 150 600 down", "mouse 540 460 hold", "mouse 540 460 up");
		// Piece1 at (540, 460) is not valid; it is moved on to (740, 460) and Piece2 to (640, 360)
		// to complete the frame.
		Assert.False(piece1.GetComponent<RotatingJigsawPiece>().Valid());
		Commands.Run("mouse 540 460 down", "mouse 740 460 hold", "mouse 740 460 up");
		Commands.Run("mouse 150 420 down", "mouse 640 360 hold", "mouse 640 360 up");
		AssertAt(640, 360, Find(J + "Piece2"));
		AssertSucceeds();
	}

	[Fact]
	public void SliceTwoCrossingCutsMakeFourPieces()
	{
		TestEnv.Load("Puzzle_Slice");
		const string S = "PuzzleRoot/Puzzle/Slice/";
		Commands.Run("click PuzzleRoot/Canvas/Popup/CloseButton");
		Commands.Run("mouse 760.21 480.21 down", "mouse 519.79 239.79 hold", "mouse 519.79 239.79 up", "frames 2");
		// After this diagonal stroke LogRoot still has a single child and the Lines container is
		// empty.
		Assert.Equal(1, Find(S + "LogRoot").transform.childCount);
		Assert.Equal(0, Find(S + "Lines").transform.childCount);
		// A horizontal cut counts as 1 of 2 slices; the vertical cut across it makes 2/2 slices
		// and 4/4 pieces.
		Commands.Run("mouse 810 360 down", "mouse 470 360 hold", "mouse 470 360 up", "frames 2");
		Assert.Contains("text=\"1/2\"", Commands.Show(S + "UI"));
		Commands.Run("mouse 640 530 down", "mouse 640 190 hold", "mouse 640 190 up", "frames 2");
		string show = Commands.Show(S + "UI");
		Assert.Contains("SlicesText (0, 0) text=\"2/2\"", show);
		Assert.Contains("PiecesText (0, 0) text=\"4/4\"", show);
		// Labels are sorted before comparing, so child order does not matter.
		Assert.Equal(new[] { "1", "2", "3", "4" }, Find(S + "LogRoot").GetComponentsInChildren<TextMesh>().Select(t => t.text).OrderBy(t => t));
		AssertSucceeds();
	}
}
