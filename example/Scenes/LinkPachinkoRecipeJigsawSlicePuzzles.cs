// The link chain, pachinko, recipe, glider jigsaw and slice puzzle scenes, each under a PuzzleRoot (Puzzles.cs), with their scene parts.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void E1_P1_B40_Puzzle_Link_RepairChain()
	{
		SceneParts.Camera();
		GameObject canvas = SceneParts.UI("Chain", BuildPuzzleRoot("E1_P1_B40"));
		canvas.AddComponent<Canvas>();
		LinkPuzzleManager manager = canvas.AddComponent<LinkPuzzleManager>();
		WirePuzzleReset(manager, "Reset");
		// A hexagonal ring around (640, 380); link k joins corner k to corner k+1. Big links are even.
		Vector3[] corners = new Vector3[6];
		for (int k = 0; k < 6; k++)
		{
			// Corner k lies at k×60 degrees on a radius of 160, so corner 0 is (800, 380) and
			// corner 1 is about (720, 518.6).
			corners[k] = new Vector3(640 + 160 * Mathf.Cos(k * 60 * Mathf.Deg2Rad), 380 + 160 * Mathf.Sin(k * 60 * Mathf.Deg2Rad), 0);
		}
		manager.Links = new LinkPuzzleLink[6];
		for (int k = 0; k < 6; k++)
		{
			// Links 0, 1 and 3 start fixed in the ring. Links 2, 4 and 5 move to a column at x 150
			// with y = 600 − 110(k−1), that is y 490, 270 and 160; their end colliders were placed
			// at the ring corners first and move with them as children.
			bool locked = k == 0 || k == 1 || k == 3;
			Vector3 centre = (corners[k] + corners[(k + 1) % 6]) / 2;
			GameObject go = SceneParts.UI("Link" + k, canvas, centre.x, centre.y);
			LinkPuzzleLink link = go.AddComponent<LinkPuzzleLink>();
			go.AddComponent<Image>().color = k % 2 == 0 ? Color.gray : new Color(0.6f, 0.4f, 0.2f);
			// Even links are gray big links and odd links are brown small links.
			link.Type = k % 2 == 0 ? LinkType.BigLink : LinkType.SmallLink;
			link.LockedPosition = locked;
			link.LinkedColor = Color.green;
			link.LeftCollider = SceneParts.LinkEnd("Left", go, corners[k]);
			link.RightCollider = SceneParts.LinkEnd("Right", go, corners[(k + 1) % 6]);
			if (!locked)
			{
				go.transform.position = new Vector3(150, 600 - 110 * (k - 1), 0);
			}
			// EventTrigger implements the begin-drag, drag and end-drag handler interfaces, so the
			// drag command's Send calls reach these link methods.
			EventTrigger trigger = go.AddComponent<EventTrigger>();
			SceneParts.Trigger(trigger, EventTriggerType.BeginDrag, link, "BeginDrag");
			SceneParts.Trigger(trigger, EventTriggerType.Drag, link, "OnDrag");
			SceneParts.Trigger(trigger, EventTriggerType.EndDrag, link, "EndDrag");
			manager.Links[k] = link;
		}
		manager.StartingLink = manager.Links[0];
	}

	public static void E1_P2_B2_Puzzle_Pachinko_ChargeCapsule()
	{
		Camera camera = SceneParts.Camera();
		GameObject go = SceneParts.Obj("Pachinko", BuildPuzzleRoot("E1_P2_B2"));
		PachinkoManager manager = go.AddComponent<PachinkoManager>();
		manager.PachinkoCamera = camera;
		// The manager needs a score of 6, with 3 balls.
		SceneParts.Set(manager, "_scoreThreshold", 6);
		SceneParts.Set(manager, "_nbrOfBalls", 3);
		// Balls spawn at x 640, between the lower bound at x 440 and the higher bound at x 840,
		// all on y 120.
		SceneParts.Set(manager, "_ballSpawningPoint", SceneParts.Obj("SpawnPoint", go, 640, 120).transform);
		SceneParts.Set(manager, "_lowerBallBound", SceneParts.Obj("LowerBound", go, 440, 120).transform);
		SceneParts.Set(manager, "_higherBallBound", SceneParts.Obj("HigherBound", go, 840, 120).transform);
		// The two goals are worth 2 and 3 points, and each of the two bonuses is worth 1.
		manager._goals = new Goal[] { SceneParts.Trigger<Goal>("Goal1", go, 500, 650, 2), SceneParts.Trigger<Goal>("Goal2", go, 780, 650, 3) };
		manager._bonuses = new Bonus[] { SceneParts.Trigger<Bonus>("Bonus1", go, 560, 400, 1), SceneParts.Trigger<Bonus>("Bonus2", go, 720, 400, 1) };
		GameObject canvas = SceneParts.UI("UI", go);
		canvas.AddComponent<Canvas>();
		SceneParts.Set(manager, "_scoreText", SceneParts.Label("ScoreText", canvas, "PUZZLE_FORMAT_COUNT"));
		Animator door = SceneParts.Obj("GoalDoor", go, 640, 600).AddComponent<Animator>();
		door.AddState("Closed");
		door.AddState("Opened");
		door.AddTransition("Closed", "Open", "Opened");
		door.AddTransition("Opened", "Close", "Closed");
		SceneParts.Set(manager, "_goalDoor", door);
		Animator endBall = SceneParts.Obj("EndBall", go, 640, 60).AddComponent<Animator>();
		endBall.AddState("PachinkoBallIdle");
		endBall.AddState("PachinkoBallReset");
		endBall.AddTransition("PachinkoBallIdle", "Start", "PachinkoBallReset");
		endBall.AddTransition("PachinkoBallReset", "Done", "PachinkoBallIdle");
		// The ball leaves the reset state through the Done trigger after the exit timer's default
		// of one second.
		AnimatorExitTime exit = endBall.gameObject.AddComponent<AnimatorExitTime>();
		exit.State = "PachinkoBallReset";
		exit.Trigger = "Done";
		SceneParts.Set(manager, "_endBallAnimator", endBall);
		GameObject ball = Host.CreatePrefab("PachinkoBall");
		ball.AddComponent<SpriteRenderer>();
		ball.AddComponent<CircleCollider2D>().radius = 20;
		// The ball prefab is kinematic, has a radius of 20, and has a stuck distance of 5.
		ball.AddComponent<Rigidbody2D>().isKinematic = true;
		ball.AddComponent<Ball>().StuckDistance = 5;
		SceneParts.Set(manager, "_pachinkoBallPrefab", ball);
	}

	public static void E1_P3_B11_Puzzle_Recipe_MakeBiscuits()
	{
		Camera camera = SceneParts.Camera();
		GameObject go = SceneParts.Obj("Recipe", BuildPuzzleRoot("E1_P3_B11"));
		RecipePuzzleManager manager = go.AddComponent<RecipePuzzleManager>();
		WirePuzzleReset(manager, "Reset");
		SceneParts.Set(manager, "_puzzleCamera", camera);
		// The three ingredients sit at x 300, 640 and 980. They have 4, 3 and 4 level buttons and
		// require amounts of 3, 1 and 2; the sprite names are the lowercased ingredient names,
		// such as "flour".
		string[] names = { "Flour", "Sugar", "Butter" };
		int[] levels = { 4, 3, 4 };
		int[] required = { 3, 1, 2 };
		RecipePuzzleIngredient[] ingredients = new RecipePuzzleIngredient[3];
		for (int i = 0; i < 3; i++)
		{
			float x = 300 + 340 * i;
			GameObject ingredient = SceneParts.Sprite(names[i], go, names[i].ToLower(), x, 520);
			SceneParts.Puzzle(ingredient).AddComponent<BoxCollider2D>().size = new Vector2(120, 80);
			ingredient.AddComponent<SpriteRedererUITinter>();
			SceneParts.Tinter(ingredient);
			ingredients[i] = ingredient.AddComponent<RecipePuzzleIngredient>();
			ingredients[i].AmountRequired = required[i];
			GameObject[] buttons = new GameObject[levels[i]];
			for (int b = 0; b < levels[i]; b++)
			{
				// Level buttons stack upward from y 200 in steps of 60, so four levels sit at y
				// 200, 260, 320 and 380.
				buttons[b] = SceneParts.Sprite("Level" + (b + 1), ingredient, "level_button", x, 200 + 60 * b);
				SceneParts.Puzzle(buttons[b]).AddComponent<CircleCollider2D>().radius = 20;
				buttons[b].AddComponent<SpriteRedererUITinter>();
			}
			SceneParts.Set(ingredients[i], "_buttons", buttons);
			GameObject add = SceneParts.Sprite("Add", ingredient, "add_button", x + 100, 520);
			SceneParts.Puzzle(add).AddComponent<CircleCollider2D>().radius = 20;
			SceneParts.Set(ingredients[i], "_addIngredientButton", add);
		}
		SceneParts.Set(manager, "_ingredients", ingredients);
		GameObject bowl = SceneParts.Sprite("Bowl", go, "bowl_0", 640, 650);
		SceneParts.Set(manager, "_bowlSpriteRenderer", bowl.GetComponent<SpriteRenderer>());
		// The bowl starts on bowl_0, the first of its four state sprites.
		SceneParts.Set(manager, "_bowlStates", new[] { SceneParts.BlankSprite("bowl_0"), SceneParts.BlankSprite("bowl_1"), SceneParts.BlankSprite("bowl_2"), SceneParts.BlankSprite("bowl_3") });
		GameObject text = SceneParts.Obj("RecipeText", go, 1100, 650);
		text.AddComponent<TextMesh>();
		LocalizedTextMesh recipe = text.AddComponent<LocalizedTextMesh>();
		recipe.key = "PUZZLE_E1_P3_B11_RECIPE";
		SceneParts.Set(manager, "_recipeText", recipe);
		GameObject mix = SceneParts.Sprite("MixButton", go, "mix_button", 640, 80);
		SceneParts.Puzzle(mix).AddComponent<CircleCollider2D>().radius = 30;
		SceneParts.Set(manager, "_mixButton", mix);
	}

	public static void E1_P1_B32_Puzzle_Jigsaw_BuildGlider()
	{
		Camera camera = SceneParts.Camera();
		GameObject go = SceneParts.Obj("Jigsaw", BuildPuzzleRoot("E1_P1_B32"));
		RotatingJigsawManager manager = go.AddComponent<RotatingJigsawManager>();
		WirePuzzleReset(manager, "Reset");
		SceneParts.Set(manager, "_puzzleCamera", camera);
		// A 3x3 glider frame without the cells (1,0) and (1,2); cell (c, r) at (540 + 100c, 260 + 100r); exit (2,1).
		manager.Width = 3;
		manager.Height = 3;
		GameObject grid = SceneParts.Obj("Grid", go);
		System.Collections.Generic.List<RotatingJigsawGridTile> tiles = new System.Collections.Generic.List<RotatingJigsawGridTile>();
		// Columns run in the outer loop, so the seven tiles are stored column by column. Tile
		// (2,1) sits at (740, 360) and is the only exit tile.
		for (int c = 0; c < 3; c++)
		{
			for (int r = 0; r < 3; r++)
			{
				if (c == 1 && r != 1)
				{
					continue;
				}
				GameObject cell = SceneParts.Sprite("Tile" + c + r, grid, "grid_cell", 540 + 100 * c, 260 + 100 * r);
				cell.layer = LayerMask.NameToLayer("PuzzleBG");
				cell.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
				RotatingJigsawGridTile tile = cell.AddComponent<RotatingJigsawGridTile>();
				tile.Position = new Vector2(c, r);
				tile.ExitTile = c == 2 && r == 1;
				tiles.Add(tile);
			}
		}
		manager.tiles = tiles.ToArray();
		// Piece1 covers one cell, Piece2 covers two cells and needs the exit, and Piece3 covers
		// three cells centred on its own.
		manager.Pieces = new[]
		{
			SceneParts.Piece("Piece1", go, 150, 600, false, new Vector2(0, 0)),
			SceneParts.Piece("Piece2", go, 150, 420, true, new Vector2(0, 0), new Vector2(1, 0)),
			SceneParts.Piece("Piece3", go, 250, 160, false, new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0)),
		};
		GameObject canvas = SceneParts.UI("UI", go);
		canvas.AddComponent<Canvas>();
		SceneParts.Button("RotateButton", canvas, manager, "RotateSelectedPiece").transform.position = new Vector3(1100, 100, 0);
	}

	public static void Puzzle_Slice()
	{
		Camera camera = SceneParts.Camera();
		GameObject go = SceneParts.Obj("Slice", BuildPuzzleRoot("SLICE"));
		SliceCirclePuzzleManager manager = go.AddComponent<SliceCirclePuzzleManager>();
		WirePuzzleReset(manager, "Reset");
		manager.MarkerColorOn = Color.green;
		manager.MarkerColorOff = Color.white;
		SceneParts.Set(manager, "nbrOfPiecesGoal", 4);
		SceneParts.Set(manager, "targetNbrOfSlices", 2);
		SceneParts.Set(manager, "minSurfaceCut", 1000f);
		SceneParts.Set(manager, "sliceCamera", camera);
		SceneParts.Set(manager, "bkg", SceneParts.Sprite("Background", go, "slice_background", 640, 360).transform);
		SceneParts.Tinter(SceneParts.Sprite("Board", go, "slice_board", 640, 360));
		// The log: a 16-sided polygon of radius 150, a template copied under LogRoot.
		GameObject log = SceneParts.Sprite("Log", go, "log", 640, 360);
		Vector2[] polygon = new Vector2[16];
		for (int i = 0; i < 16; i++)
		{
			// The vertices are spaced 22.5 degrees apart, starting at (150, 0) relative to the
			// log.
			polygon[i] = new Vector2(150 * Mathf.Cos(i * 22.5f * Mathf.Deg2Rad), 150 * Mathf.Sin(i * 22.5f * Mathf.Deg2Rad));
		}
		log.AddComponent<PolygonCollider2D>().points = polygon;
		// The log template stays inactive, so only its copies under LogRoot appear.
		log.SetActive(false);
		SceneParts.Set(manager, "log", log.transform);
		SceneParts.Set(manager, "logRoot", SceneParts.Obj("LogRoot", go).transform);
		SceneParts.Set(manager, "linesContainer", SceneParts.Obj("Lines", go).transform);
		GameObject number = Host.CreatePrefab("SliceNumber");
		number.AddComponent<TextMesh>();
		SceneParts.Set(manager, "SliceNumberPrefab", number);
		GameObject line = Host.CreatePrefab("SliceLine");
		line.AddComponent<LineRenderer>();
		SceneParts.Set(manager, "SlicePrefab", line);
		GameObject canvas = SceneParts.UI("UI", go);
		canvas.AddComponent<Canvas>();
		SceneParts.Set(manager, "nbSliceText", SceneParts.Label("SlicesText", canvas, "PUZZLE_FORMAT_COUNT"));
		SceneParts.Set(manager, "nbPiecesText", SceneParts.Label("PiecesText", canvas, "PUZZLE_FORMAT_COUNT"));
		GameObject[] logMarkers = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// The four log markers sit in a row at x 1000, 1050, 1100 and 1150 on y 650.
			logMarkers[i] = SceneParts.Sprite("LogMarker" + (i + 1), go, "log_marker", 1000 + 50 * i, 650);
		}
		SceneParts.Set(manager, "LogMarkers", logMarkers);
		// Eight markers at radius 170, M0 at 0 degrees, counter-clockwise; the diagonals M1-M5 and M3-M7 cannot be cut.
		GameObject markers = SceneParts.Obj("Markers", go);
		SliceMarker[] m = new SliceMarker[8];
		for (int i = 0; i < 8; i++)
		{
			// Markers are spaced 45 degrees apart, so M0 is at (810, 360) and M2 is at (640, 530).
			GameObject marker = SceneParts.Sprite("M" + i, markers, "slice_marker", 640 + 170 * Mathf.Cos(i * 45 * Mathf.Deg2Rad), 360 + 170 * Mathf.Sin(i * 45 * Mathf.Deg2Rad));
			SceneParts.Puzzle(marker).AddComponent<CircleCollider2D>().radius = 15;
			m[i] = marker.AddComponent<SliceMarker>();
		}
		// Each blocked pair is listed on both of its markers.
		m[1].UnconnectableMarkers = new[] { m[5] };
		m[5].UnconnectableMarkers = new[] { m[1] };
		m[3].UnconnectableMarkers = new[] { m[7] };
		m[7].UnconnectableMarkers = new[] { m[3] };
	}
}

/// <summary>Leaves an Animator state after a time, as an animation clip's exit time does in Unity.</summary>
public class AnimatorExitTime : MonoBehaviour
{
	public string State;
	public string Trigger;
	/// <summary>
	/// The default wait is one second.
	/// </summary>
	public float Seconds = 1;
	float _time;

	void Update()
	{
		Animator animator = GetComponent<Animator>();
		// The timer grows only while layer 0 is in State and drops back to 0 in any other state.
		// Once it reaches Seconds, the trigger is set again every frame until the state changes.
		_time = animator.GetCurrentAnimatorStateInfo(0).IsName(State) ? _time + Time.deltaTime : 0;
		if (_time >= Seconds)
		{
			animator.SetTrigger(Trigger);
		}
	}
}

static partial class SceneParts
{
	public static GameObject Puzzle(GameObject go)
	{
		// The same object is returned, so the call can wrap a creation call inline.
		go.layer = LayerMask.NameToLayer("Puzzle");
		return go;
	}

	public static void Tinter(GameObject go)
	{
		ValidTinter tinter = go.AddComponent<ValidTinter>();
		// The tint animation lasts 0.3 seconds, with green for a valid result and red for an
		// invalid one.
		Set(tinter, "_animTime", 0.3f);
		Set(tinter, "_validAnimColor", Color.green);
		Set(tinter, "_invalidAnimColor", Color.red);
	}

	public static CircleCollider2D LinkEnd(string name, GameObject link, Vector3 position)
	{
		// The link end is a child of the link, placed at the given point with a radius-15
		// collider.
		GameObject end = UI(name, link, position.x, position.y);
		CircleCollider2D collider = end.AddComponent<CircleCollider2D>();
		collider.radius = 15;
		end.AddComponent<LinkPuzzleCollider>();
		return collider;
	}

	public static void Trigger(EventTrigger trigger, EventTriggerType type, Object target, string method)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		// The listener is persistent and names the target's method as a string.
		entry.callback.AddPersistentListener(target, method);
		trigger.triggers.Add(entry);
	}

	public static T Trigger<T>(string name, GameObject parent, float x, float y, int points) where T : MonoBehaviour
	{
		// The sprite name is the lowercased object name. The circle collider is a trigger, and the
		// score points are stored on the new script.
		GameObject go = Sprite(name, parent, name.ToLower(), x, y);
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		T script = go.AddComponent<T>();
		Set(script, "_points", points);
		return script;
	}

	public static RotatingJigsawPiece Piece(string name, GameObject parent, float x, float y, bool needExit, params Vector2[] cells)
	{
		GameObject go = Puzzle(Sprite(name, parent, name.ToLower(), x, y));
		// The piece has a radius-40 collider and a fixed initial rotation, and its move handle is
		// a child created at the piece's own position.
		go.AddComponent<CircleCollider2D>().radius = 40;
		RotatingJigsawPiece piece = go.AddComponent<RotatingJigsawPiece>();
		piece.NeedExit = needExit;
		piece.RandomizeRotation = false;
		piece.CellsCoor = cells;
		piece.SelectedColor = Color.yellow;
		piece.MoveHandleObj = Obj("MoveHandle", go, x, y).transform;
		return piece;
	}
}
