using UnityEngine;

/// <summary>
/// A powerup placed on the track.
/// </summary>
public class Powerup : MonoBehaviour
{
	public PowerupType Type;
}
