/*
 * Stands in for a store: every call completes synchronously with Success, returning empty
 * inventory and purchase records that carry only the given sku. Purchase reports through the
 * listeners added by AddPurchaseCallback, so they must be registered before Purchase is called.
 */
using Lorrorio.GST;
using System;
using System.Collections.Generic;

namespace Lorrorio.IAP
{
    public class MockPurchaseService : IPurchaseService
    {
        private Action<ResultStatus, PurchaseInfo> _purchaseCallback;

        public void Initialize(Action<ResultStatus> onComplete)
        {
            onComplete.Invoke(ResultStatus.Success);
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

            // Both lists are empty regardless of the skus asked for.
            onComplete.Invoke(ResultStatus.Success, availableProducts, pastPurchases);
        }

        public void Purchase(string sku, string developerPayload = "")
        {
            // Only Sku is set; Restored keeps its default false, so it reads as a new purchase.
            PurchaseInfo purchase = new PurchaseInfo() { Sku = sku };
            _purchaseCallback.Invoke(ResultStatus.Success, purchase);
        }

        public void ConsumeProduct(string sku, Action<ResultStatus, PurchaseInfo> onComplete)
        {
            PurchaseInfo purchase = new PurchaseInfo() { Sku = sku };
            // Consumption always succeeds with a record holding just the sku.
            onComplete.Invoke(ResultStatus.Success, purchase);
        }

        public void RestorePurchases(Action<ResultStatus> onComplete)
        {
            onComplete.Invoke(ResultStatus.Success);
        }
    }
}
