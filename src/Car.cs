using UnityEngine;

/// <summary>
/// A car on the track. Its speed rises to TopSpeed. The player's car collects the pickups it
/// touches and, on an obstacle, loses speed and coins as the model says, then has a grace period.
/// </summary>
public class Car : MonoBehaviour
{
	public float TopSpeed = 30;
	public float Acceleration = 15;

	private float _speed;
	private float _graceEndTime;
	private RacingGameModel _model;

	public float CurrentSpeed
	{
		get { return _speed; }
	}

	public float CurrentAccelerationProgress
	{
		get { return _speed / TopSpeed; }
	}

	private void Awake()
	{
		_model = RacingGameModel.Instance;
	}

	private void Update()
	{
		_speed = Mathf.MoveTowards(_speed, TopSpeed, Acceleration * Time.deltaTime);
	}

	private void OnTriggerEnter(Collider other)
	{
		Pickup pickup = other.GetComponent<Pickup>();
		if (pickup == null || !pickup.collectable)
		{
			return;
		}
		pickup.Collect();
		_model.CoinsCollected++;
	}

	/// <summary>
	/// Called by the obstacle that this car's ObstacleElementCollider hit.
	/// </summary>
	public void Collide()
	{
		float now = MinigameTime.Instance.CurrentTime;
		if (now < _graceEndTime)
		{
			return;
		}
		_graceEndTime = now + _model.GracePeriodDurationInSeconds;
		_speed *= 1 - _model.SpeedLossOnCollision;
		_model.CoinsCollected = Mathf.Max(0, _model.CoinsCollected - _model.CoinLossPerCollision);
	}
}
