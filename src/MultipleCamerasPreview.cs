/*
 * Every frame, also in edit mode, hides every camera under allCamerasRoot. It then tiles the
 * listed cameras into a square grid of viewports, filling rows from the top, and reactivates only
 * the cameras it placed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MultipleCamerasPreview : MonoBehaviour 
{
	[SerializeField]
	private GameObject allCamerasRoot;
	[SerializeField]
	private Camera[] cameras;

	public void Update() 
	{
		var allCameras = allCamerasRoot.GetComponentsInChildren<Camera>(true);
		foreach(var allCam in allCameras)
		{
			allCam.gameObject.SetActive(false);
		}

		// Grid side is 1 for one camera, 2 for up to 4, 3 for up to 9 and 5 for up to 25. For zero
		// cameras or more than 25 it stays at 1, so only the first camera shows.
		int factor = 1;

		if (cameras.Length > 1 && cameras.Length < 5)
		{
			factor = 2;
		}
		else if (cameras.Length > 4 && cameras.Length < 10)
		{
			factor = 3;
		}
		else if (cameras.Length > 9 && cameras.Length < 26)
		{
			factor = 5;
		}

		float scale = 1f/factor;

		int cameraIndex = 0;
		for (int y = factor; y > 0; --y)
		{
			for (int x = 0; x < factor; ++x)
			{
				if (cameraIndex < cameras.Length)
				{
					// The y loop starts at the top row. With factor 2, the first camera gets rect
					// (0, 0.5, 0.5, 0.5), which is the top-left quarter.
					var newRect = new Rect(x * scale, (y - 1) * scale, scale, scale);
					cameras[cameraIndex].rect = newRect;
					cameras[cameraIndex].gameObject.SetActive (true);
					++cameraIndex;
				}
			}
		}
	}
}
