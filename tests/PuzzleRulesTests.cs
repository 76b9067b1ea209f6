/*
 * Loads single puzzle scenes and checks the rules their pieces follow. It covers session end,
 * decode slots and solution order, Ferris wheel angles, room navigation, chain links, pachinko,
 * recipe levels, jigsaw cells and slice markers. PuzzleTests is imported statically for Find,
 * Drag, Shown, AssertAt and Gap. SetField reaches private fields by reflection so that a rule can
 * be set up without playing up to it.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static PuzzleTests;

/// <summary>Rules the puzzles rest on.</summary>
[Collection("engine")]
public class PuzzleRulesTests
{
	public PuzzleRulesTests()
	{
		TestEnv.Start();
	}

	static void SetField(object target, string name, object value)
	{
		// GetField with these flags searches instance fields, public and non-public, of the
		// runtime type. Private fields declared on a base class are not found, and SetValue is
		// then called on null.
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
	}

	[Fact]
	public void AFailedSessionEndsAsSuccessFalse()
	{
		TestEnv.Load("E1_P1_B23_Puzzle_Draw_ChopWood");
		// Giving up and waiting 3.1 s removes PuzzleRoot. Only "Success=false" is logged.
		Commands.Run("click PuzzleRoot/Canvas/Header/GiveUpButton", "wait 3.1");
		Assert.Null(Host.Find("PuzzleRoot"));
		Assert.True(TestEnv.Logged("Success=false"));
		Assert.False(TestEnv.Logged("Success=true"));
	}

	[Fact]
	public void RepeatedSuccessMessagesEndTheSessionOnce()
	{
		TestEnv.Load("E2_P1_B13_Puzzle_Jigsaw_TranslateHieroglyphics");
		int ended = 0;
		Messenger.AddListener("PuzzleEnded", () => ended++);
		for (int i = 0; i < 5; i++)
		{
			// Five Success calls followed by four seconds produce one PuzzleEnded and one
			// analytics line.
			Commands.Run("call PuzzleRoot/Canvas/Header/PuzzleUI Success");
		}
		Commands.Run("wait 4");
		Assert.Equal(1, ended);
		Assert.Single(TestEnv.Logs, line => line.Contains("Analytics: Puzzle "));
	}

	[Fact]
	public void ValidLinkRules()
	{
		TestEnv.Load("E2_P1_B13_Puzzle_Jigsaw_TranslateHieroglyphics");
		DecodePuzzleCodeSlot locked = Find("PuzzleRoot/Puzzle/Decode/Slots/Slot2").GetComponent<DecodePuzzleCodeSlot>();
		DecodePuzzleCodeSlot slot = Find("PuzzleRoot/Puzzle/Decode/Slots/Slot1").GetComponent<DecodePuzzleCodeSlot>();
		DecodePuzzleCodeTile sun = Find("PuzzleRoot/Puzzle/Decode/Tiles/SUN").GetComponent<DecodePuzzleCodeTile>();
		// Slot2 is valid as it stands. Slot1 is empty, which becomes valid only with
		// EmptyIsValidSolution, and the LION tile makes it invalid again.
		Assert.True(locked.ValidLink());
		Assert.False(slot.ValidLink());
		slot.EmptyIsValidSolution = true;
		Assert.True(slot.ValidLink());
		slot.LinkedTile = Find("PuzzleRoot/Puzzle/Decode/Tiles/LION").GetComponent<DecodePuzzleCodeTile>();
		Assert.False(slot.ValidLink());
		// With code SUN and LockOnValid, linking the SUN tile validates. It also locks the tile
		// and its drag component.
		slot.LockOnValid = true;
		slot.Code = "SUN";
		slot.LinkedTile = sun;
		Assert.True(slot.ValidLink());
		Assert.True(sun.LockedPosition);
		Assert.True(sun.GetComponent<PuzzlePieceTileDrag>().LockedPosition);
	}

	[Fact]
	public void TheSolutionComparesSlotsInTheirOrder()
	{
		TestEnv.Load("E2_P1_B13_Puzzle_Jigsaw_TranslateHieroglyphics");
		const string D = "PuzzleRoot/Puzzle/Decode/";
		// These drops put SUN in Slot3, BIRD in Slot1 and WATER in Slot4, and they do not win.
		Drag(Find(D + "Tiles/SUN"), Find(D + "Slots/Slot3"));
		Drag(Find(D + "Tiles/BIRD"), Find(D + "Slots/Slot1"));
		Drag(Find(D + "Tiles/WATER"), Find(D + "Slots/Slot4"));
		Commands.Run("wait 1");
		Assert.False(Shown("PuzzleRoot/Canvas/SuccessPopup"));
		List<DecodePuzzleCodeSlot> slots = new List<DecodePuzzleCodeSlot>();
		foreach (int i in new[] { 1, 2, 3, 4 })
		{
			slots.Add(Find(D + "Slots/Slot" + i).GetComponent<DecodePuzzleCodeSlot>());
		}
		// Swapping the tiles of Slot1 and Slot3 gives a list ValidateSolution accepts. The same
		// slots in reversed order fail, so the list order is compared and not only each slot's
		// tile.
		DecodePuzzleCodeTile bird = slots[0].LinkedTile;
		slots[0].LinkedTile = slots[2].LinkedTile;
		slots[2].LinkedTile = bird;
		Assert.True(Find(D + "Solution").GetComponent<DecodePuzzleSolution>().ValidateSolution(slots));
		slots.Reverse();
		Assert.False(Find(D + "Solution").GetComponent<DecodePuzzleSolution>().ValidateSolution(slots));
	}

	[Fact]
	public void TheWheelAngleCheckHoldsAcrossZero()
	{
		TestEnv.Load("Puzzle_FerrisWheel");
		const string F = "PuzzleRoot/Puzzle/FerrisWheel/";
		// The target is one full turn (360), and Slot2 turns 90 per step. CCW1 in Slot1 and CW1 in
		// Slot2 then win within three seconds.
		Find(F).GetComponent<FerrisWheelPuzzleManager>().ValidRotationAngle = 360;
		Find(F + "Spinner/Slots/Slot2").GetComponent<FerrisWheelPuzzleSlot>().RotationPerSteps = 90;
		Drag(Find(F + "Tiles/CCW1"), Find(F + "Spinner/Slots/Slot1"));
		Drag(Find(F + "Tiles/CW1"), Find(F + "Spinner/Slots/Slot2"));
		Commands.Run("wait 3");
		Assert.True(Shown("PuzzleRoot/Canvas/SuccessPopup"));
	}

	[Fact]
	public void ANegativeWheelTargetRejectsItsMirror()
	{
		TestEnv.Load("Puzzle_FerrisWheel");
		const string F = "PuzzleRoot/Puzzle/FerrisWheel/";
		// With a target of −300, CW1 in Slot1 and CCW1 in Slot2 does not win, while the swapped
		// placement does.
		Find(F).GetComponent<FerrisWheelPuzzleManager>().ValidRotationAngle = -300;
		GameObject ccw1 = Find(F + "Tiles/CCW1"), cw1 = Find(F + "Tiles/CW1");
		Drag(cw1, Find(F + "Spinner/Slots/Slot1"));
		Drag(ccw1, Find(F + "Spinner/Slots/Slot2"));
		Commands.Run("wait 3");
		Assert.False(Shown("PuzzleRoot/Canvas/SuccessPopup"));
		Drag(ccw1, Find(F + "Spinner/Slots/Slot1"));
		Drag(cw1, Find(F + "Spinner/Slots/Slot2"));
		Commands.Run("wait 3");
		Assert.True(Shown("PuzzleRoot/Canvas/SuccessPopup"));
	}

	[Fact]
	public void AMissingLinkKeepsThePlayerAndADropNodeFallsOn()
	{
		TestEnv.Load("E2_P3_B28_Puzzle_Jigsaw_NavigateRoom");
		const string P = "PuzzleRoot/Puzzle/Room/";
		GameObject player = Find(P + "Player"), down = Find(P + "Tiles/DOWN");
		// DOWN alone in Slot1 leaves the player at (200, 400) and throws nothing.
		Drag(down, Find(P + "Slots/Slot1"));
		Commands.Run("wait 1");
		AssertAt(200, 400, player);
		Assert.DoesNotContain(TestEnv.Logs, line => line.StartsWith("Exception"));
		// After the spike's reset, a missing link keeps the player at the start.
		Drag(Find(P + "Tiles/RIGHT1"), Find(P + "Slots/Slot1"));
		Commands.Run("wait 1");
		Drag(Find(P + "Tiles/RIGHT2"), Find(P + "Slots/Slot1"));
		Commands.Run("wait 1");
		Drag(down, Find(P + "Slots/Slot1"));
		Commands.Run("wait 0.5");
		AssertAt(200, 400, player);
		LevelDecodePuzzleManager manager = Find(P).GetComponent<LevelDecodePuzzleManager>();
		// _currentNode is set to node C by reflection, and the manager is asked for a JUMP. After
		// 2.1 s the player stands at (720, 400).
		SetField(manager, "_currentNode", Find(P + "Nodes/C").GetComponent<LevelDecodePuzzlePathNode>());
		manager.MovePlayerObject(LevelDecodePuzzleTileType.JUMP);
		Commands.Run("wait 2.1");
		AssertAt(720, 400, player);
	}

	[Fact]
	public void AnOpenChainIsNotCompleteAndSameTypesRefuse()
	{
		TestEnv.Load("E1_P1_B40_Puzzle_Link_RepairChain");
		const string L = "PuzzleRoot/Puzzle/Chain/";
		LinkPuzzleLink link5 = Find(L + "Link5").GetComponent<LinkPuzzleLink>();
		// Link5 dropped into gap 2 gets no neighbours and goes back to (150, 160).
		Drag(link5.gameObject, Gap(2).x, Gap(2).y);
		Assert.Null(link5.LeftLink);
		Assert.Null(link5.RightLink);
		AssertAt(150, 160, link5.gameObject);
		Drag(Find(L + "Link2"), Gap(2).x, Gap(2).y);
		Drag(Find(L + "Link4"), Gap(4).x, Gap(4).y);
		// Link5 ends 300 right of gap 5, so the chain stays open and no win shows, though Link4 is
		// linked on its left.
		Drag(link5.gameObject, Gap(5).x + 300, Gap(5).y);
		Commands.Run("wait 1");
		Assert.False(Shown("PuzzleRoot/Canvas/SuccessPopup"));
		Assert.NotNull(Find(L + "Link4").GetComponent<LinkPuzzleLink>().LeftLink);
	}

	[Fact]
	public void AStuckBallIsResetWithoutUsingABallAndClosesTheDoor()
	{
		TestEnv.Load("E1_P2_B2_Puzzle_Pachinko_ChargeCapsule");
		const string K = "PuzzleRoot/Puzzle/Pachinko/";
		PachinkoManager manager = Find(K).GetComponent<PachinkoManager>();
		// A threshold of 2 and a bonus worth 2 make a single touch fill the score. Closing the
		// popup and clicking at (640, 120) drops a ball.
		SetField(manager, "_scoreThreshold", 2);
		SetField(Find(K + "Bonus1").GetComponent<Bonus>(), "_points", 2);
		Commands.Run("click PuzzleRoot/Canvas/Popup/CloseButton", "mouse 640 120 down", "mouse 640 120 up");
		Commands.Run("touch " + K + "Bonus1 OnTriggerEnter2D " + K + "PachinkoBall(Clone)");
		Assert.Equal("Opened", Find(K + "GoalDoor").GetComponent<Animator>().GetCurrentStateName());
		Commands.Run("wait 3.5");
		// The score reads 2/2 after 3.5 s. One second later the ball has been reset: the score is
		// 0/2, the bonus is back, the door is closed and there is no win.
		Assert.Contains("text=\"2/2\"", Commands.Show(K + "UI"));
		Commands.Run("wait 1");
		Assert.Contains("text=\"0/2\"", Commands.Show(K + "UI"));
		Assert.True(Shown(K + "Bonus1"));
		Assert.Equal("Closed", Find(K + "GoalDoor").GetComponent<Animator>().GetCurrentStateName());
		Assert.False(Shown("PuzzleRoot/Canvas/SuccessPopup"));
		// A new ball appears 1.2 s later, and the private ball count reads 2.
		Commands.Run("wait 1.2");
		Assert.True(Shown(K + "PachinkoBall(Clone)"));
		Assert.Equal(2, (int)typeof(PachinkoManager).GetField("_nbrOfBalls", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager));

		// A ball that rests for one check, then rolls on, is not reset at the next.
		Ball ball = Find(K + "PachinkoBall(Clone)").GetComponent<Ball>();
		Commands.Run("mouse 640 120 down", "mouse 640 120 up", "wait 2.1");
		// The ball is moved 100 up between the two 2.1 s checks. Assert.True on a Unity object is
		// false once the object is destroyed, so the ball still existing means it was not reset.
		ball.transform.position += new Vector3(0, 100, 0);
		Commands.Run("wait 2.1");
		Assert.True(ball);
	}

	[Fact]
	public void IngredientClickRules()
	{
		TestEnv.Load("E1_P3_B11_Puzzle_Recipe_MakeBiscuits");
		const string C = "PuzzleRoot/Puzzle/Recipe/Flour";
		RecipePuzzleIngredient flour = Find(C).GetComponent<RecipePuzzleIngredient>();
		// One frame after the tinter is added, the Add renderer's colour is white.
		Find(C + "/Add").AddComponent<SpriteRedererUITinter>();
		Commands.Run("frames 1");
		Assert.Equal(Color.white, Find(C + "/Add").GetComponent<SpriteRenderer>().color);
		// The first Level2 click sets 2, and a second click on it drops to 1. From 4, Add wraps to
		// 0, and a further Add gives 1. Clicking the ingredient itself sets 0.
		flour.OnIngredientButtonClick(Find(C + "/Level2"));
		Assert.Equal(2, flour.CurrentLevel);
		flour.OnIngredientButtonClick(Find(C + "/Level2"));
		Assert.Equal(1, flour.CurrentLevel);
		flour.CurrentLevel = 4;
		flour.OnIngredientButtonClick(Find(C + "/Add"));
		Assert.Equal(0, flour.CurrentLevel);
		flour.OnIngredientButtonClick(Find(C + "/Add"));
		Assert.Equal(1, flour.CurrentLevel);
		flour.OnIngredientButtonClick(flour.gameObject);
		Assert.Equal(0, flour.CurrentLevel);
	}

	[Fact]
	public void PieceCellsTurnWithThePieceAndPlacementNeedsFreeCells()
	{
		TestEnv.Load("E1_P1_B32_Puzzle_Jigsaw_BuildGlider");
		const string J = "PuzzleRoot/Puzzle/Jigsaw/";
		RotatingJigsawPiece piece = Find(J + "Piece2").GetComponent<RotatingJigsawPiece>();
		// One turn maps the cells to (0,0) and (0,−1), and the piece then fits on Tile22.
		piece.Rotate(true);
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, -1) }, piece.CellsCoor);
		piece.SetPositionOnGrid(Find(J + "Grid/Tile22").GetComponent<RotatingJigsawGridTile>());
		Assert.True(piece.Valid());
		// Piece1 placed on Tile21 is refused and keeps no SourceGridTile.
		Find(J + "Piece1").GetComponent<RotatingJigsawPiece>().SetPositionOnGrid(Find(J + "Grid/Tile21").GetComponent<RotatingJigsawGridTile>());
		Assert.Null(Find(J + "Piece1").GetComponent<RotatingJigsawPiece>().SourceGridTile);
		// Four turns in all give (0,0) and (1,0), and the piece is refused on Tile00 with that
		// shape.
		piece.Rotate(true);
		piece.Rotate(true);
		piece.Rotate(true);
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0) }, piece.CellsCoor);
		piece.SetPositionOnGrid(Find(J + "Grid/Tile00").GetComponent<RotatingJigsawGridTile>());
		Assert.Null(piece.SourceGridTile);
	}

	[Fact]
	public void MarkersRefuseUsedAndListedMarkers()
	{
		TestEnv.Load("Puzzle_Slice");
		const string S = "PuzzleRoot/Puzzle/Slice/Markers/";
		SliceMarker m0 = Find(S + "M0").GetComponent<SliceMarker>(), m1 = Find(S + "M1").GetComponent<SliceMarker>(), m5 = Find(S + "M5").GetComponent<SliceMarker>();
		// M1 may connect to M0 but not to M5. Emptying M5's UnconnectableMarkers lets M5 connect
		// to M1, and once M1 is part of a cut it refuses M0.
		Assert.True(m1.CanConnectToMarker(m0));
		Assert.False(m1.CanConnectToMarker(m5));
		m5.UnconnectableMarkers = new SliceMarker[0];
		Assert.True(m5.CanConnectToMarker(m1));
		m1.IsPartOfACut = true;
		Assert.False(m1.CanConnectToMarker(m0));
	}

	[Fact]
	public void SmallPiecesAreRemovedAndTooFewPiecesReset()
	{
		TestEnv.Load("Puzzle_Slice");
		const string S = "PuzzleRoot/Puzzle/Slice/";
		Commands.Run("click PuzzleRoot/Canvas/Popup/CloseButton");
		// minSurfaceCut is raised to 6000. The first chord, from (760.21, 480.21) to (519.79,
		// 480.21), leaves one child under LogRoot.
		SetField(Find(S).GetComponent<SliceCirclePuzzleManager>(), "minSurfaceCut", 6000f);
		Commands.Run("mouse 760.21 480.21 down", "mouse 519.79 480.21 hold", "mouse 519.79 480.21 up", "frames 2");
		Assert.Equal(1, Find(S + "LogRoot").transform.childCount);
		// The horizontal cut through y 360 turns the board red within 0.4 s. After another 0.5 s
		// one piece remains and the counter reads 0/2.
		Commands.Run("mouse 810 360 down", "mouse 470 360 hold", "mouse 470 360 up", "wait 0.4");
		Assert.Equal(Color.red, Find(S + "Board").GetComponent<SpriteRenderer>().color);
		Commands.Run("wait 0.5");
		Assert.Equal(1, Find(S + "LogRoot").transform.childCount);
		Assert.Contains("text=\"0/2\"", Commands.Show(S + "UI"));
	}
}
