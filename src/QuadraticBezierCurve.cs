using UnityEngine;

/// <summary>
/// Holds a quadratic Bezier curve's three control points in this object's local space.
/// </summary>
public class QuadraticBezierCurve : MonoBehaviour
{
	public Vector3[] Points = new Vector3[3];

	/// <summary>
	/// worldSpace true gives the points through this transform, false as they are stored.
	/// </summary>
	public Quadratic AsStruct(bool worldSpace)
	{
		if (!worldSpace)
		{
			return new Quadratic(Points[0], Points[1], Points[2]);
		}
		Transform t = transform;
		return new Quadratic(t.TransformPoint(Points[0]), t.TransformPoint(Points[1]), t.TransformPoint(Points[2]));
	}
}
