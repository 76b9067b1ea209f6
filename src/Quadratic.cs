using UnityEngine;

/// <summary>
/// A quadratic Bezier curve from p0 to p2, pulled toward p1. t runs 0..1.
/// </summary>
public struct Quadratic
{
	public Vector3 p0;
	public Vector3 p1;
	public Vector3 p2;

	public Quadratic(Vector3 p0, Vector3 p1, Vector3 p2)
	{
		this.p0 = p0;
		this.p1 = p1;
		this.p2 = p2;
	}

	public Vector3 GetPointAt(float t)
	{
		float u = 1 - t;
		return p0 * (u * u) + p1 * (2 * u * t) + p2 * (t * t);
	}

	/// <summary>
	/// The unit direction of travel at t.
	/// </summary>
	public Vector3 GetTangentAt(float t)
	{
		return ((p1 - p0) * (1 - t) + (p2 - p1) * t).normalized;
	}
}
