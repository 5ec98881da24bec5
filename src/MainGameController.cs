/*
 * Sets up and runs the main slot-machine scene. Awake loads the current level's atlases into the
 * background and reel sprites and maps each wheel's visible icons into a 5x3 grid for SpinResult.
 * It also registers the win-message callback and only then publishes Instance. Start plays a
 * greeting and resumes any pending free spins, auto spins or active bonus powers. Spins requested
 * through the down menu, free-spin or auto-spin managers go through SpinBtnClickHandler, whose
 * coroutine waits for popups, checks credits, uses up one bonus-power spin, requests the result
 * and rolls the reels. Much shared state sits in static Global flags such as IsInSpinStatus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MainGameController : MonoBehaviour
{
    public UISprite wheelBg;
    /// <summary>
    /// Receives the level's reels-container sprite from the level background atlas in
    /// InitandLoadGameResource.
    /// </summary>
    public UISprite wheelBgBig;
    public TableController myTable;
    public DownMenu myDownMenu;
    public UpMenu myUpMenu;

    /// <summary>
    /// Parent of the levelBgLeft, levelBgTop, levelBgRight and levelBgDown children that get the
    /// level background slices; a missing child makes FindChild return null and the following
    /// GetComponent call throw.
    /// </summary>
    [SerializeField]
    private GameObject mLevelBg;

    #region Singleton
    /// <summary>
    /// Assigned only at the end of Awake, after resources and callbacks are ready; before that it
    /// holds whatever was stored earlier, possibly null.
    /// </summary>
    public static MainGameController Instance;
    #endregion

    /// <summary>
    /// Idle reminder lines; StartIdleRemind picks one uniformly at random and may append a
    /// level-specific teaser.
    /// </summary>
    private string[] randomTipsArray = {
                                  "Don't give up now, the king doesn't win every time!",
                                  "Did you fall asleep? You can't win dream chips!",
                                  "Don't quit yet, this next spin will definitely win big!",
                                  "Where did you go? Riches may await on Casino Island!",
                                  "Your puppy misses you!",
                                  "Gotta spin it, to win it!",
                                  "If you leave now, King Bling can take all your chips!",
                                  "Oh come on, that alert wasn't even for something important!",
                                  "Pirates stole all of your chips while you were gone! Just kidding.",
                                  "He'll never say it, but King Bling kind of misses you too.",
                                  "Did you leave to make a snack? Can I have some?"
                                  };

    /// <summary>
    /// Seconds the spin coroutine waits between WheelBegin and WheelEnd.
    /// </summary>
    private const float WheelRollTime = 1.0f;

    void Awake()
    {
        // Reads User.Slots.Display5x3Locations to set up the wheel icons, so it sees the slot data
        // before the shuffle below.
        InitandLoadGameResource();
        #region GA
        // Logs entry into the target scene, tagged with the scene it came from; OnDestroy logs the
        // matching end event.
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.TargetScene.SceneName, "start", SceneManager.PreviousScene.SceneName);

        #endregion

        User.Slots.ShuffleReels();
        User.Slots.InitSpinResultSymbols5x3();

        // Rows index the five wheels and columns the three visible icons, so the grid is
        // wheel-major despite the names.
        int numberOfRows = 5;
        int numberOfCols = 3;
        UISprite[,] spinResult5X3UISprites = new UISprite[numberOfRows, numberOfCols];

        for (int i = 0; i < numberOfRows; i++)
        {
            for (int j = 0; j < numberOfCols; j++)
            {
                // Visible icons sit at offsets 3 to 5 of each wheel's myIcons, so column j maps to
                // icon j+3; for example, cell [2,0] is myAllWheels[2].myIcons[3].
                spinResult5X3UISprites[i, j] = myTable.myAllWheels[i].myIcons[j + 3];
            }
        }
        SpinResult.Instance.SetAll5X3UISprites(spinResult5X3UISprites);

        // Called by the line manager for a winning line; the message joins the spin's current
        // TotalWin with that line's index and payout, both formatted by
        // Global.ConvertToStringWithComma.
        myTable.myLineManager.OnUpdateWinMsg = delegate(WinningLine winningLine)
        {
            string winMessage = "Total Win: " + Global.ConvertToStringWithComma(SpinResult.Instance.TotalWin) + ".  line " + winningLine.LineIndex + " pays " + Global.ConvertToStringWithComma(winningLine.LineWin) + ".";
            myDownMenu.UpdateWinMsg(winMessage);
        };

        Instance = this;
    }

    private void Start()
    {
        // Daily-bonus games skip the greeting; otherwise the bubble is hidden first, then the idle
        // animation plays on return from BoxesGame or SpinnerGame and the level greeting plays on
        // any other entry.
        if (Global.isDaliyBonusGame)
        {

        }
        else
        {
            if (SceneManager.PreviousScene.SceneName.Equals("BoxesGame") || SceneManager.PreviousScene.SceneName.Equals("SpinnerGame"))
            {
                BubbleManager.Instance.HideBubbleAnimated(delegate() {
                    AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyIdle, null);
                });
            }
            else
            {
                BubbleManager.Instance.HideBubbleAnimated(delegate() {
                    AnimationManager.Instance.PlayAnimation(AnimClip.LevelGreeting, null);
                });
            }
        }
        ResourcesManager.UnloadUnusedResources();

        GAEventHelper.StartCheckSpinCount();

        User.Slots.ShuffleReels();
        // The same SpinBtnClickHandler goes to the down menu and to the free-spin and auto-spin
        // managers, so all three start spins through one coroutine.
        myDownMenu.Init(SpinBtnClickHandler);
        FreeSpinManager.Instance.Init(SpinBtnClickHandler);
        AutoSpinManager.Instance.init(SpinBtnClickHandler);

        LockWheelsManager.Instance.ShowWheelStreelIfNeed();
       
        // The limited-time offer button is requested only from level 5 upward.
        if (LevelUpManager.GetCurrentLevelProperties().Level >= 5)
        {
            LimitedOfferHelper.Instance.GetLimitedTimeOfferAndShowDealBtn();
        }
        // Resumes a pending free-spin sequence, then an auto spin when
        // UpdateAutoSpinVariablesAfterOneSpin reports one; both managers were just given
        // SpinBtnClickHandler.
        if (FreeSpinManager.Instance.NeedToPlayFreeSpin())
        {
            StartCoroutine(FreeSpinManager.Instance.PlayFreeSpin());
        }
        if (AutoSpinManager.Instance.UpdateAutoSpinVariablesAfterOneSpin())
        {
            AutoSpinManager.Instance.PlayAutoSpin();
        }
        // Restores an active strike-back power on scene entry, but only while at least one spin
        // remains. Bonus symbols switch to the reward's wild type, the remaining-spins text is
        // shown and the strike animation plays.
        if (Global.isStrikeBackPowerActive && StrikeBackHelper.CountRemaining > 0)
        {
            IconManager.Instance.ChangedToWildIcons(Constants.StikeBackRewards[StrikeBackHelper.Instance.GetStrikeType()].Type, SpinResult.Instance.BonusSymbolSprites);
            ShowInteractionRewardInfo(false);
            AnimationManager.Instance.PlayAnimation(StrikeBackHelper.Instance.GetAnimClip(), null);
        }
        // Same restore for an active puppy trick: any running puppy animation is replaced with the
        // trick's animation before the wild icons and text are applied.
        if (Global.isPuppyTrickPowerActive && PuppyTricksHelper.CountRemaining > 0)
        {
            PuppyAnimationManager.Instance.StopPuppyAnimation();
            PuppyAnimationManager.Instance.PlayPuppyTricksAnimation(PuppyTricksHelper.Instance.GetTrickType());

            IconManager.Instance.ChangedToWildIcons(Constants.PuppyTrickRewards[PuppyTricksHelper.Instance.GetTrickType()].Type, SpinResult.Instance.BonusSymbolSprites);
            ShowInteractionRewardInfo(false);
        }

        Logger.LogVerbose("Memory info of MainGame start");
        // Dividing by 1024 twice turns bytes into whole megabytes by integer division; for
        // example, 52,428,800 bytes logs as 50MB.
        Logger.LogVerbose("usedHeapSize: " + Profiler.usedHeapSize / 1024 / 1024 + "MB");
        Logger.LogVerbose("GetTotalAllocatedMemory: " + Profiler.GetTotalAllocatedMemory() / 1024 / 1024 + "MB");
        Logger.LogVerbose("GetTotalReservedMemory: " + Profiler.GetTotalReservedMemory() / 1024 / 1024 + "MB");
    }

    /// <summary>
    /// Builds every asset name from the level index. For level 3 it loads atlas "Level3Bg" and sets
    /// slices "Level3_01" left, "_02" top, "_04" right and "_03" down. It uses "Reels
    /// Container(Level3)" for the big reel background and points every wheel icon at atlas
    /// "Level3WheelIcons".
    /// </summary>
    private void InitandLoadGameResource()
    {
        //Init the wheels, load icons of 5X3 wheels
        for (int i = 0; i < myTable.myAllWheels.Length; i++)
        {
            // Wheel i takes its starting icons from entry i of Display5x3Locations, so that array
            // needs at least as many entries as myAllWheels.
            myTable.myAllWheels[i].InitIcons(User.Slots.Display5x3Locations[i]);
        }

        //Load the UIAtlas and UISprite for background of the current level 
        string bgAtlasAssetName = "Level" + LevelManager.Instance.CurrentLevel.Index + "Bg";
        UIAtlas bgUIAtlas = ResourcesManager.Instance.GetUIAtlas(bgAtlasAssetName);

        UISprite LevelBgLeft = mLevelBg.transform.FindChild("levelBgLeft").GetComponent<UISprite>();
        LevelBgLeft.atlas = bgUIAtlas;
        LevelBgLeft.spriteName = "Level" + LevelManager.Instance.CurrentLevel.Index + "_01";

        UISprite LevelBgTop = mLevelBg.transform.FindChild("levelBgTop").GetComponent<UISprite>();
        LevelBgTop.atlas = bgUIAtlas;
        LevelBgTop.spriteName = "Level" + LevelManager.Instance.CurrentLevel.Index + "_02";

        UISprite LevelBgRight = mLevelBg.transform.FindChild("levelBgRight").GetComponent<UISprite>();
        LevelBgRight.atlas = bgUIAtlas;
        LevelBgRight.spriteName = "Level" + LevelManager.Instance.CurrentLevel.Index + "_04";

        UISprite LevelBgDown = mLevelBg.transform.FindChild("levelBgDown").GetComponent<UISprite>();
        LevelBgDown.atlas = bgUIAtlas;
        LevelBgDown.spriteName = "Level" + LevelManager.Instance.CurrentLevel.Index + "_03";

        // Set reels bg in order.
        wheelBgBig.atlas = bgUIAtlas;
        wheelBgBig.spriteName = "Reels Container" + "(Level" + LevelManager.Instance.CurrentLevel.Index + ")";

        string wheelIconsAtlasAssetName = "Level" + LevelManager.Instance.CurrentLevel.Index + "WheelIcons";
        UIAtlas wheelIconsUIAtlas = ResourcesManager.Instance.GetUIAtlas(wheelIconsAtlasAssetName);

        // Sets the atlas on every icon of every wheel, not only the three visible ones mapped in
        // Awake.
        foreach (var wheelcontroller in myTable.myAllWheels)
        {
            foreach (var icon in wheelcontroller.myIcons)
            {
                icon.atlas = wheelIconsUIAtlas;
            }
        }

    }

    void OnApplicationPause()
    {
        Logger.Log("Pause Game!");
    }

    /// <summary>
    /// Waits five minutes, then shows one random tip only if no popup, shop or out-of-chips window
    /// is open; otherwise it ends without showing anything. Levels outside 1 to 9 get the tip with
    /// no teaser.
    /// </summary>
    private IEnumerator StartIdleRemind()
    {
        yield return new WaitForSeconds(5 * 60);
        if (PopupWindowManager.Instance.IsPopupWindowShowing == false && !Global.isShowShopWindow && !Global.isShowOutChipsWindow)
        {
            // Integer Random.Range excludes its upper bound, so the index covers 0 to Length-1.
            int randomIndex = UnityEngine.Random.Range(0, randomTipsArray.Length);
            string message = randomTipsArray[randomIndex];
            switch (LevelManager.Instance.CurrentLevel.Index)
            {
                case 1:
                    message += "\n\nKeep going! In the next episode, how far must you go to protect your only friend on the island?";
                    break;
                case 2:
                    message += "\n\nKeep going! In the next episode, venture into the wild jungle to find food before something hungry finds you!";
                    break;
                case 3:
                    message += "\n\nKeep going! In the next episode, dive into the dark depths of the ocean to find delicious seafood!";
                    break;
                case 4:
                    message += "\n\nKeep going! In the next episode, our heroes aren't out of deep water yet. You must defend your meager stash from a brigade of pirates set on ransacking the island for all its worth!";
                    break;
                case 5:
                    message += "\n\nKeep going! In the next episode, a grand feast unlike any you've ever seen! If only it were real...";
                    break;
                case 6:
                    message += "\n\nKeep going! In the next episode, what other dreams may come?";
                    break;
                case 7:
                    message += "\n\nKeep going! In the next episode, life in a tropical paradise could actually be pretty great. Time for some dreamy fun in the sun!";
                    break;
                case 8:
                    message += "\n\nKeep going! In the next episode, you and your trusty puppy will see what life is like for everyone else on the island.";
                    break;
                case 9:
                    message += "\n\nKeep going! In the next episode, revolt! This island should be here for everyone to enjoy. Let's overthrow the king and make a wonderful life for all the citizens of Casino Island!";
                    break;
            }
            // The setup callback gives the popup a single green OK button with no click action.
            PopupWindowManager.Instance.ShowNormalPopupWindow(message, delegate()
            {
                PopupWindowManager.Instance.ShowMiddleButton("OK", PopupWindowManager.ButtonColor.Green, null);
            }, null, null, NGUIText.Alignment.Left, false);
        }

        StopCoroutine("StartIdleRemind");
    }

    private void Update()
    {

    }

    /// <summary>
    /// Starts the spin coroutine by its string name, which passes isFreeSpin as the single argument
    /// and lets StopCoroutine address it by the same name.
    /// </summary>
    public void SpinBtnClickHandler(bool isFreeSpin)
    {
        StartCoroutine("SpinBtnClickHandlerCoroutine", isFreeSpin);
    }

    /// <summary>
    /// Checks the first four streel positions and hides streel i when the locked count for the
    /// wheel that TableController maps i to is zero; streels with a non-zero count stay visible.
    /// </summary>
    private void HideStreels()
    {
        for (int i = 0; i < 4; i++)
        {
            if (LockWheelsManager.LockedWheelNumberCount[TableController.Instance.GetLockWheelIndex(i)] == 0)
            {
                LockWheelsManager.Instance.HideStreel(i);
            }
        }
    }

    /// <summary>
    /// The order matters. Streels are hidden and any lock-wheel prompt is shown, then the coroutine
    /// polls each frame until no popup is showing. Only after that is the wheel lock cleared and
    /// the spin marked as running.
    /// </summary>
    public IEnumerator SpinBtnClickHandlerCoroutine(bool isFreeSpin)
    {
        HideStreels();

        LockWheelsManager.Instance.ShowLockWheelPrompt();
        while (PopupWindowManager.Instance.IsPopupWindowShowing)
        {
            yield return null;
        }
        LockWheelsManager.Instance.isLockedWheel = false;
        // From here the spin counts as running; an early exit has to reset IsInSpinStatus, as the
        // out-of-chips branch does.
        Global.IsInSpinStatus = true;

        IconAnimation.Instance.PlayResetIconAnimation();
        myTable.StopWheelEndAnim();

        // Ends a coin-fly animation still playing from the previous win.
        if (GameWinPanel.instance.CoinArray.isActiveAndEnabled)
        {
            CoinArray.Instance.FinishCoinFly();
        }

        #region GA
        // The start-spin funnel event goes out once for a new user while the Global flag stays
        // set.
        if (LocalUserAccount.GetInstance().IsNewUser && !Global.hasAddedFunnelInSpinEvent)
        {
            Global.hasAddedFunnelInSpinEvent = true;
            GAEventHelper.CreateGAEvent(GAEvent.Behaviour.StartSpin);
        }
        // Stops the current level's idle prop animation; level indices outside 1 to 10 stop
        // nothing here.
        switch (LevelManager.Instance.CurrentLevel.Index)
        {
            case 1:
                AnimationManager.Instance.StopAnimation(AnimClip.KingsCasino_FeatherDust);
                break;
            case 2:
                AnimationManager.Instance.StopAnimation(AnimClip.JungleForager_Banana);
                break;
            case 3:
                AnimationManager.Instance.StopAnimation(AnimClip.BestFriends_Puppy);
                break;
            case 4:
                AnimationManager.Instance.StopAnimation(AnimClip.DeepOcean_Lobster);
                break;
            case 5:
                AnimationManager.Instance.StopAnimation(AnimClip.Pirates_Pirate);
                break;
            case 6:
                AnimationManager.Instance.StopAnimation(AnimClip.DreamFeast_TurkeyLeg);
                break;
            case 7:
                AnimationManager.Instance.StopAnimation(AnimClip.Millionaires_Trophy);
                break;
            case 8:
                AnimationManager.Instance.StopAnimation(AnimClip.BeachVacation_Ball);
                break;
            case 9:
                AnimationManager.Instance.StopAnimation(AnimClip.Hardship_Coin);
                break;
            case 10:
                AnimationManager.Instance.StopAnimation(AnimClip.Revolution_Poster);
                break;
        }

        // Logs a bet event only when the bet has changed since the last logged spin, then records
        // that bet as the previous one.
        if (Global.PreviousBet != Global.LatestBet)
        {
            GAEventHelper.CreateGAEvent(GAEvent.Behaviour.Bet, DownMenu.SelectedBetNum, "Level" + LocalUserAccount.GetInstance().currentlevel);
            Global.PreviousBet = Global.LatestBet;
        }

        #endregion
        MenuHelper.EnableMenu(false);
        
        // Outside free spins, a spin needs credits of at least the bet times 30 lines; for
        // example, a bet of 100 needs 3,000. If credits fall short, it runs the out-of-chips flow,
        // stops auto spin and clears IsInSpinStatus before leaving.
        if (!FreeSpinManager.Instance.IsInFreeSpin() && GamePlayer.Instance.GetTotalCurrentCredits() < DownMenu.SelectedBetNum * 30)
        {
            myDownMenu.HandleOutOfChips();
            if (AutoSpinManager.Instance.IsInAutoSpin())
            {
                AutoSpinManager.Instance.StopAutoSpin();
            }
            Global.IsInSpinStatus = false;
            yield break;
        }
        // Bonus-power spins are used up before the result is requested; the puppy step is awaited
        // because it may wait on a heal dialog.
        ProcessStrikeBackReward();
        yield return StartCoroutine(ProcessPuppyTricksReward());

        AnimationManager.Instance.StopLevelAnimation();

        TableController.Instance.EnableWildWheels(true);
        Global.DisableWinCreditAnimation = true;
        // Requests the result from GamePlayer with the selected bet and 30 lines before the reels
        // start moving; the menu bars and icon fixes below follow it.
        GamePlayer.Instance.StartSpin(User.Slots, DownMenu.SelectedBetNum, 30, isFreeSpin);
        UpdateUserDataOnMenuBars(isFreeSpin);
        // Repairs big-icon placeholder sprites before the reels begin to roll.
        CheckEmptyIcon();
        myTable.WheelBegin();
        yield return new WaitForSeconds(WheelRollTime);
        myTable.WheelEnd();
        
    }

    /// <summary>
    /// Which checks run depends on the level. Levels 2, 6, 8 and 10 check a 2x2 block on wheels 2
    /// and 3; levels 4, 9 and 10 check 1x3 on all five wheels; level 6 checks 1x2 on all five. So
    /// level 10 gets both the 2x2 and 1x3 checks, and level 6 both 2x2 and 1x2.
    /// </summary>
    private void CheckEmptyIcon()
    {
        if (LevelManager.Instance.CurrentLevel.Index == 2 || LevelManager.Instance.CurrentLevel.Index == 6 || LevelManager.Instance.CurrentLevel.Index == 8
            || LevelManager.Instance.CurrentLevel.Index == 10)
        {
            int startWheelIndex = 2;
            Check2X2EmptyIcon(startWheelIndex);
        }

        if (LevelManager.Instance.CurrentLevel.Index == 4 || LevelManager.Instance.CurrentLevel.Index == 9
            || LevelManager.Instance.CurrentLevel.Index == 10)
        {
            for (int i = 0; i < 5; i++)
            {
                Check1X3EmptyIcon(i);
            }
        }

        if (LevelManager.Instance.CurrentLevel.Index == 6)
        {
            for (int i = 0; i < 5; i++)
            {
                Check1X2EmptyIcon(i);
            }
        }
    }

    /// <summary>
    /// When icon 0 shows a sprite whose name contains "Big" and icon 1 one containing "Null", icon
    /// 1 is renamed using GetNormalIconSpriteNameFromBigIconName applied to its own current name;
    /// Contains is a case-sensitive substring test.
    /// </summary>
    private void Check1X2EmptyIcon(int wheelIndex)
    {
        if (TableController.Instance.myAllWheels[wheelIndex].myIcons[1].GetComponent<UISprite>().spriteName.Contains("Null")
            && TableController.Instance.myAllWheels[wheelIndex].myIcons[0].GetComponent<UISprite>().spriteName.Contains("Big"))
        {
            TableController.Instance.myAllWheels[wheelIndex].myIcons[1].GetComponent<UISprite>().spriteName = TableController.Instance.myAllWheels[wheelIndex]
                .GetNormalIconSpriteNameFromBigIconName(TableController.Instance.myAllWheels[wheelIndex].myIcons[1].GetComponent<UISprite>().spriteName);
        }

    }

    /// <summary>
    /// Applies only when both wheels startWheelIndex and startWheelIndex+1 show "Big" at icon 0 and
    /// "Null" at icon 1; both icon-1 sprites are then renamed, and a match on one wheel alone
    /// changes nothing.
    /// </summary>
    private void Check2X2EmptyIcon(int startWheelIndex)
    {
        if (TableController.Instance.myAllWheels[startWheelIndex].myIcons[1].GetComponent<UISprite>().spriteName.Contains("Null")
            && TableController.Instance.myAllWheels[startWheelIndex + 1].myIcons[1].GetComponent<UISprite>().spriteName.Contains("Null")
            && TableController.Instance.myAllWheels[startWheelIndex].myIcons[0].GetComponent<UISprite>().spriteName.Contains("Big")
            && TableController.Instance.myAllWheels[startWheelIndex + 1].myIcons[0].GetComponent<UISprite>().spriteName.Contains("Big"))
        {
            TableController.Instance.myAllWheels[startWheelIndex].myIcons[1].GetComponent<UISprite>().spriteName = TableController.Instance.myAllWheels[startWheelIndex]
                .GetNormalIconSpriteNameFromBigIconName(TableController.Instance.myAllWheels[startWheelIndex].myIcons[1].GetComponent<UISprite>().spriteName);
            TableController.Instance.myAllWheels[startWheelIndex + 1].myIcons[1].GetComponent<UISprite>().spriteName = TableController.Instance.myAllWheels[startWheelIndex + 1]
                .GetNormalIconSpriteNameFromBigIconName(TableController.Instance.myAllWheels[startWheelIndex + 1].myIcons[1].GetComponent<UISprite>().spriteName);
        }
    }

    /// <summary>
    /// Requires "Big" at icon 0 and "Null" at both icons 1 and 2 of one wheel; each lower icon is
    /// then renamed from its own current name.
    /// </summary>
    private void Check1X3EmptyIcon(int wheelIndex)
    {
        if (TableController.Instance.myAllWheels[wheelIndex].myIcons[2].GetComponent<UISprite>().spriteName.Contains("Null")
            && TableController.Instance.myAllWheels[wheelIndex].myIcons[1].GetComponent<UISprite>().spriteName.Contains("Null")
            && TableController.Instance.myAllWheels[wheelIndex].myIcons[0].GetComponent<UISprite>().spriteName.Contains("Big"))
        {
            TableController.Instance.myAllWheels[wheelIndex].myIcons[1].GetComponent<UISprite>().spriteName = TableController.Instance.myAllWheels[wheelIndex]
                .GetNormalIconSpriteNameFromBigIconName(TableController.Instance.myAllWheels[wheelIndex].myIcons[1].GetComponent<UISprite>().spriteName);
            TableController.Instance.myAllWheels[wheelIndex].myIcons[2].GetComponent<UISprite>().spriteName = TableController.Instance.myAllWheels[wheelIndex]
               .GetNormalIconSpriteNameFromBigIconName(TableController.Instance.myAllWheels[wheelIndex].myIcons[2].GetComponent<UISprite>().spriteName);
        }
    }


    /// <summary>
    /// On a paid spin that levels up, it shows spent and current credits and sets level-up progress
    /// to 1; otherwise the full user data is refreshed. The default line message is written only on
    /// paid spins when no notice may be shown in the message box.
    /// </summary>
    private void UpdateUserDataOnMenuBars(bool isFreeSpin)
    {
        UpMenu.Instance.StopUpdatingChipCount();
        if (!isFreeSpin && LevelUpManager.IsLevelUp())
        {
            UpMenu.Instance.ShowSpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits(), false);
            UpMenu.Instance.ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());
            UpMenu.Instance.ShowLevelUpProgress(1);
        }
        else
        {
            UpMenu.Instance.showUserData();
        }
        if (!isFreeSpin && !Global.CanShowNoticeInMessageBox)
        {
            myDownMenu.UpdateWinMsg("Playing all 30 lines to win big!");
        }
    }

    /// <summary>
    /// Strike-back wins when both powers are active. A negative count only restores the default
    /// message; otherwise the remaining-spins text is built, with "spin" only for exactly 1. For
    /// example, 2 left gives "&lt;info&gt;, 2 spins remaining", or "Strike power: 2 free spins
    /// remaining" when the bonus power type is KingRand.
    /// </summary>
    private void ShowInteractionRewardInfo(bool isFreeSpin = false)
    {
        string bonusInfo = string.Empty;
        int remValue = 0;
        if (Global.isStrikeBackPowerActive == false && Global.isPuppyTrickPowerActive == false)
        {
            return;
        }
        if (Global.isStrikeBackPowerActive)
        {
            bonusInfo = Constants.StikeBackRewards[StrikeBackHelper.Instance.GetStrikeType()].Info;
            remValue = StrikeBackHelper.CountRemaining;
        }
        else if (Global.isPuppyTrickPowerActive)
        {
            bonusInfo = Constants.PuppyTrickRewards[PuppyTricksHelper.Instance.GetTrickType()].Info;
            remValue = PuppyTricksHelper.CountRemaining;
        }

        if (remValue < 0)
        {
            if (!isFreeSpin && !Global.CanShowNoticeInMessageBox)
            {
                myDownMenu.UpdateWinMsg("Playing all 30 lines to win big!");
            }
            return;
        }
        string bonusRewardText;
        string spin = "spins";
        if (remValue == 1)
        {
            spin = "spin";
        }
        if (GamePlayer.Instance.GetBonusPowerType() == BonusPowerType.KingRand)
        {
            bonusRewardText = string.Format("Strike power: {0} free " + spin + " remaining", remValue);
        }
        else
        {
            bonusRewardText = bonusInfo + string.Format(", {0} " + spin + " remaining", remValue);
        }
        myDownMenu.UpdateBonusGameRewardText(bonusRewardText);
    }

    /// <summary>
    /// Uses one strike-back spin per spin: 3 left becomes 2 and the text is refreshed. A spin that
    /// finds 0 left ends strike-back mode instead of decrementing, so this path keeps the count
    /// from going below zero.
    /// </summary>
    private void ProcessStrikeBackReward()
    {
        if (Global.isStrikeBackPowerActive == false)
        {
            return;
        }

        if (StrikeBackHelper.CountRemaining == 0)
        {
            StrikeBackHelper.Instance.StopStrikeBackMode();
        }
        else
        {
            StrikeBackHelper.CountRemaining--;
            ShowInteractionRewardInfo(false);
        }
    }

    /// <summary>
    /// Counts spins like strike-back and adds a heal offer. When health is not 5 and the
    /// decremented count equals the reward's SpinCount minus 2, a gem-priced heal popup opens. It
    /// waits for the popup to close, logs the outcome and ends trick mode if health is still not 5.
    /// For example, with SpinCount 5 the offer appears when the count drops to 3.
    /// </summary>
    private IEnumerator ProcessPuppyTricksReward()
    {
        if (Global.isPuppyTrickPowerActive == false)
        {
            yield break;
        }

        if (PuppyTricksHelper.CountRemaining == 0)
        {
            PuppyTricksHelper.Instance.StopPuppyTrickMode();
        }
        else
        {
            PuppyTricksHelper.CountRemaining--;
            ShowInteractionRewardInfo(false);
            if (PuppyTricksHelper.Instance.GetCurrentHealthMark() != 5)
            {
                if (PuppyTricksHelper.CountRemaining == Constants.PuppyTrickRewards[PuppyTricksHelper.Instance.GetTrickType()].SpinCount - 2)
                {
                    int gemsNeeded = PuppyTricksHelper.Instance.GetHealthGems();
                    // "Gems" appears only above 1, so 1 or less reads "Gem".
                    string text = string.Format("Heal Your Puppy For {0} {1}?\nThis Fully Restores Puppy's Health.", gemsNeeded, gemsNeeded > 1 ? "Gems" : "Gem");

                    int healthMark = PuppyTricksHelper.Instance.GetCurrentHealthMark();
                    GAEventHelper.CreateGAEvent(GAEvent.Puppy.HealPuppy1_DialogShown, "HP" + healthMark, PuppyTricksHelper.Instance.GetTrickType());

                    PuppyTricksHelper.Instance.ShowFeedOrHealPopupWindow(text, PuppyTricksHelper.PuppyTrickFeedOrHealTypeEnum.Heal);

                    string puppyMessage = "I don't have enough energy to do a trick for more than 1 spin.";
                    PuppyAnimationManager.Instance.ShowPuppyBubbleWithoutPanel(true, puppyMessage);

                    while (PopupWindowManager.Instance.IsPopupWindowShowing)
                    {
                        yield return null;
                    }

                    // A health mark of 5 counts as healed; the outcome is read before
                    // CheckAndUpdateHealthMark runs, and trick mode is then judged again on the
                    // updated mark.
                    bool isHealed = PuppyTricksHelper.Instance.GetCurrentHealthMark() == 5;
                    string result = isHealed ? "Success" : "Cancel";
                    GAEventHelper.CreateGAEvent(GAEvent.Puppy.HealPuppy2_Result, result, "HP" + healthMark);

                    PuppyTricksHelper.Instance.CheckAndUpdateHealthMark();
                    if (PuppyTricksHelper.Instance.GetCurrentHealthMark() != 5)
                    {
                        PuppyTricksHelper.Instance.StopPuppyTrickMode();
                    }
                    PuppyAnimationManager.Instance.ShowPuppyBubbleWithoutPanel(false, string.Empty);
                }
            }
        }

    }

    void OnDestroy()
    {
        // Clears the spin flag so it does not carry over after this controller is gone, then logs
        // the scene-end event.
        Global.IsInSpinStatus = false;
        #region GA
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.PreviousScene.SceneName, "end", SceneManager.PrePreScene.SceneName);
        #endregion
    }
}
