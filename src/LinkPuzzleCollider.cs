/*
 * Caches at Start the link and the manager found in parent objects, and its own 2D circle
 * collider. AttachedLink and CircleCollider return null until Start has run.
 */
using UnityEngine;

public class LinkPuzzleCollider : MonoBehaviour 
{
    public LinkPuzzleLink AttachedLink { get; private set; }

    private LinkPuzzleManager _puzzleManager;
	private CircleCollider2D _circleCollider;

    public CircleCollider2D CircleCollider
    {
        get
        {
            return _circleCollider;
        }
    }

	// Use this for initialization
	void Start () 
    {
        AttachedLink = gameObject.GetComponentInParent<LinkPuzzleLink>();
        _puzzleManager = gameObject.GetComponentInParent<LinkPuzzleManager>();
		_circleCollider = gameObject.GetComponent<CircleCollider2D>();
	}
}
