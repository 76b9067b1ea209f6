/*
 * Holds two maps: item data read once from the item list resource when the singleton wakes, and
 * the current profile's quantities, rebuilt from its save each time a profile loads. Lookups read
 * the two separately, so an item can have data but no quantity, or the reverse.
 */
using System.Collections.Generic;
using Lorrorio.MiniJSON;
using UnityEngine;

/// <summary>
/// The items held by the current profile (its save's "items": id to quantity), with their data from
/// the item list in Resources/Data/Items. Reloads on OnProfileLoaded, then broadcasts
/// OnInventoryLoaded.
/// </summary>
public class InventoryManager : SingletonBehaviour<InventoryManager>
{
	private const string kItemListPath = "Data/Items";

	private readonly Dictionary<string, InventoryItemData> _itemData = new Dictionary<string, InventoryItemData>();
	private readonly Dictionary<string, int> _items = new Dictionary<string, int>();

	protected override void OnSingletonAwake()
	{
		// The list is a JSON array of objects; a later entry whose id was already seen replaces
		// the earlier one.
		foreach (object entry in (List<object>)Json.Deserialize(Resources.Load<TextAsset>(kItemListPath).text))
		{
			Dictionary<string, object> fields = (Dictionary<string, object>)entry;
			InventoryItemData data = new InventoryItemData();
			data.id = (string)fields["id"];
			data.name = (string)fields["name"];
			data.icon = fields.ContainsKey("icon") ? Resources.Load<Sprite>((string)fields["icon"]) : null;
			_itemData[data.id] = data;
		}
		Messenger.AddListener("OnProfileLoaded", LoadItems);
		LoadItems();
	}

	protected override void OnSingletonDestroy()
	{
		Messenger.RemoveListener("OnProfileLoaded", LoadItems);
	}

	private void LoadItems()
	{
		// Clearing first drops items that the newly loaded save no longer holds.
		_items.Clear();
		foreach (KeyValuePair<string, object> item in (Dictionary<string, object>)SingletonBehaviour<ProfileManager>.Instance.GetSaveData()["items"])
		{
			_items[item.Key] = System.Convert.ToInt32(item.Value);
		}
		Messenger.Broadcast("OnInventoryLoaded");
	}

	public string[] GetItems()
	{
		return new List<string>(_items.Keys).ToArray();
	}

	public InventoryItemData GetItemData(string id)
	{
		// An id missing from the item list throws KeyNotFoundException, unlike GetItemQuantity,
		// which gives 0.
		return _itemData[id];
	}

	public int GetItemQuantity(string id)
	{
		int quantity;
		return _items.TryGetValue(id, out quantity) ? quantity : 0;
	}
}
