/*
 * Loads one game's sprites into a static array shared by every instance, lets the user page
 * through them with wrap-around, and sends the shown sprite upward on assign. The static lookup by
 * name searches whichever set was loaded last.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AssetPanelController : MonoBehaviour {

	public Image image;
	public Text imageName;
	private List<Sprite> minigameImages;
	private int index;
	static Sprite[] images;
	public void LoadResources (string gameID) {
		images = 
		Resources.LoadAll<Sprite>("MinigameAssets/"+gameID);

		index = 0;
		image.sprite = images[index];
		imageName.text = images[index].name;
	}

	public void OnNextClick () {
		index ++;
		// Wraps past the last index back to 0; with 3 sprites, index 2 becomes 3 and then 0.
		index = (index<=images.Length-1)? index : 0;
		image.sprite = images[index];
		imageName.text = images[index].name;
	}

	public void OnPreviousClick(){
		index --;
		index = (index >= 0)? index : images.Length - 1;
		image.sprite = images[index];
		imageName.text = images[index].name;
	}

	public void OnAssignClick(){
		SendMessageUpwards("OnAssignClicked", images[index], SendMessageOptions.DontRequireReceiver);
	}

	public static Sprite GetImageFromAssetPanel(string name) {
		for (int i = 0; i < images.Length; i++) {
			if(images[i].name == name)
				return images[i];
		}

		return null;
	}
}
