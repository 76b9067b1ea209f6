/*
 * Flashes the colour of a SpriteRenderer, TextMesh, UI Image or UI Text on this object toward a
 * valid or invalid colour, and optionally back. Start detects the component and records its colour
 * as the original. SetTransition picks a target and restarts the timer. Update lerps toward the
 * target and, with auto-reset, fades back to the original.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValidTinter : MonoBehaviour
{
	[SerializeField]
	private float _animTime;
	
	[SerializeField]
	private Color _validAnimColor;
		
	[SerializeField]
	private Color _invalidAnimColor;
	
	[SerializeField]
	private bool _autoResetToOriginal;
	
	private float _timerColorAnim;
	private Color _currentColor;
	private Color _targetColor;
	private Color _originalColor;
	private ValidTinterType _type;
	private SpriteRenderer _spriteRenderer;
	private TextMesh _textMesh;
	private Image _uiImage;
	private Text _uiText;
		
	enum ValidTinterType
	{
		SPRITE = 0,
		TEXT_MESH,
		UI_IMAGE,
		UI_TEXT,
	}
		
	// Use this for initialization
	void Start()
	{
		SetType();
		// Starting the timer past _animTime keeps Update idle until the first SetTransition.
		_timerColorAnim = _animTime + 1.0f;
		// Must follow SetType, which fills _originalColor.
		_currentColor = _originalColor;
	}
	
	private void SetType()
	{
		// Components are checked in this order, and the first one found decides the type and the
		// original colour.
		_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		if(_spriteRenderer != null)
		{
			_type = ValidTinterType.SPRITE;
			_originalColor = _spriteRenderer.color;
			return;
		}
		
		_textMesh = gameObject.GetComponent<TextMesh>();
		if(_textMesh != null)
		{
			_type = ValidTinterType.TEXT_MESH;
			_originalColor = _textMesh.color;
			return;
		}
		
		_uiImage = gameObject.GetComponent<Image>();
		if(_uiImage != null)
		{
			_type = ValidTinterType.UI_IMAGE;
			_originalColor = _uiImage.color;
			return;
		}
		
		_uiText = gameObject.GetComponent<Text>();
		if(_uiText != null)
		{
			_type = ValidTinterType.UI_TEXT;
			_originalColor = _uiText.color;
			return;
		}
	}
	
	void Update () 
	{
		if(_timerColorAnim <= _animTime)
		{
			_timerColorAnim += Time.deltaTime;
			switch(_type)
			{
			case ValidTinterType.SPRITE:
				_spriteRenderer.color = Vector4.Lerp(_currentColor, _targetColor, _timerColorAnim / _animTime);
				break;
			case ValidTinterType.TEXT_MESH:
				_textMesh.color = Vector4.Lerp(_currentColor, _targetColor, _timerColorAnim / _animTime);
				break;
			case ValidTinterType.UI_IMAGE:
				_uiImage.color = Vector4.Lerp(_currentColor, _targetColor, _timerColorAnim / _animTime);
				break;
			case ValidTinterType.UI_TEXT:
				_uiText.color = Vector4.Lerp(_currentColor, _targetColor, _timerColorAnim / _animTime);
				break;
			}
			
			// When a fade completes, the target becomes the new start colour. With auto-reset, a
			// VALID or INVALID colour then fades back to the original over another _animTime. For
			// example, with _animTime 0.5 a VALID flash takes about 0.5 s out and 0.5 s back.
			if(_timerColorAnim / _animTime >= 1.0f)
			{
				_currentColor = _targetColor;

				if(_autoResetToOriginal && _currentColor != _originalColor)
					SetTransition(ValidTinterState.NORMAL);
			}
		}
	}
	
	public void SetTransition(ValidTinterState transition, bool immediate = false)
	{
		switch(transition)
		{
		case ValidTinterState.NORMAL:
			_targetColor = _originalColor;
			break;
		case ValidTinterState.VALID:
			_targetColor = _validAnimColor;
			break;
		case ValidTinterState.INVALID:
			_targetColor = _invalidAnimColor;
			break;
		}
		
		if(immediate)
		{
			// Immediate sets the timer to the full time, so the next Update jumps to the target
			// because Vector4.Lerp clamps its fraction.
			_timerColorAnim = _animTime;
		}
		else
		{
			_timerColorAnim = 0f;
		}
	}
}
