// Stand-in for the Soomla Store (billing): SoomlaStore, StoreInfo, StoreInventory and StoreEvents.
// Nothing is ever paid: BuyItem answers OnMarketPurchaseCancelled; only a test may raise OnMarketPurchase itself.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<int> OnUnexpectedStoreError = delegate { };
    }

    public class StoreInfo
    {
        public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
    }

    public class SoomlaStore
    {
        public static void Initialize(IStoreAssets storeAssets)
        {
            // Only the currency packs are kept; the assets' currencies, goods, categories and
            // version are never read, whereas Soomla's Initialize records all of them.
            StoreInfo.CurrencyPacks = storeAssets.GetCurrencyPacks().ToList();
        }
    }

    public class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            var item = StoreInfo.CurrencyPacks.FirstOrDefault(p => p.ItemId == itemId);
            if (item == null)
            {
                Debug.Log("Soomla: BuyItem " + itemId + ": no such item");
                StoreEvents.OnUnexpectedStoreError?.Invoke(0);
                return;
            }
            Debug.Log("Soomla: BuyItem " + itemId + ": not paid");
            StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
        }
    }
}
