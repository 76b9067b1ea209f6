using UnityEngine;

/// <summary>
/// The minigame clock: seconds of play, standing still while the dispatcher reports a pause.
/// </summary>
public class MinigameTime : SingletonBehaviour<MinigameTime>
{
	private bool _paused;

	public float CurrentTime { get; private set; }

	protected override void OnSingletonAwake()
	{
		MinigameDispatcher.Instance.OnPause += OnPause;
	}

	protected override void OnSingletonDestroy()
	{
		MinigameDispatcher.Instance.OnPause -= OnPause;
	}

	private void OnPause(bool paused)
	{
		_paused = paused;
	}

	private void Update()
	{
		if (!_paused)
		{
			CurrentTime += Time.deltaTime;
		}
	}
}
