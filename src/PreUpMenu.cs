/*
 * Drives the lobby's top menu bar: it shows the player's credits, gems, level, experience and
 * level progress, runs the countdown for the recurring bonus, and routes every button click
 * through one handler. Awake publishes the static Instance and fills in the version label. Start
 * then wires the click listeners, the networking event and the GamePlayer UI-data callback, and
 * OnDestroy removes them again. The mUI fields cache the values last drawn, so
 * OnSlotsUIDataUpdated redraws only when the account has changed. Collecting the bonus credits the
 * account, stamps the collection time and restarts the countdown coroutine, which reads that
 * stamp.
 */
using System;
using System.Collections;
using UnityEngine;

public class PreUpMenu : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Points to whichever PreUpMenu ran Awake most recently.
    /// </summary>
    public static PreUpMenu Instance;

    public bool isClickDaliyBonce = true;

    public GameObject Levels;
    public GameObject mySetting;
    public GameObject mySettingWindow;
    public GameObject myInboxBtn;
    public GameObject mySocialBtn;
    public GameObject myAboutBtn;
    public GameObject mySoundSwitchBtn;
    public GameObject mySocialWindow;
    public GameObject mySocialCloseBtn;
    public GameObject profilePicture;
    public GameObject EarnButton;
    public GameObject myDealBtn;
    public GameObject myAboutWindow;
    public GameObject myAboutCloseBtn;
    public GameObject myUploadLogBtn;
    public bool isShowDaliyBonce;
    public GameObject myBuyCoin;

    public UIProgressBar myExpBar;
    public UILabel myGradeTxt;
    public UILabel myCoinTxt;
    public UILabel myExpTxt;
    public UILabel myGemsTxt;

    public GameObject Coin;
    public GameObject Gem;
    public GameObject DailyBonusTree;
    public GameObject CollectBonusBtn;
    public GameObject DailyBonusCountDown;
    public GameObject DailyBonusTime;
    public AudioListener PreAudioListener;
    public UILabel myName;
    public UILabel myTotalCredits;
    public UILabel myGrade;
    public UISprite mySocialWindowBg;
    #endregion

    #region Properties
    private bool syncRemoteFinished;
    private bool firstSync;
    private bool readyToUpdateUI;
    /// <summary>
    /// The values last written to the labels by the Show methods; OnSlotsUIDataUpdated compares
    /// them with the account to decide whether to redraw.
    /// </summary>
    private int mUITotalCurrentCredits;
    private int mUICurrentGrade;
    private int mUITotalSpinedCredits;
    private int mUICurrentGems;
    private bool isFirstLoading = true;
    private bool mAreControllsEnabled = true;
    #endregion

    #region Unity Events
    private void Awake()
    {
        Instance = this;

        // Looks up the "Panel" child of the about window and then its "versionInfo" child; both
        // must exist or the chained calls fail.
        myAboutWindow.transform.FindChild("Panel").gameObject.transform.FindChild("versionInfo").gameObject.GetComponent<UILabel>().text = "Version : " + Global.Version.AppVersion;
    }
    /// <summary>
    /// Static, so it keeps its value across menu instances: Update copies Global.getUpdatedAt into
    /// Global.CurrentTime once it is non-null, then stops checking until something sets this back
    /// to true.
    /// </summary>
    public static bool isShouldUpdateTime = true;
    private void Start()
    {
        RegistListener();

        SoundManager.Instance.PlayBackgroundMusic();

        // Stores the coin and gem icon positions in Global on the next update; CollectDailyBonus
        // uses UpMenuCoinPosition as the end point of its coin flight.
        ExecuteTimer.ExecuteForNextUpdate(() =>
        {
            Global.UpMenuCoinPosition = UIRootPosition.GetWolrdUIRootPositionByGameObject(Coin);
            Global.UpMenuGemPosition = UIRootPosition.GetWolrdUIRootPositionByGameObject(Gem);
        });

        CheckDailyBonus();

        // The log-upload button is shown only when a Logger exists with logging on and the build
        // is not the web player.
        if (Logger.Instance != null && Logger.Instance.OpenLog && !Global.IsWebPlayer)
        {
            myUploadLogBtn.SetActive(true);
        }

        NetworkingHelper.OnNetworkingEvent += OnNetworkingEvent;

        ShowUserData();

        // Plain assignment, so it replaces any other handler on this callback; OnDestroy sets it
        // back to null.
        GamePlayer.OnSlotsUIDataUpdated = OnSlotsUIDataUpdated;

        if (Global.IsWebPlayer)
        {
            // Web player layout: moves the social window background to y = -442 (z becomes 0 with
            // the two-argument Vector3) and sets its height to 502.
            mySocialWindowBg.transform.localPosition = new Vector3(mySocialWindowBg.transform.localPosition.x, -442);
            mySocialWindowBg.height = 502;
        }

        myName.text = LocalUserAccount.GetInstance().username;
    }
    /// <summary>
    /// After a logout the account's bonus timestamp may differ, so the bonus display is rebuilt.
    /// </summary>
    private void OnNetworkingEvent(NetworkingEvent networkingEvent)
    {
        switch (networkingEvent)
        {
            case NetworkingEvent.User_Logout:
                {
                    CheckDailyBonus();
                }
                break;
        }
    }

    private void Update()
    {
        if (isShouldUpdateTime)
        {
            if (Global.getUpdatedAt != null)
            {
                Global.CurrentTime = Convert.ToDateTime(Global.getUpdatedAt);
                isShouldUpdateTime = false;
            }
        }
    }

    public void OnDestroy()
    {
        GamePlayer.OnSlotsUIDataUpdated = null;
        NetworkingHelper.OnNetworkingEvent -= OnNetworkingEvent;
        // The coin flight started in CollectDailyBonus ends by calling CheckDailyBonus on this
        // component, so running flights are stopped when the menu goes away.
        FlyAnimation.Instance.StopAllCoinFlyAnimations();
    }

    private void OnSlotsUIDataUpdated()
    {
        // Redraws only if the credits, spun credits, level or gems in the account differ from the
        // cached values last shown.
        if (mUITotalCurrentCredits != LocalUserAccount.GetInstance().totalcurrentcredits ||
            mUITotalSpinedCredits != LocalUserAccount.GetInstance().totalspinedcredits ||
            mUICurrentGrade != LocalUserAccount.GetInstance().currentlevel ||
            mUICurrentGems != LocalUserAccount.GetInstance().totalcurrentgems)
        {
            ShowUserData();
        }
    }
    #endregion


    #region UI Functions
    /// <summary>
    /// Exactly one of the deal button and the earn button is active, and the one being shown has
    /// its UIButton state reset to Normal.
    /// </summary>
    public void SetDealAndButtonState(bool bShowDealBtn)
    {
        if (bShowDealBtn)
        {
            myDealBtn.SetActive(true);
            myDealBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            EarnButton.SetActive(false);
        }
        else
        {
            myDealBtn.SetActive(false);
            EarnButton.SetActive(true);
            EarnButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        }
    }
    public void CheckDailyBonus()
    {
        // Stopping by name before starting again keeps a single countdown running; StopCoroutine
        // with a string stops only coroutines started with the string overload, which is why both
        // calls use the name.
        StopCoroutine("StartGetDailyBonus");
        StartCoroutine("StartGetDailyBonus");
    }
    private IEnumerator StartGetDailyBonus()
    {
        UILabel dailyBonusLabel = DailyBonusTime.GetComponent<UILabel>();
        // The bonus is ready if it was never collected (default DateTime) or if at least 4 hours
        // have passed in UTC; for example, collected at 10:00 and now 14:30 gives 4.5 hours, so it
        // is ready.
        if (LocalUserAccount.GetInstance().getDailyBonusTime == default(DateTime) || (DateTime.UtcNow - LocalUserAccount.GetInstance().getDailyBonusTime).TotalHours >= 4)
        {
            Logger.Log("Special bonus ready, display special bonus");
            DailyBonusCountDown.SetActive(false);
            DailyBonusTree.SetActive(true);
            DailyBonusTree.GetComponent<BoxCollider>().enabled = true;
            CollectBonusBtn.GetComponent<BoxCollider>().enabled = true;

            // The first collection is worth 1000 chips and later ones the current level's
            // HourlyBonus, the same amounts that CollectDailyBonus credits.
            var bonusChips = LocalUserAccount.GetInstance().getDailyBonusTime == default(DateTime) ? 1000 : LevelUpManager.GetCurrentLevelProperties().HourlyBonus;
            DailyBonusTree.transform.FindChild("BonusChips").GetComponent<UILabel>().text = bonusChips.ConvertToStringWithComma();
        }
        else
        {
            CollectBonusBtn.GetComponent<BoxCollider>().enabled = false;
            while (true)
            {
                TimeSpan dailyBonusOverTime = DateTime.UtcNow - LocalUserAccount.GetInstance().getDailyBonusTime;
                // Rebuilding the span from Hours, Minutes and Seconds drops days and fractions of
                // a second, so 1:23:45.678 becomes 1:23:45 and the countdown shows 4:00:00 -
                // 1:23:45 = 02:36:15.
                dailyBonusOverTime = new TimeSpan(dailyBonusOverTime.Hours, dailyBonusOverTime.Minutes, dailyBonusOverTime.Seconds);
                TimeSpan intervalTime = new TimeSpan(4, 0, 0);
                // Once more than 4 hours have passed during the countdown, the tree is shown and
                // the coroutine ends.
                if (dailyBonusOverTime > intervalTime)
                {
                    //Display special bonus
                    DailyBonusCountDown.SetActive(false);
                    DailyBonusTree.SetActive(true);
                    DailyBonusTree.GetComponent<BoxCollider>().enabled = true;
                    CollectBonusBtn.GetComponent<BoxCollider>().enabled = true;
                    yield break;
                }
                else
                {
                    // A negative elapsed time, meaning the stored stamp lies in the future, shows
                    // the full 4 hours instead of a value above 4.
                    TimeSpan countDownTime = dailyBonusOverTime.TotalHours < 0 ? intervalTime : intervalTime - dailyBonusOverTime;
                    // Covers exactly 4:00:00 elapsed, which the strict greater-than above lets
                    // through, giving a zero countdown.
                    if (countDownTime.TotalSeconds <= 0)
                    {
                        //Display special bonus  
                        DailyBonusCountDown.SetActive(false);
                        DailyBonusTree.SetActive(true);
                        DailyBonusTree.GetComponent<BoxCollider>().enabled = true;
                        CollectBonusBtn.GetComponent<BoxCollider>().enabled = true;
                        yield break;
                    }
                    // TimeSpan.ToString gives hh:mm:ss here, such as "02:36:15".
                    dailyBonusLabel.text = countDownTime.ToString();
                    DailyBonusCountDown.SetActive(true);
                    DailyBonusTree.SetActive(false);
                }
                // The label is refreshed once a second until one of the yield break branches ends
                // the loop.
                yield return new WaitForSeconds(1f);
            }
        }
    }

    public void ShowCurrentLevel(int currentGrade)
    {
        mUICurrentGrade = currentGrade;
        // Levels above 100 show "Max" and fill the bar; ShowUserData sets progress before level,
        // so this fill overrides the progress value.
        if (currentGrade > 100)
        {
            myGradeTxt.text = "Max";
            myGrade.text = "Level Max";
            myExpBar.gameObject.GetComponent<UISlider>().value = 1f;
        }
        else
        {
            myGradeTxt.text = currentGrade.ToString();
            myGrade.text = "Level " + currentGrade;
        }
    }
    public void ShowLevelUpProgress(float progressValue)
    {
        myExpBar.gameObject.GetComponent<UISlider>().value = progressValue;
    }
    /// <summary>
    /// Caches the value for OnSlotsUIDataUpdated, then writes the same formatted text to the
    /// top-bar coin label and, with a "$" prefix, to the social window total.
    /// </summary>
    public void ShowCurrentCredits(int currentCredits)
    {
        mUITotalCurrentCredits = currentCredits;

        string ConvertedCurrentTokens = Global.ConvertToStringWithComma(currentCredits);
        myCoinTxt.text = ConvertedCurrentTokens;
        myTotalCredits.text = "$" + ConvertedCurrentTokens;
    }
    private void ShowTotalGems(int totalCurrentGems)
    {
        mUICurrentGems = totalCurrentGems;
        myGemsTxt.text = totalCurrentGems.ConvertToStringWithComma();
    }

    void CollectDailyBonus()
    {
        // Both colliders are turned off first so a second tap cannot collect again while the coins
        // are flying; CheckDailyBonus in the completion callback decides what to show next.
        CollectBonusBtn.GetComponent<BoxCollider>().enabled = false;
        DailyBonusTree.GetComponent<BoxCollider>().enabled = false;
        // Must be read before the timestamp is overwritten below, or the first-time 1000-chip case
        // could never be detected.
        bool isFirstTimeGetBonus = LocalUserAccount.GetInstance().getDailyBonusTime == default(DateTime);
        if (isFirstTimeGetBonus)
        {
            GamePlayer.Instance.AddBonusCreditsToAccount(1000, false);
        }
        else
        {
            GamePlayer.Instance.AddBonusCreditsToAccount(LevelUpManager.GetCurrentLevelProperties().HourlyBonus, false);
        }

        
        // Stamped in UTC to match the DateTime.UtcNow comparisons in StartGetDailyBonus.
        LocalUserAccount.GetInstance().getDailyBonusTime = DateTime.UtcNow;

        // When the flight ends, refreshes the UI data, which leads to OnSlotsUIDataUpdated, and
        // restarts the bonus check, which now finds less than 4 hours passed and starts the
        // countdown.
        Action oncomplete = () =>
        {
            GamePlayer.UpdateSlotsUIData();
            CheckDailyBonus();
        };

        Vector2 startPosition = UIRootPosition.GetWolrdUIRootPositionByGameObject(DailyBonusTree);
        Vector2 endPosition = Global.UpMenuCoinPosition;
        FlyAnimation.Instance.PlayCoinFlyAnimation(startPosition, endPosition, 1, 5, oncomplete);
    }

    /// <summary>
    /// Blocks input by turning off the colliders of the settings, earn and collect buttons, the
    /// profile picture, the deal timer button and the level list.
    /// </summary>
    public void SetControlsDisabled()
    {
        mAreControllsEnabled = false;
        mySetting.gameObject.GetComponent<BoxCollider>().enabled = false;
        EarnButton.GetComponent<BoxCollider>().enabled = false;
        CollectBonusBtn.GetComponent<BoxCollider>().enabled = false;
        MainUI.Instance.ProfilePicture.gameObject.GetComponent<BoxCollider>().enabled = false;
        LimitedOfferHelper.Instance.DealTimeBtn.GetComponent<BoxCollider>().enabled = false;
        SetLevelsBoxColliderDisabled();
    }

    public void SetControlsEnabled()
    {
        mAreControllsEnabled = true;
        mySetting.gameObject.GetComponent<BoxCollider>().enabled = true;
        myBuyCoin.gameObject.GetComponent<BoxCollider>().enabled = true;
        EarnButton.GetComponent<BoxCollider>().enabled = true;
        CollectBonusBtn.GetComponent<BoxCollider>().enabled = true;
        MainUI.Instance.ProfilePicture.gameObject.GetComponent<BoxCollider>().enabled = true;
        LimitedOfferHelper.Instance.DealTimeBtn.GetComponent<BoxCollider>().enabled = true;
        SetLevelsBoxColliderEnabled();
    }
    /// <summary>
    /// Turns on the scroll arrows, the Levels container and each direct child's collider; every
    /// child is expected to carry a BoxCollider.
    /// </summary>
    private void SetLevelsBoxColliderEnabled()
    {
        PreScrollView.Instance.LeftIndication.GetComponent<BoxCollider>().enabled = true;
        PreScrollView.Instance.RightIndication.GetComponent<BoxCollider>().enabled = true;

        Levels.gameObject.GetComponent<BoxCollider>().enabled = true;
        for (int i = 0; i < Levels.transform.childCount; i++)
        {
            GameObject child = Levels.transform.GetChild(i).gameObject;
            if (child != null)
            {
                child.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
    private void SetLevelsBoxColliderDisabled()
    {
        PreScrollView.Instance.LeftIndication.GetComponent<BoxCollider>().enabled = false;
        PreScrollView.Instance.RightIndication.GetComponent<BoxCollider>().enabled = false;

        Levels.gameObject.GetComponent<BoxCollider>().enabled = false;
        for (int i = 0; i < Levels.transform.childCount; i++)
        {
            GameObject child = Levels.transform.GetChild(i).gameObject;
            if (child != null)
            {
                child.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    #endregion

    #region UI Event Functions
    private void ClickHandler(GameObject button)
    {
        // Any click other than on the settings button closes the settings window first, so it
        // behaves like a dropdown.
        if (button != mySetting)
        {
            CloseSettingMenu();
        }


        if (button == CollectBonusBtn || button == DailyBonusTree)
        {
            CollectDailyBonus();
            GAEventHelper.CreateGAEvent(GAEvent.Behaviour.GetDailyBonus);
        }
        else if (button == mySetting)
        {
            if (mySettingWindow.activeSelf)
            {
                CloseSettingMenu();
            }
            else
            {
                ShowSettingMenu();
            }
            // Makes the sound checkbox sprite match the stored SoundOn flag each time settings is
            // toggled.
            if (LocalUserAccount.GetInstance().SoundOn == false)
            {
                mySoundSwitchBtn.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Null";
            }
            else
            {
                mySoundSwitchBtn.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Pressed";
            }
        }
        else if (button == myInboxBtn)
        {
            mySettingWindow.SetActive(false);
            InboxUIManager.Instance.ShowInboxPanel();
        }
        else if (button == mySocialBtn)
        {
            ShowSocialPopupWindow(LocalUserAccount.GetInstance().fullname);
        }
        else if (button == myDealBtn)
        {
            LimitedOfferHelper.Instance.GetLimitedTimeOffer();
        }
        else if (button == myAboutBtn)
        {
            ShowAboutPopupWindow();
        }
        else if (button == myAboutCloseBtn)
        {
            CloseAboutPopupWindow();
        }
        else if (button == myUploadLogBtn)
        {
            // The upload button shows "Uploading..." and its collider stays off until the upload
            // task's continuation re-enables it, so a second upload cannot start meanwhile.
            var uploadLabel = myUploadLogBtn.GetComponentInChildren<UILabel>();
            var uiSprite = myUploadLogBtn.GetComponent<UISprite>();
            uploadLabel.text = "Uploading...";
            uiSprite.spriteName = "Universal_Red_button";
            myUploadLogBtn.GetComponent<BoxCollider>().enabled = false;
            Logger.UploadAllLogsAsync().ContinueWith((t) =>
            {
                uploadLabel.text = "Uploaded";
                uiSprite.spriteName = "Universal_Green_button";
                myUploadLogBtn.GetComponent<BoxCollider>().enabled = true;
            });
        }
        else if (button == mySoundSwitchBtn)
        {
            // The checkbox sprite flips between its two names, SoundOn is flipped and saved
            // through SyncLocalUserAccount, and background music follows the new value.
            if (button.gameObject.GetComponent<UIButton>().normalSprite == "Settings_Checkbox_Pressed")
            {
                button.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Null";
            }
            else if (button.gameObject.GetComponent<UIButton>().normalSprite == "Settings_Checkbox_Null")
            {
                button.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Pressed";
            }
            LocalUserAccount.GetInstance().SoundOn = !LocalUserAccount.GetInstance().SoundOn;
            LocalUserAccount.GetInstance().SyncLocalUserAccount();
            if (LocalUserAccount.GetInstance().SoundOn)
            {
                SoundManager.Instance.PlayBackgroundMusic();
            }
            else
            {
                SoundManager.Instance.StopBackgroundMusic();
            }
        }
        else if (button == mySocialCloseBtn)
        {
            CloseSocialMenu();
        }
        else if (button == myBuyCoin)
        {
            // The buy-coin button and the coin icon open the same chips shop; the gem icon opens
            // the gems shop.
            PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseFirstLevelItem.BuyChips, GAEventHelper.IAPEntryPoint.UserClick, PurchaseManager.PurchaseSecondLevelItem.Weapon);
        }
        else if (button == EarnButton)
        {
            // The invite entry point is recorded before the panel opens.
            GAEventHelper.InviteEntryPoint_Type = GAEventHelper.InviteEntryPoint.UserClick.ToString();
            InviteFriendUIManager.Instance.ShowInviteFriendPanel(null);
        }
        else if (button == Coin)
        {
            PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseFirstLevelItem.BuyChips, GAEventHelper.IAPEntryPoint.UserClick, PurchaseManager.PurchaseSecondLevelItem.Weapon);
        }
        else if (button == Gem)
        {
            PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseFirstLevelItem.BuyGems, GAEventHelper.IAPEntryPoint.UserClick, PurchaseManager.PurchaseSecondLevelItem.Weapon);
        }
    }

    /// <summary>
    /// The about and social popups are registered with PopupWindowManager as type None, and their
    /// close methods mirror this.
    /// </summary>
    private void ShowAboutPopupWindow()
    {
        myAboutWindow.gameObject.SetActive(true);
        PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
    }

    private void CloseAboutPopupWindow()
    {
        myAboutWindow.gameObject.SetActive(false);
        PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
    }

    public void ShowSocialPopupWindow(string userName)
    {
        mySocialWindow.gameObject.SetActive(true);
        // A null name falls back to "User Name"; the total repeats the coin label text, already
        // formatted by ShowCurrentCredits.
        myName.text = userName ?? "User Name";
        myTotalCredits.text = "$" + myCoinTxt.text;
        PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
    }

    public void CloseSocialMenu()
    {
        mySocialWindow.gameObject.SetActive(false);
        PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
    }

    public void ShowSettingMenu()
    {
        mySettingWindow.gameObject.SetActive(true);
    }

    public void CloseSettingMenu()
    {
        mySettingWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every clickable object routes to ClickHandler, which tells them apart by reference;
    /// assigning onClick replaces any earlier delegate on that listener.
    /// </summary>
    private void RegistListener()
    {
        UIEventListener.Get(mySetting).onClick = ClickHandler;
        UIEventListener.Get(myInboxBtn).onClick = ClickHandler;
        UIEventListener.Get(mySocialBtn).onClick = ClickHandler;
        UIEventListener.Get(myAboutBtn).onClick = ClickHandler;
        UIEventListener.Get(myAboutCloseBtn).onClick = ClickHandler;
        UIEventListener.Get(myUploadLogBtn).onClick = ClickHandler;
        UIEventListener.Get(mySoundSwitchBtn).onClick = ClickHandler;
        UIEventListener.Get(mySocialCloseBtn).onClick = ClickHandler;
        UIEventListener.Get(myBuyCoin).onClick = ClickHandler;
        UIEventListener.Get(CollectBonusBtn).onClick = ClickHandler;
        UIEventListener.Get(DailyBonusTree).onClick = ClickHandler;
        UIEventListener.Get(EarnButton).onClick = ClickHandler;
        UIEventListener.Get(myDealBtn).onClick = ClickHandler;
        UIEventListener.Get(Coin).onClick = ClickHandler;
        UIEventListener.Get(Gem).onClick = ClickHandler;
    }
    #endregion

    #region Property Functions

    /// <summary>
    /// Each Show call updates its mUI cache as well as its label; progress must come before level
    /// so the maximum-level bar fill wins.
    /// </summary>
    public void ShowUserData()
    {
        ShowSpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits());
        ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());
        ShowLevelUpProgress(LevelUpManager.GetCurrentLevelProperties().Progress);
        ShowCurrentLevel(LevelUpManager.GetCurrentLevelProperties().Level);
        ShowTotalGems(GamePlayer.Instance.GetTotalCurrentGems());

        MainUI.Instance.UpdateLevelStatus();
    }

    private void ShowSpinedCredits(int spinedCredits)
    {
        mUITotalSpinedCredits = spinedCredits;

        var spinedCreditsString = Global.ConvertToStringWithComma(spinedCredits);

        // Shows the spun-credit total over the experience needed for the next level, joined by " /
        // ".
        myExpTxt.text = spinedCreditsString + " / " + Global.ConvertToStringWithComma(LevelUpManager.GetCurrentLevelProperties().ExperienceToNextLevel);
    }
    #endregion
}
