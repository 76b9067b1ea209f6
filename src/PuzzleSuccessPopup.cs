/*
 * Marker component that PuzzleRoot finds among its children and activates on success.
 */
using UnityEngine;

public class PuzzleSuccessPopup : MonoBehaviour {

}
