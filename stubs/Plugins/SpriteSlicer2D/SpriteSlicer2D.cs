// Stand-in for the SpriteSlicer2D plug-in: cuts PolygonCollider2D sprite objects in two along a segment.
using System.Collections.Generic;
using UnityEngine;

public static class SpriteSlicer2D
{
	/// <summary>
	/// Every active PolygonCollider2D object that the segment crosses fully (both ends outside) becomes two
	/// child-less copies under its parent, each holding the polygon on one side of the line (in the original's
	/// local space); the original is destroyed when destroySliced. One SpriteSlicer2DSliceInfo per cut object.
	/// </summary>
	public static void SliceAllSprites(Vector3 worldStartPoint, Vector3 worldEndPoint, bool destroySliced, ref List<SpriteSlicer2DSliceInfo> slicedObjectInfo)
	{
		slicedObjectInfo.Clear();
		Vector2 a = worldStartPoint;
		Vector2 ab = (Vector2)worldEndPoint - a;
		foreach (PolygonCollider2D collider in Object.FindObjectsOfType<PolygonCollider2D>())
		{
			if (!collider.enabled || !collider.gameObject.activeInHierarchy || ab.sqrMagnitude == 0)
			{
				continue;
			}
			Vector2[] points = collider.points;
			int count = points.Length;
			var side = new float[count];
			var world = new Vector2[count];
			for (int i = 0; i < count; i++)
			{
				world[i] = collider.transform.TransformPoint(points[i]);
				Vector2 ap = world[i] - a;
				side[i] = ab.x * ap.y - ab.y * ap.x;
			}
			var left = new List<Vector2>();
			var right = new List<Vector2>();
			float enter = float.MaxValue, exit = float.MinValue;
			for (int i = 0; i < count; i++)
			{
				int j = (i + 1) % count;
				if (side[i] >= 0) left.Add(points[i]);
				if (side[i] <= 0) right.Add(points[i]);
				if (side[i] == 0) Cross(world[i], a, ab, ref enter, ref exit);
				if ((side[i] > 0 && side[j] < 0) || (side[i] < 0 && side[j] > 0))
				{
					// An affine transform keeps ratios along an edge, so t serves local and world space alike.
					float t = side[i] / (side[i] - side[j]);
					Vector2 crossing = Vector2.Lerp(points[i], points[j], t);
					left.Add(crossing);
					right.Add(crossing);
					Cross(Vector2.Lerp(world[i], world[j], t), a, ab, ref enter, ref exit);
				}
			}
			if (left.Count < 3 || right.Count < 3 || enter < 0 || exit > 1 || enter >= exit)
			{
				continue;
			}
			var info = new SpriteSlicer2DSliceInfo();
			info.SlicedObject = collider.gameObject;
			info.SliceEnterWorldPosition = a + ab * enter;
			info.SliceExitWorldPosition = a + ab * exit;
			info.ChildObjects.Add(MakePiece(collider, left.ToArray(), "_1"));
			info.ChildObjects.Add(MakePiece(collider, right.ToArray(), "_2"));
			slicedObjectInfo.Add(info);
			if (destroySliced)
			{
				// The pieces replace it at once: it leaves its parent now, though Destroy waits for the frame's end.
				collider.gameObject.SetActive(false);
				collider.transform.SetParent(null, false);
				Object.Destroy(collider.gameObject);
			}
		}
	}

	private static void Cross(Vector2 point, Vector2 a, Vector2 ab, ref float enter, ref float exit)
	{
		float s = Vector2.Dot(point - a, ab) / ab.sqrMagnitude;
		enter = Mathf.Min(enter, s);
		exit = Mathf.Max(exit, s);
	}

	private static GameObject MakePiece(PolygonCollider2D original, Vector2[] polygon, string suffix)
	{
		Transform source = original.transform;
		var piece = new GameObject(source.name + suffix);
		piece.layer = original.gameObject.layer;
		piece.transform.SetParent(source.parent, false);
		piece.transform.localPosition = source.localPosition;
		piece.transform.localRotation = source.localRotation;
		piece.transform.localScale = source.localScale;
		SpriteRenderer renderer = original.GetComponent<SpriteRenderer>();
		if (renderer != null)
		{
			SpriteRenderer copy = piece.AddComponent<SpriteRenderer>();
			copy.sprite = renderer.sprite;
			copy.color = renderer.color;
			copy.sortingOrder = renderer.sortingOrder;
		}
		piece.AddComponent<PolygonCollider2D>().points = polygon;
		return piece;
	}
}
