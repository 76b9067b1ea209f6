using System.Collections.Generic;
using System.IO;
using Lorrorio.ContentManager;
using Lorrorio.GST;
using Lorrorio.IAP;
using Lorrorio.MiniJSON;
using Lorrorio.Unity.BuildTools;
using UnityEngine;

/// <summary>
/// The store as the menu sees it. Content ids map to skus through the store list downloaded with
/// the content server's data; a content id is owned when its sku or the bundle's is, as the store
/// answers (its inventory, a purchase, a restore).
/// </summary>
public class IAPManager : SingletonBehaviour<IAPManager>
{
	private const string kBundleId = "bundle1";
	private const string kStoreList = "store.json";

	private Dictionary<string, SkuInfo> _skus = new Dictionary<string, SkuInfo>();
	private List<string> _ownedSkus = new List<string>();
	private Dictionary<string, StoreData> _storeList;

	private Dictionary<string, StoreData> StoreList
	{
		get
		{
			if (_storeList == null)
			{
				_storeList = new Dictionary<string, StoreData>();
				string path = ContentManager.GetPersistentDataPath(kStoreList, ConfiguredItem.data, false);
				if (File.Exists(path))
				{
					foreach (KeyValuePair<string, object> entry in (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(path)))
					{
						_storeList[entry.Key] = new StoreData() { sku = (string)entry.Value };
					}
				}
			}
			return _storeList;
		}
	}

	protected override void OnSingletonAwake()
	{
		PurchaseService.Instance.Initialize(OnServiceInitialized);
		PurchaseService.Instance.AddPurchaseCallback(OnPurchaseFinished);
	}

	protected override void OnSingletonDestroy()
	{
		PurchaseService.Instance.RemovePurchaseCallback(OnPurchaseFinished);
	}

	/// <summary>
	/// Asks the store about every sku of the store list (read again, as the data may have been
	/// updated), then broadcasts SkusUpdated or SkusUpdateFailed.
	/// </summary>
	public void QueryInventory()
	{
		_storeList = null;
		List<string> skus = new List<string>();
		foreach (StoreData data in StoreList.Values)
		{
			if (!skus.Contains(data.sku))
			{
				skus.Add(data.sku);
			}
		}
		PurchaseService.Instance.QueryInventory(skus.ToArray(), OnInventoryReceived);
	}

	public void Purchase(string contentId)
	{
		Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.StoreTransaction, ConnectionStatus.Ongoing, 1f);
		PurchaseService.Instance.Purchase(GetStoreData(contentId).sku);
	}

	/// <summary>
	/// Restored purchases arrive through the purchase callback; this reports the restore's end.
	/// </summary>
	public void RestorePurchases()
	{
		Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.StoreTransaction, ConnectionStatus.Ongoing, 1f);
		PurchaseService.Instance.RestorePurchases((status) =>
		{
			Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.StoreTransaction, status == ResultStatus.Success ? ConnectionStatus.Success : ConnectionStatus.Failure, 1f);
		});
	}

	public int GetOwnedSkuCount()
	{
		return _ownedSkus.Count;
	}

	/// <summary>
	/// A content id missing from the store list gets an empty sku, which has no price and is never
	/// owned.
	/// </summary>
	public StoreData GetStoreData(string contentId)
	{
		StoreData data;
		return StoreList.TryGetValue(contentId, out data) ? data : new StoreData() { sku = string.Empty };
	}

	public string GetFormattedPrice(string sku)
	{
		SkuInfo info;
		return _skus.TryGetValue(sku, out info) ? info.FormattedPrice : string.Empty;
	}

	public bool IsContentOwned(string contentId)
	{
		return _ownedSkus.Contains(GetStoreData(contentId).sku) || _ownedSkus.Contains(GetStoreData(kBundleId).sku);
	}

	private void OnServiceInitialized(ResultStatus status)
	{
		if (status != ResultStatus.Success)
		{
			Debug.LogWarning("Purchase service unavailable: " + status);
		}
	}

	private void OnInventoryReceived(ResultStatus status, IEnumerable<SkuInfo> skus, IEnumerable<PurchaseInfo> purchases)
	{
		if (status != ResultStatus.Success)
		{
			Messenger.Broadcast("SkusUpdateFailed");
			return;
		}
		foreach (SkuInfo sku in skus)
		{
			_skus[sku.Sku] = sku;
		}
		foreach (PurchaseInfo purchase in purchases)
		{
			AddOwnedSku(purchase.Sku);
		}
		Messenger.Broadcast("SkusUpdated");
	}

	private void OnPurchaseFinished(ResultStatus status, PurchaseInfo purchase)
	{
		if (status != ResultStatus.Success)
		{
			Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.StoreTransaction, ConnectionStatus.Failure, 1f);
			return;
		}
		AddOwnedSku(purchase.Sku);
		Messenger.Broadcast("ServerConnectionUpdate", ConnectionType.StoreTransaction, ConnectionStatus.Success, 1f);
		Messenger.Broadcast("PurchaseCompleted");
	}

	private void AddOwnedSku(string sku)
	{
		if (!_ownedSkus.Contains(sku))
		{
			_ownedSkus.Add(sku);
		}
	}
}
