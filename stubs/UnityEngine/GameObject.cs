// Stands in for Unity's GameObject (engine stand-in; no Unity here)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_Active = true, asset, keep;
		/// <summary>
		/// Any int is stored here; Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws for a tag not defined in its tag
		/// manager, both when one is set and in FindGameObjectWithTag, which here just returns
		/// null.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}

		internal GameObject(string name, bool rect)
		{
			m_Name = name;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			components.Add(m_Transform);
			Host.objects.Add(this);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);

		// Active in a live scene: not destroyed, active in the hierarchy, and not part of a prefab asset.
		internal bool Live
		{
			get
			{
				for (var t = m_Transform; ; t = t.m_Parent)
				{
					var g = t.m_GameObject;
					if (g.m_State != 0 || !g.m_Active) return false;
					if (t.m_Parent == null) return !g.asset;
				}
			}
		}

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			Host.RefreshTree(this);
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var g in Host.objects) if (g.tag == tag && g.Live) return g;
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) ToRectTransform();
				return m_Transform;
			}
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: cannot add " + type.Name + " to " + m_Name);
				return null;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null && !need.IsAbstract) AddComponent(need);
			var c = (Component)Activator.CreateInstance(type, true);
			InitDefaults(c, 0);
			c.m_GameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) Host.Refresh(b);
			return c;
		}

		// A UI component turns the plain Transform into a RectTransform, as Unity does.
		void ToRectTransform()
		{
			var old = m_Transform;
			var rt = new RectTransform { m_GameObject = this, m_Parent = old.m_Parent };
			rt.CopyFrom(old);
			if (old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = rt;
			foreach (var ch in old.children) { ch.m_Parent = rt; rt.children.Add(ch); }
			components[0] = m_Transform = rt;
			old.m_State = 2;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in components) if (c is T t) l.Add(t);
			return l.ToArray();
		}

		public Component[] GetComponents(Type type) => components.FindAll(type.IsInstanceOfType).ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var a = GetComponentsInChildren<T>(includeInactive);
			return a.Length > 0 ? a[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			// Host.Tree lists objects breadth-first, so with several matches the order, and which
			// one GetComponentInChildren returns, can differ from Unity's depth-first search.
			foreach (var g in Host.Tree(this))
				if (includeInactive || g.activeInHierarchy)
					foreach (var c in g.components) if (c is T t) l.Add(t);
			return l.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (var t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				var c = t.m_GameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Deliver(methodName, value, options, new List<GameObject> { this });
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var l = new List<GameObject>();
			for (var t = m_Transform; t != null; t = t.m_Parent) l.Add(t.m_GameObject);
			Deliver(methodName, value, options, l);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Deliver(methodName, value, options, Host.Tree(this).FindAll(g => g.activeInHierarchy));
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

		static void Deliver(string methodName, object value, SendMessageOptions options, List<GameObject> targets)
		{
			bool got = false;
			foreach (var g in targets)
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour b && Host.Send(b, methodName, value)) got = true;
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
