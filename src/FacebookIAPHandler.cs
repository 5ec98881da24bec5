/*
 * Fetches the player's currency and each in-app product's price list from the Facebook Graph API,
 * turns them into one local price per product, starts Facebook canvas payments and credits coins
 * or gems when a payment succeeds. Initialize sends one currency request and one request per entry
 * in Constants.IAP_ItemDefinition. Each successful callback calls CheckIfHaveAllPaymentData, which
 * runs CalculateLocalPrices once the currency is known and every product has answered. A purchase
 * starts in OnIAP_Purchase_Facebook, which records the product in activeFacebookIAPProduct. The
 * result reaches PaymentCallback, which rewards that product and sends a transaction record to a
 * remote store. Product objects from Constants are edited in place, so every holder of them sees
 * the new url, prices and localPrice.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class FacebookIAPHandler : MonoBehaviour
{
    /// <summary>
    /// Display format for one currency: its symbol and whether the symbol goes before the amount,
    /// as read by FormatPrice.
    /// </summary>
    struct CurrencyData
    {
        public string symbol; // eg $
        public bool pre; // Prefix instead of Postfix
    }
    
    /// <summary>
    /// Keyed by three-letter currency code such as "USD"; stays empty until SetupCurrencyData fills
    /// it.
    /// </summary>
    private Dictionary<string,CurrencyData> currencyDataTable = new Dictionary<string, CurrencyData>();
    private string userCurrency = null; // eg RMB
    /// <summary>
    /// Read from currency.usd_exchange_inverse in the Graph response; CalculateLocalPrices
    /// multiplies a USD price by it when a product lists no price in the user's currency. It
    /// becomes 1 when parsing fails.
    /// </summary>
    private double userCurrencyUSDExchangeInverse; // how many USD can buy 1 userCurrency, eg RMB-USD 0.16
    /// <summary>
    /// Set only after a currency response parses; it is one of the two conditions
    /// CheckIfHaveAllPaymentData waits for.
    /// </summary>
    private bool haveUserCurrency = false;
    
    /// <summary>
    /// Counts product responses that parsed. Local prices are calculated only when this equals the
    /// number of entries in Constants.IAP_ItemDefinition, so one product that never parses holds
    /// back every local price.
    /// </summary>
    private int numFacebookIAPProductReturned = 0;
    
    /// <summary>
    /// Keeps CalculateLocalPrices to a single run if a further callback arrives after both
    /// conditions hold.
    /// </summary>
    private bool localPricesCalculated = false;

    /// <summary>
    /// Product of the payment in progress; PaymentCallback reads it for the reward and the saved
    /// record, so a result is applied to whichever product was started last.
    /// </summary>
    private Constants.IAP_Item_Properties activeFacebookIAPProduct;
    
    public static FacebookIAPHandler Instance;
    
    /// <summary>
    /// The first instance survives scene loads and becomes Instance; the GameObject of any later
    /// copy is destroyed, so PayHelper always reaches the same handler.
    /// </summary>
    void Awake()
    {
        if (FacebookIAPHandler.Instance == null)
        {
            FacebookIAPHandler.Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// Returns the shared definition for the ID, or null after logging a critical event when the ID
    /// is unknown, so callers must check for null.
    /// </summary>
    public Constants.IAP_Item_Properties GetFacebookIAPProduct(string itemID)
    {
        Constants.IAP_Item_Properties productPackages = null;

        if(Constants.IAP_ItemDefinition.ContainsKey(itemID)){
            productPackages = Constants.IAP_ItemDefinition[itemID];
        }else {
            Logger.LogGACritical(string.Format("Cannot find this Product Item [{0}]", itemID));
        }

        return productPackages;
    }
    
    /// <summary>
    /// Keys are assigned by indexer, so calling this again overwrites the entries instead of
    /// throwing on duplicates.
    /// </summary>
    public void SetupCurrencyData()
    {
        currencyDataTable["USD"] = new CurrencyData() { symbol="$", pre=true };
        currencyDataTable["SGD"] = new CurrencyData() { symbol="S$", pre=true };
        currencyDataTable["RON"] = new CurrencyData() { symbol="LEU", pre=false };
        currencyDataTable["EUR"] = new CurrencyData() { symbol="€", pre=true };
        currencyDataTable["TRY"] = new CurrencyData() { symbol="₺", pre=true };
        currencyDataTable["SEK"] = new CurrencyData() { symbol="kr", pre=false };
        currencyDataTable["ZAR"] = new CurrencyData() { symbol="R", pre=true };
        currencyDataTable["BHD"] = new CurrencyData() { symbol="BD", pre=true };
        currencyDataTable["HKD"] = new CurrencyData() { symbol="HK$", pre=true };
        currencyDataTable["CHF"] = new CurrencyData() { symbol="Fr.", pre=false };
        currencyDataTable["NIO"] = new CurrencyData() { symbol="C$", pre=true };
        currencyDataTable["JPY"] = new CurrencyData() { symbol="¥", pre=true };
        currencyDataTable["ISK"] = new CurrencyData() { symbol="kr;", pre=false };
        currencyDataTable["TWD"] = new CurrencyData() { symbol="NT$", pre=true };
        currencyDataTable["NZD"] = new CurrencyData() { symbol="NZ$", pre=true };
        currencyDataTable["CZK"] = new CurrencyData() { symbol="Kč;", pre=true };
        currencyDataTable["AUD"] = new CurrencyData() { symbol="A$", pre=true };
        currencyDataTable["THB"] = new CurrencyData() { symbol="฿", pre=true };
        currencyDataTable["BOB"] = new CurrencyData() { symbol="Bs", pre=true };
        currencyDataTable["BRL"] = new CurrencyData() { symbol="B$", pre=true };
        currencyDataTable["MXN"] = new CurrencyData() { symbol="Mex$", pre=true };
        currencyDataTable["ILS"] = new CurrencyData() { symbol="₪", pre=true };
        currencyDataTable["JOD"] = new CurrencyData() { symbol="JD", pre=false };
        currencyDataTable["HNL"] = new CurrencyData() { symbol="L", pre=true };
        currencyDataTable["MOP"] = new CurrencyData() { symbol="MOP$", pre=true };
        currencyDataTable["COP"] = new CurrencyData() { symbol="$", pre=true };
        currencyDataTable["UYU"] = new CurrencyData() { symbol="$U", pre=true };
        currencyDataTable["CRC"] = new CurrencyData() { symbol="₡", pre=true };
        currencyDataTable["DKK"] = new CurrencyData() { symbol="kr", pre=false };
        currencyDataTable["QAR"] = new CurrencyData() { symbol="QR", pre=false };
        currencyDataTable["PYG"] = new CurrencyData() { symbol="₲", pre=true };
        currencyDataTable["EGP"] = new CurrencyData() { symbol="E£", pre=true };
        currencyDataTable["CAD"] = new CurrencyData() { symbol="C$", pre=true };
        currencyDataTable["LVL"] = new CurrencyData() { symbol="Ls", pre=true };
        currencyDataTable["INR"] = new CurrencyData() { symbol="₹", pre=true };
        currencyDataTable["LTL"] = new CurrencyData() { symbol="Lt;", pre=false };
        currencyDataTable["KRW"] = new CurrencyData() { symbol="₩", pre=true };
        currencyDataTable["GTQ"] = new CurrencyData() { symbol="Q", pre=true };
        currencyDataTable["AED"] = new CurrencyData() { symbol="AED", pre=false };
        currencyDataTable["VEF"] = new CurrencyData() { symbol="Bs.F.", pre=true };
        currencyDataTable["SAR"] = new CurrencyData() { symbol="SR", pre=false };
        currencyDataTable["NOK"] = new CurrencyData() { symbol="kr", pre=false };
        currencyDataTable["UAH"] = new CurrencyData() { symbol="₴", pre=true };
        currencyDataTable["DOP"] = new CurrencyData() { symbol="RD$", pre=true };
        currencyDataTable["CNY"] = new CurrencyData() { symbol="¥", pre=true };
        currencyDataTable["BGN"] = new CurrencyData() { symbol="lev", pre=false };
        currencyDataTable["ARS"] = new CurrencyData() { symbol="$", pre=true };
        currencyDataTable["PLN"] = new CurrencyData() { symbol="zł", pre=false };
        currencyDataTable["GBP"] = new CurrencyData() { symbol="£", pre=true };
        currencyDataTable["PEN"] = new CurrencyData() { symbol="S/.", pre=false };
        currencyDataTable["PHP"] = new CurrencyData() { symbol="PhP", pre=false };
        currencyDataTable["VND"] = new CurrencyData() { symbol="₫", pre=false };
        currencyDataTable["RUB"] = new CurrencyData() { symbol="pyб", pre=false };
        currencyDataTable["RSD"] = new CurrencyData() { symbol="RSD", pre=false };
        currencyDataTable["HUF"] = new CurrencyData() { symbol="Ft", pre=false };
        currencyDataTable["MYR"] = new CurrencyData() { symbol="RM", pre=true };
        currencyDataTable["CLP"] = new CurrencyData() { symbol="$", pre=true };
        currencyDataTable["HRK"] = new CurrencyData() { symbol="kn", pre=false };
        currencyDataTable["IDR"] = new CurrencyData() { symbol="Rp", pre=true };
    }

    /// <summary>
    /// Both requests are asynchronous and their callbacks may arrive in any order, which is why
    /// each of them ends in CheckIfHaveAllPaymentData rather than computing prices itself.
    /// </summary>
    public void Initialize()
    {
        SetupCurrencyData();

        GetUserCurrency();
        GetPackagePrices();
    }

    public void GetUserCurrency()
    {
        // On success the out parameters write straight into userCurrency and
        // userCurrencyUSDExchangeInverse. On failure only an error is logged, haveUserCurrency
        // stays false and nothing requests the currency again.
        FacebookHelper.API("/me/?fields=currency", Facebook.HttpMethod.GET, null, (FBResult response) =>
        {
            if (string.IsNullOrEmpty(response.Error) && !string.IsNullOrEmpty(response.Text) && DeserializeUserCurrency(response.Text, out userCurrency, out userCurrencyUSDExchangeInverse))
            {
                Debug.Log("Have user currency");
                haveUserCurrency = true;
                
                CheckIfHaveAllPaymentData();
            }
            else
            {
                Logger.LogError("Error retrieving user currency");
            }
        });
    }
    
    public void GetPackagePrices()
    {
        Debug.Log("Fetching package prices");

        foreach(Constants.IAP_Item_Properties productPackage in Constants.IAP_ItemDefinition.Values)
        {
            // Copied into a local so that each callback captures its own product instead of the
            // loop variable.
            Constants.IAP_Item_Properties iapProduct = productPackage;
            // Requests the Graph object for the product's objectID; the response fills the url and
            // price map of that same shared object.
            FacebookHelper.API("/" + productPackage.objectID + string.Empty, Facebook.HttpMethod.GET, null, (FBResult response) =>
   			{
                Logger.Log("Result from GetPackagePrices: " + response.Text);

                if (string.IsNullOrEmpty(response.Error) && !string.IsNullOrEmpty(response.Text)){
                    if(DeserializeFacebookIAPProduct(response.Text, iapProduct)){
                        // Counted only when parsing succeeds; error responses and malformed ones
                        // are logged above and then dropped.
                        numFacebookIAPProductReturned++;
                        CheckIfHaveAllPaymentData();
                    }
                }
            });
        }
    }
    
    /// <summary>
    /// CheckIf have all FB IAP product and huae user currency
    /// </summary>
    public void CheckIfHaveAllPaymentData()
    {
        // Example: with four defined products and the currency already known, the third price
        // response does nothing and the fourth triggers the calculation. If the currency arrives
        // last, its callback triggers it instead.
        if (haveUserCurrency && numFacebookIAPProductReturned == Constants.IAP_ItemDefinition.Count)
        {
            if(localPricesCalculated){
                Debug.LogError("local prices already calculated");
                return;
            }
            CalculateLocalPrices();
            localPricesCalculated = true;
        }
    }
    
    /// <summary>
    /// For each product, uses the price Facebook listed in the user's currency. If there is none,
    /// it uses the USD price times the exchange value, for example 4.99 × 0.16 = 0.7984. If neither
    /// exists, it marks the product invalid. An exception on one product is logged and the loop
    /// moves on to the next.
    /// </summary>
    public void CalculateLocalPrices()
    {
        Debug.Log("CalculateLocalPrices exchange rate = " + userCurrencyUSDExchangeInverse);
        
        foreach( KeyValuePair<string, Constants.IAP_Item_Properties> p in Constants.IAP_ItemDefinition)
        {
            try{
                Constants.IAP_Item_Properties iapProduct = p.Value;
                Logger.Log("CalculateLocalPrices:userCurrency: " + (userCurrency ?? "NULL") + "product: " + JsonMapper.ToJson(iapProduct));
                // Without a currency code every product is skipped and keeps whatever localPrice
                // it had.
                if (string.IsNullOrEmpty(userCurrency))
                {
                    continue;
                }
                
                double price;
                if (iapProduct.price.TryGetValue(userCurrency, out price))
                {
                    iapProduct.localPrice = price;
                }else if (iapProduct.price.TryGetValue("USD", out price))
                {
                    iapProduct.localPrice = price * userCurrencyUSDExchangeInverse;
                }
                else
                {
                    // DeserializeFacebookIAPProduct set valid to true; this is the only place a
                    // parsed product is marked invalid again.
                    iapProduct.valid = false;
                }
            }catch(Exception ex){
                Logger.LogWarning("CalculateLocalPrices failed, exception: " + ex);
            }
        }
    }
    
    /// <summary>
    /// Wraps raw response text in an FBResult with no error, so PaymentCallback handles it exactly
    /// like a response from the SDK.
    /// </summary>
    public void PaymentCallbackJS(string response)
    {
        FBResult fbResult = new FBResult(response,null);
        
        this.PaymentCallback(fbResult);
    }
    
    /// <summary>
    /// When the paid item differs from PayHelper.IAPItemIDBeforeDiscount, the amount comes from the
    /// pre-discount product. Otherwise it comes from the paid product itself. Example: a
    /// pre-discount product with regularCount 100 and regularBonus 20 credits 120. The paid
    /// product's productType chooses coins or gems.
    /// </summary>
    public void RewardPurchase(Constants.IAP_Item_Properties product)
    {
        int reward = 0;
        if (!product.itemID.Equals(PayHelper.IAPItemIDBeforeDiscount)){
            Constants.IAP_Item_Properties before = GetFacebookIAPProduct(PayHelper.IAPItemIDBeforeDiscount);
            if (before != null ){
                reward = before.regularCount + before.regularBonus;
            }
        }else{
            reward = product.regularCount + product.regularBonus;
        }

        // Only a zero or negative amount reports to PayHelper, with -1; a positive amount credits
        // the account without calling SetPayResult here.
        if (reward > 0){
            if (product.productType == Constants.ProductType.Coins){
                GamePlayer.Instance.BuyCoinToAccount(reward);
            }else if (product.productType == Constants.ProductType.Gems){
                GamePlayer.Instance.BuyGemsToAccount(reward);
            }
        }else{
            PayHelper.SetPayResult(-1);
        }
    }

    public void PaymentCallback(FBResult response)
    {
        // Any response text containing "cancel" counts as a cancellation before any JSON is
        // parsed. Each outcome sends two analytics events, one tagged with the entry point and one
        // with the item ID.
        if (response.Text.Contains("cancel"))
        {
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase3_Result, "Cancel", GAEventHelper.PurchaseEntryPoint_Type);
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase3_Result, "Cancel", GAEventHelper.PurchaseItem_ID);

            Logger.Log("Payment Cancel.");
        }
        else
        {
            string paymentID;
            // Success needs no error and a payment_id in the JSON; the ID itself is only logged.
            if (string.IsNullOrEmpty(response.Error) && DeserializePaymentResponse(response.Text, out paymentID))
            {
                Constants.IAP_Item_Properties item = Constants.IAP_ItemDefinition[PayHelper.IAPItemIDAfterDiscount];

                GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase3_Result, "Success", GAEventHelper.PurchaseEntryPoint_Type);
                GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase3_Result, "Success", GAEventHelper.PurchaseItem_ID);

                Logger.Log("Payment complete.");
                Debug.Log("Payment complete");
                Debug.Log("Payment id:" + paymentID);

                // Rewards the product recorded when the payment started.
                RewardPurchase(activeFacebookIAPProduct);
                     
                // Eg. storying to GA
                GAHelper.FacebookPayment(response);

                #region Save Facebook Transaction to Baasbox
                // The record combines the Facebook profile, the active product and the user
                // currency. The amount is the computed localPrice as text, and the time is the UTC
                // date and time in short format for the current culture.
                string fb_id = FacebookUserProfile.ID;
                string fb_name = FacebookUserProfile.UserFullName;
                string fb_country = FacebookUserProfile.Location;
                string local_user_id = string.Empty;
                string platform = "Facebook";
                string item_type = "In-App Purchase";
                string item_product = activeFacebookIAPProduct.objectID;
                int item_quantity = 1;
                string trans_currency = userCurrency;
                string trans_amount = activeFacebookIAPProduct.localPrice.ToString();
                string trans_time_created = DateTime.UtcNow.ToShortDateString() + " " + DateTime.UtcNow.ToShortTimeString();

                PaymentObjectHelper.PaymentObjectInfo paymentObjectInfo = new PaymentObjectHelper.PaymentObjectInfo
                {
                    fb_id = fb_id,
                    fb_name = fb_name,
                    fb_country = fb_country,
                    local_user_id = local_user_id,
                    platform = platform,
                    item_type = item_type,
                    item_product = item_product,
                    item_quantity = item_quantity.ToString(),
                    trans_amount = trans_amount,
                    trans_currency = trans_currency,
                    trans_time_created = trans_time_created
                };
                // A failure to save the record is logged and swallowed, so it cannot undo the
                // reward already granted.
                try{
                    Debug.Log("Start to save Payment Object to BaasBox");
                    PaymentObjectHelper.CreateRemotePaymentObjectBaasBox(paymentObjectInfo);
                }catch(Exception){
                    Debug.LogError("Save Facebook Payment Object to BaasBox exception!");
                }
                #endregion
            }
            else
            {
                GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase3_Result, "Failure", GAEventHelper.PurchaseEntryPoint_Type);
                GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase3_Result, "Failure", GAEventHelper.PurchaseItem_ID);

                Logger.Log("Payment error.");
                Debug.Log("Payment error");
            }
        }
    }
    
    /// <summary>
    /// Records the product first, then opens Facebook's payment dialog for its url. The web player
    /// does this through the page's FBPay function; other builds use FB.Canvas.Pay with quantity 1
    /// and PaymentCallback. The url is set by DeserializeFacebookIAPProduct.
    /// </summary>
    public void OnIAP_Purchase_Facebook(Constants.IAP_Item_Properties priceData)
    {
        Debug.Log("OnBuyCoins");
        
        // Register the product we are going to pay for
        activeFacebookIAPProduct = priceData;
        if (Global.IsWebPlayer)
		{
			Application.ExternalCall ("FBPay", new object[] { priceData.url });
		}
		else
		{
			Facebook.FacebookDelegate callback = this.PaymentCallback;
			FB.Canvas.Pay (priceData.url, "purchaseitem", 1, default(Nullable<int>), default(Nullable<int>), null, null, null, callback);
		}
    }

    /// <summary>
    /// Shows the amount with two decimals and the symbol on the chosen side, for example 4.5 gives
    /// "$4.50" for USD and "4.50kr" for SEK.
    /// </summary>
    private string FormatPrice(double price, CurrencyData currencyData)
    {
        return string.Format(currencyData.pre?"{0}{1:0.00}":"{1:0.00}{0}", currencyData.symbol, price);
    }

    private bool DeserializeUserCurrency(string text, out string currency, out double userCurrencyUSDExchangeInverse)
    {
        try
        {
            Dictionary<string, object> responseDictionary = Facebook.MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
            
            Dictionary<string, object> currencyDictionary = (Dictionary<string, object>)responseDictionary["currency"];
            currency = (string)currencyDictionary["user_currency"];
            
            userCurrencyUSDExchangeInverse = Convert.ToDouble(currencyDictionary["usd_exchange_inverse"]);
            return true;
        }
        catch (InvalidCastException ex)
        {
            Debug.Log("InvalidCastException");
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }
        catch (KeyNotFoundException ex)
        {
            Debug.Log("KeyNotFoundException");
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }
        catch (NullReferenceException ex)
        {
            Debug.Log("NullReferenceException");
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }
        currency = string.Empty;
        userCurrencyUSDExchangeInverse = 1;
        return false;
    }

    /// <summary>
    /// Expects a top-level "url" and data.price as a list of {currency, amount}. Each entry adds or
    /// overwrites one key in the product's price map. The url is written before the list is read,
    /// so a failure partway leaves the url and some prices set while valid is unchanged. Every
    /// exception is caught.
    /// </summary>
    private bool DeserializeFacebookIAPProduct(string text, Constants.IAP_Item_Properties productPackage)
    {
        try
        {
            Dictionary<string, object> responseDictionary = Facebook.MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
            productPackage.url = (string)responseDictionary["url"];
            
            List<object> priceList = (List<object>)((Dictionary<string, object>)responseDictionary["data"])["price"];
            foreach (object priceData in priceList)
            {
                Dictionary<string, object> priceDataDictionary = (Dictionary<string, object>)priceData;
                productPackage.price[(string)priceDataDictionary["currency"]] = Convert.ToDouble(priceDataDictionary["amount"]);
                
                Debug.Log(productPackage.url + " " + productPackage.price[(string)priceDataDictionary["currency"]]);
            }
            
            productPackage.valid = true;
            Debug.Log("coinPackage" + productPackage.valid);
            return true;
        }
        catch (InvalidCastException ex)
        {
            Debug.Log("InvalidCastException");
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }
        catch (KeyNotFoundException ex)
        {
            Debug.Log("KeyNotFoundException");
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }
        catch (NullReferenceException ex)
        {
            Debug.Log("NullReferenceException");
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }
        catch( Exception ex)
        {
            Debug.Log("Uncaught exception: " + ex);
        }
        return false;
    }
    
    /// <summary>
    /// Only payment_id is needed; Convert.ToString accepts it as a number or as a string.
    /// </summary>
    private bool DeserializePaymentResponse(string text, out string paymentID)
    {
        try
        {
            Dictionary<string, object> responseDictionary = Facebook.MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
            paymentID = Convert.ToString(responseDictionary["payment_id"]);

            return true;
        }
        catch (InvalidCastException ex)
        {
            Debug.Log("InvalidCastException");
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }
        catch (KeyNotFoundException ex)
        {
            Debug.Log("KeyNotFoundException");
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }
        catch (NullReferenceException ex)
        {
            Debug.Log("NullReferenceException");
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }
        paymentID = string.Empty;
        return false;
    }
}
