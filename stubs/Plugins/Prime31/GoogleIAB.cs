// Stand-in for Prime31's Google IAB plug-in (Android billing): GoogleIAB, GoogleIABManager's events, GooglePurchase, GoogleSkuInfo
using System;
using System.Collections.Generic;
using System.Globalization;

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public class GooglePurchase
{
	public string orderId;
	public string packageName;
	public string productId;
	public long purchaseTime;
	public int purchaseState;
	public string developerPayload;
	public string purchaseToken;
	public string originalJson;
	public string signature;
	public string type;
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
	public string priceAmountMicros;
	public string description;
	public string type;
	public string priceCurrencyCode;
}

public static class GoogleIAB
{
	private const string kStore = "GooglePlay";

	/// <summary>
	/// Test-only: the next purchase is paid. Nothing else makes a purchase succeed.
	/// </summary>
	internal static void ApproveNextPurchaseForTest()
	{
		BillingStore.SetNextAnswerForTest(kStore, BillingStore.Answer.Paid);
	}

	public static void init(string publicKey)
	{
		// The public key is ignored and billing is always reported as supported, on a later call,
		// whereas Prime31's init hands the key to Google Play billing, which can report billing as
		// not supported.
		BillingStore.Later(() => GoogleIABManager.billingSupportedEvent?.Invoke());
	}

	public static void queryInventory(string[] skus)
	{
		BillingStore.Later(() =>
		{
			List<GooglePurchase> purchases = new List<GooglePurchase>();
			List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();
			foreach (BillingStore.Product product in BillingStore.Query(skus))
			{
				products.Add(new GoogleSkuInfo()
				{
					productId = product.sku,
					title = product.title,
					price = product.FormattedPrice,
					priceAmountMicros = ((long)(decimal.Parse(product.price, CultureInfo.InvariantCulture) * 1000000)).ToString(),
					description = product.description,
					type = "inapp",
					priceCurrencyCode = product.currency
				});
				if (BillingStore.Held(kStore).Contains(product.sku))
				{
					purchases.Add(CreatePurchase(product.sku, ""));
				}
			}
			GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, products);
		});
	}

	public static void purchaseProduct(string sku)
	{
		purchaseProduct(sku, "");
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		BillingStore.Purchase(kStore, sku,
			(product) => GoogleIABManager.purchaseSucceededEvent?.Invoke(CreatePurchase(sku, developerPayload)),
			(error) => GoogleIABManager.purchaseFailedEvent?.Invoke(error),
			(error) => GoogleIABManager.purchaseFailedEvent?.Invoke(error));
	}

	public static void consumeProduct(string sku)
	{
		BillingStore.Later(() =>
		{
			if (BillingStore.Held(kStore).Remove(sku))
			{
				GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(CreatePurchase(sku, ""));
			}
			else
			{
				GoogleIABManager.consumePurchaseFailedEvent?.Invoke("item not owned");
			}
		});
	}

	private static GooglePurchase CreatePurchase(string sku, string developerPayload)
	{
		// The order id and token here are built from the sku and the signature is empty, while
		// Google Play issues its own order id and token and signs each purchase.
		return new GooglePurchase()
		{
			orderId = "GPA." + sku,
			packageName = "com.lorrorio.game",
			productId = sku,
			purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			purchaseState = 0,
			developerPayload = developerPayload,
			purchaseToken = "token." + sku,
			originalJson = "{\"productId\":\"" + sku + "\"}",
			signature = "",
			type = "inapp"
		};
	}
}
