// Stand-in for Prime31's StoreKit plug-in (iOS billing): StoreKitBinding, StoreKitManager's events, StoreKitProduct, StoreKitTransaction
using System;
using System.Collections.Generic;

public enum StoreKitTransactionState
{
	Purchased,
	Restored
}

public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string description;
	public string price;
	public string formattedPrice;
	public string currencyCode;
}

public class StoreKitTransaction
{
	public string productIdentifier;
	public StoreKitTransactionState transactionState;
	public string base64EncodedTransactionReceipt;
}

public static class StoreKitManager
{
	public static Action<StoreKitTransaction> purchaseSuccessfulEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<string> purchaseCancelledEvent;
	public static Action<List<StoreKitProduct>> productListReceivedEvent;
	public static Action<string> productListRequestFailedEvent;
	public static Action restoreTransactionsFinishedEvent;
	public static Action<string> restoreTransactionsFailedEvent;
}

public static class StoreKitBinding
{
	private const string kStore = "AppStore";

	/// <summary>
	/// Test-only: the next purchase or restore is paid. Nothing else makes one succeed.
	/// </summary>
	internal static void ApproveNextPurchaseForTest()
	{
		BillingStore.SetNextAnswerForTest(kStore, BillingStore.Answer.Paid);
	}

	/// <summary>
	/// Test-only: the user cancels the next purchase.
	/// </summary>
	internal static void CancelNextPurchaseForTest()
	{
		BillingStore.SetNextAnswerForTest(kStore, BillingStore.Answer.Cancelled);
	}

	public static void requestProductData(string[] productIdentifiers)
	{
		BillingStore.Later(() =>
		{
			List<StoreKitProduct> products = new List<StoreKitProduct>();
			foreach (BillingStore.Product product in BillingStore.Query(productIdentifiers))
			{
				products.Add(new StoreKitProduct()
				{
					productIdentifier = product.sku,
					title = product.title,
					description = product.description,
					price = product.price,
					formattedPrice = product.FormattedPrice,
					currencyCode = product.currency
				});
			}
			StoreKitManager.productListReceivedEvent?.Invoke(products);
		});
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		// The quantity argument is ignored and a single transaction is reported, unlike StoreKit,
		// whose payment carries the requested quantity.
		BillingStore.Purchase(kStore, productIdentifier,
			(product) => StoreKitManager.purchaseSuccessfulEvent?.Invoke(CreateTransaction(productIdentifier, StoreKitTransactionState.Purchased)),
			(error) => StoreKitManager.purchaseFailedEvent?.Invoke(error),
			(error) => StoreKitManager.purchaseCancelledEvent?.Invoke(error));
	}

	/// <summary>
	/// Sends each held purchase as Restored, then finishes; unless approved, it fails.
	/// </summary>
	public static void restoreCompletedTransactions()
	{
		BillingStore.Answer answer = BillingStore.TakeAnswer(kStore);
		BillingStore.Later(() =>
		{
			if (answer != BillingStore.Answer.Paid)
			{
				StoreKitManager.restoreTransactionsFailedEvent?.Invoke("restore declined");
				return;
			}
			foreach (string sku in BillingStore.Held(kStore).ToArray())
			{
				StoreKitManager.purchaseSuccessfulEvent?.Invoke(CreateTransaction(sku, StoreKitTransactionState.Restored));
			}
			StoreKitManager.restoreTransactionsFinishedEvent?.Invoke();
		});
	}

	private static StoreKitTransaction CreateTransaction(string sku, StoreKitTransactionState state)
	{
		// The receipt here is only the sku's UTF-8 bytes in Base64, not an App Store receipt.
		return new StoreKitTransaction()
		{
			productIdentifier = sku,
			transactionState = state,
			base64EncodedTransactionReceipt = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(sku))
		};
	}
}
