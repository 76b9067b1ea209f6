/*
 * Runs the link puzzle: whenever AutoConnect is set, it rebuilds every piece's neighbours from
 * physics overlaps and then checks whether the chain from StartingLink closes into a loop. Pieces
 * set AutoConnect when a drag ends. Each rebuild clears all links, offers each end of each piece
 * the pieces it overlaps through LockLink, recolours the pieces and clears the flag. On a closed
 * loop it sends SucceedPuzzle up the hierarchy. Locked pieces are ordered first so they are
 * handled before movable ones.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class LinkPuzzleManager : MonoBehaviour {

	public LinkPuzzleLink StartingLink;
	public LinkPuzzleLink[] Links;
	/// <summary>
	/// Starts true so the first frame builds links from the scene layout.
	/// </summary>
	public bool AutoConnect = true;
		
	void Start () {
		// Moves locked pieces ahead of movable ones. Example: [U, L1, L2] becomes [L2, U, L1] at i
		// = 0, then [L2, L1, U] at i = 1; the order among locked pieces can change.
		for (int i = 0; i < Links.Length; i++) {
			if (!Links [i].LockedPosition) {
				for (int j = (i + 1); j < Links.Length; j++) {
					if (Links [j].LockedPosition) {
						LinkPuzzleLink buffer = Links [i]; 
						Links [i] = Links [j];
						Links [j] = buffer;
					}
				}
			}
		}
	}

	/// <summary>
	/// Puts every piece back at its start and asks for a rebuild on the next frame.
	/// </summary>
	public void Reset() {
		foreach (LinkPuzzleLink currentLink in Links) {
			currentLink.ResetPosition ();
		}

		AutoConnect = true;
	}

	// Update is called once per frame
	void Update () {
		if (AutoConnect) {

            // A link is only set from a piece's own side during its turn, so all links are cleared
            // first and rebuilt from scratch.
            for (int i = 0; i < Links.Length; i++) {
                Links[i].LeftLink = null;
                Links[i].RightLink = null;
            }

            for (int i = 0; i < Links.Length; i++) {

                LinkPuzzleLink curLink = Links [i];

                if (curLink.LeftLink == null) {

                    // Every collider within the end's radius around its centre, which can include
                    // this end's own collider.
                    Collider2D[] contactsLeftCollider = Physics2D.OverlapCircleAll (curLink.LeftCollider.gameObject.transform.position, curLink.LeftCollider.radius);

                    if (contactsLeftCollider != null) {
                        // Moves hits on locked pieces to the front with the same swap pass as
                        // Start, so a locked neighbour is tried before a movable one.
                        if (contactsLeftCollider.Length > 2) {
                            for (int j = 0; j < contactsLeftCollider.Length; j++) {
                                LinkPuzzleCollider currentPuzzleCollider = contactsLeftCollider [j].gameObject.GetComponent<LinkPuzzleCollider> ();
                                if (currentPuzzleCollider != null && !currentPuzzleCollider.AttachedLink.LockedPosition) {
                                    for (int k = (j + 1); k < contactsLeftCollider.Length; k++) {
                                        LinkPuzzleCollider nextPuzzleCollider = contactsLeftCollider [k].gameObject.GetComponent<LinkPuzzleCollider> ();
                                        if (nextPuzzleCollider != null && nextPuzzleCollider.AttachedLink.LockedPosition) {
                                            Collider2D buffer = contactsLeftCollider [k];
                                            contactsLeftCollider [k] = contactsLeftCollider [j];
                                            contactsLeftCollider [j] = buffer;
                                        }
                                    }
                                }
                            }
                        }

                        // Only the first LinkPuzzleCollider on each hit is offered, and the end's
                        // own collider is skipped. LockLink ignores same-Type pieces and keeps the
                        // first neighbour it accepts.
                        for (int j = 0; j < contactsLeftCollider.Length; j++) {
                            LinkPuzzleCollider[] puzzleCollider = contactsLeftCollider [j].gameObject.GetComponents<LinkPuzzleCollider> ();

                            if (puzzleCollider.Length > 0) {
                                for (int k = 0; k < puzzleCollider.Length; k++) {
                                    if (curLink.LeftCollider != contactsLeftCollider [j]) {
                                        curLink.LockLink (curLink.LeftCollider.gameObject.GetComponent<LinkPuzzleCollider> (), puzzleCollider [k]);
                                        break;
                                    }
                                }

                            }
                        }
                    }
                }

                if (curLink.RightLink == null) {

                    Collider2D[] contactsRightCollider = Physics2D.OverlapCircleAll (curLink.RightCollider.gameObject.transform.position, curLink.RightCollider.radius);

                    if (contactsRightCollider != null) {
                        if (contactsRightCollider.Length > 2) {
                            for (int j = 0; j < contactsRightCollider.Length; j++) {
                                LinkPuzzleCollider currentPuzzleCollider = contactsRightCollider [j].gameObject.GetComponent<LinkPuzzleCollider> ();
                                if (currentPuzzleCollider != null && !currentPuzzleCollider.AttachedLink.LockedPosition) {
                                    for (int k = (j + 1); k < contactsRightCollider.Length; k++) {
                                        LinkPuzzleCollider nextPuzzleCollider = contactsRightCollider [k].gameObject.GetComponent<LinkPuzzleCollider> ();
                                        if (nextPuzzleCollider != null && nextPuzzleCollider.AttachedLink.LockedPosition) {
                                            Collider2D buffer = contactsRightCollider [k];
                                            contactsRightCollider [k] = contactsRightCollider [j];
                                            contactsRightCollider [j] = buffer;
                                        }
                                    }
                                }
                            }
                        }

                        for (int j = 0; j < contactsRightCollider.Length; j++) {
                            LinkPuzzleCollider[] puzzleCollider = contactsRightCollider [j].gameObject.GetComponents<LinkPuzzleCollider> ();

                            if (puzzleCollider.Length > 0) {
                                for (int k = 0; k < puzzleCollider.Length; k++) {
                                    if (curLink.RightCollider != contactsRightCollider [j]) {
                                        curLink.LockLink (curLink.RightCollider.gameObject.GetComponent<LinkPuzzleCollider> (), puzzleCollider [k]);
                                        break;
                                    }
                                }

                            }
                        }
                    }
                }
            }

			foreach (LinkPuzzleLink curLink in Links) {
				// A movable piece left with no neighbours stops following the pointer.
				// One being dragged goes back to its start.
				if (!curLink.LockedPosition && (curLink.LeftLink == null && curLink.RightLink == null)) {
					if (curLink.CurrentlyDragged) {
						curLink.ResetPosition ();
					}
					curLink.CurrentlyDragged = false;
				}

				// A piece with at least one neighbour gets LinkedColor.
				curLink.GetComponent<Image> ().color = (curLink.LeftLink == null && curLink.RightLink == null) ? curLink.OriginalColor : curLink.LinkedColor;
			}

			// Cleared after the pass, so links are rebuilt once per request rather than on every
			// frame.
			AutoConnect = false;

			if (CheckCompleteLink ()) {
				this.SendMessageUpwards ("SucceedPuzzle");
			} 
		}
	}

	/// <summary>
	/// Walks from StartingLink through its left neighbour, asking each piece for the neighbour
	/// opposite the one it was entered from. Example: with A-B-C-A and A as the start, it visits B,
	/// then C, then A and returns true. A dead end, or a piece that does not list the previous one,
	/// gives false; the 1000-step cap ends a walk that loops without reaching the start.
	/// </summary>
	private bool CheckCompleteLink() {
		if (StartingLink != null && StartingLink.LeftLink != null) {
			// The condition above means this always picks LeftLink.
			LinkPuzzleLink ptr = (StartingLink.LeftLink != null) ? StartingLink.LeftLink : StartingLink.RightLink;
			LinkPuzzleLink prevPtr = StartingLink;

			for (int i = 0; i < 1000; i++) {
				LinkPuzzleLink nextPtr = ptr.GetNextLink (prevPtr);
				prevPtr = ptr;
				ptr = nextPtr;

				if (ptr == null) {
					return false;
				}

				if (ptr == StartingLink) {
					return true;
				}
			}
		}
		return false;
	}	

}
