// Stand-in for Amazon's in-app purchasing plug-in: AmazonIap, AmazonIapManager's events, AmazonItem, AmazonReceipt
using System;
using System.Collections.Generic;

public static class AmazonIapManager
{
	public static Action sdkAvailableEvent;
	public static Action<string> sdkUnavailableEvent;
	public static Action<List<AmazonItem>, List<AmazonReceipt>> itemDataReceivedEvent;
	public static Action<string> itemDataFailedEvent;
	public static Action<AmazonReceipt> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<string> purchaseCancelledEvent;
	public static Action<AmazonReceipt> fulfillSucceededEvent;
	public static Action<string> fulfillFailedEvent;
}

public class AmazonItem
{
	public string sku;
	public string title;
	public string description;
	public string price;
	public string formattedPrice;
	public string currencyCode;
	public string productType;
}

public class AmazonReceipt
{
	public string sku;
	public string receiptId;
	public string productType;
	public string subscriptionEndDate;
}

public static class AmazonIap
{
	private const string kStore = "Amazon";

	/// <summary>
	/// Test-only: the next purchase is paid. Nothing else makes a purchase succeed.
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

	/// <summary>
	/// In this stub the SDK is always reported available, a frame later, and sdkUnavailableEvent is
	/// never raised.
	/// </summary>
	public static void init()
	{
		BillingStore.Later(() => AmazonIapManager.sdkAvailableEvent?.Invoke());
	}

	/// <summary>
	/// Answers with the catalogue's items among skus and the receipts this device holds for them.
	/// </summary>
	public static void getProductData(string[] skus)
	{
		BillingStore.Later(() =>
		{
			List<AmazonItem> items = new List<AmazonItem>();
			List<AmazonReceipt> receipts = new List<AmazonReceipt>();
			foreach (BillingStore.Product product in BillingStore.Query(skus))
			{
				// Every item is reported as ENTITLED here, whatever it is, while Amazon's store
				// gives each item its own product type.
				items.Add(new AmazonItem()
				{
					sku = product.sku,
					title = product.title,
					description = product.description,
					price = product.price,
					formattedPrice = product.FormattedPrice,
					currencyCode = product.currency,
					productType = "ENTITLED"
				});
				if (BillingStore.Held(kStore).Contains(product.sku))
				{
					receipts.Add(CreateReceipt(product.sku));
				}
			}
			AmazonIapManager.itemDataReceivedEvent?.Invoke(items, receipts);
		});
	}

	public static void purchase(string sku)
	{
		BillingStore.Purchase(kStore, sku,
			(product) => AmazonIapManager.purchaseSucceededEvent?.Invoke(CreateReceipt(sku)),
			(error) => AmazonIapManager.purchaseFailedEvent?.Invoke(error),
			(error) => AmazonIapManager.purchaseCancelledEvent?.Invoke(error));
	}

	public static void notifyFulfillment(string sku)
	{
		BillingStore.Later(() =>
		{
			if (BillingStore.Held(kStore).Remove(sku))
			{
				AmazonIapManager.fulfillSucceededEvent?.Invoke(CreateReceipt(sku));
			}
			else
			{
				AmazonIapManager.fulfillFailedEvent?.Invoke("item not owned");
			}
		});
	}

	private static AmazonReceipt CreateReceipt(string sku)
	{
		return new AmazonReceipt() { sku = sku, receiptId = "receipt." + sku, productType = "ENTITLED", subscriptionEndDate = "" };
	}
}
