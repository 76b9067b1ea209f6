// Stands in for Unity's renderers, Material, Shader, TextMesh, ParticleSystem, Canvas and CanvasGroup (engine stand-in; no Unity here; nothing is drawn)
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }
	}

	public static class Shader
	{
		// Global shader state, readable by the host.
		public static readonly HashSet<string> Keywords = new HashSet<string>();
		public static readonly Dictionary<string, Vector4> GlobalVectors = new Dictionary<string, Vector4>();
		public static readonly Dictionary<string, float> GlobalFloats = new Dictionary<string, float>();
		public static void EnableKeyword(string k) => Keywords.Add(k);
		public static void DisableKeyword(string k) => Keywords.Remove(k);
		public static bool IsKeywordEnabled(string k) => Keywords.Contains(k);
		public static void SetGlobalVector(string n, Vector4 v) => GlobalVectors[n] = v;
		public static void SetGlobalFloat(string n, float v) => GlobalFloats[n] = v;
		public static Vector4 GetGlobalVector(string n) => GlobalVectors.TryGetValue(n, out var v) ? v : Vector4.zero;
		public static float GetGlobalFloat(string n) => GlobalFloats.TryGetValue(n, out var v) ? v : 0;
		internal static void ResetGlobals() { Keywords.Clear(); GlobalVectors.Clear(); GlobalFloats.Clear(); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material sharedMaterial;
		// Which renderer made which material its own; kept outside the fields so that a copy does not inherit it.
		static readonly ConditionalWeakTable<Renderer, Material> owned = new ConditionalWeakTable<Renderer, Material>();
		/// <summary>This renderer's own copy of its material, made on first use (as Unity does).</summary>
		public Material material
		{
			get
			{
				if (!owned.TryGetValue(this, out var m) || !ReferenceEquals(m, sharedMaterial))
					material = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				return sharedMaterial;
			}
			set { sharedMaterial = value; owned.AddOrUpdate(this, value); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = { Vector3.zero, Vector3.forward };
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1, endWidth = 1;
		public int positionCount
		{
			get { return m_Positions.Length; }
			set { System.Array.Resize(ref m_Positions, value); }
		}
		public void SetPosition(int index, Vector3 p) => m_Positions[index] = p;
		public Vector3 GetPosition(int index) => m_Positions[index];
		/// <summary>
		/// Here the positionCount becomes the length of the array that is passed in. In Unity,
		/// positionCount must be set first, and only that many entries are taken.
		/// </summary>
		public void SetPositions(Vector3[] ps) => m_Positions = (Vector3[])ps.Clone();
		public void SetVertexCount(int n) => positionCount = n;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>Keeps its particles as data; they do not move or die.</summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity, axisOfRotation;
		}

		public bool playOnAwake = true;
		public float startSpeed = 5;
		readonly List<Particle> particles = new List<Particle>();
		bool? playing;
		public bool isPlaying => playing ?? playOnAwake;
		public int particleCount => particles.Count;

		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Clear() => particles.Clear();
		/// <summary>
		/// Each particle starts at the transform's position and moves along its forward axis at
		/// startSpeed. Unity's shape, size and lifetime settings play no part here.
		/// </summary>
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				particles.Add(new Particle { position = transform.position, velocity = transform.rotation * Vector3.forward * startSpeed });
		}
		public int GetParticles(Particle[] buffer)
		{
			int n = System.Math.Min(buffer.Length, particles.Count);
			particles.CopyTo(0, buffer, 0, n);
			return n;
		}
		public void SetParticles(Particle[] buffer, int size)
		{
			particles.Clear();
			for (int i = 0; i < size; i++) particles.Add(buffer[i]);
		}
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts = true;
	}
}
