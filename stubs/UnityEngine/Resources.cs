// Stands in for Unity's Resources, Sprite and TextAsset (engine stand-in; no Unity here)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Rect rect { get; }

		public Sprite() : this("", 0, 0) { }

		/// <summary>For the host: a sprite of that size (Resources makes them from PNG files).</summary>
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			rect = new Rect(0, 0, width, height);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] data) { bytes = data; text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
		public string text { get; }
		public byte[] bytes { get; }
		public override string ToString() => text;
	}

	/// <summary>Prefabs the host registered under a path, else files under Assets/**/Resources/: .png as a Sprite, .txt/.json/.bytes as a TextAsset.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
		static string[] roots;

		internal static void Clear() { sprites.Clear(); roots = null; }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type type)
		{
			if (Host.prefabs.TryGetValue(path, out var p) && (p = Pick(p, type)) != null) return p;
			foreach (var f in Files(path, false))
			{
				var o = Asset(f);
				if (type.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var l = new List<T>();
			foreach (var kv in Host.prefabs)
				if ((kv.Key == path || kv.Key.StartsWith(path + "/")) && Pick(kv.Value, typeof(T)) is T t) l.Add(t);
			foreach (var f in Files(path, true)) if (Asset(f) is T a) l.Add(a);
			return l.ToArray();
		}

		static Object Pick(Object o, Type type)
		{
			if (type.IsInstanceOfType(o)) return o;
			var go = o as GameObject ?? (o as Component)?.gameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

		static List<string> Files(string path, bool all)
		{
			if (roots == null)
			{
				var assets = Application.dataPath;
				roots = Directory.Exists(assets) ? Directory.GetDirectories(assets, "Resources", SearchOption.AllDirectories) : new string[0];
				Array.Sort(roots, StringComparer.Ordinal);
			}
			var l = new List<string>();
			foreach (var r in roots)
			{
				var full = Path.Combine(r, path);
				if (all && Directory.Exists(full))
				{
					var fs = Directory.GetFiles(full, "*", SearchOption.AllDirectories);
					Array.Sort(fs, StringComparer.Ordinal);
					l.AddRange(Array.FindAll(fs, IsAsset));
					continue;
				}
				var dir = Path.GetDirectoryName(full);
				if (Directory.Exists(dir))
					foreach (var f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
						if (IsAsset(f) && Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) l.Add(f);
			}
			return l;
		}

		static bool IsAsset(string f)
		{
			var e = Path.GetExtension(f).ToLowerInvariant();
			return e == ".png" || e == ".txt" || e == ".json" || e == ".bytes";
		}

		static Object Asset(string file)
		{
			var name = Path.GetFileNameWithoutExtension(file);
			if (!Path.GetExtension(file).Equals(".png", StringComparison.OrdinalIgnoreCase)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
			if (!sprites.TryGetValue(file, out var s))
			{
				var h = new byte[24];
				using (var st = File.OpenRead(file)) st.ReadExactly(h, 0, 24);
				// The PNG is not decoded. The width and height come from its IHDR header, and the
				// sprite holds no pixels. Also, Unity's untyped Load gives a Texture2D for a PNG,
				// not a Sprite.
				sprites[file] = s = new Sprite(name, BigEndian(h, 16), BigEndian(h, 20));
			}
			return s;
		}

		static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
	}
}
