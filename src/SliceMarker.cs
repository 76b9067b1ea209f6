/*
 * An endpoint for cuts. It shows its state with the manager's on and off colours, and it refuses a
 * connection once it is part of a cut or when the other marker is listed as unconnectable.
 */
using System.Xml.Serialization;
using UnityEngine;

public class SliceMarker : MonoBehaviour {

	SliceCirclePuzzleManager manager;

	public SliceMarker[] UnconnectableMarkers;
	public bool IsPartOfACut;

	/// <summary>
	/// The manager must be found before Reset, since SetState reads its colours.
	/// </summary>
	void Start() {
		manager = this.gameObject.GetComponentInParent<SliceCirclePuzzleManager> ();
		Reset ();
	}


	public bool CanConnectToMarker(SliceMarker marker) {

		if (IsPartOfACut) {
			return false;
		}

		for (int i = 0; i < UnconnectableMarkers.Length; i++) {
			if (UnconnectableMarkers [i] == marker) {
				return false;
			}
		}

		return true;
	}

	public void Reset() {
		SetState (SliceMarkerState.OFF);
		IsPartOfACut = false;
	}

	public void SetState(SliceMarkerState state) {
		SpriteRenderer curRenderer = this.GetComponent<SpriteRenderer> ();

		if (state == SliceMarkerState.ON) {
			curRenderer.color = manager.MarkerColorOn;
		} else if (state == SliceMarkerState.OFF) {
			curRenderer.color = manager.MarkerColorOff;
		}
	}
}
