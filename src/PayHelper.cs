/*
 * Static purchase entry point: Pay stores the completion callback and then hands the item ID to
 * FacebookIAPHandler in the web player. Elsewhere it buys the matching Soomla currency pack.
 * Results reach the stored callback through SetPayResult.
 */
using UnityEngine;
using System;

public class PayHelper
{
    /// <summary>
    /// Holds only the latest callback; every Pay call replaces it, even one that returns without
    /// buying.
    /// </summary>
    private static Action<int> mOnPaid;

    public static string IAPItemIDBeforeDiscount = string.Empty;
    public static string IAPItemIDAfterDiscount = string.Empty;
    public static bool IsPayForFriend = false;

    public static IAPItemUse IAPItemUse = IAPItemUse.Use_Common;
    
    /// <summary>
    /// The callback gets the value unchanged; only values above zero are logged as success.
    /// </summary>
    public static void SetPayResult(int boughtCredits)
    {
        Logger.Log("Pay result: " + (boughtCredits > 0));
        if (mOnPaid != null)
        {
            mOnPaid(boughtCredits);
        }
    }

    public static void Pay( string itemID, Action<int> onPaid)
    {
        mOnPaid = onPaid;

        if (itemID == string.Empty){
            Logger.LogWarning("Nothing to pay.");
            return;
        }
        
        if (Global.IsWebPlayer)
        { 
            if (FacebookIAPHandler.Instance.GetFacebookIAPProduct(itemID) != null)
            {
                FacebookIAPHandler.Instance.OnIAP_Purchase_Facebook(FacebookIAPHandler.Instance.GetFacebookIAPProduct(itemID));
            }
        }
        else
        {
            // An ID that matches no pack buys nothing and never calls the callback. A matching
            // pack first makes sure an object named StoreEventHandler with CyretecIAPEventHandler
            // exists.
            foreach (var pack in Soomla.Store.StoreInfo.CurrencyPacks)
            {
                if (pack.ItemId == itemID)
                {
                    GameObject handler = GameObject.Find("StoreEventHandler") ;
                    if (handler == null)
                    {
                        Logger.Log("The Store Event Handler is null. Init it again.");

                        handler = new GameObject("StoreEventHandler");
                        handler.AddComponent<CyretecIAPEventHandler>();
                    }

                    Soomla.Store.StoreInventory.BuyItem(pack.ItemId);
                    break;
                }
            }
        }
    }
}
