// Stands in for Unity's UnityEngine.Object and its serialized-field copying (engine stand-in; no Unity here)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal string m_Name = "";
		internal int m_State; // 0 alive, 1 being destroyed, 2 destroyed (== null)

		public string name
		{
			get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		public override string ToString() => m_State == 2 ? "null" : name + " (" + GetType().FullName + ")";

		static bool Alive(Object o) => o is not null && o.m_State != 2;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => !Alive(a) || !Alive(b) ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);

		public static void Destroy(Object obj, float t = 0f)
		{
			if (Alive(obj)) Host.destroys.Add((obj, Time.time + t));
		}

		/// <summary>
		/// allowDestroyingAssets is ignored here; Unity refuses to destroy assets unless it is
		/// true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Host.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// This marks the root of the hierarchy even for a child object; Unity's
			// DontDestroyOnLoad only works for root GameObjects or components on them.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
		public static Object[] FindObjectsOfType(Type type) => FindAll(type).ToArray();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) { var l = FindAll(type); return l.Count > 0 ? l[0] : null; }

		static List<Object> FindAll(Type type)
		{
			var l = new List<Object>();
			foreach (var go in Host.objects.ToArray())
			{
				if (!go.Live) continue;
				if (type.IsInstanceOfType(go)) l.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) l.Add(c);
			}
			return l;
		}

		// Instantiate: a new object tree, then the serialized fields copied with references inside the tree remapped.
		static Object Clone(Object original, Transform parent, bool stays, Vector3? pos, Quaternion? rot)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A shallow member-wise copy keeps reference fields such as lists shared with the
				// original, whereas Unity copies the serialized data of such an object, for
				// example a ScriptableObject.
				var o = (Object)original.MemberwiseClone();
				o.m_Name = original.m_Name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(src, map, null);
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform))
				{
					foreach (var f in Fields(c.GetType())) f.SetValue(kv.Value, CopyValue(f.GetValue(c), map, 0));
					InitDefaults(kv.Value, 0);
				}
			root.m_Name = src.m_Name + "(Clone)";
			Transform st = src.transform, t = root.transform;
			if (parent != null)
			{
				t.Link(parent);
				if (stays) { t.position = st.position; t.rotation = st.rotation; }
			}
			else if (st.parent != null) { t.localPosition = st.position; t.localRotation = st.rotation; }
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			Host.RefreshTree(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(src.m_Name, src.transform is RectTransform) { m_Active = src.m_Active, layer = src.layer, tag = src.tag };
			go.transform.CopyFrom(src.transform);
			if (parent != null) go.transform.Link(parent);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (var ch in src.transform.children) CopyTree(ch.gameObject, map, go.transform);
			return go;
		}

		internal static Object Remap(Object o, Dictionary<Object, Object> map) => o is not null && map.TryGetValue(o, out var m) ? m : o;

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return Remap(o, map);
				case string: return v;
				case Events.UnityEventBase e: return e.Clone(map);
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) nl.Add(CopyValue(x, map, depth + 1));
					return nl;
				case IDictionary d:
					var nd = (IDictionary)Activator.CreateInstance(v.GetType());
					foreach (DictionaryEntry x in d) nd[x.Key] = CopyValue(x.Value, map, depth + 1);
					return nd;
			}
			var t = v.GetType();
			if (t.IsValueType || depth > 10 || t.Assembly == typeof(object).Assembly || !IsSerializable(t)) return v;
			var n = New(t);
			foreach (var f in Fields(t)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
			return n;
		}

		static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		// A new game component gets "" for null strings, empty arrays and lists, and new serializable class instances.
		internal static void InitDefaults(object o, int depth)
		{
			if (depth > 7 || Engine(o.GetType())) return;
			foreach (var f in Fields(o.GetType()))
			{
				var t = f.FieldType;
				if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsClass && !t.IsAbstract)
				{
					var n = New(t);
					InitDefaults(n, depth + 1);
					f.SetValue(o, n);
				}
			}
		}

		static bool Engine(Type t) => t.Assembly == typeof(Object).Assembly;

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// Engine types: every instance field but delegates. Game types: Unity's serialized fields.
		static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out var r)) return r;
			var l = new List<FieldInfo>();
			for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component) && x != typeof(Object) && x != typeof(object); x = x.BaseType)
				foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Engine(x) ? !typeof(Delegate).IsAssignableFrom(f.FieldType)
						: (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serialized(f.FieldType))
						l.Add(f);
				}
			return fieldCache[t] = l.ToArray();
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializedLeaf(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializedLeaf(t.GetGenericArguments()[0]);
			return SerializedLeaf(t);
		}

		static bool SerializedLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && !t.IsGenericType && t.Assembly != typeof(object).Assembly
			&& (Engine(t) || IsSerializable(t));

		static bool IsSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false);
	}
}
