/*
 * Marks one link between two points with a sprite. On Start it registers with its parent manager,
 * which lights it once that link is fixed or drawn.
 */
using UnityEngine;

public class DrawingPuzzlePointPairIndicator : MonoBehaviour {
	
	public DrawingPuzzlePoint StartPoint;
	public DrawingPuzzlePoint EndPoint;
	public SpriteRenderer IndicatorRenderer;
	
	public Sprite OnStateImage;
	public Sprite OffStateImage;
	
	// Use this for initialization
	void Start () {
		gameObject.GetComponentInParent<DrawingPuzzleManager>().RegisterLineIndicator(this);
	}

	public bool IsPairIndicator(DrawingPuzzlePoint first, DrawingPuzzlePoint second)
	{
		return (StartPoint == first && EndPoint == second) || (StartPoint == second && EndPoint == first);
	}
	
	public void SetOnState(bool isOn)
	{
		IndicatorRenderer.sprite = isOn ? OnStateImage : OffStateImage;
		// Switching off swaps the sprite but leaves the colour yellow.
		if(isOn) IndicatorRenderer.color = Color.yellow;
	}
	
}
