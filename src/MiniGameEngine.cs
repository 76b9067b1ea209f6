using UnityEngine;

/// <summary>
/// Base of a minigame's engine.
/// </summary>
public abstract class MiniGameEngine : MonoBehaviour
{
	public abstract bool Paused { get; set; }

	protected virtual void Awake()
	{
	}
}
