using UnityEngine;

/// <summary>
/// A simple hook to allow client to define what happens when testing end game collision.
/// </summary>
public class EndGameCollision : MonoBehaviour {
    private MinigameDispatcher _dispatcher;

	void Start() {
        _dispatcher = MinigameDispatcher.Instance;
        _dispatcher.OnEndGame += OnEndGame;
	}
	
	/// <summary>
	/// Empty by default. Subclasses override it to react to the end of the game.
	/// </summary>
	protected virtual void OnEndGame() {
	}
}
