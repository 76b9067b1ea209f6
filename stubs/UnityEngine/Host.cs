// Stands in for the Unity player loop (engine stand-in; no Unity here): the host API plus the engine's messages, frames, scene loads and destruction
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Each Frame adds exactly this much to Time.time and sets Time.deltaTime to it, so time
		/// moves in fixed steps however long a frame really takes, unlike Unity's measured frame
		/// times.
		/// </summary>
		public static float FrameTime = 1f / 30;
		public static Action<LogType, string> LogSink = (t, m) => Console.Out.WriteLine("[" + t + "] " + m);
		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(string name, bool additive)> loads = new List<(string, bool)>();
		static readonly Dictionary<(Type, string), MethodInfo[][]> methods = new Dictionary<(Type, string), MethodInfo[][]>();
		static int building;
		static GameObject mouseTarget;

		/// <summary>Destroys everything (DontDestroyOnLoad too) and forgets scenes and prefabs; time, input, network, PlayerPrefs and Random start over.</summary>
		public static void Reset()
		{
			for (int i = 0; i < 3 && objects.Count > 0; i++)
				foreach (var g in objects.ToArray()) if (g.m_Transform.m_Parent == null) DestroyNow(g);
			foreach (var g in objects) g.m_State = 2;
			objects.Clear();
			Coroutine.Clear();
			destroys.Clear();
			loads.Clear();
			scenes.Clear();
			prefabs.Clear();
			Shader.ResetGlobals();
			building = 0;
			mouseTarget = null;
			QuitRequested = false;
			Time.time = 0;
			Time.frameCount = 0;
			Time.deltaTime = FrameTime;
			Input.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.loadedLevelName = "";
			PlayerPrefs.Reload();
			Resources.Clear();
			Seed(0);
		}

		public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

		/// <summary>Application.LoadLevel at once: destroys what is not kept, runs the builder, then Awake/OnEnable of everything new.</summary>
		public static void LoadScene(string name)
		{
			if (Known(name)) Load(name, false);
		}

		/// <summary>A root object that is an asset: never awakened, updated or found, nor are its children.</summary>
		public static GameObject CreatePrefab(string name) => new GameObject(name) { asset = true };

		public static void RegisterPrefab(string resourcesPath, Object prefab) => prefabs[resourcesPath] = prefab;

		public static void Frame()
		{
			// Frame itself runs no FixedUpdate, physics step, OnGUI or rendering, all of which
			// Unity's player loop performs each frame.
			Time.frameCount++;
			Time.time += FrameTime;
			Time.deltaTime = FrameTime;
			Input.Begin();
			for (bool more = true; more; )
			{
				more = false;
				ForEachBehaviour(b => { if (!b.started) { b.started = more = true; Send(b, "Start"); } });
			}
			MouseMessages();
			ForEachBehaviour(b => { if (b.started) Send(b, "Update"); });
			Coroutine.Resume(false);
			ForEachBehaviour(b => { if (b.started) Send(b, "LateUpdate"); });
			Coroutine.Resume(true);
			for (int i = 0; i < destroys.Count; i++)
				if (destroys[i].due <= Time.time + 1e-4f)
				{
					var o = destroys[i].obj;
					destroys.RemoveAt(i--);
					DestroyNow(o);
				}
			var pending = loads.ToArray();
			loads.Clear();
			foreach (var l in pending) Load(l.name, l.additive);
			Input.End();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Wait(float seconds)
		{
			float end = Time.time + seconds - 1e-4f;
			while (Time.time < end) Frame();
		}

		/// <summary>The pointer moves now; the button state holds for the next frame.</summary>
		public static void SetMouse(Vector3 screenPos, bool down, bool held, bool up)
		{
			Input.mousePosition = screenPos;
			Input.next = (down, held, up);
		}

		public static void PressKey(KeyCode key) => Input.pending.Add(key);
		public static void SetReachability(NetworkReachability r) => Application.internetReachability = r;
		public static void Seed(int seed) => Random.rng = new System.Random(seed);

		/// <summary>"Canvas/Popups/OptionsPopup(Clone)" from a root; inactive objects too; null if none.</summary>
		public static GameObject Find(string path)
		{
			int i = path.IndexOf('/');
			string first = i < 0 ? path : path.Substring(0, i);
			foreach (var r in Roots)
			{
				if (r.m_Name != first) continue;
				if (i < 0) return r;
				var t = r.m_Transform.Find(path.Substring(i + 1));
				if (t != null) return t.gameObject;
			}
			return null;
		}

		public static List<GameObject> Roots => objects.FindAll(g => g.m_Transform.m_Parent == null && !g.asset);

		// ---- engine internals ----

		static bool Known(string name)
		{
			if (scenes.ContainsKey(name)) return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return false;
		}

		internal static void QueueLoad(string name, bool additive)
		{
			if (Known(name)) loads.Add((name, additive));
		}

		static void Load(string name, bool additive)
		{
			if (!additive)
			{
				foreach (var g in objects.ToArray())
					if (g.m_State == 0 && g.m_Transform.m_Parent == null && !g.asset && !g.keep) DestroyNow(g);
				Application.loadedLevelName = name;
			}
			building++;
			try { scenes[name](); }
			finally { building--; }
			if (building > 0) return;
			foreach (var g in objects.ToArray())
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour b) Refresh(b);
		}

		/// <summary>
		/// Behaviours are visited in object creation order, then component order; Unity orders them
		/// by its Script Execution Order settings and otherwise leaves the order undefined.
		/// </summary>
		static void ForEachBehaviour(Action<MonoBehaviour> action)
		{
			foreach (var g in objects.ToArray())
			{
				if (!g.Live) continue;
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour b && b.m_State == 0 && b.enabledSent && g.Live) action(b);
			}
		}

		static void MouseMessages()
		{
			if (Input.down)
			{
				// Only a 2D collider under the pointer at the main camera's world point is hit;
				// Unity also raycasts against 3D colliders and sends OnMouseEnter, OnMouseOver,
				// OnMouseExit and OnMouseUpAsButton, none of which happen here.
				Vector3 p = Input.mousePosition, w = Camera.main != null ? Camera.main.ScreenToWorldPoint(p) : p;
				var hit = Physics2D.OverlapPoint(new Vector2(w.x, w.y));
				mouseTarget = hit != null ? hit.gameObject : null;
				if (mouseTarget) mouseTarget.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			if (Input.held && mouseTarget) mouseTarget.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			if (Input.up)
			{
				if (mouseTarget) mouseTarget.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				mouseTarget = null;
			}
		}

		internal static List<GameObject> Tree(GameObject root)
		{
			var l = new List<GameObject> { root };
			for (int i = 0; i < l.Count; i++)
				foreach (var t in l[i].m_Transform.children) l.Add(t.m_GameObject);
			return l;
		}

		internal static void RefreshTree(GameObject root)
		{
			foreach (var g in Tree(root))
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour b) Refresh(b);
		}

		/// <summary>Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's state (Awake waits while a scene is built).</summary>
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.m_State != 0) return;
			bool live = b.m_GameObject.Live;
			if (!b.awoken)
			{
				if (!live || building > 0) return;
				b.awoken = true;
				Send(b, "Awake");
				if (b.m_State != 0) return;
				live = b.m_GameObject.Live;
			}
			bool want = live && b.m_Enabled;
			if (want != b.enabledSent)
			{
				b.enabledSent = want;
				Send(b, want ? "OnEnable" : "OnDisable");
			}
			if (!b.m_GameObject.Live) Coroutine.StopAll(b);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.m_State != 0) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (o is GameObject go)
			{
				var all = Tree(go);
				foreach (var g in all) { g.m_State = 1; foreach (var c in g.components) c.m_State = 1; }
				foreach (var g in all) foreach (var c in g.components.ToArray()) Disable(c);
				foreach (var g in all) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
				foreach (var g in all)
				{
					g.m_State = 2;
					foreach (var c in g.components) { c.m_State = 2; if (c is MonoBehaviour b) Coroutine.StopAll(b); }
					objects.Remove(g);
				}
				go.m_Transform.m_Parent?.children.Remove(go.m_Transform);
			}
			else if (o is Component comp)
			{
				comp.m_State = 1;
				Disable(comp);
				if (comp is MonoBehaviour b) { if (b.awoken) Send(b, "OnDestroy"); Coroutine.StopAll(b); }
				comp.m_GameObject.components.Remove(comp);
				comp.m_State = 2;
			}
			else o.m_State = 2;
		}

		static void Disable(Component c)
		{
			if (c is MonoBehaviour b && b.enabledSent) { b.enabledSent = false; Send(b, "OnDisable"); }
		}

		// ---- messages: found by name on the runtime type, most-derived declaration first, any access ----

		static MethodInfo[][] Levels(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var r)) return r;
			var l = new List<MethodInfo[]>();
			for (var x = t; x != null; x = x.BaseType)
			{
				var ms = Array.FindAll(x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
					m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
				if (ms.Length > 0) l.Add(ms);
			}
			return methods[(t, name)] = l.ToArray();
		}

		/// <summary>A one-parameter method that takes arg (when hasArg), else a parameterless one.</summary>
		internal static MethodInfo FindMethod(Type t, string name, object arg, bool hasArg)
		{
			foreach (var level in Levels(t, name))
			{
				MethodInfo parameterless = null;
				foreach (var m in level)
				{
					var ps = m.GetParameters();
					if (ps.Length == 0) parameterless = m;
					else if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : Fits(ps[0].ParameterType, arg))) return m;
				}
				if (parameterless != null) return parameterless;
			}
			return null;
		}

		static bool Fits(Type p, object a) => p.IsInstanceOfType(a) || p.IsPrimitive && a.GetType().IsPrimitive;

		internal static object Call(object target, MethodInfo m, object arg)
		{
			var ps = m.GetParameters();
			if (ps.Length == 0) return m.Invoke(target, null);
			var pt = ps[0].ParameterType;
			if (arg != null && !pt.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, pt, CultureInfo.InvariantCulture);
			return m.Invoke(target, new[] { arg });
		}

		/// <summary>Runs the message on b if it has it (an IEnumerator result runs as a coroutine); exceptions are logged, as Unity does.</summary>
		internal static bool Send(MonoBehaviour b, string name, object arg = null)
		{
			var m = FindMethod(b.GetType(), name, arg, arg != null);
			if (m == null) return false;
			try
			{
				if (Call(b, m, arg) is IEnumerator e) b.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}
	}
}
