using UnityEngine;
using System.Collections.Generic;

public class PachinkoManager : MonoBehaviour
{

    [SerializeField]
    private int _scoreThreshold;

    [SerializeField]
    private int _nbrOfBalls;

    [SerializeField]
    private Transform _ballSpawningPoint;

    [SerializeField]
    private LocalizedText _scoreText;

    [SerializeField]
    public Goal[] _goals;
    
    [SerializeField]
    public Bonus[] _bonuses;

    [SerializeField]
    private Transform _lowerBallBound;

    [SerializeField]
    private Transform _higherBallBound;

    /// <summary>
    /// The door in front of the goal.
    /// </summary>
    [SerializeField]
    private Animator _goalDoor;

    [SerializeField]
    public Camera PachinkoCamera;

    [SerializeField]
    private GameObject _pachinkoBallPrefab;

    [SerializeField]
    private Animator _endBallAnimator;

    private bool _endBallAnimated;
    /// <summary>
    /// The score the player currently has
    /// </summary>
    private int _score;

    /// <summary>
    /// The list of bonuses to destroy, including the potential golden bonus
    /// </summary>
    private List<GameObject> _bonusesToDestroy = new List<GameObject>();

    /// <summary>
    /// The points the bonuses in _bonusesToDestroy gave
    /// </summary>
    private int _bonusPoints;

    //A reference to the currently active ball
    private Ball _currentBall;

    void Start()
    {
        for (int i = 0; i < _goals.Length; i++)
        {
            _goals[i].goalReached = OnGoalReached;
        }

        for (int i = 0; i < _bonuses.Length; i++)
        {
            _bonuses[i].bonusHit = OnBonusHit;
        }

        _scoreText.FormatText(_score, _scoreThreshold);

        // SpawnBall decrements _nbrOfBalls, so the field counts balls not yet spawned.
        SpawnBall();
    }

    /// <summary>
    /// Called when the goal is reached
    /// </summary>
    /// <param name="pointsGained">Point the goal gives</param>
    private void OnGoalReached(int pointsGained)
    {
        _score += pointsGained;
        _scoreText.FormatText(_score, _scoreThreshold);
        Destroy(_currentBall.gameObject);
        // Success takes priority and spawns no further ball. Below the threshold with no balls
        // left, nothing more happens.
        if (_score >= _scoreThreshold)
        {
            SendMessageUpwards("SucceedPuzzle");
        }
        else if (_nbrOfBalls > 0)
            //spawn the next pending ball
        {
            // The next ball is not spawned here. LateUpdate spawns it once the animator has left
            // the reset state.
            _endBallAnimator.SetTrigger("Start");
            _endBallAnimated = true;
        }

        //destory the bonus when the ball gets to the goal as it resets the items effectively
        foreach (GameObject bonus in _bonusesToDestroy)
        {
            Destroy(bonus);
        }
        _bonusesToDestroy.Clear();
        _bonusPoints = 0;
    }

    /// <summary>
    /// Called when a ball hits a bonus.
    /// </summary>
    /// <param name="pointsGained">How much point this should give</param>
    /// <param name="bonusToDestroy">The bonus to destory when the ball reaches a goal</param>
    private void OnBonusHit(int pointsGained, GameObject bonusToDestroy)
    {
        _score += pointsGained;
        _scoreText.FormatText(_score, _scoreThreshold);
        if (_score >= _scoreThreshold 
            && _goalDoor != null)
        {
            // Only a bonus opens the door. A goal at or over the threshold succeeds the puzzle
            // instead.
            _goalDoor.SetTrigger("Open");
        }
        _bonusesToDestroy.Add(bonusToDestroy);
        _bonusPoints += pointsGained;
    }

    /// <summary>
    /// Spawns a ball and set it's manager, 
    /// </summary>
    private void SpawnBall()
    {
        GameObject go = Instantiate(_pachinkoBallPrefab, _ballSpawningPoint.position, Quaternion.identity);
        _currentBall= go.GetComponent<Ball>();
        _currentBall.CurrentCam = PachinkoCamera;
        _currentBall.LowerBound = _lowerBallBound;
        _currentBall.HigherBound = _higherBallBound;
        _currentBall.Manager = this;
        // True keeps the world spawn position when the ball is reparented.
        go.transform.SetParent(gameObject.transform, true);
        _nbrOfBalls--;
    }

    private void OnBallDropped()
    {
    }

    /// <summary>
    /// Called by the ball when it gets stuck
    /// </summary>
    public void ResetBall()
    {
        foreach(GameObject bonus in _bonusesToDestroy)
        {
            bonus.SetActive(true);
        }

        int pointBefore = _score;
        _score -= _bonusPoints;
        _scoreText.FormatText(_score, _scoreThreshold);
        _bonusesToDestroy.Clear();
        _bonusPoints = 0;
        Destroy(_currentBall.gameObject);
        // This offsets the decrement in the next SpawnBall, so a stuck ball does not use up a
        // ball.
        _nbrOfBalls++;
        _endBallAnimator.SetTrigger("Start");
        _endBallAnimated = true;

        // The door closes only when the reset takes the score from at or above the threshold to
        // below it.
        if(pointBefore >= _scoreThreshold
            && _score < _scoreThreshold
                && _goalDoor != null)
        {
            _goalDoor.SetTrigger("Close");
        }
    }

    void Update()
    {

    }

    void LateUpdate()
    {
        if (_endBallAnimated)
        {
            // The flag limits this to one spawn per trigger. The spawn happens once layer 0 is no
            // longer in "PachinkoBallReset".
            if (!_endBallAnimator.GetCurrentAnimatorStateInfo(0).IsName("PachinkoBallReset"))
            {
                _endBallAnimated = false;
                SpawnBall();
            }
        }
    }
}
