/*
 * Wraps the Google in-app billing plugin behind IPurchaseService. Each asynchronous call attaches
 * a success/failure handler pair to the plugin's events, starts the request, and detaches both
 * handlers when either fires. Because the handlers carry no request identity, one result event
 * completes every pending call of the same kind. Purchase outcomes go to the shared
 * _purchaseCallback multicast filled by AddPurchaseCallback, while inventory and consumption
 * report to each call's onComplete. CreatePurchaseObject turns every plugin purchase into a
 * GooglePurchaseInfo with a JSON receipt.
 */
using Lorrorio.GST;
using Lorrorio.Unity.BuildTools;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Lorrorio.IAP
{
    public class GooglePurchaseService : IPurchaseService
    {
        /// <summary>
        /// Listeners added through AddPurchaseCallback; Purchase results are delivered only here,
        /// so at least one should be added before buying.
        /// </summary>
        private Action<ResultStatus, PurchaseInfo> _purchaseCallback;

        public void Initialize(Action<ResultStatus> onComplete)
        {
            // Declared null before assignment so each lambda can detach its partner.
            Action successCallback = null;
            Action<string> failureCallback = null;
            successCallback = () =>
            {
                GoogleIABManager.billingSupportedEvent -= successCallback;
                GoogleIABManager.billingNotSupportedEvent -= failureCallback;

                // Success here means the plugin reported billing as supported; onComplete fires
                // once because both handlers are removed first.
                onComplete.Invoke(ResultStatus.Success);
            };
            failureCallback = (string error) =>
            {
                GoogleIABManager.billingSupportedEvent -= successCallback;
                GoogleIABManager.billingNotSupportedEvent -= failureCallback;

                // The error text is discarded; callers see only Failure.
                onComplete.Invoke(ResultStatus.Failure);
            };

            // Handlers are attached before init so a fast billing-supported answer is not missed.
            GoogleIABManager.billingSupportedEvent += successCallback;
            GoogleIABManager.billingNotSupportedEvent += failureCallback;
            string iabKey = BuildInfo.ServiceGSTStoreKitDataGoogleInAppBillingKey;
            GoogleIAB.init(iabKey);
        }

        public void AddPurchaseCallback(Action<ResultStatus, PurchaseInfo> purchaseCallback)
        {
            _purchaseCallback += purchaseCallback;
        }

        public void RemovePurchaseCallback(Action<ResultStatus, PurchaseInfo> purchaseCallback)
        {
            _purchaseCallback -= purchaseCallback;
        }

        public void QueryInventory(string[] skus, Action<ResultStatus, IEnumerable<SkuInfo>, IEnumerable<PurchaseInfo>> onComplete)
        {
            List<SkuInfo> availableProducts = new List<SkuInfo>();
            List<PurchaseInfo> pastPurchases = new List<PurchaseInfo>();

            Action<List<GooglePurchase>, List<GoogleSkuInfo>> successCallback = null;
            Action<string> failureCallback = null;
            successCallback = (List<GooglePurchase> purchases, List<GoogleSkuInfo> products) =>
            {
                GoogleIABManager.queryInventorySucceededEvent -= successCallback;
                GoogleIABManager.queryInventoryFailedEvent -= failureCallback;

                foreach (GoogleSkuInfo product in products)
                {
                    // TryParse leaves 0 when the micros string is null or not a number, so such a
                    // product gets a Price of "0".
                    float priceAmountMicros = 0.0f;
                    float.TryParse(product.priceAmountMicros, out priceAmountMicros);

                    // Price is the amount in currency units derived from micros, e.g. "1990000" /
                    // 1,000,000 gives "1.99", while FormattedPrice keeps the plugin's display
                    // string.
                    SkuInfo availableProduct = new SkuInfo()
                    {
                        Sku = product.productId,
                        Title = product.title,
                        Price = (priceAmountMicros / 1000000.0f).ToString(),
                        FormattedPrice = product.price,
                        Description = product.description,
                        Type = product.type,
                        CurrencyCode = product.priceCurrencyCode
                    };
                    availableProducts.Add(availableProduct);
                }
                // Owned purchases returned with the inventory are converted too, which is how past
                // purchases reach the caller on this platform.
                foreach (GooglePurchase purchase in purchases)
                {
                    pastPurchases.Add(CreatePurchaseObject(purchase));
                }
                onComplete.Invoke(ResultStatus.Success, availableProducts, pastPurchases);
            };
            failureCallback = (string error) =>
            {
                GoogleIABManager.queryInventorySucceededEvent -= successCallback;
                GoogleIABManager.queryInventoryFailedEvent -= failureCallback;
                // Failure still passes the two lists, which are empty because they are filled only
                // on success.
                onComplete.Invoke(ResultStatus.Failure, availableProducts, pastPurchases);
            };

            GoogleIABManager.queryInventorySucceededEvent += successCallback;
            GoogleIABManager.queryInventoryFailedEvent += failureCallback;
            GoogleIAB.queryInventory(skus);
        }

        public void Purchase(string sku, string developerPayload = "")
        {
            Action<GooglePurchase> successCallback = null;
            Action<string> failureCallback = null;
            // Results go to every registered purchase listener rather than to a per-call callback.
            successCallback = (GooglePurchase transaction) =>
            {
                GoogleIABManager.purchaseSucceededEvent -= successCallback;
                GoogleIABManager.purchaseFailedEvent -= failureCallback;

                _purchaseCallback.Invoke(ResultStatus.Success, CreatePurchaseObject(transaction));
            };
            failureCallback = (string error) =>
            {
                GoogleIABManager.purchaseSucceededEvent -= successCallback;
                GoogleIABManager.purchaseFailedEvent -= failureCallback;

                _purchaseCallback.Invoke(ResultStatus.Failure, null);
            };

            GoogleIABManager.purchaseSucceededEvent += successCallback;
            GoogleIABManager.purchaseFailedEvent += failureCallback;
            // An empty or null payload uses the plugin overload without one.
            if (!string.IsNullOrEmpty(developerPayload))
            {
                GoogleIAB.purchaseProduct(sku, developerPayload);
            }
            else
            {
                GoogleIAB.purchaseProduct(sku);
            }
        }

        public void ConsumeProduct(string sku, Action<ResultStatus, PurchaseInfo> onComplete)
        {
            Action<GooglePurchase> successCallback = null;
            Action<string> failureCallback = null;
            // Consumption is reported per call; the returned purchase is converted so onComplete
            // gets the same shape as a purchase result.
            successCallback = (GooglePurchase transaction) =>
            {
                GoogleIABManager.consumePurchaseSucceededEvent -= successCallback;
                GoogleIABManager.consumePurchaseFailedEvent -= failureCallback;

                onComplete.Invoke(ResultStatus.Success, CreatePurchaseObject(transaction));
            };
            failureCallback = (string error) =>
            {
                GoogleIABManager.consumePurchaseSucceededEvent -= successCallback;
                GoogleIABManager.consumePurchaseFailedEvent -= failureCallback;

                onComplete.Invoke(ResultStatus.Failure, null);
            };

            GoogleIABManager.consumePurchaseSucceededEvent += successCallback;
            GoogleIABManager.consumePurchaseFailedEvent += failureCallback;
            GoogleIAB.consumeProduct(sku);
        }

        public void RestorePurchases(Action<ResultStatus> onComplete)
        {
            // Nothing is queried; owned items are instead reported by QueryInventory's purchase
            // list.
            onComplete.Invoke(ResultStatus.Success);
        }

        #region Helper Methods

        /// <summary>
        /// Builds the platform-neutral record for one plugin purchase. Receipt is a JSON object of
        /// seven fields (order id, package, product id, time, state, payload, token) encoded by
        /// Core.Serializer, kept alongside the raw OriginalJson and Signature copied from the
        /// purchase.
        /// </summary>
        private GooglePurchaseInfo CreatePurchaseObject(GooglePurchase purchase)
        {
            // Convert Hashtable to JSON string
            Hashtable hashTable = new Hashtable();
            // Keys are fixed and distinct, so Hashtable.Add cannot throw for a duplicate key here.
            hashTable.Add("orderId", purchase.orderId);
            hashTable.Add("packageName", purchase.packageName);
            hashTable.Add("productId", purchase.productId);
            hashTable.Add("purchaseTime", purchase.purchaseTime);
            hashTable.Add("purchaseState", purchase.purchaseState);
            hashTable.Add("developerPayload", purchase.developerPayload);
            hashTable.Add("purchaseToken", purchase.purchaseToken);
            string receipt = Core.Serializer.JsonEncode(hashTable);

            // PurchaseState is stored as an int, and Sku mirrors productId so generic code can
            // match the purchase to its product.
            GooglePurchaseInfo nativePurchaseInfo = new GooglePurchaseInfo()
                                                    {
                                                        Sku = purchase.productId,
                                                        OrderId = purchase.orderId,
                                                        OriginalJson = purchase.originalJson,
                                                        PackageName = purchase.packageName,
                                                        PurchaseState = (int)purchase.purchaseState,
                                                        PurchaseTime = purchase.purchaseTime,
                                                        Signature = purchase.signature,
                                                        DeveloperPayload = purchase.developerPayload,
                                                        Token = purchase.purchaseToken,
                                                        ItemType = purchase.type,
                                                        Receipt = receipt
                                                    };

            return nativePurchaseInfo;
        }
        #endregion

    }
}
