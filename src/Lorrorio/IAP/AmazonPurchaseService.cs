/*
 * Bridges the Amazon SDK's static events to callback-style calls. Each method subscribes a handler
 * for every outcome and then starts the SDK call; the first handler that fires unsubscribes them
 * all before it reports. Purchase reports through the callbacks kept by AddPurchaseCallback, while
 * the others report through the callback passed to the call. RestorePurchases does no SDK work.
 */
using Lorrorio.GST;
using System;
using System.Collections.Generic;

namespace Lorrorio.IAP
{
	/// <summary>
	/// Amazon backend, shaped like the Google one: Initialize waits for the SDK, and owned items
	/// come back from QueryInventory rather than from RestorePurchases.
	/// </summary>
	public class AmazonPurchaseService : IPurchaseService
	{
		private Action<ResultStatus, PurchaseInfo> _purchaseCallback;

		public void Initialize(Action<ResultStatus> onComplete)
		{
			// Both handlers are declared as null first so each lambda can refer to the other when
			// it unsubscribes.
			Action successCallback = null;
			Action<string> failureCallback = null;
			successCallback = () =>
			{
				// Each handler removes both subscriptions first, so a later Initialize call does
				// not also trigger this call's callback.
				AmazonIapManager.sdkAvailableEvent -= successCallback;
				AmazonIapManager.sdkUnavailableEvent -= failureCallback;

				onComplete.Invoke(ResultStatus.Success);
			};
			failureCallback = (string error) =>
			{
				AmazonIapManager.sdkAvailableEvent -= successCallback;
				AmazonIapManager.sdkUnavailableEvent -= failureCallback;

				onComplete.Invoke(ResultStatus.Failure);
			};

			// Subscribing before the SDK call means a result raised during the call still reaches
			// the handlers.
			AmazonIapManager.sdkAvailableEvent += successCallback;
			AmazonIapManager.sdkUnavailableEvent += failureCallback;
			AmazonIap.init();
		}

		public void AddPurchaseCallback(Action<ResultStatus, PurchaseInfo> purchaseCallback)
		{
			// Delegates combine, so one callback added twice runs twice per result, and each
			// removal takes out one copy.
			_purchaseCallback += purchaseCallback;
		}

		public void RemovePurchaseCallback(Action<ResultStatus, PurchaseInfo> purchaseCallback)
		{
			_purchaseCallback -= purchaseCallback;
		}

		public void QueryInventory(string[] skus, Action<ResultStatus, IEnumerable<SkuInfo>, IEnumerable<PurchaseInfo>> onComplete)
		{
			// These lists are created outside the handlers so the failure path can hand the caller
			// empty lists.
			List<SkuInfo> availableProducts = new List<SkuInfo>();
			List<PurchaseInfo> pastPurchases = new List<PurchaseInfo>();

			Action<List<AmazonItem>, List<AmazonReceipt>> successCallback = null;
			Action<string> failureCallback = null;
			successCallback = (List<AmazonItem> items, List<AmazonReceipt> receipts) =>
			{
				AmazonIapManager.itemDataReceivedEvent -= successCallback;
				AmazonIapManager.itemDataFailedEvent -= failureCallback;

				// Every item the SDK returns is copied field by field into a SkuInfo.
				foreach (AmazonItem item in items)
				{
					availableProducts.Add(new SkuInfo()
					{
						Sku = item.sku,
						Title = item.title,
						Price = item.price,
						FormattedPrice = item.formattedPrice,
						Description = item.description,
						Type = item.productType,
						CurrencyCode = item.currencyCode
					});
				}
				foreach (AmazonReceipt receipt in receipts)
				{
					pastPurchases.Add(CreatePurchaseObject(receipt));
				}
				onComplete.Invoke(ResultStatus.Success, availableProducts, pastPurchases);
			};
			failureCallback = (string error) =>
			{
				AmazonIapManager.itemDataReceivedEvent -= successCallback;
				AmazonIapManager.itemDataFailedEvent -= failureCallback;
				onComplete.Invoke(ResultStatus.Failure, availableProducts, pastPurchases);
			};

			AmazonIapManager.itemDataReceivedEvent += successCallback;
			AmazonIapManager.itemDataFailedEvent += failureCallback;
			AmazonIap.getProductData(skus);
		}

		public void Purchase(string sku, string developerPayload = "")
		{
			// Amazon takes no developer payload. The result goes to the shared purchase callbacks.
			Action<AmazonReceipt> successCallback = null;
			Action<string> failureCallback = null;
			Action<string> cancelCallback = null;
			// One unsubscribe is shared by the three outcomes, so whichever fires first detaches
			// the other two.
			Action unsubscribe = () =>
			{
				AmazonIapManager.purchaseSucceededEvent -= successCallback;
				AmazonIapManager.purchaseFailedEvent -= failureCallback;
				AmazonIapManager.purchaseCancelledEvent -= cancelCallback;
			};
			successCallback = (AmazonReceipt receipt) =>
			{
				unsubscribe();
				_purchaseCallback.Invoke(ResultStatus.Success, CreatePurchaseObject(receipt));
			};
			failureCallback = (string error) =>
			{
				unsubscribe();
				// Failure and cancel pass no purchase; IAPManager reads the purchase only on
				// Success.
				_purchaseCallback.Invoke(ResultStatus.Failure, null);
			};
			cancelCallback = (string error) =>
			{
				unsubscribe();
				// A user cancel gets its own status, though IAPManager treats every non-Success
				// alike.
				_purchaseCallback.Invoke(ResultStatus.UserCancelled, null);
			};

			AmazonIapManager.purchaseSucceededEvent += successCallback;
			AmazonIapManager.purchaseFailedEvent += failureCallback;
			AmazonIapManager.purchaseCancelledEvent += cancelCallback;
			AmazonIap.purchase(sku);
		}

		public void ConsumeProduct(string sku, Action<ResultStatus, PurchaseInfo> onComplete)
		{
			Action<AmazonReceipt> successCallback = null;
			Action<string> failureCallback = null;
			successCallback = (AmazonReceipt receipt) =>
			{
				AmazonIapManager.fulfillSucceededEvent -= successCallback;
				AmazonIapManager.fulfillFailedEvent -= failureCallback;

				onComplete.Invoke(ResultStatus.Success, CreatePurchaseObject(receipt));
			};
			failureCallback = (string error) =>
			{
				AmazonIapManager.fulfillSucceededEvent -= successCallback;
				AmazonIapManager.fulfillFailedEvent -= failureCallback;

				onComplete.Invoke(ResultStatus.Failure, null);
			};

			AmazonIapManager.fulfillSucceededEvent += successCallback;
			AmazonIapManager.fulfillFailedEvent += failureCallback;
			// Consuming a product is reported to the SDK as fulfillment, and the result arrives
			// through the fulfill events.
			AmazonIap.notifyFulfillment(sku);
		}

		/// <summary>
		/// Completes at once with Success, without contacting the store.
		/// </summary>
		public void RestorePurchases(Action<ResultStatus> onComplete)
		{
			// Owned items are already returned by QueryInventory.
			onComplete.Invoke(ResultStatus.Success);
		}

		/// <summary>
		/// Maps the receipt fields onto the purchase record; the receipt id becomes the Token.
		/// </summary>
		private AmazonPurchaseInfo CreatePurchaseObject(AmazonReceipt receipt)
		{
			return new AmazonPurchaseInfo()
			{
				Sku = receipt.sku,
				Token = receipt.receiptId,
				ItemType = receipt.productType,
				SubscriptionEndDate = receipt.subscriptionEndDate
			};
		}
	}
}
