/*
 * Fades a SpriteRenderer's colour toward one of four inspector colours chosen by SetTransition,
 * like a button tint. Update lerps from the current colour to the target over _transitionTime.
 * When the fade finishes, the target becomes the starting colour for the next fade.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteRedererUITinter : MonoBehaviour
{
	[SerializeField]
	private Color _normalColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	[SerializeField]
	private Color _highlightedColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
	[SerializeField]
	private Color _pressedColor = new Color(200.0f/255.0f, 200.0f/255.0f, 200.0f/255.0f, 1.0f);
	
	[SerializeField]
	private Color _disabledColor = new Color(200.0f/255.0f, 200.0f/255.0f, 200.0f/255.0f, 0.5f);
	
	[SerializeField]
	private float _transitionTime = 0.1f;
	
	private Color _currentColor;
	private Color _targetColor;
	
	private float _timer;
	private SpriteRenderer _renderer;
	
	// Until the first SetTransition the sprite shows the normal colour.
	private void Awake ()
	{
		_currentColor = _targetColor = _normalColor;
	}

	// Use this for initialization
	private void Start () 
	{
		_renderer = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		// Because _timer starts at zero, the first frames write _normalColor to the renderer even
		// before any SetTransition.
		if(_timer <= _transitionTime)
		{
			_timer += Time.deltaTime;
			// On the last frame the fraction can exceed one, but Vector4.Lerp clamps it, so the
			// colour lands exactly on the target.
			_renderer.color = Vector4.Lerp(_currentColor, _targetColor, _timer / _transitionTime);
			
			if(_timer / _transitionTime >= 1.0f)
			{
				_currentColor = _targetColor;
			}
		}
	}

	public void SetTransition(SpriteRendererUITinterState transition, bool immediate = false)
	{
		switch(transition)
		{
		case SpriteRendererUITinterState.NORMAL:
			_targetColor = _normalColor;
			break;
		case SpriteRendererUITinterState.HIGHLIGHTED:
			_targetColor = _highlightedColor;
			break;
		case SpriteRendererUITinterState.PRESSED:
			_targetColor = _pressedColor;
			break;
		case SpriteRendererUITinterState.DISABLED:
			_targetColor = _disabledColor;
			break;
		}
		
		if(immediate)
		{
			// With the timer at the full time, the next Update computes a fraction above one and
			// applies the target colour at once.
			_timer = _transitionTime;
		}
		else
		{
			_timer = 0.0f;
		}
	}
}

public enum SpriteRendererUITinterState
{
	NORMAL = 0,
	HIGHLIGHTED,
	PRESSED,
	DISABLED
}
