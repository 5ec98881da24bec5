using UnityEngine;
using System.Collections.Generic;
using System;
using Soomla.Store;

public class CyretecIAPAssets : IStoreAssets
{
    
	/** Virtual Currencies **/
    
	public const string COIN_CURRENCY_ITEM_ID = "currency_coin";
    
	/** Virtual Goods **/
    
	public const string MUFFINCAKE_ITEM_ID = "fruit_cake";

	/** Virtual Currencies **/
	
	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
		"Coins",															// Name
		"Coins you can use in game",										// Description
		COIN_CURRENCY_ITEM_ID												// Item ID
		);

	/** Virtual Goods **/

	/* this is a consumable item so it has Balance where we can track its balance */
	public static VirtualGood MUFFINCAKE_GOOD = new SingleUseVG (
		"Fruit Cake",														// Name
		"Customers buy a double portion on each purchase of this cake",									// Description
		MUFFINCAKE_ITEM_ID,												// Item ID
		new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, 225)	// Purchase Type (paid with coins)
		);

	/** Virtual Categories **/

	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory (
		"General", new List<string>(new string[]{MUFFINCAKE_ITEM_ID})
		);

	/**
	 * Version is used to bump store assets structure.
	 * It's checked when SOOMLA loads for the first time. If the numbers differ,
	 * Meta data is refreshed and only assets that were added since last version will be added.
	 */
	public int GetVersion(){
		return 0;
	}

	/**
	 * returns virtual currencies
	 */
    public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[] {COIN_CURRENCY};
	}

	/**
	 * returns virtual goods
	 */
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] { MUFFINCAKE_GOOD};
	}

	/**
	 * returns virtual currency packs
	 */
	public VirtualCurrencyPack[] GetCurrencyPacks() {
        List<VirtualCurrencyPack> packList = new List<VirtualCurrencyPack>();
        foreach(Constants.IAP_Item_Properties item in Constants.IAP_ItemDefinition.Values){
            VirtualCurrencyPack pack = new VirtualCurrencyPack(
                item.itemID,        // Name
                item.description, // Description
                item.itemID,     // Item ID
                item.regularCount + item.regularBonus,
                COIN_CURRENCY_ITEM_ID,
                new PurchaseWithMarket(item.itemID, item.priceInCents/100.0)
                );

            packList.Add(pack);
        }
        
		return packList.ToArray();
	}

	/**
	 * returns virtual categories
	 */
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
}
