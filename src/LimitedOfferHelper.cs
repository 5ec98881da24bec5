/*
 * Fetches limited-time and out-of-chips offers from LimitedTimeOfferManager, shows them in a popup
 * panel, and runs a countdown on a deal button in the top menu. The fetch methods store each offer
 * by type and pass it to ShowOffer, or only to ShowDealBtn. ShowOffer stops the previous offer,
 * makes the new one current in mOffer, and attaches OnCountDown, which updates both labels and
 * tears everything down at zero. When both first-time deals exist, a coroutine alternates their
 * pictures, and the Get It button buys whichever one is on screen. Coroutines are started and
 * stopped by string name, so every Start and Stop for the same routine must use the same string.
 */
using System;
using UnityEngine;
using System.Collections;

public class LimitedOfferHelper : MonoBehaviour
{
    [SerializeField]
    private GameObject LimitedTimeOfferPanel;

    [SerializeField]
    private UITexture LimitedTimeOfferPic;

    [SerializeField] 
    private UILabel OfferDealTime;

    [SerializeField]
    private GameObject OfferPanelCloseBtn;

    [SerializeField]
    private GameObject GetItBtn;

    [SerializeField] 
    private GameObject mMask;

    public GameObject DealTimeBtn;

    public UILabel DealTimeLabel;

    /// <summary>
    /// The first-time chips and gems offers are kept apart so the alternating coroutine and the Get
    /// It button can reach both, whichever one mOffer holds.
    /// </summary>
    private LimitedTimeOffer mLimitedTimeOffer_Chips;
    private LimitedTimeOffer mLimitedTimeOffer_Gems;
    private LimitedTimeOffer mOutOfChipsOffer;
    
    /// <summary>
    /// This is the offer whose countdown is attached. The Get It button buys it, and StopOffer
    /// detaches it.
    /// </summary>
    private LimitedTimeOffer mOffer;

    /// <summary>
    /// This is written only by the coroutine's picture lambdas. It stays None for offers that don't
    /// alternate, and then Get It keeps mOffer as it is.
    /// </summary>
    private Global.FirstTimeDealType mCurrentFirstTimeDeal = Global.FirstTimeDealType.None;

    public static LimitedOfferHelper Instance;

    public enum LimitedOfferPanelState
    {
        Showing, 
        Closed
    }

    void Awake()
    {
        // Set in Awake so SwitchDealAndEarnButton and other objects can reach it before any Start
        // runs.
        Instance = this;
    }

    void Start()
    {
        // Button handlers are wired before the first fetch, so a popup opened from the fetch
        // already responds to clicks.
        RegisterListener();

        //only get the offer when user enter prelobby
        if (SceneManager.CurrentScene.SceneName.Equals("Pre"))
        {
            GetLimitedTimeOffer(false);
        }
    }

    void Update()
    {
    }

    public void GetLimitedTimeOffer(bool bOutOfChipsOffer)
    {
        if (bOutOfChipsOffer)
        {
            Logger.Log("GetOutOfChipsOffer");
            GetOutOfChipsOffer();
        }
        else
        {
            Logger.Log("GetLimitedTimeOffer");
            GetLimitedTimeOffer();
        }
    }

    public void ShowOutOfChipsOffer()
    {
        ShowOffer(mOutOfChipsOffer);
    }

    private void ShowLimitedTimeOffer(LimitedTimeOffer limitedTimeOffer)
    {
        // First-time and limited offers pop up only from level 5 upward. The out-of-chips path
        // calls ShowOffer directly and skips this gate.
        if (LevelUpManager.GetCurrentLevelProperties().Level >= 5)
        {
            ShowOffer(limitedTimeOffer);
        }
    }

    private void GetOutOfChipsOffer()
    {
        // The mask covers the screen while the out-of-chips fetch is pending. It is cleared here
        // only when the result is null, and otherwise stays up as part of the popup.
        mMask.SetActive(true);
        LimitedTimeOfferManager.GetOutOfChipsOffer(outOfChipsOffer =>
        {
            mOutOfChipsOffer = outOfChipsOffer;
            if (mOutOfChipsOffer != null)
            {
                ShowOutOfChipsOffer();
            }
            else
            {
                mMask.SetActive(false);
                Logger.LogError("mOutOfChipsOffer should not be null in GetOutOfChipsOffer");
            }
        });
    }

    public void GetLimitedTimeOffer()
    {
        LimitedTimeOfferManager.GetLimitedTimeOffer(limitedTimeOffer =>
        {
            // Out-of-chips deals returned here are ignored, because they are handled only through
            // GetOutOfChipsOffer.
            if (limitedTimeOffer.Type != LimitedTimeOfferType.OutOfChipsDeal)
            {
                if (limitedTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Gems)
                {
                    mLimitedTimeOffer_Gems = limitedTimeOffer;
                }
                else
                {
                    mLimitedTimeOffer_Chips = limitedTimeOffer;
                }
                ShowLimitedTimeOffer(limitedTimeOffer);
            }
        });
    }

    public void GetLimitedTimeOfferAndShowDealBtn()
    {
        // Same storage by type as GetLimitedTimeOffer, but it shows only the countdown button,
        // with no popup and no level check.
        LimitedTimeOfferManager.GetLimitedTimeOffer(limitedTimeOffer =>
        {
            if (limitedTimeOffer.Type != LimitedTimeOfferType.OutOfChipsDeal)
            {
                if (limitedTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Gems)
                {
                    mLimitedTimeOffer_Gems = limitedTimeOffer;
                }
                else
                {
                    mLimitedTimeOffer_Chips = limitedTimeOffer;
                }
                mOffer = limitedTimeOffer;
                ShowDealBtn(limitedTimeOffer);
            }
        });
    }

    public void ShowDealBtn(LimitedTimeOffer offer)
    {
        // Each refresh of the countdown goes to OnCountDown, which updates DealTimeLabel and, for
        // non-out-of-chips offers, the panel's time label.
        offer.OnCountDown = OnCountDown;
        offer.StartCountDown();

        // The toggle coroutine is started only when the button turns on. This keeps repeat calls
        // from starting a second copy.
        if (!DealTimeBtn.activeSelf)
        {
            DealTimeBtn.SetActive(true);
            SwitchDealAndEarnButton();
        }
    }

    /// <summary>
    /// Returns the opposite of the type last shown first. For example, if FirstTimeDealShownFirstly
    /// is ChipsDeal, the result is GemsDeal, so each opening of the panel leads with the other
    /// deal.
    /// </summary>
    private Global.FirstTimeDealType GetExpectedFirstTimeDealType_ShownFirstly()
    {
        Global.FirstTimeDealType dealtype;
        if (Global.FirstTimeDealShownFirstly == Global.FirstTimeDealType.ChipsDeal)
        {
            dealtype = Global.FirstTimeDealType.GemsDeal;
        }
        else
        {
            dealtype = Global.FirstTimeDealType.ChipsDeal;
        }
        return dealtype;
    }

    private IEnumerator ShowChipsAndGemsDealPics(float alternateInterval)
    {
        GameObject chipsOfferInfo = LimitedTimeOfferPanel.transform.FindChild("ChipsOfferInfo").gameObject;
        GameObject gemsOfferInfo = LimitedTimeOfferPanel.transform.FindChild("GemsOfferInfo").gameObject;

        // The lead deal is flipped once per run, before the loop. The next ShowOffer guard then
        // expects the other type.
        Global.FirstTimeDealShownFirstly = GetExpectedFirstTimeDealType_ShownFirstly();
        
        Action ShowChipsDealPic = () =>
        {
            mCurrentFirstTimeDeal = Global.FirstTimeDealType.ChipsDeal;

            LimitedTimeOfferPic.mainTexture = mLimitedTimeOffer_Chips.GetPicture();
            chipsOfferInfo.SetActive(true);
            gemsOfferInfo.SetActive(false);
        };

        Action ShowGemsDealPic = () =>
        {
            mCurrentFirstTimeDeal = Global.FirstTimeDealType.GemsDeal;

            LimitedTimeOfferPic.mainTexture = mLimitedTimeOffer_Gems.GetPicture();
            chipsOfferInfo.SetActive(false);
            gemsOfferInfo.SetActive(true);
        };
        
        // Each pass shows the lead deal, then the other one, holding each for alternateInterval
        // seconds. A deal is shown only while the account still qualifies for it and its offer has
        // been fetched.
        while (true)
        {
            if (Global.FirstTimeDealShownFirstly == Global.FirstTimeDealType.ChipsDeal)
            {
                if (LocalUserAccount.GetInstance().IsFirstTimeDeal_Chips && mLimitedTimeOffer_Chips != null)
                {
                    ShowChipsDealPic();
                    yield return new WaitForSeconds(alternateInterval);
                }
                if (LocalUserAccount.GetInstance().IsFirstTimeDeal_Gems && mLimitedTimeOffer_Gems != null)
                {
                    ShowGemsDealPic();
                    yield return new WaitForSeconds(alternateInterval);
                }
            }
            else if (Global.FirstTimeDealShownFirstly == Global.FirstTimeDealType.GemsDeal)
            {
                if (LocalUserAccount.GetInstance().IsFirstTimeDeal_Gems && mLimitedTimeOffer_Gems != null)
                {
                    ShowGemsDealPic();
                    yield return new WaitForSeconds(alternateInterval);
                }
                if (LocalUserAccount.GetInstance().IsFirstTimeDeal_Chips && mLimitedTimeOffer_Chips != null)
                {
                    ShowChipsDealPic();
                    yield return new WaitForSeconds(alternateInterval);
                }
            }
        }
    }

    private void ShowOffer(LimitedTimeOffer limitedTimeOffer)
    {
        // && binds tighter than ||, so this returns early when the offer is null, when the panel
        // is already open, or when a first-time offer is not the expected lead type and the user
        // still qualifies for the other deal. For example, if gems was shown first last time, the
        // expected type is chips, so a gems offer is skipped while IsFirstTimeDeal_Chips is true.
        if (limitedTimeOffer == null || LimitedTimeOfferPanel.activeSelf || (limitedTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Chips && GetExpectedFirstTimeDealType_ShownFirstly() != Global.FirstTimeDealType.ChipsDeal && LocalUserAccount.GetInstance().IsFirstTimeDeal_Gems || limitedTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Gems && GetExpectedFirstTimeDealType_ShownFirstly() != Global.FirstTimeDealType.GemsDeal && LocalUserAccount.GetInstance().IsFirstTimeDeal_Chips))
        {
            return;
        }
        // The previous offer's countdown is stopped before mOffer is replaced. Otherwise its
        // callback would keep writing to the labels.
        StopOffer();

        mOffer = limitedTimeOffer;

        if (limitedTimeOffer.Type != LimitedTimeOfferType.OutOfChipsDeal)
        {
            ShowDealBtn(limitedTimeOffer);
        }

        ShowLimitedTimeOfferPopupWindow();

        if (limitedTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Chips || limitedTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Gems)
        {
            // Both first-time deals swap every 5 seconds. The stop before the start keeps a single
            // copy of the picture loop running.
            float alternateInterval = 5;
            StopCoroutine("ShowChipsAndGemsDealPics");
            StartCoroutine("ShowChipsAndGemsDealPics", alternateInterval);
        }
        else
        {
            LimitedTimeOfferPic.mainTexture = mOffer.GetPicture();
        }

        // The "shown" flag and the analytics event are set only after the panel and picture are in
        // place, and the event carries the offer type in the entry-point string.
        LimitedTimeOfferManager.HasShown = true;
        GAEventHelper.PurchaseEntryPoint_Type = GAEventHelper.IAPEntryPoint.LimitedTimeOffer + "_" + mOffer.Type;
        GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase1_DialogShown, GAEventHelper.PurchaseEntryPoint_Type);
    }

    private IEnumerator SwitchDealAndEarnButtonCoroutine()
    {
        // The first pass shows the deal state. The value then flips every 5 seconds, and it is
        // sent to PreUpMenu in the "Pre" scene and to UpMenu in every other scene.
        bool bShowDeal = true;
        while (true)
        {
            if (SceneManager.CurrentScene.SceneName.Equals("Pre"))
            {
                PreUpMenu.Instance.SetDealAndButtonState(bShowDeal);
            }
            else
            {
                UpMenu.Instance.SetDealAndButtonState(bShowDeal);
            }
            bShowDeal = !bShowDeal;
            yield return new WaitForSeconds(5f);
        }
    }

    private void SwitchDealAndEarnButton()
    {
        // The toggle runs only while the deal button is active and the level is at least 5.
        // Otherwise the menu is forced back to its non-deal state.
        if (Instance.DealTimeBtn.activeSelf && LevelUpManager.GetCurrentLevelProperties().Level >= 5)
        {
            StartCoroutine("SwitchDealAndEarnButtonCoroutine");
        }
        else
        {
            StopCoroutine("SwitchDealAndEarnButtonCoroutine");
            if (SceneManager.CurrentScene.SceneName.Equals("Pre"))
            {
                PreUpMenu.Instance.SetDealAndButtonState(false);
            }
            else
            {
                UpMenu.Instance.SetDealAndButtonState(false);
            }
        }
    }

    private void ShowLimitedTimeOfferPopupWindow()
    {
        // Opening twice has no effect: the mask and the popup-manager registration happen only on
        // the first opening.
        if (!LimitedTimeOfferPanel.activeSelf)
        {
            LimitedTimeOfferPanel.SetActive(true);
            mMask.SetActive(true);
            PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
        }
    }

    private void CloseLimitedTimeOfferPopupWindow()
    {
        // Both info children are hidden so the next opening starts with neither deal visible. The
        // text and texture are cleared before UnloadAllResources.
        StopCoroutine("ShowChipsAndGemsDealPics");
        LimitedTimeOfferPanel.transform.FindChild("ChipsOfferInfo").gameObject.SetActive(false);
        LimitedTimeOfferPanel.transform.FindChild("GemsOfferInfo").gameObject.SetActive(false);
        LimitedTimeOfferPanel.SetActive(false);
        mMask.SetActive(false);
        PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);

        OfferDealTime.text = null;
        LimitedTimeOfferPic.mainTexture = null;
        LimitedTimeOfferManager.UnloadAllResources();
    }

    private void OnCountDown(TimeSpan countDownTimeSpan)
    {
        // At or below zero, the panel closes, the deal button hides, and SwitchDealAndEarnButton
        // then takes its else branch because the button is now inactive, which stops the toggle.
        if (countDownTimeSpan.TotalSeconds <= 0)
        {
            CloseLimitedTimeOfferPopupWindow();
            DealTimeBtn.SetActive(false);
            SwitchDealAndEarnButton();
            Global.IsFirstBoot = false;
        }
        else
        {
            Logger.Log("LimitedOfferHelper:: Update CountDown");
            string countDown = string.Empty;
      
            // The cast truncates, so 1.9 days shows "1 day". Below one full day, the time is shown
            // as a clock instead.
            int numDays = (int)countDownTimeSpan.TotalDays;
            if (numDays > 0)
            {
                if (numDays > 1)
                {
                    countDown = numDays + " days";
                }
                else
                {
                    countDown = numDays + " day";
                }
            }
            else
            {
                // A fraction of a second left, such as 0.5, passes the zero check but truncates to
                // 0 and shows "00:00:00".
                countDown = ConvertSecondsToTime((int)countDownTimeSpan.TotalSeconds);
            }

            if (mOffer != null && mOffer.Type != LimitedTimeOfferType.OutOfChipsDeal)
            {
                OfferDealTime.text = countDown;
            }
            DealTimeLabel.text = countDown;
        }
    }

    /// <summary>
    /// Splits seconds into zero-padded hours, minutes and seconds. For example, 3725 gives 1 hour,
    /// 2 minutes and 5 seconds, which becomes "01:02:05". Hours are not wrapped at 24, but
    /// OnCountDown only passes values under one day.
    /// </summary>
    private string ConvertSecondsToTime(int seconds)
    {
        int hours = seconds / 3600;
        int minutes = (seconds % 3600) / 60;
        int secs = seconds % 60;
        string hoursStr = string.Empty;
        string minutesStr = string.Empty;
        string secsStr = string.Empty;
        if (hours < 10)
        {
            hoursStr = "0" + hours;
        }
        else
        {
            hoursStr = hours.ToString();
        }
        if (minutes < 10)
        {
            minutesStr = "0" + minutes;
        }
        else
        {
            minutesStr = minutes.ToString();
        }
        if (secs < 10)
        {
            secsStr = "0" + secs;
        }
        else
        {
            secsStr = secs.ToString();
        }
        return string.Format("{0}:{1}:{2}", hoursStr, minutesStr, secsStr);
    }

    private void ClickHandler(GameObject button)
    {
        // Clicking the deal button fetches again rather than reopening the stored offer, so the
        // popup shows the manager's current offer.
        if (button == DealTimeBtn)
        {
            GetLimitedTimeOffer();
        }
        else if (button == OfferPanelCloseBtn)
        {
            CloseLimitedTimeOfferPopupWindow();
        }
        else if (button == GetItBtn)
        {
            // The offer bought is the deal on screen when the click happens, as tracked by the
            // alternating coroutine.
            if (mCurrentFirstTimeDeal == Global.FirstTimeDealType.ChipsDeal)
            {
                mOffer = mLimitedTimeOffer_Chips;
            }
            else if(mCurrentFirstTimeDeal == Global.FirstTimeDealType.GemsDeal)
            {
                mOffer = mLimitedTimeOffer_Gems;
            }

            string purchaseId = mOffer.PurchasePackageId;

            Action<int> buySuccessful = boughtCredits =>
            {
                // Teardown runs only when credits were actually bought. It is deferred by 0.1
                // seconds through ExecuteTimer rather than run inside the purchase callback.
                if (boughtCredits > 0)
                {
                    Action action = () =>
                    {
                        StopOffer();
                        CloseLimitedTimeOfferPopupWindow();
                        DealTimeBtn.SetActive(false);
                        SwitchDealAndEarnButton();

                        // After a first-time deal is bought, the other one is fetched if the
                        // account still qualifies for either deal.
                        if (mOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Chips || mOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Gems)
                        {
                            if (LocalUserAccount.GetInstance().IsFirstTimeDeal_Chips || LocalUserAccount.GetInstance().IsFirstTimeDeal_Gems)
                            {
                                GetLimitedTimeOffer();
                            }
                        }
                    };
                    ExecuteTimer.ExecuteAfterSeconds(0.1f, action);
                }
            };
          
            // The IDs before and after the discount are recorded for PayHelper before BuyOffer is
            // called.
            PayHelper.IAPItemIDBeforeDiscount = mOffer.PurchasePackageOfferId;
            PayHelper.IAPItemIDAfterDiscount = purchaseId;
          
            GAEventHelper.PurchaseItem_ID = purchaseId;
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase2_ItemClicked, GAEventHelper.PurchaseEntryPoint_Type);
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase2_ItemClicked, GAEventHelper.PurchaseItem_ID);
            GAEventHelper.CreateGAEvent(GAEvent.IAP.Purchase, LocalUserAccount.GetInstance().totalcurrentcredits, GAEventHelper.PurchaseItem_ID);
            
            LimitedTimeOfferManager.BuyOffer(mOffer, buySuccessful);
        }
    }

    private void RegisterListener()
    {
        UIEventListener.Get(DealTimeBtn).onClick = ClickHandler;
        UIEventListener.Get(OfferPanelCloseBtn).onClick = ClickHandler;
        UIEventListener.Get(GetItBtn).onClick = ClickHandler;
    }

    private void StopOffer()
    {
        StopCoroutine("ShowChipsAndGemsDealPics");
        if (mOffer != null)
        {
            mOffer.StopCountDown();
            // The callback is cleared so a stopped offer can no longer update labels or close the
            // panel.
            mOffer.OnCountDown = null;
        }
        // The manager's got-offer callback is cleared as well.
        LimitedTimeOfferManager.SetOnLimitedTimeOfferGotCallback(null);
    }

    void OnApplicationPause(bool paused)
    {
        // The countdown stops while paused. On resume it is fetched again, but only if the current
        // offer is not an out-of-chips deal.
        if (paused)
        {
            Logger.Log("LimitedOfferHelper::::OnApplicationPause paused = true");
            StopOffer();
        }
        else
        {
            if (mOffer != null && mOffer.Type != LimitedTimeOfferType.OutOfChipsDeal)
            {
                Logger.Log("LimitedOfferHelper::OnApplicationPause paused = false");
                GetLimitedTimeOffer();
            }
        }
    }

    void OnDestroy()
    {
        Logger.Log("LimitedOfferHelper::::OnDestroy");
        StopOffer();
    }
}
