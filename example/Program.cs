// The host's part of the game: builds a scene in code, runs frames and takes a user's commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.WriteLine("usage: example SCENE [FILE]");
			return 2;
		}
		Commands.RegisterScenes();
		// Plain Log messages print as they are, while warnings, errors and exceptions get their
		// type as a prefix and CurrentLine as a suffix, so a message raised during a command names
		// the input line that caused it; between commands CurrentLine is empty and nothing is
		// added.
		Host.LogSink = (type, message) => Console.WriteLine(type == LogType.Log ? message : string.Format("[{0}] {1}{2}", type, message, Commands.CurrentLine));
		Host.LoadScene(args[0]);
		// One frame runs after loading and before the first command is read, so the first command
		// acts on a scene that has already been stepped once.
		Host.Frame();
		TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
		string line;
		int number = 0;
		while ((line = input.ReadLine()) != null)
		{
			number++;
			Commands.CurrentLine = string.Format(" (line {0}: {1})", number, line.Trim());
			try
			{
				Commands.Run(line);
			}
			catch (Exception e)
			{
				// Scenes and the call command run through reflection, which wraps what the invoked
				// code throws in a TargetInvocationException, so the inner exception is unwrapped
				// to print the real message. An error ends only that line, and reading goes on
				// with the next one.
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Console.WriteLine("[Error] {0}{1}", inner.Message, Commands.CurrentLine);
			}
			Commands.CurrentLine = "";
			// The quit flag is checked after every line, so a command that requests quitting stops
			// the remaining input from being read.
			if (Host.QuitRequested)
			{
				Console.WriteLine("Application quit");
				break;
			}
		}
		return 0;
	}
}

/// <summary>The example's commands (README.md), one a line; tests run them too.</summary>
public static class Commands
{
	/// <summary>
	/// Input line being run, formatted by Main and read by the log sink and the error output; it is
	/// empty outside a command.
	/// </summary>
	public static string CurrentLine = "";

	public static void RegisterScenes()
	{
		// Every public static parameterless void method of Scenes becomes a scene under its own
		// method name; IsSpecialName leaves out property accessors.
		foreach (MethodInfo method in typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static))
		{
			if (method.ReturnType == typeof(void) && method.GetParameters().Length == 0 && !method.IsSpecialName)
			{
				// Each closure needs its own copy of the method to invoke.
				MethodInfo scene = method;
				Host.RegisterScene(scene.Name, () => scene.Invoke(null, null));
			}
		}
	}

	/// <summary>
	/// Lines run in order, and an exception thrown by one line stops the lines after it in the same
	/// call.
	/// </summary>
	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			RunLine(line);
		}
	}

	static void RunLine(string line)
	{
		int comment = line.IndexOf('#');
		// Only the first '#' is tested, and it starts a comment only when an even number of quotes
		// come before it, which means it lies outside a quoted word: "frames 3 # settle" becomes
		// "frames 3", while in type Field "a#b" the '#' is kept.
		if (comment >= 0 && line.Substring(0, comment).Count(c => c == '"') % 2 == 0)
		{
			line = line.Substring(0, comment);
		}
		List<string> words = Split(line);
		if (words.Count == 0)
		{
			return;
		}
		string[] rest = words.Skip(1).ToArray();
		// A missing argument fails on rest[...] with an index error, which Main reports for that
		// line. Most commands run one frame afterwards so that their effect is applied; frames,
		// wait and drag step frames themselves, and online, offline and show run none.
		switch (words[0])
		{
			case "frames": Host.Frames(int.Parse(rest[0])); break;
			case "wait": Host.Wait(ParseFloat(rest[0])); break;
			case "click": Click(Get(rest[0])); Host.Frame(); break;
			case "drag": Drag(rest); break;
			case "mouse":
				// The third word sets three flags: the first is true only for "down", the second
				// is false only for "up", and the third is true only for "up". For example, "mouse
				// 100 200 move" passes false, true, false, as the drag steps do.
				Host.SetMouse(new Vector3(ParseFloat(rest[0]), ParseFloat(rest[1]), 0f), rest[2] == "down", rest[2] != "up", rest[2] == "up");
				Host.Frame();
				break;
			// The key name is parsed without regard to case, so "space" and "Space" give the same
			// KeyCode.
			case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest[0], true)); Host.Frame(); break;
			// The words after the object path are joined again with single spaces, so runs of
			// spaces survive only inside quotes.
			case "type": Type(Get(rest[0]), string.Join(" ", rest.Skip(1))); Host.Frame(); break;
			case "touch": Touch(Get(rest[0]), rest[1], Get(rest[2])); Host.Frame(); break;
			case "call": Call(rest[0], rest[1], rest.Skip(2).ToArray()); Host.Frame(); break;
			case "fsm": Fsm(Get(rest[0]), rest[1], rest.Skip(2).ToArray()); Host.Frame(); break;
			case "online": Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork); break;
			case "offline": Host.SetReachability(NetworkReachability.NotReachable); break;
			case "show": Console.Write(Show(rest.Length > 0 ? rest[0] : null)); break;
			default: throw new ArgumentException("unknown command " + words[0]);
		}
	}

	static List<string> Split(string line)
	{
		// Whitespace ends a word only outside quotes. A quote switches quoting, is dropped, and
		// starts a word even if it is empty, so "" yields an empty word. An unclosed quote runs to
		// the end of the line. For example, type Name "Hello  world" gives type, Name and "Hello
		// world".
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"')
			{
				quoted = !quoted;
				word = word ?? new StringBuilder();
			}
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (word != null)
				{
					words.Add(word.ToString());
				}
				word = null;
			}
			else
			{
				(word = word ?? new StringBuilder()).Append(c);
			}
		}
		if (word != null)
		{
			words.Add(word.ToString());
		}
		return words;
	}

	static float ParseFloat(string text)
	{
		// The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>An object by path from a root; among children of one name the first whose path goes on
	/// (active ones first); a name ending in [N] is the N-th child of that name (0-based).</summary>
	public static GameObject Get(string path)
	{
		// The path is split on '/', and the search starts at the scene roots.
		GameObject found = Find(Host.Roots.Select(root => root.transform), path.Split('/'), 0);
		if (found == null)
		{
			throw new ArgumentException("no object " + path);
		}
		return found;
	}

	static GameObject Find(IEnumerable<Transform> level, string[] parts, int depth)
	{
		string part = parts[depth];
		// The index is read only when the part ends in ']'. For example, "Item[2]" gives bracket
		// 4, name "Item", and the substring from 5 of length 7-4-2=1, which is "2";
		// Skip(2).Take(1) then keeps the third child named Item, counting inactive children too.
		int bracket = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
		string name = bracket >= 0 ? part.Substring(0, bracket) : part;
		IEnumerable<Transform> named = level.Where(t => t.name == name);
		if (bracket >= 0)
		{
			named = named.Skip(int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2))).Take(1);
		}
		// OrderBy is stable, so active candidates keep their sibling order and inactive ones are
		// tried only after all active ones.
		foreach (Transform candidate in named.OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1))
		{
			// The last part returns the candidate itself; otherwise the search recurses into the
			// candidate's direct children. A null result falls through to the next candidate, so
			// "A/B" still resolves when the first A has no child B.
			GameObject found = depth == parts.Length - 1 ? candidate.gameObject : Find(candidate.Cast<Transform>(), parts, depth + 1);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static void Click(GameObject target)
	{
		// A Button takes precedence over a Toggle on the same object. A Button that is not
		// interactable, is disabled or is inactive is silently not clicked, while a Toggle is
		// flipped without those checks.
		Button button = target.GetComponent<Button>();
		Toggle toggle = target.GetComponent<Toggle>();
		if (button != null)
		{
			if (button.interactable && button.enabled && target.activeInHierarchy)
			{
				button.onClick.Invoke();
			}
		}
		else if (toggle != null)
		{
			toggle.isOn = !toggle.isOn;
		}
		else
		{
			throw new ArgumentException(target.name + " has no Button or Toggle");
		}
	}

	/// <summary>Where an object is on the screen: UI objects are placed in screen units, others through the camera.</summary>
	public static Vector3 ScreenPoint(GameObject target)
	{
		Vector3 position = target.transform.position;
		// Objects with a RectTransform use their position directly as screen units; other objects
		// are projected through the main camera, and without a main camera their world position is
		// used. The z value is always dropped.
		if (target.GetComponent<RectTransform>() == null && Camera.main != null)
		{
			position = Camera.main.WorldToScreenPoint(position);
		}
		return new Vector3(position.x, position.y, 0f);
	}

	static void Drag(string[] rest)
	{
		GameObject dragged = Get(rest[0]);
		// Two words drag one object onto another, as in "drag A B". Three words drag to screen
		// coordinates, as in "drag A 100 200", and leave the target null, so the drop goes to
		// whatever lies under the end point.
		GameObject target = rest.Length == 2 ? Get(rest[1]) : null;
		Vector3 start = ScreenPoint(dragged);
		Vector3 end = target != null ? ScreenPoint(target) : new Vector3(ParseFloat(rest[1]), ParseFloat(rest[2]), 0f);
		Drag(dragged, start, end, target);
	}

	/// <summary>As the event system does: begin drag, drag steps with the pointer moving, drop on what lies under the pointer, end drag.</summary>
	public static void Drag(GameObject dragged, Vector3 start, Vector3 end, GameObject target)
	{
		// The event data has no event system and is shared by every handler call, so handlers see
		// its position moved along at each step.
		PointerEventData data = new PointerEventData(null);
		data.pointerDrag = dragged;
		data.position = start;
		Host.SetMouse(start, true, true, false);
		Host.Frame();
		Send<IBeginDragHandler>(dragged, handler => handler.OnBeginDrag(data));
		// With four steps the pointer moves to 25%, 50%, 75% and 100% of the way; from (0,0) to
		// (400,0) it visits x 100, 200, 300 and 400. With the press, release and final frames this
		// makes seven frames in all.
		const int steps = 4;
		for (int step = 1; step <= steps; step++)
		{
			data.position = Vector3.Lerp(start, end, (float)step / steps);
			Host.SetMouse(data.position, false, true, false);
			Host.Frame();
			// Drag events stop once the dragged object is destroyed or deactivated, for example by
			// its own begin-drag handler, but the pointer keeps moving.
			if (dragged != null && dragged.activeInHierarchy)
			{
				Send<IDragHandler>(dragged, handler => handler.OnDrag(data));
			}
		}
		Host.SetMouse(end, false, false, true);
		Host.Frame();
		// The drop goes to the nearest object with a drop handler, starting at the receiver and
		// walking up its parents; only that one object gets OnDrop, and if none is found no drop
		// is sent.
		for (Transform receiver = (target ?? Under(end, dragged))?.transform; receiver != null; receiver = receiver.parent)
		{
			if (receiver.GetComponents<IDropHandler>().Length > 0)
			{
				Send<IDropHandler>(receiver.gameObject, handler => handler.OnDrop(data));
				break;
			}
		}
		// End drag is skipped when the dragged object has been destroyed, since Unity's equality
		// makes a destroyed object compare equal to null.
		if (dragged != null)
		{
			Send<IEndDragHandler>(dragged, handler => handler.OnEndDrag(data));
		}
		Host.Frame();
	}

	static void Send<T>(GameObject target, Action<T> call) where T : class
	{
		// Every component implementing T is called in component order; a disabled Behaviour is
		// skipped, and components that are not Behaviours are always called.
		foreach (T handler in target.GetComponents<T>())
		{
			if (!(handler is Behaviour behaviour) || behaviour.enabled)
			{
				call(handler);
			}
		}
	}

	/// <summary>The object under a screen point: a 2D collider, else the last UI object whose rect holds it.</summary>
	static GameObject Under(Vector3 screen, GameObject except)
	{
		Vector3 world = Camera.main != null ? Camera.main.ScreenToWorldPoint(screen) : screen;
		// A 2D collider at the world point wins over any UI object.
		Collider2D hit = Physics2D.OverlapPoint(world);
		if (hit != null)
		{
			return hit.gameObject;
		}
		GameObject found = null;
		foreach (GameObject root in Host.Roots)
		{
			foreach (RectTransform rect in root.GetComponentsInChildren<RectTransform>())
			{
				Rect area = rect.rect;
				// The screen point's offset from the rect's position is tested against the rect's
				// area. Later matches overwrite earlier ones, so the last drop-handling rect in
				// hierarchy order wins, and the dragged object and its children are never chosen.
				Vector3 local = screen - rect.position;
				if (rect.gameObject != except && !rect.IsChildOf(except.transform) && area.Contains(new Vector2(local.x, local.y)) && rect.GetComponents<IDropHandler>().Length > 0)
				{
					found = rect.gameObject;
				}
			}
		}
		return found;
	}

	static void Type(GameObject target, string text)
	{
		// The Text on the object itself is preferred; otherwise the first Text among its children
		// is used, and with neither the assignment throws.
		Text field = target.GetComponent<Text>() ?? target.GetComponentInChildren<Text>();
		field.text = text;
	}

	static void Touch(GameObject receiver, string message, GameObject other)
	{
		object argument;
		// Messages starting with OnCollision receive a Collision built from the other object's 3D
		// collider. All other messages receive the other object's Collider2D, or its Collider if
		// it has none, and no error is raised when no receiver method exists.
		if (message.StartsWith("OnCollision"))
		{
			argument = new Collision(other.GetComponent<Collider>());
		}
		else
		{
			argument = (object)other.GetComponent<Collider2D>() ?? other.GetComponent<Collider>();
		}
		receiver.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
	}

	static System.Type FindType(string name)
	{
		// Assemblies are searched in a fixed order: this example's, then PlayMaker's, then
		// Unity's. Within each, a full type name is tried before a match on the simple name, and
		// the first match found wins.
		foreach (Assembly assembly in new[] { typeof(Commands).Assembly, typeof(PlayMakerFSM).Assembly, typeof(GameObject).Assembly })
		{
			System.Type found = assembly.GetType(name) ?? assembly.GetTypes().FirstOrDefault(t => t.Name == name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	static void Call(string target, string methodName, string[] args)
	{
		object instance = null;
		System.Type type = FindType(target);
		if (type == null)
		{
			// Something that is not a type is read as "path/Type", so "HUD/Inventory/UIInventory"
			// means the UIInventory component on HUD/Inventory; slash > 0 rejects a leading slash.
			int slash = target.LastIndexOf('/');
			type = slash > 0 ? FindType(target.Substring(slash + 1)) : null;
			if (type == null)
			{
				throw new ArgumentException("no type or component " + target);
			}
			instance = Get(target.Substring(0, slash)).GetComponent(type);
			if (instance == null)
			{
				throw new ArgumentException("no " + type.Name + " on " + target.Substring(0, slash));
			}
		}
		// Candidates accept the given number of arguments once optional parameters are counted.
		// Non-generic methods are tried before generic ones, then those with fewer parameters
		// first, and the first candidate whose arguments all convert is invoked.
		foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
			.Where(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length)
			.OrderBy(m => m.IsGenericMethodDefinition).ThenBy(m => m.GetParameters().Length))
		{
			MethodInfo method = candidate;
			object[] values;
			if (method.IsGenericMethodDefinition)
			{
				ParameterInfo[] parameters = method.GetParameters();
				System.Type[] generic = method.GetGenericArguments();
				System.Type[] chosen = new System.Type[generic.Length];
				// Each generic parameter takes its type from the guessed value of its argument, so
				// for M<T>(T x) the argument "3" makes T int and "3.5" makes it float.
				for (int i = 0; i < args.Length; i++)
				{
					System.Type parameter = parameters[i].ParameterType.IsByRef ? parameters[i].ParameterType.GetElementType() : parameters[i].ParameterType;
					if (parameter.IsGenericParameter)
					{
						chosen[parameter.GenericParameterPosition] = Guess(args[i]).GetType();
					}
				}
				method = method.MakeGenericMethod(chosen);
			}
			// A failed conversion moves on to the next overload instead of reporting an error.
			if (!TryConvert(method.GetParameters(), args, out values))
			{
				continue;
			}
			// Instance methods without a component path run on the type's live instance.
			object receiver = method.IsStatic ? null : instance ?? InstanceOf(type);
			object result = method.Invoke(receiver, values);
			// An IEnumerator returned by a MonoBehaviour is started as a coroutine on that
			// behaviour instead of being printed; any other non-void result prints as "=> value".
			if (result is IEnumerator routine && receiver is MonoBehaviour behaviour)
			{
				behaviour.StartCoroutine(routine);
			}
			else if (method.ReturnType != typeof(void))
			{
				Console.WriteLine("=> {0}", result ?? "null");
			}
			// Invoke writes ref and out results back into the values array, so their final values
			// are printed by name.
			foreach (ParameterInfo parameter in method.GetParameters().Where(p => p.ParameterType.IsByRef))
			{
				Console.WriteLine("{0} = {1}", parameter.Name, values[parameter.Position] ?? "null");
			}
			return;
		}
		throw new ArgumentException(string.Format("no method {0}.{1} taking {2} argument(s)", type.Name, methodName, args.Length));
	}

	static object InstanceOf(System.Type type)
	{
		// A public static Instance property is tried first, including one inherited from a base
		// type; after that, any live Unity object of the type is used.
		PropertyInfo property = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
		object instance = property != null ? property.GetValue(null) : null;
		if (instance == null && typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			instance = UnityEngine.Object.FindObjectOfType(type);
		}
		if (instance == null)
		{
			throw new ArgumentException("no live " + type.Name);
		}
		return instance;
	}

	/// <summary>A generic argument's value: a number, a bool, Enum.Value, else the text.</summary>
	static object Guess(string text)
	{
		int number;
		float real;
		bool boolean;
		// The order decides the type: "3" becomes an int, "3.5" a float, and "true" or "False" a
		// bool. "Type.Value" becomes an enum value only when the text before the last dot names an
		// enum type; anything else stays a string.
		if (int.TryParse(text, out number))
		{
			return number;
		}
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
		{
			return real;
		}
		if (bool.TryParse(text, out boolean))
		{
			return boolean;
		}
		int dot = text.LastIndexOf('.');
		System.Type enumType = dot > 0 ? FindType(text.Substring(0, dot)) : null;
		if (enumType != null && enumType.IsEnum)
		{
			return Enum.Parse(enumType, text.Substring(dot + 1));
		}
		return text;
	}

	static bool TryConvert(ParameterInfo[] parameters, string[] args, out object[] values)
	{
		values = new object[parameters.Length];
		try
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				// Parameters beyond the given arguments get Type.Missing, so Invoke fills in their
				// default values. Any conversion exception turns into false, which makes Call try
				// the next candidate.
				values[i] = i < args.Length ? Convert(parameters[i].ParameterType, args[i]) : System.Type.Missing;
			}
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	static object Convert(System.Type type, string text)
	{
		// Ref and out parameters take the same text as their element type.
		if (type.IsByRef)
		{
			return Convert(type.GetElementType(), text);
		}
		if (type == typeof(string) || type == typeof(object))
		{
			// Parameters of type object take the guessed type, as generic arguments do.
			return type == typeof(object) ? Guess(text) : text;
		}
		if (type.IsEnum)
		{
			int dot = text.LastIndexOf('.');
			// Enum text may carry a type prefix and ignores case, so "LinkType.BigLink" and
			// "biglink" give the same value.
			return Enum.Parse(type, dot >= 0 ? text.Substring(dot + 1) : text, true);
		}
		if (type == typeof(GameObject))
		{
			return Get(text);
		}
		if (type == typeof(Color) || type == typeof(Vector3) || type == typeof(Vector2))
		{
			// A static property name such as "red" or "zero" gives that value. Otherwise the text
			// is a comma list: a Color takes r,g,b with alpha defaulting to 1, so "1,0.5,0" gives
			// (1, 0.5, 0, 1); a Vector3 takes x,y with z defaulting to 0; a Vector2 takes x,y.
			PropertyInfo named = type.GetProperty(text, BindingFlags.Public | BindingFlags.Static);
			float[] parts = named != null ? null : text.Split(',').Select(ParseFloat).ToArray();
			return named != null ? named.GetValue(null)
				: type == typeof(Color) ? new Color(parts[0], parts[1], parts[2], parts.Length > 3 ? parts[3] : 1f)
				: type == typeof(Vector3) ? (object)new Vector3(parts[0], parts[1], parts.Length > 2 ? parts[2] : 0f) : new Vector2(parts[0], parts[1]);
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			// The component is looked up on the object at the path; an object lacking it gives
			// null rather than an error.
			return Get(text).GetComponent(type);
		}
		// Everything else, such as ints, floats and bools, goes through ChangeType in the
		// invariant culture.
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Enters a PlayMaker state that holds the action on the object's FSM.</summary>
	static void Fsm(GameObject owner, string actionName, string[] fields)
	{
		PlayMakerFSM fsm = owner.GetComponent<PlayMakerFSM>();
		System.Type type = FindType(actionName);
		// The action is created by its type name through its parameterless constructor and reset
		// before its fields are set from "name=value" words.
		FsmStateAction action = (FsmStateAction)Activator.CreateInstance(type);
		action.Reset();
		foreach (string assignment in fields)
		{
			int equals = assignment.IndexOf('=');
			// Only public fields are found. A word without '=' makes Substring fail, and an
			// unknown field name makes the lookup below fail.
			FieldInfo field = type.GetField(assignment.Substring(0, equals));
			string text = assignment.Substring(equals + 1);
			PropertyInfo valueProperty = field.FieldType.GetProperty("Value");
			if (field.FieldType == typeof(FsmEvent))
			{
				field.SetValue(action, new FsmEvent(text));
			}
			else if (valueProperty != null && valueProperty.CanWrite)
			{
				object holder = Activator.CreateInstance(field.FieldType);
				valueProperty.SetValue(holder, Convert(valueProperty.PropertyType, text));
				field.SetValue(action, holder);
			}
			else
			{
				field.SetValue(action, Convert(field.FieldType, text));
			}
		}
		fsm.EnterState(action);
	}

	/// <summary>The active objects under a path (all roots without one): name, position, text, sprite, colour, rotation.</summary>
	public static string Show(string path)
	{
		StringBuilder output = new StringBuilder();
		// Without a path every root is shown; with a path only that object's subtree is shown.
		IEnumerable<GameObject> roots = path == null ? Host.Roots : new[] { Get(path) };
		foreach (GameObject root in roots)
		{
			Show(root, 0, output);
		}
		return output.ToString();
	}

	static void Show(GameObject target, int depth, StringBuilder output)
	{
		// An inactive object is left out together with its whole subtree.
		if (!target.activeInHierarchy)
		{
			return;
		}
		Vector3 position = target.transform.position;
		// Each level adds two spaces of indentation. Coordinates are rounded to two decimals, and
		// z appears only when it is away from 0, so the Player prints as "Player (300, 250)".
		output.Append(' ', depth * 2).Append(target.name).AppendFormat(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}{2})", position.x, position.y,
			Mathf.Abs(position.z) > 0.001f ? string.Format(CultureInfo.InvariantCulture, ", {0:0.##}", position.z) : "");
		float angle = target.transform.eulerAngles.z;
		// Euler angles lie in 0 to 360, so angles near either end count as no rotation and are not
		// printed.
		if (Mathf.Abs(angle) > 0.01f && Mathf.Abs(angle - 360f) > 0.01f)
		{
			output.AppendFormat(CultureInfo.InvariantCulture, " rot={0:0.##}", angle);
		}
		Text text = target.GetComponent<Text>();
		TextMesh mesh = target.GetComponent<TextMesh>();
		if (text != null || mesh != null)
		{
			output.AppendFormat(" text=\"{0}\"", text != null ? text.text : mesh.text);
		}
		Image image = target.GetComponent<Image>();
		SpriteRenderer renderer = target.GetComponent<SpriteRenderer>();
		Sprite sprite = image != null ? image.sprite : renderer != null ? renderer.sprite : null;
		if (sprite != null)
		{
			output.Append(" sprite=").Append(sprite.name);
		}
		// The colour comes from an Image, else a SpriteRenderer, else a Text, and it is omitted
		// when it is plain white.
		Color? color = image != null ? image.color : renderer != null ? renderer.color : text != null ? text.color : (Color?)null;
		if (color.HasValue && color.Value != Color.white)
		{
			output.AppendFormat(CultureInfo.InvariantCulture, " color=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", color.Value.r, color.Value.g, color.Value.b, color.Value.a);
		}
		Toggle toggle = target.GetComponent<Toggle>();
		if (toggle != null)
		{
			output.Append(toggle.isOn ? " on" : " off");
		}
		output.AppendLine();
		foreach (Transform child in target.transform)
		{
			Show(child.gameObject, depth + 1, output);
		}
	}
}
