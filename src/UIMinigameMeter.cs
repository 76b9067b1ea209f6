/*
 * Colors a row of meter slots from the racing model's score and repaints on each score change.
 * Slot i is filled when i < score: a score of 2 with five slots fills slots 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMinigameMeter : MonoBehaviour
{
    public Image[] slots;
    public Color emptyColor;
    public Color filledColor;

    private RacingGameModel _model;

    private void Start()
    {
        _model = SingletonBehaviour<RacingGameModel>.Instance;
        _model.OnScoreUpdated += UpdateScore;
        UpdateScore();
    }

    private void UpdateScore()
    {
        int score = _model.Score;
        for (int i = 0; i < slots.Length; i++)
        {
            if (i < score)
            {
                slots[i].color = filledColor;
            }
            else
            {
                slots[i].color = emptyColor;
            }
        }
    }
}
