using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple class to handle the end game state.
/// </summary>
public class EndGameUI : MonoBehaviour {
    [SerializeField]
    private Text _score;
    [SerializeField]
    private GameObject _gameHud;
    [SerializeField]
    private Button _appisodeButton;
    [SerializeField]
    private Button _homeButton;
    
    private MinigameDispatcher _dispatcher;

	// This is the delay between the end game overlay appearing and the rest of the end of game screen
	public float m_delay = 2.0f;
    
	void Start() {
        _dispatcher = MinigameDispatcher.Instance;
        _dispatcher.UpdateScore += UpdateScore;
        _dispatcher.OnEndGame += OnEndGame;
    }
    /// <summary>
    /// After the delay, sets the active state of every transform under this object, inactive ones
    /// and this object included.
    /// </summary>
    IEnumerator ShowEndGame(float delay, bool isShown = true) {
        yield return new WaitForSeconds(delay);

        foreach(Transform child in gameObject.GetComponentsInChildren<Transform>(true)){
		    child.gameObject.SetActive(isShown);
	    }
	}
	private void OnEndGame() {
		// The object must be active before StartCoroutine, since a coroutine cannot start on an
		// inactive GameObject.
		gameObject.SetActive(true);
	    // The HUD hides at once, while the rest of the screen appears after m_delay.
	    _gameHud.SetActive(false);
	    StartCoroutine(this.ShowEndGame(m_delay));
	}
	
	private void UpdateScore(int score) {
		_score.text = score.ToString ();
	}
	
	private void OnDestroy() {
        _dispatcher.UpdateScore -= UpdateScore;
        _dispatcher.OnEndGame -= OnEndGame;
	}
	
	#region CALLED BY CANVAS
	
	public void Restart() {
	}
	
	public void Quit() {
	}
	
	#endregion
}
