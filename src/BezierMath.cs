using UnityEngine;

public static class BezierMath
{
	private const int LENGTH_STEPS = 32;

	/// <summary>
	/// The curve's length, summed over LENGTH_STEPS straight pieces.
	/// </summary>
	public static float GetQuadraticLength(Vector3 p0, Vector3 p1, Vector3 p2)
	{
		Quadratic curve = new Quadratic(p0, p1, p2);
		float length = 0;
		Vector3 last = p0;
		for (int i = 1; i <= LENGTH_STEPS; i++)
		{
			Vector3 point = curve.GetPointAt(i / (float)LENGTH_STEPS);
			length += Vector3.Distance(last, point);
			last = point;
		}
		return length;
	}
}
