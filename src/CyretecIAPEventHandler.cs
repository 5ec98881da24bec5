/*
 * One component, the first to wake, keeps itself across scene loads and holds the only
 * subscriptions to the three store events; any later copy destroys itself in Awake. Each handler
 * ends either in a reward through FacebookIAPHandler or in PayHelper.SetPayResult(0).
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

/// <summary>
/// Listens to the Soomla store: a paid market purchase credits the item as the web payment does
/// (FacebookIAPHandler.RewardPurchase); a cancelled purchase or a store error reports an unpaid result.
/// </summary>
public class CyretecIAPEventHandler : MonoBehaviour
{
    private static CyretecIAPEventHandler mInstance;

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
            StoreEvents.OnMarketPurchase += OnMarketPurchase;
            StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
            StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the registered instance unsubscribes, so a duplicate destroyed in Awake never
        // removes the live handlers; clearing mInstance lets a later instance register again.
        if (mInstance == this)
        {
            StoreEvents.OnMarketPurchase -= OnMarketPurchase;
            StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
            StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
            mInstance = null;
        }
    }

    private void OnMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
    {
        Logger.Log("Market purchase: " + item.ItemId);
        Constants.IAP_Item_Properties product = FacebookIAPHandler.Instance.GetFacebookIAPProduct(item.ItemId);
        // An item id that FacebookIAPHandler does not recognise credits nothing and reports result
        // 0, the same as a cancellation.
        if (product != null)
        {
            FacebookIAPHandler.Instance.RewardPurchase(product);
        }
        else
        {
            PayHelper.SetPayResult(0);
        }
    }

    private void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
    {
        Logger.Log("Market purchase cancelled: " + item.ItemId);
        PayHelper.SetPayResult(0);
    }

    private void OnUnexpectedStoreError(int errorCode)
    {
        Logger.LogError("Unexpected store error: " + errorCode);
        PayHelper.SetPayResult(0);
    }
}
