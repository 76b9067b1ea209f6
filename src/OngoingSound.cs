/*
 * Subscribes an end-game handler on the shared dispatcher at Start and removes it when destroyed.
 */
using UnityEngine;

public class OngoingSound : MonoBehaviour {
    private MinigameDispatcher _dispatcher;

    private void Start() {
        _dispatcher = MinigameDispatcher.Instance;
        _dispatcher.OnEndGame += OnEndGame;
    }

    private void OnDestroy() {
        _dispatcher.OnEndGame -= OnEndGame;
    }

    private void OnEndGame() {
    }
}
