// Stands in for Unity's Camera (engine stand-in; no Unity here)
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Orthographic, looking along +z: one world unit is one screen pixel and the camera's position is the
	/// screen centre. A screen point's z is the distance from the camera, as in Unity.
	/// </summary>
	public class Camera : Behaviour
	{
		public float depth;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public bool orthographic = true;
		public float orthographicSize = 5;

		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var c in allCameras)
				{
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var l = new List<Camera>();
				foreach (var c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy) l.Add(c);
				return l.ToArray();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var c = transform.position;
			return new Vector3(w.x - c.x + Screen.width / 2f, w.y - c.y + Screen.height / 2f, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
	}
}
