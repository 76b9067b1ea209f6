using UnityEngine;

/// <summary>
/// A collider of a car that obstacles react to.
/// </summary>
public class ObstacleElementCollider : MonoBehaviour
{
	public Car Car;
}
