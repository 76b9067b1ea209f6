using UnityEngine;

public class Bonus : MonoBehaviour
{

    /// <summary>
    /// When the bonus is hit
    /// </summary>
    /// <param name="points">The amount of points the bonus gives</param>
    /// <param name="bonusToDestroy">The game object itself.</param>
    public delegate void BonusHit(int points, GameObject bonusToDestroy);

    public BonusHit bonusHit;

    [SerializeField]
    private int _points;

    public void OnTriggerEnter2D(Collider2D other)
    {
        Ball ball = other.GetComponent<Ball>();

        if (ball)
        {
            // bonusHit is assigned in PachinkoManager.Start. The object is deactivated, not
            // destroyed, so ResetBall can turn it back on.
            bonusHit(_points, this.gameObject);
            this.gameObject.SetActive(false);
        }
    }
}
