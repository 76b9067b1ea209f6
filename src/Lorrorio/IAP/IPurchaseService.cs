using System.Collections.Generic;
using Lorrorio.GST;

namespace Lorrorio.IAP
{
	/// <summary>
	/// Purchase service abstract interface.
	/// </summary>
	public interface IPurchaseService
	{
		/// <summary>
		/// Initialize the service and initiate asynchronous querying for info. onComplete will be called once initialization finishes.
		/// </summary>
		/// <param name="onComplete">on complete.</param>
		void Initialize(System.Action<Lorrorio.GST.ResultStatus> onComplete);

		/// <summary>
		/// Add a callback that runs for purchase finishing. This may be added by any class that would like to be notified when the purchase process is
		/// finished.
		/// </summary>
		/// <param name="purchaseCallback">Purchase callback.</param>
		void AddPurchaseCallback(System.Action<Lorrorio.GST.ResultStatus, PurchaseInfo> purchaseCallback);

		/// <summary>
		/// Remove a purchase finished callback.
		/// </summary>
		/// <param name="purchaseCallback">Purchase callback.</param>
		void        RemovePurchaseCallback(System.Action<Lorrorio.GST.ResultStatus, PurchaseInfo> purchaseCallback);

		/// <summary>
		/// Query for all skus and purchases specified in the parameter skus.
		/// </summary>
		/// <param name="skus">Skus.</param>
		/// <param name="onComplete">On complete.</param>
		void        QueryInventory(string[] skus, System.Action<ResultStatus, IEnumerable<SkuInfo>, IEnumerable<PurchaseInfo>> onComplete);

		/// <summary>
		/// Specifies a product to buy.
		/// </summary>
		/// <param name="sku">Sku.</param>
		/// <param name="developerPayload">Developer payload.</param>
		void Purchase(string sku, string developerPayload = "");

		/// <summary>
		/// Specifies a product to consume.
		/// </summary>
		/// <param name="sku">Sku.</param>
		/// <param name="onComplete">On complete.</param>
		void ConsumeProduct(string sku, System.Action<ResultStatus, PurchaseInfo> onComplete);

		/// <summary>
		/// Restore previous purchases.
		/// </summary>
		/// <param name="onComplete">On complete.</param>
		void RestorePurchases(System.Action<Lorrorio.GST.ResultStatus> onComplete);
	}
}
