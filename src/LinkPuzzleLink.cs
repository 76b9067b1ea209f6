/*
 * A draggable puzzle piece whose left and right end colliders can each hold one neighbouring piece
 * of a different Type. Dragging a movable piece unhooks it from both neighbours. Dropping it sets
 * the parent LinkPuzzleManager's AutoConnect flag; that manager's next Update clears all links and
 * calls LockLink for each overlapping end, which records the neighbour and snaps a dragged piece
 * into place. GetNextLink lets the manager walk the resulting chain.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LinkPuzzleLink : MonoBehaviour {
	public LinkType Type;
	
	public LinkPuzzleLink LeftLink;
	public LinkPuzzleLink RightLink;

	public CircleCollider2D LeftCollider;
	public CircleCollider2D RightCollider;

	public bool CurrentlyDragged;
	public bool LockedPosition;

	private Vector3 _initialPos;
	private LinkPuzzleManager _manager;

	public Color OriginalColor;
	public Color LinkedColor;

	// Use this for initialization
	void Start () {
		_initialPos = this.gameObject.transform.position;
		_manager = this.gameObject.GetComponentInParent<LinkPuzzleManager> ();
		OriginalColor = this.gameObject.GetComponent<Image> ().color;
	}

	/// <summary>
	/// Moves only after BeginDrag has accepted the drag, following the pointer in screen
	/// coordinates while keeping the piece's own z.
	/// </summary>
	public void OnDrag(BaseEventData data) {
		if (CurrentlyDragged) {
			Vector3 newPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, this.gameObject.transform.position.z);
			this.gameObject.transform.position = newPosition;
		} else {
			return;
		}
	}

	public void BeginDrag(BaseEventData data) {
		if (LockedPosition) {
			return;
		}

		// Each neighbour's back-reference to this piece is cleared too, so no piece keeps pointing
		// at one that has moved away.
		CurrentlyDragged = true;
		if (LeftLink != null) {
			if (LeftLink.LeftLink == this) {
				LeftLink.LeftLink = null;
			}
			else if(LeftLink.RightLink == this) {
				LeftLink.RightLink = null;
			}

			LeftLink = null;
		}

		if (RightLink != null) {
			if (RightLink.LeftLink == this) {
				RightLink.LeftLink = null;
			}
			else if (RightLink.RightLink == this) {
				RightLink.RightLink = null;
			}
			 
			RightLink = null;
		}

		// Both links are null by now, so this always restores OriginalColor.
		this.gameObject.GetComponent<Image> ().color = (LeftLink == null && RightLink == null) ? OriginalColor : LinkedColor;
	}

	public void EndDrag(BaseEventData data) {
		_manager.AutoConnect = true;
	}

	
	public void LockLink(LinkPuzzleCollider source, LinkPuzzleCollider col) {

		// Pieces of the same Type never link, and a missing contact is ignored.
		if (col == null || source.AttachedLink.Type == col.AttachedLink.Type) {
			return;
		}

		// An end keeps its first neighbour: a later call for an end that is already linked returns
		// before any snap or reset.
		if (source.GetComponent<CircleCollider2D> () == LeftCollider.gameObject.GetComponent<CircleCollider2D> ()) {

			if (LeftLink != null) {
				return;
			}

			LeftLink = col.AttachedLink;
		} else if (source.GetComponent<CircleCollider2D> () == RightCollider.gameObject.GetComponent<CircleCollider2D> ()) {

			if (RightLink != null) {
				return;
			}

			RightLink = col.AttachedLink;
		}

		if (CurrentlyDragged) {
			// Offset from the touching end to the piece's centre. Example: a piece at (100,50)
			// with its end at (80,50) gives (20,0); a contact at (200,60) then moves the piece to
			// (220,60), which puts its end on the contact.
			Vector3 curPosDifference = new Vector3 (-1f * (source.transform.position.x - this.gameObject.transform.position.x),-1f * 
				(source.transform.position.y - this.gameObject.transform.position.y), 0f);
		
			this.gameObject.transform.position = col.gameObject.transform.position;
			this.gameObject.transform.position += curPosDifference;
		}
		CurrentlyDragged = false;

		// If both ends hold the same piece, or neither end got linked, the piece goes back to its
		// start, unlinked.
		if (LeftLink == RightLink) {
			LeftLink = RightLink = null;
			ResetPosition ();
		}

		this.gameObject.GetComponentInParent<LinkPuzzleManager> ().AutoConnect = true;
	}

	/// <summary>
	/// Given the neighbour a walk came from, returns the one on the other side; a piece that is
	/// neither neighbour gives null.
	/// </summary>
	public LinkPuzzleLink GetNextLink(LinkPuzzleLink fromLink) {
		if (fromLink == LeftLink) {
			return RightLink;
		} else if (fromLink == RightLink) {
			return LeftLink;
		} else {
			return null;
		}
	}

	public LinkPuzzleLink GetConnectedLink(CircleCollider2D col) {
		if (col == LeftCollider) {
			return LeftLink;
		} else if (col == RightCollider) {
			return RightLink;
		} else {
			return null;
		}
	}

	public LinkPuzzleCollider GetOtherPuzzleCollider(LinkPuzzleCollider source) {
		if (source == LeftCollider.GetComponent<LinkPuzzleCollider>()) {
			return RightCollider.GetComponent<LinkPuzzleCollider>();
		} else if (source == RightCollider.GetComponent<LinkPuzzleCollider>()) {
			return LeftCollider.GetComponent<LinkPuzzleCollider>();
		} else {
			return null;
		}
	}

	public void ResetPosition() {
		this.gameObject.transform.position = _initialPos;
	}
}
