using UnityEngine;

/// <summary>
/// One entry of the item list: its id, the localization key of its name and its icon (null when it
/// has none).
/// </summary>
public class InventoryItemData
{
	public string id;
	public string name;
	public Sprite icon;
}
