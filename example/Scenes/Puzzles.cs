// The puzzle scenes: each puzzle runs under a PuzzleRoot built by BuildPuzzleRoot.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	/// <summary>
	/// Each BuildPuzzleRoot overwrites this static, and WirePuzzleReset reads it. Each puzzle scene
	/// here calls WirePuzzleReset right after building its root, before any other root could
	/// replace it.
	/// </summary>
	static Button _puzzleResetButton;

	/// <summary>
	/// A puzzle session: "PuzzleRoot" with its popup, success popup and header buttons. Returns "PuzzleRoot/Puzzle",
	/// under which the puzzle goes. Keys: PUZZLE_&lt;id&gt;_TITLE, _INSTRUCTION, _HINT_1.._HINT_&lt;hints&gt;.
	/// </summary>
	public static GameObject BuildPuzzleRoot(string puzzleId, int hints = 2, bool canBeReset = true)
	{
		// For example, "E1_P1_B23" gives the prefix "PUZZLE_E1_P1_B23_" and the title key
		// "PUZZLE_E1_P1_B23_TITLE".
		string key = "PUZZLE_" + puzzleId + "_";
		GameObject root = SceneParts.Obj("PuzzleRoot");
		PuzzleRoot puzzleRoot = root.AddComponent<PuzzleRoot>();
		GameObject canvas = SceneParts.UI("Canvas", root);
		canvas.AddComponent<Canvas>();

		GameObject header = SceneParts.UI("Header", canvas, 640, 680);
		// This Button overload places the button at its parent's position, so all header buttons
		// start stacked at (640, 680).
		SceneParts.Button("InstructionsButton", header, puzzleRoot, "ShowInstructionPopup").gameObject.AddComponent<UIPuzzleHeaderButton>();
		_puzzleResetButton = SceneParts.Button("ResetButton", header, puzzleRoot, "AddPuzzleReset");
		// Only the reset button is given a type here; the instructions button keeps its default
		// ButtonType.
		_puzzleResetButton.gameObject.AddComponent<UIPuzzleHeaderButton>().ButtonType = UIPuzzleHeaderButtonType.RESET;
		// The give-up button targets a PuzzleUI that is added to the header within the same
		// expression.
		SceneParts.Button("GiveUpButton", header, header.AddComponent<PuzzleUI>(), "Fail");
		TempClosePuzzle closer = header.AddComponent<TempClosePuzzle>();
		closer.puzzleRoot = root;
		SceneParts.Button("CloseButton", header, closer, "ClosePuzzle");
		UIPuzzleHeaderButton hintHeader = SceneParts.UI("Hints", header).AddComponent<UIPuzzleHeaderButton>();
		hintHeader.ButtonType = UIPuzzleHeaderButtonType.HINT;
		// The header always gets three hint icons and buttons, whatever the hints argument. Every
		// hint button calls ShowHintPopup.
		hintHeader.HintIcons = new GameObject[3];
		hintHeader.HintButtons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			hintHeader.HintIcons[i] = SceneParts.UI("HintIcon" + (i + 1), hintHeader.gameObject);
			hintHeader.HintButtons[i] = SceneParts.Button("HintButton" + (i + 1), hintHeader.gameObject, puzzleRoot, "ShowHintPopup").gameObject;
		}

		GameObject popup = SceneParts.UI("Popup", canvas, 640, 360);
		PuzzleUIPopup popupScript = popup.AddComponent<PuzzleUIPopup>();
		SceneParts.Set(popupScript, "_instructionLabel", SceneParts.Label("Instruction", popup, ""));
		// hints sizes the popup's label and key arrays. Zero gives empty arrays, and a negative
		// count throws when the array is created.
		LocalizedText[] hintLabels = new LocalizedText[hints];
		string[] hintKeys = new string[hints];
		for (int i = 0; i < hints; i++)
		{
			hintLabels[i] = SceneParts.Label("Hint" + (i + 1), popup, "");
			// Hint numbering is 1-based: i = 0 gives "PUZZLE_E1_P1_B23_HINT_1".
			hintKeys[i] = key + "HINT_" + (i + 1);
		}
		SceneParts.Set(popupScript, "_hintLabels", hintLabels);
		SceneParts.Button("CloseButton", popup, popupScript, "HidePopup");
		popup.SetActive(false);

		GameObject success = SceneParts.UI("SuccessPopup", canvas, 640, 360);
		success.AddComponent<PuzzleSuccessPopup>();
		// The win label lives under the success popup, but it is stored on PuzzleRoot's field.
		SceneParts.Set(puzzleRoot, "WinMessageLabel", SceneParts.Label("Message", success, "PUZZLE_MSG_WIN"));
		success.SetActive(false);

		SceneParts.Set(puzzleRoot, "_puzzleID", puzzleId);
		SceneParts.Set(puzzleRoot, "_puzzleTitle", key + "TITLE");
		SceneParts.Set(puzzleRoot, "_puzzleTitleLabel", SceneParts.Label("Title", header, ""));
		SceneParts.Set(puzzleRoot, "_popup", popupScript);
		SceneParts.Set(puzzleRoot, "_hintMessageIds", hintKeys);
		SceneParts.Set(puzzleRoot, "_instructionMessage", key + "INSTRUCTION");
		puzzleRoot.CanBeReset = canBeReset;
		// Obj places the child at the world origin. Callers build their puzzle under it, and the
		// other named fields are already set by this point.
		return SceneParts.Obj("Puzzle", root);
	}

	/// <summary>Wires the RESET header button of the PuzzleRoot built last to target.method.</summary>
	public static void WirePuzzleReset(Object target, string method)
	{
		// Adds to the reset button of the most recent BuildPuzzleRoot. Called before any build,
		// the static is still null.
		_puzzleResetButton.onClick.AddPersistentListener(target, method);
	}

	public static void PuzzleProtosMenu()
	{
		SceneParts.Camera();
		GameObject canvas = SceneParts.UI("Canvas", null);
		canvas.AddComponent<Canvas>();
		GameObject back = SceneParts.UI("GoToMenuButton", null, 60, 680);
		back.AddComponent<Canvas>();
		GoToMenu goToMenu = back.AddComponent<GoToMenu>();
		SceneParts.Button(back, goToMenu, "OnGoToMenu");
		PuzzleProtosMenu menu = canvas.AddComponent<PuzzleProtosMenu>();
		menu.GoToMenuButton = back;
		int row = 0;
		// Only public instance methods declared on PuzzleProtosMenu itself are scanned. GetMethods
		// does not promise an order, so the list order follows reflection.
		foreach (MethodInfo method in typeof(PuzzleProtosMenu).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			if (method.Name.StartsWith("GoTo") || method.Name == "Quit")
			{
				// The "GoTo" prefix is dropped from the button name, so GoToFerrisWheel becomes
				// FerrisWheel, and Quit keeps its name.
				GameObject button = SceneParts.Button(method.Name.StartsWith("GoTo") ? method.Name.Substring(4) : method.Name, canvas, menu, method.Name).gameObject;
				// Rows step down by 34 from y 690: 690, 656, 622 and so on.
				button.transform.position = new Vector3(640, 690 - 34 * row++, 0);
				SceneParts.Label("Label", button, button.name);
			}
		}
	}

	public static void E1_P1_B23_Puzzle_Draw_ChopWood()
	{
		// The camera is kept because the drawing manager receives it as DrawingCamera.
		Camera camera = SceneParts.Camera();
		GameObject puzzle = BuildPuzzleRoot("E1_P1_B23");
		DrawingPuzzleManager manager = SceneParts.Obj("DrawingPuzzle", puzzle).AddComponent<DrawingPuzzleManager>();
		WirePuzzleReset(manager, "Reset");
		manager.DrawingCamera = camera;
		manager.BackgroundImage = SceneParts.Sprite("Background", manager.gameObject, "wood_outline", 640, 360);
		manager.FinishedImage = SceneParts.Sprite("Finished", manager.gameObject, "wood_chopped", 640, 360);
		manager.PointContainer = SceneParts.Obj("Points", manager.gameObject);
		manager.LinesContainer = SceneParts.Obj("Lines", manager.gameObject);
		manager.MarkerColorFree = Color.white;
		manager.MarkerColorNextAvailable = Color.yellow;
		manager.MarkerColorConnected = Color.green;
		GameObject line = Host.CreatePrefab("DrawingLine");
		line.AddComponent<LineRenderer>();
		manager.LinePrefab = line;
		// A hexagonal log: P1-P2-P3 drawn from the start, P3-P4-P5-P6-P1 to trace.
		float[] xs = { 440, 640, 840, 840, 640, 440 };
		float[] ys = { 260, 200, 260, 460, 520, 460 };
		DrawingPuzzlePoint[] points = manager.Points = new DrawingPuzzlePoint[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject point = SceneParts.Sprite("P" + (i + 1), manager.PointContainer, "drawing_point", xs[i], ys[i]);
			// Each point gets a circle collider of radius 20 on the "Puzzle" layer.
			point.layer = LayerMask.NameToLayer("Puzzle");
			point.AddComponent<CircleCollider2D>().radius = 20;
			points[i] = point.AddComponent<DrawingPuzzlePoint>();
		}
		for (int i = 0; i < 6; i++)
		{
			// The modulo closes the ring: P6 links back to P1.
			DrawingPuzzlePoint next = points[(i + 1) % 6];
			// Each point has exactly one link, to the next point. P1-P2 and P2-P3 are close links,
			// and the other four are open links.
			points[i].CloseLinkPoints = i < 2 ? new[] { next } : new DrawingPuzzlePoint[0];
			points[i].OpenLinkPoints = i < 2 ? new DrawingPuzzlePoint[0] : new[] { next };
			// The six pair indicators run along y 80 at x 100, 150, up to 350.
			GameObject indicator = SceneParts.Sprite("Indicator" + (i + 1), manager.gameObject, "link_off", 100 + 50 * i, 80);
			DrawingPuzzlePointPairIndicator pair = indicator.AddComponent<DrawingPuzzlePointPairIndicator>();
			pair.StartPoint = points[i];
			pair.EndPoint = next;
			pair.IndicatorRenderer = indicator.GetComponent<SpriteRenderer>();
			pair.OnStateImage = SceneParts.BlankSprite("link_on");
			// The off image reuses the "link_off" sprite made by Sprite, while the on image is a
			// separate blank sprite.
			pair.OffStateImage = pair.IndicatorRenderer.sprite;
		}
	}

	public static void E2_P1_B13_Puzzle_Jigsaw_TranslateHieroglyphics()
	{
		SceneParts.Camera();
		GameObject canvas = SceneParts.UI("Decode", BuildPuzzleRoot("E2_P1_B13"));
		canvas.AddComponent<Canvas>();
		DecodePuzzleManager manager = canvas.AddComponent<DecodePuzzleManager>();
		WirePuzzleReset(manager, "Reset");
		// The slot objects are named Slot1 to Slot4 by index, not by creation order.
		GameObject slots = SceneParts.UI("Slots", canvas);
		string[] codes = { "SUN", "EYE", "BIRD", "WATER" };
		// Built right to left: the manager sorts them by Order.
		for (int i = 3; i >= 0; i--)
		{
			// Slots sit at x 340, 540, 740 and 940, so Slot4 is created first.
			DecodePuzzleCodeSlot slot = SceneParts.Tile("Slot" + (i + 1), slots, 340 + 200 * i, 450).AddComponent<DecodePuzzleCodeSlot>();
			slot.Order = i;
			// An empty slot reads as its own code: only the locked one shows its symbol.
			slot.Code = i == 1 ? codes[i] : "";
			// Only the second slot, holding "EYE", is locked.
			slot.Locked = i == 1;
		}
		GameObject tiles = SceneParts.UI("Tiles", canvas);
		// The five tiles include SNAKE and LION, which are not in the solution, and no EYE tile,
		// since the locked slot already holds that code.
		string[] tileCodes = { "WATER", "SNAKE", "SUN", "LION", "BIRD" };
		for (int i = 0; i < tileCodes.Length; i++)
		{
			// Each tile is named after its code and placed at x 240 to 1040.
			SceneParts.CodeTile<DecodePuzzleCodeTile>(tileCodes[i], tiles, 240 + 200 * i, 200, tileCodes[i]);
		}
		// The solution takes the same codes array the slot loop read from.
		SceneParts.Obj("Solution", canvas).AddComponent<DecodePuzzleSolution>().CodeSolution = codes;
	}

	public static void Puzzle_FerrisWheel()
	{
		SceneParts.Camera();
		GameObject canvas = SceneParts.UI("FerrisWheel", BuildPuzzleRoot("FERRISWHEEL"));
		canvas.AddComponent<Canvas>();
		FerrisWheelPuzzleManager manager = canvas.AddComponent<FerrisWheelPuzzleManager>();
		WirePuzzleReset(manager, "Reset");
		// CCW in Slot1 (3 x 30) then CW in Slot2 (1 x 30) ends at 60 degrees.
		manager.ValidRotationAngle = 60;
		GameObject spinnerGo = SceneParts.UI("Spinner", canvas);
		FerrisWheelPuzzleSpinner spinner = manager.WheelSpinner = spinnerGo.AddComponent<FerrisWheelPuzzleSpinner>();
		GameObject wheel = SceneParts.UI("Wheel", spinnerGo, 640, 420);
		wheel.AddComponent<Image>();
		spinner.WheelTransform = wheel.transform;
		Transform[] cabins = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// Three cabins 120 degrees apart on a radius of 150 around (640, 420): about (790,
			// 420), (565, 550) and (565, 290).
			float angle = i * 120 * Mathf.Deg2Rad;
			cabins[i] = SceneParts.UI("Cabin" + (i + 1), wheel, 640 + 150 * Mathf.Cos(angle), 420 + 150 * Mathf.Sin(angle)).transform;
		}
		SceneParts.Set(spinner, "_cabinTransforms", cabins);
		GameObject slots = SceneParts.UI("Slots", spinnerGo);
		FerrisWheelPuzzleSlot[] wheelSlots = new FerrisWheelPuzzleSlot[2];
		for (int i = 0; i < 2; i++)
		{
			FerrisWheelPuzzleSlot slot = SceneParts.Tile("Slot" + (i + 1), slots, 540 + 200 * i, 150).AddComponent<FerrisWheelPuzzleSlot>();
			slot.Order = i;
			// At 30 degrees and 0.5 s per step, Slot1 turns 90 degrees in 1.5 s and Slot2 turns 30
			// degrees in 0.5 s.
			slot.NbSteps = i == 0 ? 3 : 1;
			slot.RotationPerSteps = 30;
			slot.TimePerSteps = 0.5f;
			wheelSlots[i] = slot;
		}
		SceneParts.Set(spinner, "_ferrisWheelSlots", wheelSlots);
		GameObject tiles = SceneParts.UI("Tiles", canvas);
		string[] codes = { "CW", "CCW", "CW", "CCW" };
		for (int i = 0; i < codes.Length; i++)
		{
			// Tile names come out as CW1, CCW1, CW2 and CCW2, in a 2x2 grid at x 1000 and 1100, y
			// 250 and 150. The code is the plain direction.
			SceneParts.CodeTile<DecodePuzzleCodeTile>(codes[i] + (i / 2 + 1), tiles, 1000 + 100 * (i % 2), 250 - 100 * (i / 2), codes[i]);
		}
	}

	public static void E2_P3_B28_Puzzle_Jigsaw_NavigateRoom()
	{
		SceneParts.Camera();
		GameObject canvas = SceneParts.UI("Room", BuildPuzzleRoot("E2_P3_B28"));
		canvas.AddComponent<Canvas>();
		LevelDecodePuzzleManager manager = canvas.AddComponent<LevelDecodePuzzleManager>();
		WirePuzzleReset(manager, "Reset");
		// Start -RIGHT- A -UP- B -RIGHT- C -JUMP- D (drop) -DOWN- E -RIGHT- End; A -RIGHT- Spike.
		GameObject nodes = SceneParts.Obj("Nodes", canvas);
		string[] names = { "Start", "A", "Spike", "B", "C", "D", "E", "End" };
		float[] xs = { 200, 330, 460, 330, 460, 720, 720, 850 };
		float[] ys = { 400, 400, 400, 530, 530, 530, 400, 400 };
		// The links below refer to nodes by index into names, so reordering that array changes the
		// graph.
		LevelDecodePuzzlePathNode[] n = new LevelDecodePuzzlePathNode[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			n[i] = SceneParts.Sprite(names[i], nodes, "path_node", xs[i], ys[i]).AddComponent<LevelDecodePuzzlePathNode>();
		}
		n[0].StartNode = true;
		n[0].RightNode = n[1];
		n[1].RightNode = n[2];
		n[1].UpNode = n[3];
		n[2].SpikeNode = true;
		n[3].RightNode = n[4];
		n[4].JumpNode = n[5];
		n[5].DropNode = true;
		n[5].DownNode = n[6];
		n[6].RightNode = n[7];
		n[7].EndNode = true;
		manager.StartNode = n[0];
		// The player starts on the Start node's position, (200, 400).
		manager.PlayerObject = SceneParts.Sprite("Player", canvas, "player", 200, 400);
		GameObject slots = SceneParts.UI("Slots", canvas);
		for (int i = 0; i < 5; i++)
		{
			LevelDecodePuzzleSlot slot = SceneParts.Tile("Slot" + (i + 1), slots, 340 + 120 * i, 200).AddComponent<LevelDecodePuzzleSlot>();
			slot.Order = i;
			// Every slot and every tile carries the code "MOVE", so codes do not tell tiles apart;
			// TileType does.
			slot.Code = "MOVE";
			slot.LockOnValid = true;
		}
		GameObject tiles = SceneParts.UI("Tiles", canvas);
		string[] types = { "RIGHT", "RIGHT", "RIGHT", "UP", "DOWN", "JUMP" };
		for (int i = 0; i < types.Length; i++)
		{
			// Only the three RIGHT tiles get numbers, RIGHT1 to RIGHT3, to keep their names
			// distinct.
			string name = types[i] + (i < 3 ? (i + 1).ToString() : "");
			LevelDecodePuzzleTile tile = SceneParts.CodeTile<LevelDecodePuzzleTile>(name, tiles, 300 + 120 * i, 80, "MOVE");
			// Enum.Parse is case-sensitive here and throws ArgumentException if a string in types
			// is not a member name.
			tile.TileType = (LevelDecodePuzzleTileType)Enum.Parse(typeof(LevelDecodePuzzleTileType), types[i]);
		}
	}
}

/// <summary>Small builders for the scenes: objects placed in screen units (1 world unit = 1 pixel).</summary>
static partial class SceneParts
{
	public static Camera Camera()
	{
		// The camera sits at the screen centre and 10 units toward -z, in front of objects built
		// at z 0.
		GameObject go = Obj("Camera", null, 640, 360, -10);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		return camera;
	}

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// worldPositionStays false, followed by a world position, means x, y and z are always
			// world coordinates. The defaults put the object at the world origin, not at its
			// parent.
			go.transform.SetParent(parent.transform, false);
		}
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	public static GameObject UI(string name, GameObject parent, float x = 0, float y = 0)
	{
		// Passing typeof(RectTransform) gives the object a RectTransform from creation. Placement
		// works as in Obj, with z fixed at 0.
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
		}
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	public static Button Button(string name, GameObject parent, Object target, string method, object argument = null)
	{
		// The button starts at its parent's world position, or at the origin when there is no
		// parent.
		return Button(UI(name, parent, parent != null ? parent.transform.position.x : 0, parent != null ? parent.transform.position.y : 0), target, method, argument);
	}

	public static Button Button(GameObject go, Object target, string method, object argument = null)
	{
		// The Image gives the button a graphic. The argument goes into the listener unchanged;
		// null means no argument.
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		button.onClick.AddPersistentListener(target, method, argument);
		return button;
	}

	/// <summary>A UI cell of 80x80 that tiles are dropped on.</summary>
	public static GameObject Tile(string name, GameObject parent, float x, float y)
	{
		GameObject go = UI(name, parent, x, y);
		// With the default centred anchors, sizeDelta is the cell's size.
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
		go.AddComponent<Image>();
		return go;
	}

	/// <summary>A draggable code tile (PuzzlePieceTileDrag) of the decode puzzles.</summary>
	public static T CodeTile<T>(string name, GameObject parent, float x, float y, string code) where T : DecodePuzzleCodeTile
	{
		GameObject go = Tile(name, parent, x, y);
		// The drag component is added before the tile script of type T.
		go.AddComponent<PuzzlePieceTileDrag>();
		T tile = go.AddComponent<T>();
		tile.Code = code;
		return tile;
	}

	public static LocalizedText Label(string name, GameObject parent, string key)
	{
		// The parent is dereferenced, so a null parent throws. The label starts at the parent's
		// position.
		GameObject go = UI(name, parent, parent.transform.position.x, parent.transform.position.y);
		go.AddComponent<Text>();
		LocalizedText label = go.AddComponent<LocalizedText>();
		label.key = key;
		return label;
	}

	public static Sprite BlankSprite(string name)
	{
		// The sprite carries only a name; no texture is assigned.
		Sprite sprite = new Sprite();
		sprite.name = name;
		return sprite;
	}

	public static GameObject Sprite(string name, GameObject parent, string sprite, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<SpriteRenderer>().sprite = BlankSprite(sprite);
		return go;
	}

	/// <summary>Sets a serialized field (private ones too, as the inspector does).</summary>
	public static void Set(object target, string field, object value)
	{
		// GetField does not return private fields inherited from a base class, so the loop checks
		// each type from the runtime type upward. The first match from the most derived type wins.
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (info != null)
			{
				// SetValue throws ArgumentException if the value does not fit the field's type.
				info.SetValue(target, value);
				return;
			}
		}
		// Reached only when no class in the chain declares a field with that name.
		throw new ArgumentException("no field " + field + " on " + target.GetType().Name);
	}
}
