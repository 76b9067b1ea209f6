/*
 * Rotates a tile 90 degrees clockwise per click when allowed, tracking the angle in tileData, then
 * asks its puzzle to validate.
 */
using UnityEngine;

public class TurningTile : MonoBehaviour {

	public TileData tileData;
	public Puzzle target;

	public void OnTileClicked () {
		if (tileData.canRotate)
        {
            transform.Rotate(new Vector3(0, 0, -90));
			tileData.rotateAngle += 90;
			tileData.rotateAngle = tileData.rotateAngle < 360 ? tileData.rotateAngle : 0;
		}
		target.Validate();
	}
}
