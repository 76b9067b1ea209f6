// Stands in for Unity's physics queries, colliders, rigidbodies and LayerMask (engine stand-in; no Unity here; nothing is simulated)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// The project's layers (Tags and Layers settings).
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Puzzle", "PuzzleBG", "DropZone", "Interactable", "InputBlocker", "Ground" };
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
		public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name);
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	static class PhysicsUtil
	{
		public static Vector3 WorldScale(Transform t)
		{
			var s = Vector3.one;
			for (; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
			return s;
		}
		public static bool InMask(Component c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;
		public static bool InPolygon(Vector2 p, Vector2[] poly)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}
		public static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
		{
			var ab = b - a;
			float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0;
			return Vector2.Distance(p, a + ab * t);
		}
		public static Bounds BoundsOf(Vector2[] pts, float z)
		{
			if (pts.Length == 0) return new Bounds(new Vector3(0, 0, z), Vector3.zero);
			var b = new Bounds(new Vector3(pts[0].x, pts[0].y, z), Vector3.zero);
			foreach (var p in pts) b.Encapsulate(new Vector3(p.x, p.y, z));
			return b;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal Bounds WorldBounds()
		{
			var s = PhysicsUtil.WorldScale(transform);
			var sz = Vector3.Scale(size, s);
			return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Mathf.Abs(sz.x), Mathf.Abs(sz.y), Mathf.Abs(sz.z)));
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	/// <summary>What OnCollisionEnter receives; the host builds it for a contact it reports.</summary>
	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		public Collision(Collider other, Collider self = null)
		{
			collider = other;
			// The single contact sits at the other collider's position with a zero normal, and
			// relativeVelocity stays zero; Unity reports real contact points, normals and relative
			// velocity.
			contacts = new[] { new ContactPoint { point = other.transform.position, thisCollider = self, otherCollider = other } };
		}
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>Tests the enabled BoxColliders of active objects (world AABBs; rotation ignored); the nearest hit wins.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			float best = float.MaxValue;
			foreach (var box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || !box.gameObject.activeInHierarchy || !PhysicsUtil.InMask(box, layerMask)) continue;
				var b = box.WorldBounds();
				// tmin starts at 0, so a ray whose origin is inside a box hits it at distance 0;
				// Unity's Raycast does not detect a collider that contains the ray's origin.
				float tmin = 0, tmax = maxDistance;
				bool hit = true;
				for (int i = 0; i < 3 && hit; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
					if (Mathf.Abs(d) < 1e-8f) { hit = o >= lo && o <= hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { var tt = t1; t1 = t2; t2 = tt; }
					tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
					hit = tmin <= tmax;
				}
				if (hit && tmin < best)
				{
					best = tmin;
					hitInfo = new RaycastHit { collider = box, distance = tmin, point = ray.GetPoint(tmin) };
				}
			}
			return best != float.MaxValue;
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		internal virtual bool Overlaps(Vector2 p, float r) => false;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public bool OverlapPoint(Vector2 p) => Overlaps(p, 0);
		internal Vector2 World(Vector2 local) => transform.TransformPoint(local);
		// Polygon shapes: inside, or the circle reaches an edge.
		internal static bool PolyOverlaps(Vector2[] w, Vector2 p, float r)
		{
			if (w.Length < 3) return false;
			if (PhysicsUtil.InPolygon(p, w)) return true;
			for (int i = 0, j = w.Length - 1; i < w.Length && r > 0; j = i++)
				if (PhysicsUtil.SegmentDistance(p, w[j], w[i]) <= r) return true;
			return false;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal Vector2 WorldCenter => World(offset);
		internal float WorldRadius { get { var s = PhysicsUtil.WorldScale(transform); return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal override bool Overlaps(Vector2 p, float r) => Vector2.Distance(p, WorldCenter) <= WorldRadius + r;
		public override Bounds bounds { get { float d = WorldRadius * 2; return new Bounds(new Vector3(WorldCenter.x, WorldCenter.y, transform.position.z), new Vector3(d, d, 0)); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal Vector2[] Corners()
		{
			var h = size / 2;
			return new[] { World(offset + new Vector2(-h.x, -h.y)), World(offset + new Vector2(h.x, -h.y)), World(offset + new Vector2(h.x, h.y)), World(offset + new Vector2(-h.x, h.y)) };
		}
		internal override bool Overlaps(Vector2 p, float r) => PolyOverlaps(Corners(), p, r);
		public override Bounds bounds => PhysicsUtil.BoundsOf(Corners(), transform.position.z);
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		internal Vector2[] WorldPoints() => Array.ConvertAll(points, p => World(p + offset));
		internal override bool Overlaps(Vector2 p, float r) => PolyOverlaps(WorldPoints(), p, r);
		public override Bounds bounds => PhysicsUtil.BoundsOf(WorldPoints(), transform.position.z);
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1;
		public Vector2 velocity;
		public float angularVelocity;
	}

	/// <summary>Overlap tests over the enabled 2D colliders of active objects, in world space; the front-most (lowest z) first.</summary>
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		static List<Collider2D> Query(Vector2 p, float r, int mask)
		{
			var found = new List<Collider2D>();
			foreach (var c in Object.FindObjectsOfType<Collider2D>())
				if (c.enabled && c.gameObject.activeInHierarchy && PhysicsUtil.InMask(c, mask) && c.Overlaps(p, r)) found.Add(c);
			// Stable sort: among equal z, creation order stays.
			return new List<Collider2D>(System.Linq.Enumerable.OrderBy(found, c => c.transform.position.z));
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			var l = Query(point, 0, layerMask);
			return l.Count > 0 ? l[0] : null;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => Query(point, radius, layerMask).ToArray();
	}
}
