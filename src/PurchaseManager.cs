/*
 * Runs an in-game shop panel with three top-level tabs: buying chips or gems through a store
 * purchase, converting credits into gems on a slider, and spending gems on weapon packs, trick
 * packs or an episode unlock. Start binds ClickHandler to the fixed buttons, and ClickHandler
 * routes each click by comparing the clicked GameObject with the serialized fields.
 * ShowPurchaseProductShop opens the panel and picks a tab through SwitchFirstLevelTabs, which
 * records it in currentFirstLevelTab; HandleIAP reads that field to choose between a gem exchange
 * and a store purchase. The trade button and its confirm buttons are found at runtime by
 * ShowTradeAreaInfo and ShowTradeConfirmationPopup and stored in fields that ClickHandler checks
 * later. Child objects are found by name with FindChild, so the hierarchy names used here must
 * match the scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One scene component that holds every shop widget reference and all shop logic. Other scripts
/// reach it through the static Instance.
/// </summary>
public class PurchaseManager : MonoBehaviour {

    #region User Purchase Panel Property
    /// <summary>
    /// The three top-level pages. SwitchFirstLevelTabs keeps the current one in
    /// currentFirstLevelTab, and HandleIAP branches on it.
    /// </summary>
    public enum PurchaseFirstLevelItem
    {
        BuyChips,
        BuyGems,
        Exchange
    }

    /// <summary>
    /// Sub-tabs that exist only under the Exchange page. Several methods default to Weapon, so the
    /// Exchange page opens on the weapon table unless a caller asks for another sub-tab.
    /// </summary>
    public enum PurchaseSecondLevelItem
    {
        Weapon,
        Trick,
        SkipEpisode
    }

    public enum PurchaseProductType
    {
        Whack,
        BigDog,
        Ketchup,
        WaterBucket,
        Episode1,
        Episode2,
        Episode3,
        Episode4,
        Episode5,
        Episode6,
        Episode7,
        Episode8,
        Episode9,
        None
    }
    #endregion

    #region Other Defined properties
    /// <summary>
    /// Assigned in Awake, so it is set before any Start runs and before other scripts call
    /// ShowPurchaseProductShop.
    /// </summary>
    public static PurchaseManager Instance;
    #endregion

    #region Private and public properties of PurchaseManagerUI

    /// <summary>
    /// Root of the whole shop. Its activeSelf is the open or closed flag that
    /// ShowPurchaseProductShop checks.
    /// </summary>
    public GameObject MainPurchaseShop;
    public GameObject ShopCloseBtn;

    //Level one tabs
    public GameObject BuyChipsItem;
    /// <summary>
    /// Each field named like XTabInYItem is the button on page Y that switches to page X.
    /// ClickHandler matches two such buttons per target page.
    /// </summary>
    public GameObject GemsTabInChipsItem;
    public GameObject ExchangeTabInChipsItem;

    public GameObject BuyGemsItem;
    public GameObject ChipsTabInGemsItem;
    public GameObject ExchangeTabInGemsItem;

    #region Trade Panel
    /// <summary>
    /// Parent of the gem-trade widgets. It is searched by name for TradeBg, TradelRatioBar and
    /// ConfirmDialog.
    /// </summary>
    public GameObject TradeArea;
    /// <summary>
    /// Filled by ShowTradeAreaInfo on each call. ShowTradeConfirmationPopup copies the text of
    /// these two labels into the confirm dialog, so ShowTradeAreaInfo must have run first.
    /// </summary>
    UILabel tradeOriginalCoinNum;
    UILabel tradeTargetGemsNum;
    /// <summary>
    /// Not assigned by the methods here. The slider is looked up directly by name wherever it is
    /// needed.
    /// </summary>
    GameObject tradeRatioBar;
    /// <summary>
    /// Found at runtime in ShowTradeAreaInfo. Until then it is unset, and the tradeBtn branch in
    /// ClickHandler cannot match.
    /// </summary>
    GameObject tradeBtn;
    /// <summary>
    /// Credits to be traded. ShowTradeAreaInfo keeps it at 1000 or a whole multiple of 1000, and
    /// the trade grants tradedCredits / 1000 gems.
    /// </summary>
    int tradedCredits;
    /// <summary>
    /// Set by ShowTradeConfirmationPopup on each opening of the confirm dialog. ClickHandler
    /// compares clicks against these fields to carry out or cancel the trade.
    /// </summary>
    GameObject confirmYesBtn;
    GameObject confirmGobackBtn;
    #endregion

    /// <summary>
    /// The Exchange page. It also holds the CommonDialog and ExchangeConfirmDialog children that
    /// PurchaseWithGems reuses for every gem purchase.
    /// </summary>
    public GameObject ExchangeItem;
    public GameObject ChipsTabInExchangeItem;
    public GameObject GemsTabInExchangeItem;

    //Level two tabs
    public GameObject Exchange_WeaponItem;
    /// <summary>
    /// Sub-tab buttons. HighlightSelectedTab changes their sprite depth and label colours, and
    /// ClickHandler maps them to SwitchSecondLevelTabs.
    /// </summary>
    public GameObject Exchange_TrickItem;
    public GameObject Exchange_SkipEpisodeItem;

    //Tab items
    public GameObject WeaponTable;
    /// <summary>
    /// Content tables for the sub-tabs. ShowProductInfo keeps exactly one of the three active.
    /// </summary>
    public GameObject TrickTable;
    public GameObject SkipEpisodeTable;

    /// <summary>
    /// Its costGems child label shows the gem price of the next episode. Clicking it starts
    /// HandleSkipEpisode.
    /// </summary>
    public GameObject SkipEpisodeBtn;
    /// <summary>
    /// Both labels are rewritten by UpdateUnlockEpisodeInfo from the player's AchievedEpisode.
    /// </summary>
    public UILabel EpisodeDescription;
    public UILabel SkipeEpisodeInfo;

    //Chips
    public GameObject ChipsButton1;
    /// <summary>
    /// Together with ChipsButton1, these six buttons are matched in HandleIAP to store item IDs,
    /// from the largest pack on button 1 down to the smallest on button 6.
    /// </summary>
    public GameObject ChipsButton2;
    public GameObject ChipsButton3;
    public GameObject ChipsButton4;
    public GameObject ChipsButton5;
    public GameObject ChipsButton6;

    //Gems
    public GameObject GemsButton1;
    /// <summary>
    /// Matched in HandleIAP the same way as the chips buttons, but on the BuyGems page and with gem
    /// item IDs.
    /// </summary>
    public GameObject GemsButton2;
    public GameObject GemsButton3;
    public GameObject GemsButton4;
    public GameObject GemsButton5;
    public GameObject GemsButton6;

    //Weapon btns
    public GameObject Exchage_DuctTape2X;
    /// <summary>
    /// Each pair of 2X and 10X buttons maps to a Constants.ExchangeBtn key of the same name. The
    /// key sets the price in GetExchangePrice and the granted pack in PurchaseWithGems.
    /// </summary>
    public GameObject Exchage_DuctTape10X;
    public GameObject Exchage_Whack2X;
    public GameObject Exchage_Whack10X;
    public GameObject Exchage_Bigdog2X;
    public GameObject Exchage_Bigdog10X;
    public GameObject Exchage_Ketchup2X;
    public GameObject Exchage_Ketchup10X;
    public GameObject Exchage_WaterBucket2X;
    public GameObject Exchage_WaterBucket10X;

    //Trick btns
    public GameObject Exchage_Jump2X;
    /// <summary>
    /// Trick exchange buttons. They follow the same 2X and 10X key mapping as the weapon buttons
    /// above.
    /// </summary>
    public GameObject Exchage_Jump10X;
    public GameObject Exchage_CatchTreat2X;
    public GameObject Exchage_CatchTreat10X;
    public GameObject Exchage_CatchBall2X;
    public GameObject Exchage_CatchBall10X;
    public GameObject Exchage_ChaseTail2X;
    public GameObject Exchage_ChaseTail10X;
    public GameObject Exchage_ShakeHand2X;
    public GameObject Exchage_ShakeHand10X;

    //Used for different depth
    Color mDefaultColor;
    /// <summary>
    /// Sprite depths for the sub-tab backgrounds. The selected tab gets the larger depth (2) so it
    /// draws above the unselected ones (0).
    /// </summary>
    int defaultDepth_Hide2ndTabBg = 0;
    int defaultDepth_Show2ndTabBg = 2;

    //Record current selected tab
    PurchaseFirstLevelItem currentFirstLevelTab;
    #endregion

    #region Life-Cycle MonoMethod and Init
    /// <summary>
    /// Publishes this component as the shared instance before any Start method runs.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

	/// <summary>
	/// Binds the fixed buttons once the scene is set up. The trade and confirm buttons are bound
	/// later, when they are looked up.
	/// </summary>
	void Start () {
        RegistListner();
	}
	
	// Update is called once per frame
	void Update () {
	}


    /// <summary>
    /// Recomputes the trade amount from a slider ratio in 0..1 and refreshes the labels and the
    /// trade button state. Example with 12,345 credits at ratio 0.5: temp is 6172, which rounds
    /// down to 6000 credits for 6 gems. At ratio 0 the amount is raised to the 1000-credit minimum
    /// for 1 gem.
    /// </summary>
    void ShowTradeAreaInfo(float ratio)
    {
        // Cleared first, so a failed lookup below does not leave an amount from an earlier slider
        // position behind.
        tradedCredits = 0;
        var tradeBg = TradeArea.transform.FindChild("TradeBg").gameObject;
        tradeOriginalCoinNum = tradeBg.transform.FindChild("iconIcon").FindChild("iconsNum").GetComponent<UILabel>();
        tradeTargetGemsNum = tradeBg.transform.FindChild("gemsIcon").FindChild("gemsNum").GetComponent<UILabel>();
        tradeBtn = tradeBg.transform.FindChild("tradeBtn").gameObject;
        // 1000 credits is the cost of one gem. Below that, the button is shown disabled and its
        // collider is turned off so it cannot be clicked, even though the labels still show the
        // 1000 minimum.
        if (GamePlayer.Instance.GetTotalCurrentCredits() < 1000)
        {
            tradeBtn.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
            tradeBtn.GetComponent<BoxCollider>().enabled = false;
        } else
        {
            tradeBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            tradeBtn.GetComponent<BoxCollider>().enabled = true;
            // Bound here rather than in RegistListner because tradeBtn is only found at this
            // point. Assigning onClick replaces any earlier handler, so repeated calls do not
            // stack handlers.
            UIEventListener.Get(tradeBtn).onClick = ClickHandler;
        }

        // The cast truncates toward zero. For example, 999.9 becomes 999, which the next line then
        // raises to 1000.
        int temp = (int)(GamePlayer.Instance.GetTotalCurrentCredits() * ratio);
        // Amounts under 1000 become 1000. Larger ones are rounded down to a whole thousand by
        // integer division: 6172 / 1000 * 1000 = 6000.
        tradedCredits = (temp < 1000) ? 1000 : temp / 1000 * 1000;
        tradeOriginalCoinNum.text = Global.ConvertToStringWithComma(tradedCredits).ToString();
        // The exchange rate is 1000 credits per gem, the same rate ClickHandler uses when it
        // applies the trade.
        tradeTargetGemsNum.text = Global.ConvertToStringWithComma(tradedCredits / 1000).ToString();
    }

    /// <summary>
    /// Shows one top-level page, hides the other two and records it in currentFirstLevelTab.
    /// secondLevelItem is only used when the page is Exchange.
    /// </summary>
    void SwitchFirstLevelTabs(PurchaseFirstLevelItem firstLevelItem, PurchaseSecondLevelItem secondLevelItem = PurchaseSecondLevelItem.Weapon)
    {
        switch (firstLevelItem)
        {
            case PurchaseFirstLevelItem.BuyChips:
                BuyChipsItem.SetActive(true);
                BuyGemsItem.SetActive(false);
                ExchangeItem.SetActive(false);
                currentFirstLevelTab = PurchaseFirstLevelItem.BuyChips;
                break;
            case PurchaseFirstLevelItem.BuyGems:
                BuyChipsItem.SetActive(false);
                BuyGemsItem.SetActive(true);
                ExchangeItem.SetActive(false);
                // Shows the trade amounts for ratio 0, so the page opens at the 1000-credit
                // minimum.
                ShowTradeAreaInfo(0);
                var slider = TradeArea.transform.FindChild("TradelRatioBar").GetComponent<UISlider>();
                slider.value = 0;
                // The old listener is cleared before a new one is added, so switching to this tab
                // again still leaves only one slider handler.
                slider.onChange.Clear();
                slider.onChange.Add(new EventDelegate(() =>
                {
                    // The lambda keeps a reference to the slider and reads its current value on
                    // each change, so the trade labels follow the slider as it is dragged.
                    ShowTradeAreaInfo(slider.value);
                }));
                currentFirstLevelTab = PurchaseFirstLevelItem.BuyGems;
                break;
            case PurchaseFirstLevelItem.Exchange:
                BuyChipsItem.SetActive(false);
                BuyGemsItem.SetActive(false);
                ExchangeItem.SetActive(true);
                currentFirstLevelTab = PurchaseFirstLevelItem.Exchange;
                // The Exchange page has no content of its own. A sub-tab must be chosen to fill
                // it.
                SwitchSecondLevelTabs(secondLevelItem);
                break;
        }
    }

    /// <summary>
    /// Highlights the sub-tab before showing its table. The highlight step also greys out the
    /// skip-episode tab once episode 10 is reached.
    /// </summary>
    void SwitchSecondLevelTabs(PurchaseSecondLevelItem secondLevelItem)
    {
        HighlightSelectedTab(secondLevelItem);
        ShowProductInfo(secondLevelItem);
    }

    /// <summary>
    /// Shows the offer for the episode after AchievedEpisode. EpisodeName and SkipEpisodeGems are
    /// indexed by AchievedEpisode itself. For example, with AchievedEpisode 3 the text offers
    /// episode 4, named by EpisodeName[3] and priced at SkipEpisodeGems[3].
    /// </summary>
    void UpdateUnlockEpisodeInfo()
    {
        int currentLevel = LevelUpManager.GetCurrentLevelProperties().AchievedEpisode;
        if (currentLevel < 10)
        {
            EpisodeDescription.text = string.Format("You have played up to episode {0}. Do you want to go directly to episode {1}?", currentLevel, currentLevel + 1);
            SkipeEpisodeInfo.text = "Unlock Episode " + (currentLevel + 1) + ": " + Global.EpisodeName[currentLevel];
            SkipEpisodeBtn.transform.FindChild("costGems").GetComponent<UILabel>().text = Global.ConvertToStringWithComma(Constants.SkipEpisodeGems[currentLevel]);
        }
        else
        {
            // At 10 or more the product row is deactivated, so SkipEpisodeBtn cannot be clicked
            // and HandleSkipEpisode never looks up a price past the last episode.
            EpisodeDescription.text = "Congratulations! You have already unlocked all episodes. Stay tuned for new episodes coming your way!";
            SkipEpisodeTable.transform.FindChild("Product_SkipEpisode").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns on the chosen table. Prices are refreshed every time a sub-tab is shown, because they
    /// depend on the current episode's max bet.
    /// </summary>
    void ShowProductInfo(PurchaseSecondLevelItem secondLevelItem)
    {
        switch (secondLevelItem)
        {
            case PurchaseSecondLevelItem.Weapon:
                WeaponTable.SetActive(true);
                TrickTable.SetActive(false);
                SkipEpisodeTable.SetActive(false);
                UpdateExchangePrice(PurchaseSecondLevelItem.Weapon);
                break;
            case PurchaseSecondLevelItem.Trick:
                WeaponTable.SetActive(false);
                TrickTable.SetActive(true);
                SkipEpisodeTable.SetActive(false);
                UpdateExchangePrice(PurchaseSecondLevelItem.Trick);
                break;
            case PurchaseSecondLevelItem.SkipEpisode:
                WeaponTable.SetActive(false);
                TrickTable.SetActive(false);
                SkipEpisodeTable.SetActive(true);
                UpdateUnlockEpisodeInfo();
                break;
        }
    }

    /// <summary>
    /// Gem price for one exchange button: the base price times Global.GetPriceMultiple(), scaled by
    /// EpisodeMaxBet / 100 when that ratio is at least 1. A button with no ExchangeProperties entry
    /// starts at 100000. For example, base 50 with multiple 2 gives 100; a max bet of 250 gives
    /// 250, and a max bet of 80 gives 100.
    /// </summary>
    int GetExchangePrice(Constants.ExchangeBtn exchangeBtn)
    {
        int price = 100000;
        int baseBet = 100;
        if (Constants.ExchangeProperties.ContainsKey(exchangeBtn)) {
            price = Constants.ExchangeProperties[exchangeBtn].BasePrice * Global.GetPriceMultiple();
        }
        float temp = (float)LevelUpManager.GetCurrentLevelProperties().EpisodeMaxBet / baseBet;
        // The threshold test truncates but the multiplier does not. A ratio of 1.9 passes the
        // (int) check as 1, yet the price is still multiplied by the full 1.9.
        int result = ((int)temp < 1) ? price : (int)(price * temp);

        return result;
    }

    /// <summary>
    /// Writes the current price of each 2X and 10X button into its costGems label as plain digits,
    /// without the comma formatting used elsewhere. HandleIAP recomputes the price when a button is
    /// clicked instead of reading these labels.
    /// </summary>
    void UpdateExchangePrice(PurchaseSecondLevelItem secondLevelItem)
    {
        switch (secondLevelItem)
        {
            case PurchaseSecondLevelItem.Weapon:
                int ductTape2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_DuctTape2X);
                int ductTape10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_DuctTape10X);
                Exchage_DuctTape2X.transform.FindChild("costGems").GetComponent<UILabel>().text = ductTape2XPrice.ToString();
                Exchage_DuctTape10X.transform.FindChild("costGems").GetComponent<UILabel>().text = ductTape10XPrice.ToString();

                int whack2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_Whack2X);
                int whack10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_Whack10X);
                Exchage_Whack2X.transform.FindChild("costGems").GetComponent<UILabel>().text = whack2XPrice.ToString();
                Exchage_Whack10X.transform.FindChild("costGems").GetComponent<UILabel>().text = whack10XPrice.ToString();

                int bigdog2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_Bigdog2X);
                int bigdog10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_Bigdog10X);
                Exchage_Bigdog2X.transform.FindChild("costGems").GetComponent<UILabel>().text = bigdog2XPrice.ToString();
                Exchage_Bigdog10X.transform.FindChild("costGems").GetComponent<UILabel>().text = bigdog10XPrice.ToString();

                int ketchup2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_Ketchup2X);
                int ketchup10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_Ketchup10X);
                Exchage_Ketchup2X.transform.FindChild("costGems").GetComponent<UILabel>().text = ketchup2XPrice.ToString();
                Exchage_Ketchup10X.transform.FindChild("costGems").GetComponent<UILabel>().text = ketchup10XPrice.ToString();

                int waterBuceket2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_WaterBucket2X);
                int waterBucket10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_WaterBucket10X);
                Exchage_WaterBucket2X.transform.FindChild("costGems").GetComponent<UILabel>().text = waterBuceket2XPrice.ToString();
                Exchage_WaterBucket10X.transform.FindChild("costGems").GetComponent<UILabel>().text = waterBucket10XPrice.ToString();
                break;

            case PurchaseSecondLevelItem.Trick:
                int jump2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_Jump2X);
                int jump10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_Jump10X);
                Exchage_Jump2X.transform.FindChild("costGems").GetComponent<UILabel>().text = jump2XPrice.ToString();
                Exchage_Jump10X.transform.FindChild("costGems").GetComponent<UILabel>().text = jump10XPrice.ToString();

                int catchCookie2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_CatchTreat2X);
                int catchCookie10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_CatchTreat10X);
                Exchage_CatchTreat2X.transform.FindChild("costGems").GetComponent<UILabel>().text = catchCookie2XPrice.ToString();
                Exchage_CatchTreat10X.transform.FindChild("costGems").GetComponent<UILabel>().text = catchCookie10XPrice.ToString();

                int catchBall2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_CatchBall2X);
                int catchBall10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_CatchBall10X);
                Exchage_CatchBall2X.transform.FindChild("costGems").GetComponent<UILabel>().text = catchBall2XPrice.ToString();
                Exchage_CatchBall10X.transform.FindChild("costGems").GetComponent<UILabel>().text = catchBall10XPrice.ToString();

                int chaseTail2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_ChaseTail2X);
                int chaseTail10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_ChaseTail10X);
                Exchage_ChaseTail2X.transform.FindChild("costGems").GetComponent<UILabel>().text = chaseTail2XPrice.ToString();
                Exchage_ChaseTail10X.transform.FindChild("costGems").GetComponent<UILabel>().text = chaseTail10XPrice.ToString();

                int shakeHand2XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_ShakeHand2X);
                int shakeHand10XPrice = GetExchangePrice(Constants.ExchangeBtn.Exchage_ShakeHand10X);
                Exchage_ShakeHand2X.transform.FindChild("costGems").GetComponent<UILabel>().text = shakeHand2XPrice.ToString();
                Exchage_ShakeHand10X.transform.FindChild("costGems").GetComponent<UILabel>().text = shakeHand10XPrice.ToString();
                break;
        }
    }

    /// <summary>
    /// Resets all three sub-tabs to the unselected depth and colours, then raises the chosen one
    /// and gives it white text with an orange outline.
    /// </summary>
    void HighlightSelectedTab(PurchaseSecondLevelItem secondLevelItem)
    {
        // Colours are built on each call. The local mDefaultColor shadows the field of the same
        // name.
        Color mWhiteColor = new Color32(255, 255, 255, 255);
        Color mHighlightColor = new Color32(210, 105, 41, 255);
        Color mDefaultColor = new Color32(192, 182, 143, 255);
        Color mDefaultEffectColor = new Color32(56, 29, 15, 255);
        Color mGrayColor = new Color32(0, 0, 0, 163);
        //Hide all
        Exchange_WeaponItem.GetComponent<UISprite>().depth = defaultDepth_Hide2ndTabBg;
        Exchange_WeaponItem.transform.FindChild("Label").GetComponent<UILabel>().color = mDefaultColor;
        Exchange_WeaponItem.transform.FindChild("Label").GetComponent<UILabel>().effectColor = mDefaultEffectColor;
        Exchange_TrickItem.GetComponent<UISprite>().depth = defaultDepth_Hide2ndTabBg;
        Exchange_TrickItem.transform.FindChild("Label").GetComponent<UILabel>().color = mDefaultColor;
        Exchange_TrickItem.transform.FindChild("Label").GetComponent<UILabel>().effectColor = mDefaultEffectColor;
        Exchange_SkipEpisodeItem.GetComponent<UISprite>().depth = defaultDepth_Hide2ndTabBg;
        Exchange_SkipEpisodeItem.transform.FindChild("Label").GetComponent<UILabel>().color = mDefaultColor;
        Exchange_SkipEpisodeItem.transform.FindChild("Label").GetComponent<UILabel>().effectColor = mDefaultEffectColor;

        //Show selected
        switch (secondLevelItem)
        {
            case PurchaseSecondLevelItem.Weapon:
                Exchange_WeaponItem.GetComponent<UISprite>().depth = defaultDepth_Show2ndTabBg;
                Exchange_WeaponItem.transform.FindChild("Label").GetComponent<UILabel>().color = mWhiteColor;
                Exchange_WeaponItem.transform.FindChild("Label").GetComponent<UILabel>().effectColor = mHighlightColor;
                // With every episode reached, the skip-episode tab is greyed and its collider
                // disabled. This runs only when Weapon or Trick is the chosen sub-tab.
                if (LevelUpManager.GetCurrentLevelProperties().AchievedEpisode >= 10)
                {
                    Exchange_SkipEpisodeItem.GetComponent<UISprite>().color = mGrayColor;
                    Exchange_SkipEpisodeItem.GetComponent<BoxCollider>().enabled = false;
                }
                break;
            case PurchaseSecondLevelItem.Trick:
                Exchange_TrickItem.GetComponent<UISprite>().depth = defaultDepth_Show2ndTabBg;
                Exchange_TrickItem.transform.FindChild("Label").GetComponent<UILabel>().color = mWhiteColor;
                Exchange_TrickItem.transform.FindChild("Label").GetComponent<UILabel>().effectColor = mHighlightColor;
                if (LevelUpManager.GetCurrentLevelProperties().AchievedEpisode >= 10)
                {
                    Exchange_SkipEpisodeItem.GetComponent<UISprite>().color = mGrayColor;
                    Exchange_SkipEpisodeItem.GetComponent<BoxCollider>().enabled = false;
                }
                break;
            // Selecting SkipEpisode changes only its own look. The grey-out above is applied when
            // one of the other two sub-tabs is shown.
            case PurchaseSecondLevelItem.SkipEpisode:
                Exchange_SkipEpisodeItem.GetComponent<UISprite>().depth = defaultDepth_Show2ndTabBg;
                Exchange_SkipEpisodeItem.transform.FindChild("Label").GetComponent<UILabel>().color = mWhiteColor;
                Exchange_SkipEpisodeItem.transform.FindChild("Label").GetComponent<UILabel>().effectColor = mHighlightColor;
                break;
        }
    }

    #endregion

    #region Public Method
    /// <summary>
    /// Entry point for other scripts. Calls made while the shop is already open are ignored,
    /// including the analytics event and the tab switch.
    /// </summary>
    public void ShowPurchaseProductShop(PurchaseFirstLevelItem firstLevelItem, GAEventHelper.IAPEntryPoint purchaseEntryPoint, PurchaseSecondLevelItem secondLevelItem = PurchaseSecondLevelItem.Weapon)
    {
        if (!MainPurchaseShop.activeSelf)
        {
            // The entry point is stored in a static so the later Purchase2 events in HandleIAP can
            // report where the purchase started.
            GAEventHelper.PurchaseEntryPoint_Type = purchaseEntryPoint.ToString();
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase1_DialogShown, GAEventHelper.PurchaseEntryPoint_Type);
            MainPurchaseShop.SetActive(true);
            SwitchFirstLevelTabs(firstLevelItem, secondLevelItem);
            // Paired with CloseOtherPopupWindow in HidePurchaseProductShop. Both pass
            // PopupWindowType.None.
            PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
        }
    }

    /// <summary>
    /// Reached only through the close button branch of ClickHandler.
    /// </summary>
    void HidePurchaseProductShop()
    {
        MainPurchaseShop.SetActive(false);
        PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
    }

    /// <summary>
    /// Buys a weapon or trick pack with gems in two steps: a confirm dialog, then a deferred action
    /// that deducts the gems, grants the pack and shows a success message. If the balance is short,
    /// only a notice is shown. Both outcomes reuse child dialogs of ExchangeItem.
    /// </summary>
    void PurchaseWithGems(Constants.ExchangeBtn exchangeBtn, int gemsNeeded)
    {
        string popupMessage = string.Empty;
        if (GamePlayer.Instance.GetTotalCurrentGems() < gemsNeeded)
        {
            var commonDialog = ExchangeItem.transform.FindChild("CommonDialog").gameObject;
            commonDialog.SetActive(true);
            commonDialog.transform.FindChild("Description").GetComponent<UILabel>().text = "You don't have enough gems.";
            // Assigning onClick replaces the previous handler, so reusing the shared dialog does
            // not pile up OK handlers.
            UIEventListener.Get(commonDialog.transform.FindChild("OKBtn").gameObject).onClick = (button) => {
                commonDialog.SetActive(false);
            };
        }
        else
        {
            // Built now but run only when Yes is pressed. It captures exchangeBtn and gemsNeeded
            // from this call.
            Action exchangeWeaponOrTrickAction = () =>
            {
                GamePlayer.Instance.CostGems(gemsNeeded);
                // The product type from ExchangeProperties decides which account method grants the
                // pack. PositionInDBArray and PackageNum are passed through unchanged.
                if (Constants.ExchangeProperties[exchangeBtn].ExchangeProductType == Constants.ExchangeProductType.Weapon)
                {
                    GamePlayer.Instance.BuyWeaponToAccount(Constants.ExchangeProperties[exchangeBtn].PositionInDBArray, Constants.ExchangeProperties[exchangeBtn].PackageNum);
                }
                else if (Constants.ExchangeProperties[exchangeBtn].ExchangeProductType == Constants.ExchangeProductType.Trick)
                {
                    GamePlayer.Instance.BuyTrickToAccount(Constants.ExchangeProperties[exchangeBtn].PositionInDBArray, Constants.ExchangeProperties[exchangeBtn].PackageNum);
                }

                popupMessage = string.Format("Congratulations! You've successfully purchased {0} packs of <{1}>.", Constants.ExchangeProperties[exchangeBtn].PackageNum, Constants.ExchangeProperties[exchangeBtn].ProductName);
                // The same CommonDialog object as the not-enough-gems notice, now filled with the
                // success text.
                var commonDialog = ExchangeItem.transform.FindChild("CommonDialog").gameObject;
                commonDialog.SetActive(true);
                commonDialog.transform.FindChild("Description").GetComponent<UILabel>().text = popupMessage;

                UIEventListener.Get(commonDialog.transform.FindChild("OKBtn").gameObject).onClick = (button) => {
                    commonDialog.SetActive(false);
                };
            };

            // Shows the pack count, product name and comma-formatted gem cost for the player to
            // confirm.
            popupMessage = string.Format("Purchase {0} packs of <{1}> with {2} gems?", Constants.ExchangeProperties[exchangeBtn].PackageNum, Constants.ExchangeProperties[exchangeBtn].ProductName, Global.ConvertToStringWithComma(gemsNeeded));
            var exchangeConfirmDialog = ExchangeItem.transform.FindChild("ExchangeConfirmDialog").gameObject;
            exchangeConfirmDialog.SetActive(true);
            exchangeConfirmDialog.transform.FindChild("Description").GetComponent<UILabel>().text = popupMessage;

            // Hides the confirm dialog before running the action, so the success dialog is the one
            // left on screen.
            UIEventListener.Get(exchangeConfirmDialog.transform.FindChild("YesBtn").gameObject).onClick = (button) => {
                exchangeConfirmDialog.SetActive(false);
                exchangeWeaponOrTrickAction.Invoke();
            };

            UIEventListener.Get(exchangeConfirmDialog.transform.FindChild("GoBackBtn").gameObject).onClick = (button) => {
                exchangeConfirmDialog.SetActive(false);
            };
        }
    }

    /// <summary>
    /// Handles a product button click according to the current top-level tab. On Exchange, the
    /// button is mapped to an ExchangeBtn key and its gem price, then passed to PurchaseWithGems.
    /// On BuyChips or BuyGems, it is mapped to a store item ID, logged to analytics and passed to
    /// PayHelper.Pay.
    /// </summary>
    void HandleIAP(GameObject button)
    {
        if (currentFirstLevelTab == PurchaseFirstLevelItem.Exchange)
        {
            // If no button below matches, the key stays None with a price of 0 when passed on.
            int gemsToBeCosted = 0;
            Constants.ExchangeBtn exchangeBtn = Constants.ExchangeBtn.None;

            if (button == Exchage_DuctTape2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_DuctTape2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_DuctTape2X;
            }
            else if (button == Exchage_DuctTape10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_DuctTape10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_DuctTape10X;
            }
            else if (button == Exchage_Whack2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_Whack2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_Whack2X;
            }
            else if (button == Exchage_Whack10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_Whack10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_Whack10X;
            }
            else if (button == Exchage_Bigdog2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_Bigdog2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_Bigdog2X;
            }
            else if (button == Exchage_Bigdog10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_Bigdog10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_Bigdog10X;
            }
            else if (button == Exchage_Ketchup2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_Ketchup2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_Ketchup2X;
            }
            else if (button == Exchage_Ketchup10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_Ketchup10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_Ketchup10X;
            }
            else if (button == Exchage_WaterBucket2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_WaterBucket2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_WaterBucket2X;
            }
            else if (button == Exchage_WaterBucket10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_WaterBucket10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_WaterBucket10X;
            }
            else if (button == Exchage_Jump2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_Jump2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_Jump2X;
            }
            else if (button == Exchage_Jump10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_Jump10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_Jump10X;
            }
            else if (button == Exchage_CatchTreat2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_CatchTreat2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_CatchTreat2X;
            }
            else if (button == Exchage_CatchTreat10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_CatchTreat10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_CatchTreat10X;
            }
            else if (button == Exchage_CatchBall2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_CatchBall2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_CatchBall2X;
            }
            else if (button == Exchage_CatchBall10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_CatchBall10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_CatchBall10X;
            }
            else if (button == Exchage_ChaseTail2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_ChaseTail2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_ChaseTail2X;
            }
            else if (button == Exchage_ChaseTail10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_ChaseTail10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_ChaseTail10X;
            }
            else if (button == Exchage_ShakeHand2X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_ShakeHand2X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_ShakeHand2X;
            }
            else if (button == Exchage_ShakeHand10X)
            {
                gemsToBeCosted = GetExchangePrice(Constants.ExchangeBtn.Exchage_ShakeHand10X);
                exchangeBtn = Constants.ExchangeBtn.Exchage_ShakeHand10X;
            }
            PurchaseWithGems(exchangeBtn, gemsToBeCosted);
        }
        else
        {
            #region IAP Proces
            // An offline check comes before any analytics event or payment call, so no purchase
            // events are logged when the network is unreachable.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
                return;
            }

            // Stays empty if the button does not belong to the current tab's six buttons.
            string itemID = string.Empty;
            switch(currentFirstLevelTab)
            {
                case PurchaseFirstLevelItem.BuyChips:
                    if (button == ChipsButton1)
                    {
                        itemID = "100000_pack";
                    } else if (button == ChipsButton2)
                    {
                        itemID = "50000_pack";
                    } else if (button == ChipsButton3)
                    {
                        itemID = "20000_pack";
                    } else if (button == ChipsButton4)
                    {
                        itemID = "10000_pack";
                    } else if (button == ChipsButton5)
                    {
                        itemID = "5000_pack";
                    } else if (button == ChipsButton6)
                    {
                        itemID = "2000_pack";
                    }
                    break;

                case PurchaseFirstLevelItem.BuyGems:
                    if (button == GemsButton1)
                    {
                        itemID = "100000_gems_1";
                    }
                    else if (button == GemsButton2)
                    {
                        itemID = "50000_gems";
                    }
                    else if (button == GemsButton3)
                    {
                        itemID = "20000_gems";
                    }
                    else if (button == GemsButton4)
                    {
                        itemID = "10000_gems";
                    }
                    else if (button == GemsButton5)
                    {
                        itemID = "5000_gems";
                    }
                    else if (button == GemsButton6)
                    {
                        itemID = "2000_gems";
                    }
                    break;
            }

            // Both the before-discount and after-discount IDs are set to the same item, so this
            // path applies no discount.
            PayHelper.IAPItemIDBeforeDiscount = itemID;
            PayHelper.IAPItemIDAfterDiscount = itemID;
			PayHelper.IAPItemUse = IAPItemUse.Use_Common;

            GAEventHelper.PurchaseItem_ID = itemID;

            // Three events: the click tagged with the entry point, the click tagged with the item
            // ID, and the purchase with the player's current credit balance.
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase2_ItemClicked, GAEventHelper.PurchaseEntryPoint_Type);
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase2_ItemClicked, GAEventHelper.PurchaseItem_ID);
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase, LocalUserAccount.GetInstance().totalcurrentcredits, GAEventHelper.PurchaseItem_ID);

            // The callback acts only when the payment was made on behalf of a friend, passing the
            // credits bought to FriendsUIManager.
            PayHelper.Pay(itemID, (boughtCredits) => {
                if (PayHelper.IsPayForFriend) {
                    FriendsUIManager.Instance.OnPayForFriendResult(boughtCredits);
                } else {
                    //do nothing...
                }
            });
            #endregion
        }
    }

    /// <summary>
    /// Unlocks the next episode for gems. The price comes from SkipEpisodeGems[AchievedEpisode];
    /// the Dictionary indexer throws KeyNotFoundException if that key is absent. On confirm, gems
    /// are deducted and exactly ExperienceToNextEpisode experience is granted, then the same dialog
    /// switches to a Play Now / Later choice.
    /// </summary>
    void HandleSkipEpisode()
    {
        Dictionary<int, int> skipEpisodes = Constants.SkipEpisodeGems;
        string episodesToBeUnlocked;
        LevelProperties levelProperties = LevelUpManager.GetCurrentLevelProperties();
        int neededGems = skipEpisodes[levelProperties.AchievedEpisode];
        // A short balance shows the SkipNotSuccess dialog, and nothing is charged.
        if (GamePlayer.Instance.GetTotalCurrentGems() < neededGems)//lack of gems
        {
            GameObject mNotSuccessDialog = this.SkipEpisodeTable.transform.FindChild("SkipNotSuccess").gameObject;
            mNotSuccessDialog.SetActive(true);
            mNotSuccessDialog.transform.FindChild("Description").GetComponent<UILabel>().text = "You don't have enough gems to unlock the new episode.";
            UIEventListener.Get(mNotSuccessDialog.transform.FindChild("OKBtn").gameObject).onClick = (button) =>
            {
                mNotSuccessDialog.SetActive(false);
            };
        }
        else
        {
            //unlock episode
            GameObject mSkipConfirmDialog = this.SkipEpisodeTable.transform.FindChild("SkipConfirmDialog").gameObject;
            mSkipConfirmDialog.SetActive(true);

            GameObject mLeftConfirmBtn = mSkipConfirmDialog.transform.FindChild("YesBtn").gameObject;
            GameObject mRightConfirmBtn = mSkipConfirmDialog.transform.FindChild("GoBackBtn").gameObject;

            // The button labels are reset here because an earlier successful unlock rewrites them
            // to Play Now and Later on this same dialog.
            episodesToBeUnlocked = string.Format("Unlock episode <{0}> with {1} gems?", Global.EpisodeName[LevelUpManager.GetCurrentLevelProperties().AchievedEpisode], Global.ConvertToStringWithComma(neededGems));
            mSkipConfirmDialog.transform.FindChild("Description").GetComponent<UILabel>().text = episodesToBeUnlocked;
            mLeftConfirmBtn.transform.FindChild("YesLabel").GetComponent<UILabel>().text = "Yes";
            mRightConfirmBtn.transform.FindChild("GoBackLabel").GetComponent<UILabel>().text = "Go Back";
            
            // The Yes handler charges and unlocks, then replaces both button handlers. After the
            // first press, the same two buttons mean Play Now and Later.
            UIEventListener.Get(mLeftConfirmBtn).onClick = (button) =>
            {
                GamePlayer.Instance.CostGems(neededGems);
                // Unlocking is done by adding just enough experience to reach the next episode,
                // not by setting the episode directly.
                GamePlayer.Instance.UpdateExperienceToAccount(LevelUpManager.GetCurrentLevelProperties().ExperienceToNextEpisode);

                // Index AchievedEpisode - 1 names the same episode as the confirm text only if the
                // experience grant above has raised AchievedEpisode by one.
                string popuopDesc = string.Format("Congratulations! You've successfully unlocked episode <{0}>.", Global.EpisodeName[LevelUpManager.GetCurrentLevelProperties().AchievedEpisode - 1]);
                mSkipConfirmDialog.transform.FindChild("Description").GetComponent<UILabel>().text = popuopDesc;
                mLeftConfirmBtn.transform.FindChild("YesLabel").GetComponent<UILabel>().text = "Play Now";
                mRightConfirmBtn.transform.FindChild("GoBackLabel").GetComponent<UILabel>().text = "Later";

                UIEventListener.Get(mLeftConfirmBtn).onClick = (playButton)=>
                {
                    mSkipConfirmDialog.SetActive(false);
					
					// Web builds load the level directly. Other builds do so only when the level's
					// resources are already downloaded, and otherwise load the Pre scene.
					if(Global.IsWebPlayer) {
						LevelManager.Instance.LoadLevel(LevelUpManager.GetCurrentLevelProperties().AchievedEpisode);
					} else {
						if(ResourcesManager.CheckIfAllLevelResourcesDownloaded(LevelUpManager.GetCurrentLevelProperties().AchievedEpisode))
						{
							LevelManager.Instance.LoadLevel(LevelUpManager.GetCurrentLevelProperties().AchievedEpisode);
						} else {
							SceneManager.LoadScene(new Scene("Pre"));
						}
					}
                };

                // Later closes the dialog and refreshes the skip page, so it now offers the next
                // episode or hides the product once all are unlocked.
                UIEventListener.Get(mRightConfirmBtn).onClick = (laterButton) =>
                {
                    mSkipConfirmDialog.SetActive(false);
                    //Refresh skip episode page
                    UpdateUnlockEpisodeInfo();
                };
            };
            // The initial Go Back handler only closes the dialog. Pressing Yes replaces it with
            // the Later handler, and the next HandleSkipEpisode call restores it.
            UIEventListener.Get(mRightConfirmBtn).onClick = (button) =>
            {
                mSkipConfirmDialog.SetActive(false);
            };
        }
    }

    /// <summary>
    /// Opens the trade confirm dialog and copies the current credit and gem amounts into it. It
    /// stores the Yes and Go Back buttons in fields so ClickHandler can recognise them, which
    /// requires ShowTradeAreaInfo to have filled the trade labels first.
    /// </summary>
    void ShowTradeConfirmationPopup()
    {
        var confirmDialog = TradeArea.transform.FindChild("ConfirmDialog").gameObject;
        confirmDialog.SetActive(true);
        confirmYesBtn = confirmDialog.transform.FindChild("YesBtn").gameObject;
        UIEventListener.Get(confirmYesBtn).onClick = ClickHandler;

        confirmGobackBtn = confirmDialog.transform.FindChild("GoBackBtn").gameObject;
        UIEventListener.Get(confirmGobackBtn).onClick = ClickHandler;
        confirmDialog.transform.FindChild("iconIcon").FindChild("iconsNum").GetComponent<UILabel>().text = tradeOriginalCoinNum.text;
        confirmDialog.transform.FindChild("gemsIcon").FindChild("gemsNum").GetComponent<UILabel>().text = tradeTargetGemsNum.text;
    }
    #endregion

    #region Overall Handler
    /// <summary>
    /// Central click router. It compares the clicked object with each known widget in turn and runs
    /// the first branch that matches. Trade-related fields are only set after the trade area has
    /// been shown; until then those branches cannot match.
    /// </summary>
    void ClickHandler(GameObject button)
    {
        if (button == ShopCloseBtn)
        {
            HidePurchaseProductShop();
        }
        else if (button == GemsTabInChipsItem || button == GemsTabInExchangeItem)
        {
            // Every tab switch passes Weapon, so the Exchange page always opens on the weapon
            // sub-tab.
            SwitchFirstLevelTabs(PurchaseFirstLevelItem.BuyGems, PurchaseSecondLevelItem.Weapon);
        }
        else if (button == ExchangeTabInChipsItem || button == ExchangeTabInGemsItem)
        {
            SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange, PurchaseSecondLevelItem.Weapon);
        }
        else if (button == ChipsTabInGemsItem || button == ChipsTabInExchangeItem)
        {
            SwitchFirstLevelTabs(PurchaseFirstLevelItem.BuyChips, PurchaseSecondLevelItem.Weapon);
        }
        else if (button == Exchange_WeaponItem)
        {
            SwitchSecondLevelTabs(PurchaseSecondLevelItem.Weapon);
        }
        else if (button == Exchange_TrickItem)
        {
            SwitchSecondLevelTabs(PurchaseSecondLevelItem.Trick);
        }
        else if (button == Exchange_SkipEpisodeItem)
        {
            SwitchSecondLevelTabs(PurchaseSecondLevelItem.SkipEpisode);
        }
        else if (button == ChipsButton1 || button == ChipsButton2 || button == ChipsButton3 || button == ChipsButton4 || button == ChipsButton5 || button == ChipsButton6 ||
                button == GemsButton1 || button == GemsButton2 || button == GemsButton3 || button == GemsButton4 || button == GemsButton5 || button == GemsButton6 ||
                button == Exchage_DuctTape2X || button == Exchage_DuctTape10X || button == Exchage_Whack2X || button == Exchage_Whack10X ||
                button == Exchage_Bigdog2X || button == Exchage_Bigdog10X || button == Exchage_Ketchup2X || button == Exchage_Ketchup10X ||
                button == Exchage_WaterBucket2X || button == Exchage_WaterBucket10X || button == Exchage_Jump2X || button == Exchage_Jump10X ||
                button == Exchage_CatchTreat2X || button == Exchage_CatchTreat10X || button == Exchage_CatchBall2X || button == Exchage_CatchBall10X ||
                button == Exchage_ChaseTail2X || button == Exchage_ChaseTail10X || button == Exchage_ShakeHand2X || button == Exchage_ShakeHand10X)
        {
            // All 32 product buttons go to HandleIAP, which tells the Exchange, BuyChips and
            // BuyGems cases apart using currentFirstLevelTab.
            HandleIAP(button);
        } else if (button == SkipEpisodeBtn)
        {
            HandleSkipEpisode();
        } else if (button == tradeBtn)
        {
            ShowTradeConfirmationPopup();
        } else if (button == confirmYesBtn)
        {
            // Applies the trade at 1000 credits per gem. For example, tradedCredits 6000 removes
            // 6000 credits and adds 6 gems.
            GamePlayer.Instance.CostCredits(tradedCredits);
            GamePlayer.Instance.AddTradedGemsToAccount(tradedCredits / 1000);
            TradeArea.transform.FindChild("ConfirmDialog").gameObject.SetActive(false);
            // Recomputed with the new, lower balance, so the trade button is disabled if fewer
            // than 1000 credits remain. The slider is then moved back to 0 to match.
            ShowTradeAreaInfo(0);
            var slider = TradeArea.transform.FindChild("TradelRatioBar").GetComponent<UISlider>();
            slider.value = 0;
        } else if (button == confirmGobackBtn)
        {
            TradeArea.transform.FindChild("ConfirmDialog").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Binds ClickHandler to every fixed button and tab. The trade button and the confirm buttons
    /// are bound where they are found at runtime. The three page objects are also bound, but no
    /// branch in ClickHandler matches them.
    /// </summary>
    void RegistListner()
    {
        //Buy Chips part
        UIEventListener.Get(this.BuyChipsItem).onClick = ClickHandler;
        UIEventListener.Get(this.GemsTabInChipsItem).onClick = ClickHandler;
        UIEventListener.Get(this.ExchangeTabInChipsItem).onClick = ClickHandler;

        //Buy Gems part
        UIEventListener.Get(this.BuyGemsItem).onClick = ClickHandler;
        UIEventListener.Get(this.ChipsTabInGemsItem).onClick = ClickHandler;
        UIEventListener.Get(this.ExchangeTabInGemsItem).onClick = ClickHandler;

        //Exchange part
        UIEventListener.Get(this.ExchangeItem).onClick = ClickHandler;
        UIEventListener.Get(this.ChipsTabInExchangeItem).onClick = ClickHandler;
        UIEventListener.Get(this.GemsTabInExchangeItem).onClick = ClickHandler;

        //Chips button Event
        UIEventListener.Get(this.ChipsButton1).onClick = ClickHandler;
        UIEventListener.Get(this.ChipsButton2).onClick = ClickHandler;
        UIEventListener.Get(this.ChipsButton3).onClick = ClickHandler;
        UIEventListener.Get(this.ChipsButton4).onClick = ClickHandler;
        UIEventListener.Get(this.ChipsButton5).onClick = ClickHandler;
        UIEventListener.Get(this.ChipsButton6).onClick = ClickHandler;

        //Gems button Event
        UIEventListener.Get(this.GemsButton1).onClick = ClickHandler;
        UIEventListener.Get(this.GemsButton2).onClick = ClickHandler;
        UIEventListener.Get(this.GemsButton3).onClick = ClickHandler;
        UIEventListener.Get(this.GemsButton4).onClick = ClickHandler;
        UIEventListener.Get(this.GemsButton5).onClick = ClickHandler;
        UIEventListener.Get(this.GemsButton6).onClick = ClickHandler;

        //Exchange button Event
        UIEventListener.Get(this.Exchage_DuctTape2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_DuctTape10X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_Whack2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_Whack10X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_Bigdog2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_Bigdog10X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_Ketchup2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_Ketchup10X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_WaterBucket2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_WaterBucket10X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_Jump2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_Jump10X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_CatchTreat2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_CatchTreat10X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_CatchBall2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_CatchBall10X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_ChaseTail2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_ChaseTail10X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_ShakeHand2X).onClick = ClickHandler;
        UIEventListener.Get(this.Exchage_ShakeHand10X).onClick = ClickHandler;

        //Skip episodes
        UIEventListener.Get(this.SkipEpisodeBtn).onClick = ClickHandler;

        //Second level tabs
        UIEventListener.Get(this.Exchange_WeaponItem).onClick = ClickHandler;
        UIEventListener.Get(this.Exchange_TrickItem).onClick = ClickHandler;
        UIEventListener.Get(this.Exchange_SkipEpisodeItem).onClick = ClickHandler;

        UIEventListener.Get(this.ShopCloseBtn).onClick = ClickHandler;
    }
    #endregion
}
