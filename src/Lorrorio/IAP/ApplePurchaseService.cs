/*
 * Adapts StoreKit plugin events to the IPurchaseService callback contract. Initialize attaches
 * three lasting handlers that forward StoreKit transaction events to the shared _purchaseCallback
 * multicast. Purchase outcomes therefore arrive there, not from Purchase itself. QueryInventory
 * and RestorePurchases each attach a one-shot success/failure handler pair, start the StoreKit
 * request, and detach both handlers on whichever event fires first before calling the caller's
 * onComplete.
 */
using System;
using System.Collections.Generic;

namespace Lorrorio.IAP
{
	public class ApplePurchaseService : IPurchaseService
	{
		/// <summary>
		/// Multicast of every listener added through AddPurchaseCallback; it is null until the
		/// first one is added, which is why the transaction handlers check it before invoking.
		/// </summary>
		private Action<Lorrorio.GST.ResultStatus, PurchaseInfo> _purchaseCallback;

		public void Initialize(Action<Lorrorio.GST.ResultStatus> onComplete)
		{
			StoreKitManager.purchaseSuccessfulEvent += OnPurchaseSuccessful;
			StoreKitManager.purchaseFailedEvent += OnPurchaseFailure;
			StoreKitManager.purchaseCancelledEvent += onPurchaseCancelled;

			// No StoreKit handshake is awaited; initialization reports success as soon as the
			// handlers are attached.
			onComplete.Invoke(Lorrorio.GST.ResultStatus.Success);
		}

		public void AddPurchaseCallback(Action<Lorrorio.GST.ResultStatus, PurchaseInfo> purchaseCallback)
		{
			_purchaseCallback += purchaseCallback;
		}

		public void RemovePurchaseCallback(Action<Lorrorio.GST.ResultStatus, PurchaseInfo> purchaseCallback)
		{
			_purchaseCallback -= purchaseCallback;
		}

		public void QueryInventory(string[] skus, Action<Lorrorio.GST.ResultStatus, IEnumerable<SkuInfo>, IEnumerable<PurchaseInfo>> onComplete)
		{
			var availableProducts = new List<SkuInfo>();
			var pastPurchases = new List<PurchaseInfo>();

			// Both delegates are declared null first so each lambda can refer to the other when
			// unsubscribing the pair.
			Action<List<StoreKitProduct>> successCallback = null;
			Action<string> failureCallback = null;
			successCallback = (List<StoreKitProduct> products) =>
			{
				// Detaching both handlers makes the listener one-shot, so a later product list
				// does not call this onComplete again.
				StoreKitManager.productListReceivedEvent -= successCallback;
				StoreKitManager.productListRequestFailedEvent -= failureCallback;

				foreach (StoreKitProduct product in products)
				{
					SkuInfo availableProduct = new SkuInfo()
					{
						Description = product.description,
						Price = product.price,
						FormattedPrice = product.formattedPrice,
						Title = product.title,
						Sku = product.productIdentifier,
						CurrencyCode = product.currencyCode
					};
					availableProducts.Add(availableProduct);
				}
				// pastPurchases is never filled on this path, so callers get only the product
				// list.
				onComplete.Invoke(Lorrorio.GST.ResultStatus.Success, availableProducts, pastPurchases);
			};
			failureCallback = (string error) =>
			{
				StoreKitManager.productListReceivedEvent -= successCallback;
				StoreKitManager.productListRequestFailedEvent -= failureCallback;

				onComplete.Invoke(Lorrorio.GST.ResultStatus.Failure, availableProducts, pastPurchases);
			};

			StoreKitManager.productListReceivedEvent += successCallback;
			StoreKitManager.productListRequestFailedEvent += failureCallback;
			StoreKitBinding.requestProductData(skus);
		}

		public void Purchase(string sku, string developerPayload = "")
		{
			// Requests a quantity of one; the result is reported later through the StoreKit events
			// handled below, not returned here.
			StoreKitBinding.purchaseProduct(sku, 1);
		}

		public void ConsumeProduct(string sku, Action<Lorrorio.GST.ResultStatus, PurchaseInfo> onComplete)
		{
			// No StoreKit call is made; success is reported at once with null purchase info.
			onComplete.Invoke(Lorrorio.GST.ResultStatus.Success, null);
		}

		public void RestorePurchases(Action<Lorrorio.GST.ResultStatus> onComplete)
		{
			Action successCallback = null;
			Action<string> failureCallback = null;
			successCallback = () =>
			{
				StoreKitManager.restoreTransactionsFinishedEvent -= successCallback;
				StoreKitManager.restoreTransactionsFailedEvent -= failureCallback;

				onComplete.Invoke(Lorrorio.GST.ResultStatus.Success);
			};
			failureCallback = (string error) =>
			{
				StoreKitManager.restoreTransactionsFinishedEvent -= successCallback;
				StoreKitManager.restoreTransactionsFailedEvent -= failureCallback;

				onComplete.Invoke(Lorrorio.GST.ResultStatus.Failure);
			};

			StoreKitManager.restoreTransactionsFinishedEvent += successCallback;
			StoreKitManager.restoreTransactionsFailedEvent += failureCallback;
			StoreKitBinding.restoreCompletedTransactions();
		}

		#region Helper Methods

		private void OnPurchaseSuccessful(StoreKitTransaction transaction)
		{
			// Restored is true only for transactions StoreKit marks as restored, which separates a
			// restore replay from a new purchase; Receipt carries the base64 transaction receipt.
			ApplePurchaseInfo purchaseInfo = new ApplePurchaseInfo()
			{
				Sku = transaction.productIdentifier,
				Restored = (transaction.transactionState == StoreKitTransactionState.Restored),
				Receipt = transaction.base64EncodedTransactionReceipt
			};

			if (_purchaseCallback != null)
				_purchaseCallback.Invoke(Lorrorio.GST.ResultStatus.Success, purchaseInfo);
		}

		private void OnPurchaseFailure(string error)
		{
			if (_purchaseCallback != null)
				_purchaseCallback.Invoke(Lorrorio.GST.ResultStatus.Failure, null);
		}

		/// <summary>
		/// Cancellation is reported as UserCancelled rather than Failure, so listeners can tell it
		/// apart from a store error.
		/// </summary>
		private void onPurchaseCancelled(string error)
		{
			if (_purchaseCallback != null)
				_purchaseCallback.Invoke(Lorrorio.GST.ResultStatus.UserCancelled, null);
		}
		#endregion

	}
}
