/*
 * Lets a UI tile follow the pointer while it is dragged, unless LockedPosition is set, which
 * PuzzlePieces sets once a piece reaches its solution.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PuzzlePieceTileDrag : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	public bool LockedPosition;

	public void OnBeginDrag(PointerEventData eventData)
	{
		if(!LockedPosition)
		{
			CanvasGroup group = gameObject.AddComponent<CanvasGroup>();
			group.interactable = true;
			// A temporary CanvasGroup stops the tile from blocking raycasts, so drops see what
			// lies beneath it; OnEndDrag removes it.
			group.blocksRaycasts = false;
			transform.SetAsLastSibling();
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if(!LockedPosition)
		{
			Destroy(GetComponent<CanvasGroup>());
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(!LockedPosition)
		{
			transform.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
	}
}
