using UnityEngine;

public class Goal : MonoBehaviour {

    /// <summary>
    /// When the goal is hit
    /// </summary>
    /// <param name="points">The amount of points the goal gives</param>
    public delegate void GoalReached(int points);

    public GoalReached goalReached;

    [SerializeField]
    private int _points;


    void Start()
    {
    }

    void Update()
    {
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        Ball ball = other.GetComponent<Ball>();
        
        if (ball)
        {
            // goalReached must already be assigned by PachinkoManager.Start. The handler destroys
            // the ball.
            goalReached(_points);
        }
    }
}
