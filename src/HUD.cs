/*
 * Displays the racing model's score against PointsToWin and refreshes it on each score change.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour {
    public Text ScoreValue;

    private RacingGameModel _model;

    private void Start() {
        _model = RacingGameModel.Instance;
        _model.OnScoreUpdated += OnScoreUpdated;
        
        // Fills the label once, before any score change arrives.
        OnScoreUpdated();
    }

    public void OnLeaveGame() {
    }

    private void OnScoreUpdated() {
        ScoreValue.text = _model.Score + "/" + _model.PointsToWin;
    }
}
