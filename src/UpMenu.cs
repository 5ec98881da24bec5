/*
 * Drives the top menu bar of the slot screens: coin, gem, level and experience readouts, the
 * profile picture, and the settings, social and about windows with their buttons. Awake publishes
 * the static Instance and fills the version label. Start hooks this object into callbacks on User,
 * LevelUpManager, NetworkingHelper and GamePlayer, wires NGUI click listeners and draws the
 * current data; OnDestroy unhooks the same callbacks. The private mUI* fields cache what is on
 * screen, so OnSlotsUIDataUpdated can skip redraws when LocalUserAccount has not changed. Counter
 * animations run as coroutines started and stopped by string name, so those names must match the
 * method names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpMenu : MonoBehaviour
{
	public GameObject mySetting;
	public GameObject myBackBtn;
	public GameObject mySettingWindow;
	public GameObject myInboxBtn;
	public GameObject mySocialBtn;
	public GameObject myAboutBtn;
	public GameObject mySoundSwitchBtn;
	public GameObject myDealBtn;

	public UIProgressBar myExpBar;
	public UILabel myExpTxt;
	public UILabel myLevelTxt;
	public UILabel myCoinTxt;
	public UILabel myGemsTxt;

	public GameObject Coin;
	public GameObject Gem;
	public UISprite ProfilePicture;
	public UISprite SocialProfilePicture;
	public GameObject mySocialWindow;
	public GameObject mySocialCloseBtn;
	public GameObject fbLogoutBtn;
	public UISprite ProfileBg;
	public UILabel myName;
	public UILabel myGrade;
	public UILabel myTotalCredits;
	public GameObject EarnButton;

	public GameObject myAboutWindow;
	public GameObject myAboutCloseBtn;

	public GameObject myBuyCoin;

	/// <summary>
	/// Each mUI* field is written only by the matching Show* method and read only by
	/// OnSlotsUIDataUpdated to detect changes.
	/// </summary>
	private int mUITotalCurrentCredits;
    private int mUICurrentGrade;
    private int mUITotalSpinedCredits;
    private int mUICurrentGems;
    /// <summary>
    /// Experience target last read from LevelUpManager; ShowSpinedCredits reuses it when asked not
    /// to read a fresh target.
    /// </summary>
    private int mLatestLevelUpExp;

    public static UpMenu Instance = null;

    void Awake()
    {
        Instance = this;

        // The About window must contain a child "Panel" with a child "versionInfo" holding a
        // UILabel; if either is missing, Awake throws.
        myAboutWindow
            .transform
            .FindChild("Panel")
            .transform
            .FindChild("versionInfo")
            .gameObject
            .GetComponent<UILabel>()
            .text = "Version : " + Global.Version.AppVersion;
    }

	void Start ()
	{
	    // Plain assignment replaces any handler already set, unlike the += subscription used for
	    // level-up events.
	    User.OnLocalFacebookUserPictureGot = UpdateUserPicture;

		// Called once directly so the experience bar and level show correct values before the
		// first level-up event arrives.
		OnLevelUpEvent(LevelUpManager.GetCurrentLevelProperties());
		LevelUpManager.OnLevelUpEvent += OnLevelUpEvent;

        // Web player layout: a taller profile background moved to y = -192 (the two-argument
        // Vector3 leaves z at 0), with the logout button hidden.
        if (Global.IsWebPlayer)
        {
            ProfileBg.height = 516;
            ProfileBg.transform.localPosition = new Vector3(
                ProfileBg.transform.localPosition.x,
                -192
            );

            fbLogoutBtn.SetActive(false);
        }

        UpdateUserPicture();
        NetworkingHelper.OnNetworkingEvent += OnFacebookEvent;
		RegistListener();

		// Shows the first-login popup only when a user is already logged in and the account is
		// flagged as a first Facebook login.
		if (User.IsLogined)
		{
                if (LocalUserAccount.GetInstance().IsFirstLoginFacebook)
                {
                    PopupWindowManager.Instance.ShowFirstLoginPopupWindow();                    
                }
        }
		GamePlayer.OnSlotsUIDataUpdated = OnSlotsUIDataUpdated;
		showUserData ();
	}

    /// <summary>
    /// Ignores its argument and re-reads the current level properties, so the shown values match
    /// LevelUpManager at the moment of the call.
    /// </summary>
    void OnLevelUpEvent(LevelProperties levelProperties)
    {
        // before updating level, spined credits will be even bet num, b/c exp tie with even bet num - CheckIfCouldLevelUp, 
        // we don't want to show this even num, just show last exp num until ont lineup reset event
		ShowSpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits(), true);

        ShowLevelUpProgress(LevelUpManager.GetCurrentLevelProperties().Progress);
        ShowCurrentLevel(LevelUpManager.GetCurrentLevelProperties().Level);
    }
    
	void OnSlotsUIDataUpdated()
	{
        // Redraws only when at least one of the four cached values differs from LocalUserAccount;
        // if nothing changed, no UI work is done.
        if (mUITotalCurrentCredits != LocalUserAccount.GetInstance().totalcurrentcredits ||
        mUITotalSpinedCredits != LocalUserAccount.GetInstance().totalspinedcredits ||
        mUICurrentGrade != LocalUserAccount.GetInstance().currentlevel ||
        mUICurrentGems != LocalUserAccount.GetInstance().totalcurrentgems)
        {
            // A change in spun credits goes through LevelUpManager.InvokeLevelUpEvent before the
            // full redraw below.
            if (mUITotalSpinedCredits != LocalUserAccount.GetInstance().totalspinedcredits)
            {
                LevelUpManager.InvokeLevelUpEvent();
            }

            // A gem change refreshes the data in the out-of-gems, out-of-tricks and out-of-weapons
            // popups so they show the new balance.
            if (mUICurrentGems != LocalUserAccount.GetInstance().totalcurrentgems)
            {
                LockWheelsManager.Instance.RefreshOutOfGemsPopupData();
                PuppyTricksHelper.Instance.RefreshOutOfTricksPopupData();
                StrikeBackHelper.Instance.RefreshOutOfWeaponsPopupData();
            }

            // showUserData goes through the Show* methods, which store the new values in the
            // caches, so the next call compares against what is now displayed.
            showUserData();
        }
	}

    /// <summary>
    /// Reacts to four Facebook events and ignores every other NetworkingEvent value.
    /// </summary>
    void OnFacebookEvent(NetworkingEvent facebookEvent)
    {
        switch (facebookEvent)
        {
            case NetworkingEvent.FB_LoginSuccess:
                UpdateUserPicture();
                // Clears the earn-window guard so the Earn button can open the invite panel again
                // after login.
                AllowToOpenEarnWin();
                break;
            case NetworkingEvent.FB_GetUserProfileSuccess:
                myName.text = FacebookUserProfile.UserFullName;
                break;
            case NetworkingEvent.FB_LoginFailed:
            case NetworkingEvent.FB_LoginCanceled:
                // Closes the login waiting popup on failure or cancel, and clears the earn-window
                // guard.
                PopupWindowManager.Instance.CloseNormalPopupWindow();
                AllowToOpenEarnWin();
                break;
            case NetworkingEvent.FB_GetPictureSuccess:
                UpdateUserPicture();
                break;
        }
    }

	void Update ()
    {
	
	}

	public void OnDestroy()
	{
	    // Clears the assigned callbacks and removes the two event subscriptions made in Start.
	    GamePlayer.OnSlotsUIDataUpdated = null;
	    User.OnLocalFacebookUserPictureGot = null;
		LevelUpManager.OnLevelUpEvent -= OnLevelUpEvent;
		NetworkingHelper.OnNetworkingEvent -= OnFacebookEvent;
	}
	
	/// <summary>
	/// On a true result, closes the waiting popup; the first-login popup appears only in the
	/// "MainGame" or "Pre" scenes. A false result does nothing here.
	/// </summary>
	void OnLogined(MyTask<bool> t)
	{
		if (t.Result)
		{
			PopupWindowManager.Instance.CloseNormalPopupWindow();

                if (LocalUserAccount.GetInstance().IsFirstLoginFacebook)
                {
                    if (SceneManager.TargetScene.SceneName.Equals("MainGame") ||
                        SceneManager.TargetScene.SceneName.Equals("Pre"))
                    {
                        PopupWindowManager.Instance.ShowFirstLoginPopupWindow();
                    }                
                }
		}
	}
	
	private void UpdateUserPicture()
    {
        UpdateUserPicture(ProfilePicture);
        UpdateUserPicture(SocialProfilePicture);
	}

    /// <summary>
    /// Adds a UITexture sized to the sprite if none exists, then chooses one of three cases. Logged
    /// in but no picture: anonymous sprite. Picture present: the texture with an empty sprite name.
    /// Otherwise: the login prompt sprite. The first test runs first, so being logged in with no
    /// picture yet always shows the anonymous sprite.
    /// </summary>
    private void UpdateUserPicture(UISprite uiSprite)
    {
        UITexture uiTexture = uiSprite.gameObject.GetComponent<UITexture>();
        if (uiTexture == null)
        {
            uiTexture = uiSprite.gameObject.AddComponent<UITexture>();
            uiTexture.width = uiSprite.width;
            uiTexture.height = uiSprite.height;
        }

        if (FacebookUserProfile.PictureTexture2D == null && FacebookHelper.IsFacebookLogined)
        {
            uiSprite.spriteName = "FacebookAnonymousPic";
            uiTexture.mainTexture = null;
        }
        else if (FacebookUserProfile.PictureTexture2D != null)
        {
            uiSprite.spriteName = string.Empty;
            uiTexture.mainTexture = FacebookUserProfile.PictureTexture2D;
        }
        else
        {
            uiSprite.spriteName = "FB_Avatar_Login";
            uiTexture.mainTexture = null;
        }
    }
	
	/// <summary>
	/// Refreshes every readout and, through the Show* methods, every UI cache field.
	/// </summary>
	public void showUserData()
    {
		// before updating level, spined credits will be even bet num, b/c exp tie with even bet num - CheckIfCouldLevelUp, 
		// we don't want to show this even num, just show last exp num until ont lineup reset event
		ShowSpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits(), true);           
		ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());
		// Progress is set before the level, so at levels above 100 ShowCurrentLevel then forces
		// the bar to 1.
		ShowLevelUpProgress(LevelUpManager.GetCurrentLevelProperties().Progress);
		ShowCurrentLevel(LevelUpManager.GetCurrentLevelProperties().Level);
        ShowTotalGems(GamePlayer.Instance.GetTotalCurrentGems());
	}
	
	public void showLoggedOut() {
		UpdateUserPicture();
		showUserData();
	}	

    public void updateTotalCredits(int currentTotalWin) {
		myCoinTxt.text = currentTotalWin + "";	
	}
	
	/// <summary>
	/// Restarts the experience count-up from zero, with 500 as the animation duration in
	/// milliseconds.
	/// </summary>
	public void ShowTotalSpinedCreditsAnimationly() {
		StopCoroutine("ExpTxtAnim");
		StartCoroutine("ExpTxtAnim", 500);
	}

	/// <summary>
	/// Levels above 100 show "Max", and the experience slider is pinned full.
	/// </summary>
	public void ShowCurrentLevel(int currentGrade) {
		mUICurrentGrade = currentGrade;
        if (currentGrade > 100) {
            myLevelTxt.text = "Max";
            myGrade.text = "Level Max";
			myExpBar.gameObject.GetComponent<UISlider>().value = 1;
        } else {
            myLevelTxt.text = currentGrade.ToString();
            myGrade.text = "Level " + currentGrade;
        }
    }

	public void ShowLevelUpProgress(float progressValue) {
	    myExpBar.gameObject.GetComponent<UISlider>().value = progressValue;
	}

	/// <summary>
	/// The same formatted string goes to the top bar and, with a "$" prefix, to the social window
	/// total.
	/// </summary>
	public void ShowCurrentCredits(int currentCredits) {
		mUITotalCurrentCredits = currentCredits;
		string strCurrentCredits = Global.ConvertToStringWithComma(currentCredits);
		myCoinTxt.text = strCurrentCredits;
		myTotalCredits.text = "$" + strCurrentCredits;
	}
	
	/// <summary>
	/// With bShowNextLevelExp true, the label is "&lt;spun&gt; / &lt;target&gt;" and the target is
	/// cached in mLatestLevelUpExp; with false, the cached target is reused. Every caller in this
	/// class passes true or uses the default.
	/// </summary>
	public void ShowSpinedCredits(int spinedCredits, bool bShowNextLevelExp = true) {
		mUITotalSpinedCredits = spinedCredits;
		string strSpinedCredits = Global.ConvertToStringWithComma(spinedCredits);

	    if (bShowNextLevelExp)
	    {
            myExpTxt.text = strSpinedCredits +
                " / " +
                Global.ConvertToStringWithComma(LevelUpManager.GetCurrentLevelProperties().ExperienceToNextLevel);

	        mLatestLevelUpExp = LevelUpManager.GetCurrentLevelProperties().ExperienceToNextLevel;
	    }
        else
        {
            myExpTxt.text = strSpinedCredits + " / " + Global.ConvertToStringWithComma(mLatestLevelUpExp);
        }
	}
    
    public void ShowTotalGems(int totalCurrentGems)
    {
        mUICurrentGems = totalCurrentGems;
        myGemsTxt.text = Global.ConvertToStringWithComma(totalCurrentGems);
    }
	
	/// <summary>
	/// Shows exactly one of the Deal and Earn buttons and sets the visible one's UIButton state to
	/// Normal.
	/// </summary>
	public void SetDealAndButtonState (bool bShowDealBtn)
	{
		if(bShowDealBtn)
		{
			myDealBtn.SetActive(true);
			myDealBtn.GetComponent <UIButton>().state = UIButtonColor.State.Normal;
			EarnButton.SetActive(false);
		}

		else
		{
			myDealBtn.SetActive(false);
			EarnButton.SetActive(true);
			EarnButton.GetComponent <UIButton>().state = UIButtonColor.State.Normal; 
		}
	}

	/// <summary>
	/// Blocks clicks by disabling colliders; the friends panel button is skipped in the "FeedPuppy"
	/// scene or when FriendsUIManager has no instance.
	/// </summary>
	public void SetControlsDisabled ()
	{
		mySetting.gameObject.GetComponent <BoxCollider>().enabled = false;
		ProfilePicture.gameObject.GetComponent <BoxCollider>().enabled = false;

        if (!SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
        {
            if (FriendsUIManager.Instance != null)
            {
                FriendsUIManager.Instance.FriendsPanelButton.GetComponent<BoxCollider>().enabled = false;
            }
        }

		EarnButton.GetComponent <BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Re-enables colliders, including the buy-coin and deal buttons, and resets the friends panel
	/// button to its Normal state.
	/// </summary>
	public void SetControlsEnabled ()
	{
		mySetting.gameObject.GetComponent <BoxCollider>().enabled = true;
		myBuyCoin.gameObject.GetComponent <BoxCollider>().enabled = true;
		myDealBtn.gameObject.GetComponent <BoxCollider>().enabled = true;
		ProfilePicture.gameObject.GetComponent <BoxCollider>().enabled = true;

        if (!SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
        {
            if (FriendsUIManager.Instance != null)
            {
                FriendsUIManager.Instance.FriendsPanelButton.GetComponent<BoxCollider>().enabled = true;
                FriendsUIManager.Instance.FriendsPanelButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            }
        }

		EarnButton.GetComponent <BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Counts the last bet's experience (SelectedBetNum * 30) up once per frame. updateTimes
	/// assumes 60 frames per second: 500 ms gives 30 updates. With a bet of 10, 300 credits move in
	/// steps of 10 over 30 frames. animDuration must be at least 17, or updateTimes is 0 and the
	/// division throws.
	/// </summary>
	IEnumerator ExpTxtAnim(int animDuration)
	{
		int currentAccNum = 0;
		int currentSpinedCredits = DownMenu.SelectedBetNum * 30;

		int updateTimes = animDuration * 60 / 1000;
		int stepNum = currentSpinedCredits / updateTimes;

		// A minimum step of 1 keeps the loop ending when the amount is smaller than the number of
		// updates.
		if(stepNum == 0)
			stepNum = 1;

		while(true){
			currentAccNum += stepNum;

			// On the last step the real total is shown, so rounding in stepNum never leaves a
			// wrong final value.
			if(currentSpinedCredits - currentAccNum <= 0)
			{
				ShowSpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits());
				
				break;
			}else{
                // Shows the total minus the part not yet counted up.
                ShowSpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits() - currentSpinedCredits + currentAccNum);
			}

			yield return null;
		}
	}
	
	/// <summary>
	/// Same frame-based count-up as ExpTxtAnim, applied to the coin readout over the last win. With
	/// coinFlyTime 600 there are 36 updates, so a win of 3600 rises by 100 per frame. A win of 0
	/// ends on the first pass, shows the real total and stops the sounds.
	/// </summary>
	IEnumerator WinTxtAnim (int coinFlyTime)
	{
		// When win animation is disabled, the coroutine ends without touching the coin text.
		if (Global.DisableWinCreditAnimation)
		{
			yield break;
		}

        int totalWin = GamePlayer.Instance.GetTotalWin();

        int currentAccNum = 0;
        int updateTimes = coinFlyTime * 60 / 1000;

        int stepNum = totalWin / updateTimes;

        if (stepNum == 0)
            stepNum = 1;

        while (true)
        {
            currentAccNum += stepNum;

            if (totalWin - currentAccNum <= 0)
            {
                ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());

                // Stop Sound Coin Fly and Coin Increase
                SoundManager.Instance.StopSoundContinous(Sound.CoinFly, 0.1f);
                // Both looping coin sounds are stopped only when the count-up finishes in this
                // loop.
                SoundManager.Instance.StopSoundContinous(Sound.CoinIncrease, 0.1f);

                break;
            }
            else
            {
                ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits() - totalWin + currentAccNum);
            }

            yield return null;
        }
	}

	/// <summary>
	/// delayTime is fixed at 600, so the guard always passes. Any running win animation is stopped
	/// by name before a new one starts.
	/// </summary>
	public void UpdateChipCountWhileCoinsFlyingUp() {
		int delayTime = 600;
		
		if(delayTime != 0) {
	    	StopCoroutine("WinTxtAnim");
	        StartCoroutine("WinTxtAnim", delayTime);
		}
	}

	public void StopUpdatingChipCount() {
		StopCoroutine("WinTxtAnim");
	}

	/// <summary>
	/// Showing and closing the about window are paired with PopupWindowManager's other-popup calls,
	/// so the two must stay balanced.
	/// </summary>
	void ShowAboutPopupWindow() {
		myAboutWindow.gameObject.SetActive(true);
		PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
	}

	void CloseAboutPopupWindow() {
		myAboutWindow.gameObject.SetActive(false);
		PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
	}
    
    // Click Handlers
	private bool mAllowToOpenEarnWinFlag;
    /// <summary>
    /// The flag is set when the invite panel opens and blocks reopening. It is cleared by this
    /// method, which is passed to ShowInviteFriendPanel as its callback and also called on Facebook
    /// login success, failure or cancel.
    /// </summary>
    void AllowToOpenEarnWin()
	{
		if (mAllowToOpenEarnWinFlag)
		{
			mAllowToOpenEarnWinFlag = false;
		}
    }

	/// <summary>
	/// Any click other than the settings button first closes the settings window. The button is
	/// then matched by reference against the serialized fields.
	/// </summary>
	void ClickHandler(GameObject button)
    {
		if(button != mySetting && mySettingWindow.activeSelf)
		{
			mySettingWindow.gameObject.SetActive(false);
		}

		if(button == mySoundSwitchBtn) {

			// Set Sound Switch Button State in Local
			LocalUserAccount.GetInstance().SoundOn = !LocalUserAccount.GetInstance().SoundOn;
			// Saves the flipped SoundOn value before the sprite and music change.
			LocalUserAccount.GetInstance().SyncLocalUserAccount();

			// Change Sound Switch Button Normal State
            if (button.gameObject.GetComponent<UIButton>().normalSprite.ToString().Equals("Settings_Checkbox_Pressed"))
            {
                // The checkbox sprite name doubles as the visual state: "Pressed" means sound on.
                // A sprite with any other name is left unchanged, and only SoundOn flips.
                button.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Null";
                SoundManager.Instance.PauseBackgroundMusic();
            }
            else if (button.gameObject.GetComponent<UIButton>().normalSprite.ToString().Equals("Settings_Checkbox_Null"))
            {
                button.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Pressed";
                SoundManager.Instance.UnPauseBackgroundMusic();
            }

			// Reports the new state, read back from SoundOn, as an analytics event.
			string newSwitchState = LocalUserAccount.GetInstance().SoundOn ? "On" : "Off";
			GAEventHelper.CreateGAEvent ("Settings:Sound:" + newSwitchState, false);

		} else if(button == EarnButton) {
			// Opens the invite panel only when it is not already open.
			if(!mAllowToOpenEarnWinFlag)
			{
				mAllowToOpenEarnWinFlag = true;

			    GAEventHelper.InviteEntryPoint_Type = GAEventHelper.InviteEntryPoint.UserClick.ToString();
				InviteFriendUIManager.Instance.ShowInviteFriendPanel(AllowToOpenEarnWin);
			}
		} else if(button == Coin) {
			PurchaseManager.Instance.ShowPurchaseProductShop(
                PurchaseManager.PurchaseFirstLevelItem.BuyChips, 
                GAEventHelper.IAPEntryPoint.UserClick, PurchaseManager.PurchaseSecondLevelItem.Weapon);

		}else if(button == Gem) {
			PurchaseManager.Instance.ShowPurchaseProductShop(
                PurchaseManager.PurchaseFirstLevelItem.BuyGems, 
                GAEventHelper.IAPEntryPoint.UserClick, PurchaseManager.PurchaseSecondLevelItem.Weapon);

		}
		else if(button == myDealBtn) {
            LimitedOfferHelper.Instance.GetLimitedTimeOffer();
        }
		else if(button == mySetting) {
            // Toggles the settings window, then sets the sound checkbox sprite from the saved
            // SoundOn value so it matches stored state.
            if(mySettingWindow.activeSelf) {
                mySettingWindow.gameObject.SetActive(false);
            } else {
                mySettingWindow.gameObject.SetActive(true);
            }
			
			if (!LocalUserAccount.GetInstance().SoundOn) {
				mySoundSwitchBtn.gameObject.GetComponent <UIButton>().normalSprite = "Settings_Checkbox_Null";
			} else {
				mySoundSwitchBtn.gameObject.GetComponent <UIButton>().normalSprite = "Settings_Checkbox_Pressed";
			}
        } else if (button == myBackBtn) {
			// Back from "MainGame" uses LevelManager when present, or else loads "Pre"; back from
			// "FeedPuppy" loads "MainGame"; in any other scene it does nothing.
			if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
            {
                if (LevelManager.Instance != null)
                {
                    LevelManager.Instance.BackHome();
                }
                else
                {
                    SceneManager.LoadScene(new Scene("Pre"));
                }
            }
            else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
            {
                SceneManager.LoadScene(new Scene("MainGame"));
            }
        } else if (button == myBuyCoin) {
            PurchaseManager.Instance.ShowPurchaseProductShop(
                PurchaseManager.PurchaseFirstLevelItem.BuyChips, 
                GAEventHelper.IAPEntryPoint.UserClick, PurchaseManager.PurchaseSecondLevelItem.Weapon);
		} else if (button == myInboxBtn) {

		    mySettingWindow.SetActive(false);
		    InboxUIManager.Instance.ShowInboxPanel();
			
		} else if (button == mySocialBtn) {
			ShowSocialPopupWindow(LocalUserAccount.GetInstance().fullname);
		} else if (button == myAboutBtn) {
			ShowAboutPopupWindow();
		} else if (button == myAboutCloseBtn) {
            CloseAboutPopupWindow();
		}
    }

	public void CloseMySettingWindow ()
	{
		if (mySettingWindow.activeSelf) 
		{
			mySettingWindow.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The parameter hides the fbLogoutBtn field. The social window closes even when the device is
	/// offline, and in that case only the offline popup follows.
	/// </summary>
	void OnFBNotYouBtnClick(GameObject fbLogoutBtn) {
        CloseSocialPopupWindow();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow(null, null);

            return;
        }

		PopupWindowManager.Instance.ShowSwitchUserWaitingPopupWindow();
        // OnSwithUser runs when the account switch finishes and closes the waiting popup opened
        // here.
        User.SwitchUserAccount().ContinueWith(OnSwithUser);
	}

	/// <summary>
	/// Closes the waiting popup first; on success OnLogined closes a normal popup again and may
	/// show the first-login popup.
	/// </summary>
	void OnSwithUser(MyTask<bool> task)
	{
		PopupWindowManager.Instance.CloseNormalPopupWindow();
		if(task.Result)
		{
			OnLogined(task);
		}

		else
		{
			// The failure message gets its OK button through the callback passed to
			// ShowNormalPopupWindow.
			PopupWindowManager.Instance.ShowNormalPopupWindow("If you have the facebook app installed, please make sure you are logged in with the right account.", () => {
				PopupWindowManager.Instance.ShowMiddleButton("OK", PopupWindowManager.ButtonColor.Green, null);
			}, null, null, NGUIText.Alignment.Left, false);
		}
	}
	
	/// <summary>
	/// When not logged in, tries a Facebook login if the network is reachable; when logged in,
	/// opens the social window.
	/// </summary>
	void OnProfilePictureClick(GameObject profilePicture) {
		CloseMySettingWindow ();

        if (!FacebookHelper.IsFacebookLogined)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow(null, null);
            }
            else
            {
                PopupWindowManager.Instance.ShowLoginWaitingPopupWindow();
                User.LoginFacebookAsync().ContinueWith(OnLogined);
            }
        }
		else {
			ShowSocialPopupWindow(LocalUserAccount.GetInstance().fullname);
		}
	}
	
	void OnSocialCloseBtnClick(GameObject mySocialCloseBtn)  {
		CloseSocialPopupWindow();
	}

	void OnTutorialPanelBtnClick(GameObject gameObject)
	{
		GAEventHelper.CreateGAEvent("Help:IntroSlides", false);
		MenuHelper.EnableMenu(true);
	}
	
	private void ShowSocialPopupWindow(string userName) {
		mySocialWindow.gameObject.SetActive(true);
		
		// A null name falls back to "User Name".
		myName.text = userName != null ? userName : "User Name";
		// Copies whatever the coin label shows at this moment, including a mid-animation value.
		myTotalCredits.text = "$" + myCoinTxt.text;

		PopupWindowManager.Instance.ShowOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
	}
	
	private void CloseSocialPopupWindow() {
		mySocialWindow.gameObject.SetActive(false);
		
		PopupWindowManager.Instance.CloseOtherPopupWindow(PopupWindowManager.PopupWindowType.None);
	}
	
    /// <summary>
    /// Click wiring from Start. Each onClick is assigned, not added, so a handler set on these
    /// objects elsewhere would be replaced.
    /// </summary>
    private void RegistListener()
    {
		UIEventListener.Get(mySetting).onClick = ClickHandler;
		UIEventListener.Get(myBackBtn).onClick = ClickHandler;
		UIEventListener.Get(myBuyCoin).onClick = ClickHandler;
		UIEventListener.Get(Coin).onClick = ClickHandler;
		UIEventListener.Get(Gem).onClick = ClickHandler;
		UIEventListener.Get(mySocialCloseBtn).onClick = OnSocialCloseBtnClick;
		UIEventListener.Get(fbLogoutBtn).onClick = OnFBNotYouBtnClick;
		UIEventListener.Get(ProfilePicture.gameObject).onClick = OnProfilePictureClick;
		UIEventListener.Get(myInboxBtn).onClick = ClickHandler;
		UIEventListener.Get(mySocialBtn).onClick = ClickHandler;
		UIEventListener.Get(myAboutBtn).onClick = ClickHandler;
		UIEventListener.Get(mySoundSwitchBtn).onClick = ClickHandler;
		UIEventListener.Get(myAboutCloseBtn).onClick = ClickHandler;
		UIEventListener.Get(myDealBtn).onClick = ClickHandler;
		UIEventListener.Get(EarnButton).onClick = ClickHandler;
    }
}
