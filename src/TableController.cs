/*
 * Runs a slot machine's reel row through one spin and everything shown after it. WheelBegin starts
 * the reels one after another and skips locked reels. WheelEnd stops them, adding extra delay when
 * bonus symbols land, then reads the visible symbol grid into the spin result and saves the
 * account. It then plays the win sequence: king animation and strike back offer, win panel, free
 * spin lights, rate popup, bonus results and level up. After that it hands control to free spins
 * or auto spin. State is shared through the static Instance, Global flags and the static lock
 * arrays of LockWheelsManager, and coroutines are started and stopped by name, so each restart
 * replaces the earlier run.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Will handle different tables, like ice, forest, snow or mountain, etc. Pass
/// winlines and giftItem result to this class
/// </summary>
public class TableController : MonoBehaviour {

    /// <summary>
    /// Delay between starting consecutive reels in WheelBeginCoroutine; StopWheels also waits this
    /// long on each locked reel.
    /// </summary>
    private const float WheelStartIntervalTime = 0.05f;
    /// <summary>
    /// Normal gap between stopping consecutive reels in StopWheels.
    /// </summary>
    private const float WheelEndIntervalTime = 0.40f;
    /// <summary>
    /// Used at most once per spin in StopWheels: after two bonus reels have been counted, this 3 s
    /// pause comes before the next reel in the episode's bonus group stops.
    /// </summary>
    private const float ThirdBonusWheelEndIntervalTime = 3.00f;

    private const float ThirdBonusWheelAnimationIntervalTime = 1f;

    /// <summary>
    /// Reels in left-to-right order; an index here is also a LockWheelsManager lock slot (except as
    /// remapped by GetLockWheelIndex) and the column index in GetSpinResult5x3Symbols.
    /// </summary>
    public WheelController[] myAllWheels;
    public LineManager myLineManager;
    private Action<int> TableAnimEndHandler;
    /// <summary>
    /// One overlay object per reel column; EnableWildWheels toggles them all and ResetWildWheels
    /// clears their child sprites named icon1 to icon3.
    /// </summary>
    public GameObject[] WildWheels;
    private int freespinCoins;
    private bool ShouldContinuePlayBonus = false;
    /// <summary>
    /// Passed to CollectFreeSpinLights when the puppy trick reward is collecting a free spin
    /// symbol.
    /// </summary>
    public GameObject puppyFreeSpinPoint;

    #region Singleton
    public static TableController Instance = null;
    void Awake()
    {
        // Each Awake overwrites the static reference, so the last awakened table wins; code in
        // this class also calls through Instance.
        Instance = this;
    }
    #endregion

    public Constants.BonusGameReward mCurrentInteractionReward;

    private MainGameController mainGameController;
    public GameObject GameWinTextPanel;


    public GameObject BonusGamePanel;
    public GameObject BonusDescription;
    bool isWaittingBonusPanel = false;
    private float bonusSymbolPlayTime = 2.0f;

    #region
    void Start()
    {
    }
	
	// Update is called once per frame
    void Update()
    {
        // Polls the bonus game manager every frame and calls SignGameStarted on it whenever it
        // reports its game finished.
        if (BonusGameManager.Instance.IfGameFinished())
            BonusGameManager.Instance.SignGameStarted();
    }
    #endregion

    /// <summary>
    /// Stores the handler, replacing any earlier one.
    /// </summary>
    public void Init(Action<int> TableAnimEndHandler)
    {
        this.TableAnimEndHandler = TableAnimEndHandler;
    }

    /// <summary>
    /// Started by name so EndSlowlyWheel can stop it with StopCoroutine(string).
    /// </summary>
    public void BeginSlowlyWheel()
    {
        StartCoroutine("WheelBeginSlowlyAnim");
    }

    /// <summary>
    /// Cuts off the staggered slow start and begins the staggered stop; End is then called on every
    /// reel, including reels the slow start had not reached yet.
    /// </summary>
    public void EndSlowlyWheel()
    {
        StopCoroutine("WheelBeginSlowlyAnim");
        StartCoroutine("WheelEndAnimSlowly");
    }

    /// <summary>
    /// Calls BeginSlowly on each reel 0.5 s apart; with five reels the last one starts 2 s after
    /// the first.
    /// </summary>
    private IEnumerator WheelBeginSlowlyAnim()
    {
        int i = 0;
        int max = myAllWheels.Length;
        while (i < max)
        {
            myAllWheels[i].BeginSlowly();
            yield return new WaitForSeconds(0.5f);
            i ++;
        }
    }

    /// <summary>
    /// Cleared when WheelBeginCoroutine starts and set again in WheelEndCoroutine once the spin
    /// result has been saved.
    /// </summary>
    private bool bCanUpdateRemoteData = true;
    private IEnumerator HideWinCreditsDelayed()
    {
        yield return new WaitForSeconds(0.5f);
        GameWinPanel.instance.HideWinCredit();

    }
	
    /// <summary>
    /// Clears the previous spin before a new one. It stops the end coroutine and all coroutines on
    /// the line, icon, animation, free spin and auto spin managers, so leftover presentation cannot
    /// act on the new reels. It then resets win lines and lock tips and hides the win credit after
    /// a 0.5 s delay.
    /// </summary>
    public void GetReadyForSpin()
    {
        StopCoroutine("WheelEndCoroutine");

        myLineManager.StopAllCoroutines();
        IconManager.Instance.StopAllCoroutines();
        AnimationManager.Instance.StopAllCoroutines();
        FreeSpinManager.Instance.StopAllCoroutines();
        AutoSpinManager.Instance.StopAllCoroutines();

        myLineManager.ResetAllWinLines();
        StartCoroutine(HideWinCreditsDelayed());
        LockWheelsManager.Instance.ResetLockWheelsTipWindow();
    }

    /// <summary>
    /// Stops every reel's coroutines (including bonus animations started by
    /// PlayBonusWheelsAnimation) and removes the reel highlight.
    /// </summary>
    private void ResetBonusCoinsAnimation()
    {
        for (int i = 0; i < myAllWheels.Length; i ++)
        {
            myAllWheels[i].StopAllCoroutines();
            myAllWheels[i].HideHighlightWheel();
        }
    }

    public void WheelBegin()
    {
        //先停掉所有，然后开始旋转
        StopCoroutine("WheelBeginCoroutine");
        StartCoroutine("WheelBeginCoroutine");
    }

    /// <summary>
    /// Only reels 0, 1 and 2 can report locked; any other index returns false. A reel is locked
    /// only when its flag is set and its remaining count is above zero. For reel 2 in a big-icon
    /// episode, slot 3 is read instead. Example: episode five, LockedWheelNumber[3] true and
    /// LockedWheelNumberCount[3] 2, so wheel 2 returns true.
    /// </summary>
    private bool NeedLockWheel(int wheelNumber)
    {
        if (wheelNumber == 2)
        {
            if (Instance.CurrentLevelIsBigIconEpisode())
            {
                return LockWheelsManager.LockedWheelNumber[wheelNumber + 1] && LockWheelsManager.LockedWheelNumberCount[wheelNumber + 1] > 0;
            }
            else
            {
                return LockWheelsManager.LockedWheelNumber[wheelNumber] && LockWheelsManager.LockedWheelNumberCount[wheelNumber] > 0;
            }
        }
        else
        {
            return wheelNumber < 2 && LockWheelsManager.LockedWheelNumber[wheelNumber] && LockWheelsManager.LockedWheelNumberCount[wheelNumber] > 0;
        }
    }

    /// <summary>
    /// True only for episodes five and seven; DoesEpisodeUseWideIcons applies the same test.
    /// </summary>
    public bool CurrentLevelIsBigIconEpisode()
    {
        return LevelManager.Instance.CurrentLevel.Index == (int)Global.LevelIndex.EPISODE_FIVE ||
        LevelManager.Instance.CurrentLevel.Index == (int)Global.LevelIndex.EPISODE_SEVEN;
    }

    /// <summary>
    /// Clears the previous spin, waits 0.1 s, plays sounds, then begins each unlocked reel with a
    /// short stagger. Locked reels are skipped without waiting.
    /// </summary>
    private IEnumerator WheelBeginCoroutine()
    {
        bCanUpdateRemoteData = false;
        GetReadyForSpin();
        
        yield return new WaitForSeconds(0.1f);

        SoundManager.Instance.PlaySound(Sound.SpinClick);
        PlayWheelSound();
		

        int i = 0;
        int max = myAllWheels.Length;
        while (i < max)
        {
            // In big-icon episodes, reels 2 and 3 begin together when wheel 2 is unlocked. At i ==
            // 3 nothing begins, but the stagger wait still runs. If wheel 2 is locked, reel 3 is
            // never begun either, so the pair stays still.
            if (!NeedLockWheel(i) && CurrentLevelIsBigIconEpisode())
            {
                if (i == 2)
                {
                    myAllWheels[i].Begin();
                    myAllWheels[i + 1].Begin();
                }
                else if (i != 3)
                {
                    myAllWheels[i].Begin();
                }
                yield return new WaitForSeconds(WheelStartIntervalTime);
            }
            else if (!NeedLockWheel(i))
            {
                myAllWheels[i].Begin();
                yield return new WaitForSeconds(WheelStartIntervalTime);
            }
            i++;
        }

    }

    /// <summary>
    /// During auto or free spins the background music keeps playing; otherwise the current
    /// episode's spin music restarts from the beginning.
    /// </summary>
    public void PlayWheelSound()
    {
        if(AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
            SoundManager.Instance.PlayBackgroundMusic();
        else
            SoundManager.Instance.PlaySoundFromBeginning(Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].spinMusic);
    }

    /// <summary>
    /// Restarting by name keeps only one stop sequence running.
    /// </summary>
    public void WheelEnd()
    {
        StopCoroutine("WheelEndCoroutine");
        StartCoroutine("WheelEndCoroutine");
    }

    public void StopWheelEndAnim()
    {
        StopCoroutine("WheelEndCoroutine");
    }

    /// <summary>
    /// Calls End on each reel 0.15 s apart, with no lock or bonus handling.
    /// </summary>
    private IEnumerator WheelEndAnimSlowly()
    {
        int i = 0;
        int max = myAllWheels.Length;
        while (i < max)
        {
            myAllWheels[i].End();
            yield return new WaitForSeconds(0.15f);
            i++;
        }
    }

    /// <summary>
    /// Maps a reel index to its lock slot: in big-icon episodes reel 2 uses slot 3, so
    /// GetLockWheelIndex(2) is 3 there and 2 elsewhere.
    /// </summary>
    public int GetLockWheelIndex(int wheelNum)
    {
        if (wheelNum == 2 && Instance.CurrentLevelIsBigIconEpisode())
            return wheelNum + 1;
        else
            return wheelNum;
    }

    /// <summary>
    /// Stops the reels one at a time. Locked reels stay still and use up one spin of their lock.
    /// Unlocked reels are ended, with their delays chosen by the active power and by bonus symbols.
    /// </summary>
    private IEnumerator StopWheels()
    {
        // Number of reels whose bonus animation has played this spin; ShouldPlayBonusWheelSpeed
        // compares it with the episode's per-reel group values.
        int BonusCountSoFar = 0;

        bool IsPlayed3rdWheelAnimation = false;

        int i = 0;
        int max = myAllWheels.Length;
        for (; i < max; i ++)
        {  
            // A locked reel is never ended. During strike back, DuctTape puts wild icons on locked
            // reel 0 and Whack on locked reel 2.
            if (NeedLockWheel(i))
            {
                if (Global.isStrikeBackPowerActive)
                {                    
                    if ((i == 0 && StrikeBackHelper.Instance.GetStrikeType() == Global.StrikeType.DuctTape) ||
                        (i == 2 && StrikeBackHelper.Instance.GetStrikeType() == Global.StrikeType.Whack))
                    {
                        myAllWheels[i].SetBonusGameWildIcons();
                    }
                }

                yield return new WaitForSeconds(WheelStartIntervalTime);
                // The lock runs out by counting down once per spin: a count of 2 becomes 1 now,
                // and 0 on the next spin, after which NeedLockWheel returns false and the reel
                // spins again.
                LockWheelsManager.LockedWheelNumberCount[GetLockWheelIndex(i)]--;
                LockWheelsManager.Instance.SetLockNumber(i);
            }
            else
            {
                if (i < (int)LockWheelsManager.LockWheel.LockFourth)
                    LockWheelsManager.Instance.ShowWheelLock(i);
                
                // One-shot flag: copies the third reel's start position onto the fourth, then
                // clears the flag so this happens only once.
                if (LockWheelsManager.Hide3rdWheel)
                {
                    LockWheelsManager.Hide3rdWheel = false;
                    myAllWheels[(int)LockWheelsManager.LockWheel.LockFourth].SetReelPositionStart(myAllWheels[(int)LockWheelsManager.LockWheel.LockThird].GetReelPositionStart());
                }
                
                // Leaves the LockFourth reel un-ended when the reel before it is locked in a
                // big-icon episode, matching WheelBeginCoroutine, which never begins it in that
                // case.
                if (!(i == (int)LockWheelsManager.LockWheel.LockFourth && NeedLockWheel(i - 1) && CurrentLevelIsBigIconEpisode()))
                {
                    myAllWheels[i].End();
                }
                // With a puppy trick or strike back power active, bonus suspense is skipped and
                // the fixed gap is used. In big-icon episodes the LockThird reel gets no wait, so
                // it and the next reel stop together.
                if (Global.isPuppyTrickPowerActive || Global.isStrikeBackPowerActive)
                {
                    if (CurrentLevelIsBigIconEpisode() && i == (int)LockWheelsManager.LockWheel.LockThird)
                        continue;
                    
                    yield return new WaitForSeconds(WheelEndIntervalTime);
                }
                else
                {
                    if (myAllWheels[i].ContainsSymbol(SlotsConstants.Symbols.BONUS))
                    {
                        // A bonus reel is animated and counted only when its group value for this
                        // episode equals the count so far. The first two counted reels also
                        // restart the BonusEffectEnd sound.
                        if (ShouldPlayBonusWheelSpeed(i, BonusCountSoFar))
                        {
                            myAllWheels[i].PlayBonusWheelsAnimation(BonusCountSoFar);
                            if (BonusCountSoFar <= 1)
                            {
                                SoundManager.Instance.StopSound(Sound.BonusEffectEnd);
                                SoundManager.Instance.PlaySound(Sound.BonusEffectEnd);
                            }
                            BonusCountSoFar ++;
                        }
                        else
                        {
                            // A bonus reel outside the expected group skips the third-bonus
                            // suspense check below and just waits the normal gap, except for
                            // LockThird in big-icon episodes.
                            if (!CurrentLevelIsBigIconEpisode() || i != (int)LockWheelsManager.LockWheel.LockThird)
                                yield return new WaitForSeconds(WheelEndIntervalTime);
                            continue;
                        }
                    }
                    
                    // In wide-icon episodes reel 2 ends with no wait, so reel 3 stops right after
                    // it.
                    if (i == 2 && DoesEpisodeUseWideIcons())
                        continue;
                    
                    // Example: the episode group gives reels 0, 1 and 2 the values 0, 1 and 2.
                    // Bonus symbols on reels 0 and 1 raise the count to 2, and reel 2's value is
                    // 2, so the 3 s suspense pause runs once before reel 2 stops.
                    if(!IsPlayed3rdWheelAnimation && BonusCountSoFar == 2 && ShouldPlayBonusWheelSpeed(i + 1, BonusCountSoFar))
                    {
                        IsPlayed3rdWheelAnimation = true;
                        yield return new WaitForSeconds(ThirdBonusWheelEndIntervalTime);
                        SoundManager.Instance.StopSound(Sound.BonusEffectLoop);
                        SoundManager.Instance.PlaySound(Sound.BonusEffectEnd);
                    }
                    else
                    {
                        yield return new WaitForSeconds(WheelEndIntervalTime);
                        SoundManager.Instance.StopSound(Sound.BonusEffectLoop);
                    }
                }
            }
        }  

        

    }
    
    /// <summary>
    /// True when any bonus wheel group entry for the current episode has the value BonusCountSoFar
    /// at this reel index.
    /// </summary>
    private bool ShouldPlayBonusWheelSpeed(int wheelIndex, int BonusCountSoFar)
    {
        foreach (Constants.AllEpisodeBonusWheelGroup onedef in Constants.All_EPISODE_BONUS_WHEEL_GROUP)
        {
            if (onedef.Episode == LevelManager.Instance.CurrentLevel.Index &&
                onedef.WheelGroup[wheelIndex] == BonusCountSoFar)
                return true;
        }
        return false;
    }

    private bool DoesEpisodeUseWideIcons()
    {
        if (LevelManager.Instance.CurrentLevel.Index == (int)Global.LevelIndex.EPISODE_FIVE ||
            LevelManager.Instance.CurrentLevel.Index == (int)Global.LevelIndex.EPISODE_SEVEN) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first winning line for which NeedPlayKingAnim is true, or null if none is.
    /// </summary>
    private WinningLine GetWinningLineForLevelSpecificAnimation()
    {
        WinningLine result = null;
        foreach (WinningLine line in SpinResult.Instance.WinningLines)
        {
            if (SpinResult.Instance.NeedPlayKingAnim(line.LineIndex))
            {
                result = line;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Suffix naming the active bonus power's reward for the win message; other reward types give
    /// an empty suffix.
    /// </summary>
    private string GetRewardText()
    {
        string result = string.Empty;
        Global.InteractionRewardType bonusType = GamePlayer.Instance.GetBonusPowerType();
        switch (bonusType)
        {
            case Global.InteractionRewardType.Strike_2xBet:
                result = " (2x BET)";
                break;

            case Global.InteractionRewardType.Strike_3xWin:
                result = " (3x WIN)";
                break;
        
            case Global.InteractionRewardType.Trick_100FreeChips:
                result = " (100 FREE)";
                break;
        
            case Global.InteractionRewardType.Trick_2xWin:
                result = " (2x WIN)";
                break;

            case Global.InteractionRewardType.Trick_3xXP:
                result = " (3x XP)";
                break;

            default: break;
        }
        return result;
    }

    /// <summary>
    /// Unlocks the win message and writes the total win plus the reward suffix. During free spins
    /// the running free spin total is appended after it.
    /// </summary>
    private void ShowWinResultOnMessageBar()
    {
        DownMenu.Instance.isWinMessageLocked = false;

        string displayString = "Total Win: " + Global.ConvertToStringWithComma(SpinResult.Instance.TotalWin) + GetRewardText();

        if (FreeSpinManager.Instance.IsInFreeSpin())
        {
            displayString += (". Free spins Win So Far: " + 
                Global.ConvertToStringWithComma(FreeSpinManager.Instance.GetTotalFreeSpinCredits()) + ".");
        }
        
        DownMenu.Instance.UpdateWinMsg(displayString);
    }

    /// <summary>
    /// Waits until no popup is showing, opens the strike back panel, waits for it to close, and
    /// then turns the line's highlight off with false.
    /// </summary>
    private IEnumerator LaunchStrikeBack(WinningLine winningLine)
    {
        while (PopupWindowManager.Instance.IsPopupWindowShowing)
        {
            yield return null;
        }
        
        StrikeBackHelper.Instance.ShowStrikeBackPanel();
        
        while (PopupWindowManager.Instance.IsPopupWindowShowing)
        {
            yield return null;
        }

        myLineManager.HighlightOneLine(winningLine, false);
    }

    /// <summary>
    /// Highlights the line and plays a chime. It then plays the king animation of the first icon
    /// definition that has one, waits for the clip to end and for popups to close, shows the strike
    /// back tips window and runs LaunchStrikeBack. The yield break means only one definition is
    /// used; if none has an animation, the music is simply unpaused.
    /// </summary>
    private IEnumerator ShowKingMessUpOneLineAndLaunchStrikeBack(WinningLine winningLine)
    {
        myLineManager.HighlightOneLine(winningLine, true);

        SoundManager.Instance.PauseBackgroundMusic();
        SoundManager.Instance.PlayChime();
        yield return new WaitForSeconds(0.5f);

        SoundManager.Instance.PlayLevelAnimationMusic();
        foreach (Constants.IconDefinition onedef in Constants.ICON_DEFINITION[LevelManager.Instance.CurrentLevel.Index])
        {
            if (onedef.KingAnimationName != Constants.AnimationName.None)
            {
                AnimationManager.Instance.PlayAnimation(onedef.KingAnimationName, null);
                while (AnimationManager.Instance.mAnimationClip != Constants.AnimationName.None)
                    yield return null;

                SoundManager.Instance.StopLevelAnimationMusic();

                while (PopupWindowManager.Instance.IsPopupWindowShowing)
                {
                    yield return null;
                }

                SoundManager.Instance.StartCelebrationPopUpMusic();
                BonusGameTipsWindow.Instance.ShowBonusGameTipsWindows(BonusGameType.BONUS_STRIKEBACK);
                while (BonusGameTipsWindow.Instance.isBonusGameWindowShowing)
                {
                    yield return null;
                }
                SoundManager.Instance.EndCelebrationPopUpMusic();

                SoundManager.Instance.PauseBackgroundMusic();
                yield return StartCoroutine(LaunchStrikeBack(winningLine));
                SoundManager.Instance.UnPauseBackgroundMusic();
                yield break;
            }
        }
        SoundManager.Instance.UnPauseBackgroundMusic();
    }

    /// <summary>
    /// Does nothing in fast auto spin or fast free spin mode. It also does nothing when the king
    /// animation is needed. Otherwise it shows the puppy's health state, but only once its trick
    /// animation has finished and no tricks remain, and then plays the king's remarks.
    /// </summary>
    private IEnumerator ShowKingRemarksAndPuppyHealthState()
    {
        if ((AutoSpinManager.Instance.IsInAutoSpin() && AutoSpinManager.isFastMode) || 
            (FreeSpinManager.Instance.IsInFreeSpin() && FreeSpinManager.isFastMode))
        {
            yield break;
        }
        
        if (!SpinResult.Instance.NeedToPlayKingAnim())
        {
            if (PuppyAnimationManager.Instance.isTrickAnimationFinished && PuppyTricksHelper.CountRemaining == 0)
            {
                PuppyAnimationManager.Instance.StopPuppyAnimation();
                PuppyAnimationManager.Instance.PlayPuppyHealthStateAnimation(PuppyTricksHelper.Instance.GetPuppyHealthState());
            }
            
            AnimationManager.Instance.PlayKingsRemarks();
        }
    }

    private IEnumerator ProccessWinResult() {
        bool bStartingStrike = false;

        // bStartingStrike becomes true only if the king animation ran and the player clicked the
        // strike button; strike mode itself starts at the end of ShowWinResultAndTriggerActions,
        // after the win is shown.
        if (StrikeBackHelper.Instance.isOkToLaunchStrike())
        {  
            WinningLine winLineForKingToMessUp = GetWinningLineForLevelSpecificAnimation();
            if (winLineForKingToMessUp != null)
            {
                SoundManager.Instance.PauseBackgroundMusic();
                yield return StartCoroutine(ShowKingMessUpOneLineAndLaunchStrikeBack(winLineForKingToMessUp));
                SoundManager.Instance.UnPauseBackgroundMusic();

                if (StrikeBackHelper.isClickStrikeBtn)
                    bStartingStrike = true;
            }
        }
        ShowWinResultOnMessageBar();

        yield return StartCoroutine(ShowKingRemarksAndPuppyHealthState());
        
        // The line manager plays animations by line index, so the winning lines are reduced to
        // their indices.
        int[] winlineArray = SpinResult.Instance.WinningLines.Select(line => line.LineIndex).ToArray();
        myLineManager.winType = SpinResult.Instance.WinType;
        myLineManager.PlayAllWinningLinesAnimation(winlineArray, true);

        yield return StartCoroutine(Instance.ShowWinResultAndTriggerActions(bStartingStrike));

        AdjustControlAndSound();
        
        bool shouldRotateSingleLines = !IsAutoContinueMode();
        SoundManager.Instance.PauseBackgroundMusic();

        SoundManager.Instance.UnPauseBackgroundMusic();
    }

    /// <summary>
    /// Outside auto, free or pending free spins, this ends spin status, re-enables the menu unless
    /// a popup is open, and stops background music. WheelEndCoroutine calls it again after any auto
    /// or free spin handoff.
    /// </summary>
    private void AdjustControlAndSound()
    {
        if (!IsAutoContinueMode())
        {
            Global.IsInSpinStatus = false;

            if (!PopupWindowManager.Instance.IsPopupWindowShowing)
                MenuHelper.EnableMenu(true);
        }

        if (!IsAutoContinueMode())
        {
            SoundManager.Instance.StopBackgroundMusic();
        }
    }

    //Next spin should override the previous continue mode settings
    private bool IsAutoContinueMode()
    {
        // A pending free spin also counts, so controls stay disabled until the free spins actually
        // begin.
        return AutoSpinManager.Instance.IsInAutoSpin() || 
            FreeSpinManager.Instance.IsInFreeSpin() ||
            FreeSpinManager.Instance.NeedToPlayFreeSpin();
    }

    /// <summary>
    /// Pauses background music only on the last auto spin or the last free spin.
    /// </summary>
    private void PauseBackgroundMusicForAutoMode()
    {
        if ((AutoSpinManager.Instance.IsInAutoSpin() && AutoSpinManager.Instance.IsLastAutoSpin()) ||
            (FreeSpinManager.Instance.IsInFreeSpin() && FreeSpinManager.Instance.IsLastFreeSpin()))
        {
            SoundManager.Instance.PauseBackgroundMusic();
        }        
    }
    
    /// <summary>
    /// For strike back with the free spin symbol reward, this only lights the free spin lights when
    /// no strikes remain, and returns without waiting. For other strike back rewards and for puppy
    /// tricks, the spin's TotalWin is added to BonusGameRewardChips. Once no uses remain, the
    /// result window is shown and the coroutine waits for it to close.
    /// </summary>
    private IEnumerator ShowBonusWinResult()
    {
        if(Global.isStrikeBackPowerActive)
        {
            if (((int)Constants.StikeBackRewards[StrikeBackHelper.Instance.GetStrikeType()].Type) ==
                (int)(Global.InteractionRewardType.Trick_Collect1FreespinSymbol))
            {
                if (StrikeBackHelper.CountRemaining == 0)
                {
                    FreeSpinManager.Instance.ShowFreeSpinLightsAfterBonusGame();
                }
                
                yield break;
            }
            else
            {
                Global.BonusGameRewardChips =
                    Global.BonusGameRewardChips + SpinResult.Instance.TotalWin;
            
                if (StrikeBackHelper.CountRemaining == 0)
                {             
                    // Bonus game popup window
                    SoundManager.Instance.StartCelebrationPopUpMusic();
                    BonusGameTipsWindow.Instance.ShowBonusGameResultWindow(BonusGameType.BONUS_STRIKEBACK);
                }
            }
        }
        else if (Global.isPuppyTrickPowerActive)
        {
            Global.BonusGameRewardChips = Global.BonusGameRewardChips + SpinResult.Instance.TotalWin;

            if (PuppyTricksHelper.CountRemaining == 0)
            {
                SoundManager.Instance.StartCelebrationPopUpMusic();
                BonusGameTipsWindow.Instance.ShowBonusGameResultWindow(BonusGameType.BONUS_PUPPYTRICKS);
            }
        }

        while (BonusGameTipsWindow.Instance.isBonusGameWindowShowing)
        {
            yield return null;
        }
        SoundManager.Instance.EndCelebrationPopUpMusic();
    }

    public void EnableWildWheels(bool value)
    {
        for (int i = 0; i < WildWheels.Length; i ++)
        {
            WildWheels[i].SetActive(value);
        }
    }

    /// <summary>
    /// Blocks until Global.IsGameWinPanelClosed becomes true.
    /// </summary>
    private IEnumerator WaitForWinlineDisplay()
    {
        while (!Global.IsGameWinPanelClosed)
        {
            yield return null;
        }
    }
    
    /// <summary>
    /// For each locked reel among the first four, restores its last start position. In wide-icon
    /// episodes a locked fourth reel also copies its position to the third, so the paired reels
    /// line up.
    /// </summary>
    private void CheckWheelPositionStartInLockManagerMode()
    {
        for (int i = 0; i < 4; i ++)
        {
            if (LockWheelsManager.LockedWheelNumber[i])
            {
                myAllWheels[i].SetLastReelPositionStart();
                if (i == (int)LockWheelsManager.LockWheel.LockFourth && DoesEpisodeUseWideIcons())
                {
                    myAllWheels[(int)LockWheelsManager.LockWheel.LockThird].SetReelPositionStart(
                        myAllWheels[(int)LockWheelsManager.LockWheel.LockFourth].GetReelPositionStart());
                }
            }
        }
    }

    /// <summary>
    /// Stops the reels and aligns locked positions, then evaluates and saves the result. The win
    /// sequence runs only after that. A pending free spin is handled before auto spin, so free
    /// spins come first.
    /// </summary>
    private IEnumerator WheelEndCoroutine()
    {
        yield return StartCoroutine(StopWheels());
        CheckWheelPositionStartInLockManagerMode();
        Global.DisableWinCreditAnimation = false;
        EnableWildWheels(false);
        
        if (AutoSpinManager.Instance.IsInAutoSpin() || AutoSpinManager.Instance.IsLastAutoSpin())
        {
            DownMenu.Instance.autoSpinPanel.SetActive(true);
        }
        else
        {
            DownMenu.Instance.autoSpinPanel.SetActive(false);
        }
        
        // Must follow StopWheels because GetSpinResult5x3Symbols reads the sprites the reels
        // finally show.
        ProccessSpinResult();
        LocalUserAccount.GetInstance().SaveLocalUserAccount();
        if (Global.IsWebPlayer)
        {
            // Web player builds also sync the saved account after saving it locally.
            LocalUserAccount.GetInstance().SyncLocalUserAccount();
        }

        bCanUpdateRemoteData = true;

        if (SpinResult.Instance.WonBonusGame)
        {
            //bonus game show process
            yield return new WaitForSeconds(1.0f);
        }

        //spin end, reset the bonus game animation, to stop animation from win lines
        ResetBonusCoinsAnimation();

        yield return StartCoroutine(ProccessWinResult());

        if (AutoSpinManager.Instance.IsInAutoSpin())
        {
            AutoSpinManager.Instance.UpdateAutoSpinVariablesAfterOneSpin();
        }

        if (FreeSpinManager.Instance.NeedToPlayFreeSpin())
        {
            yield return StartCoroutine(WaitForWinlineDisplay());            
            yield return StartCoroutine(FreeSpinManager.Instance.PlayFreeSpin());
        
            while (PopupWindowManager.Instance.IsPopupWindowShowing)
            {
                yield return null;
            }

            // After free spins, a puppy CatchBall trick is restarted.
            if (Global.isPuppyTrickPowerActive && PuppyTricksHelper.Instance.GetTrickType() == Global.TrickType.CatchBall)
            {
                PuppyAnimationManager.Instance.StopPuppyAnimation();
                PuppyAnimationManager.Instance.PlayPuppyTricksAnimation(PuppyTricksHelper.Instance.GetTrickType());
            }
        }
        else if (AutoSpinManager.Instance.IsInAutoSpin())
        {
            yield return StartCoroutine(WaitForWinlineDisplay());    
             
            while (PopupWindowManager.Instance.IsPopupWindowShowing)
            {
                yield return null;
            }

            AutoSpinManager.Instance.PlayAutoSpin();
        }

        AdjustControlAndSound();
    }

    /// <summary>
    /// Order matters: the visible grid is handed to User.Slots, pay lines are derived from it, and
    /// only then does AnalyzeSpinResult run.
    /// </summary>
    private void ProccessSpinResult()
    {
        User.Slots.SetSpinResult5X3Symbols(GetSpinResult5x3Symbols());
        User.Slots.GetPayLinesFromSpinResult();

        SpinResult.Instance.AnalyzeSpinResult();
    }

    /// <summary>
    /// Collects lights won this spin, then a light flown from the puppy point for the puppy's free
    /// spin symbol reward. Outside free spins, reaching exactly 5 collected lights awards 10 free
    /// spins.
    /// </summary>
    private IEnumerator CollectFreeSpin()
    {
        if (GamePlayer.Instance.GetFreeSpinResult().GetLightsCollectedFromThisSpin() > 0)
        {
            yield return StartCoroutine(FreeSpinManager.Instance.CollectFreeSpinLights(null));
        }

        if (Global.isPuppyTrickPowerActive && Constants.PuppyTrickRewards[PuppyTricksHelper.Instance.GetTrickType()]
            .Type == Global.InteractionRewardType.Trick_Collect1FreespinSymbol)
        {
            yield return StartCoroutine(FreeSpinManager.Instance.CollectFreeSpinLights(puppyFreeSpinPoint));
        }
        
        if (!FreeSpinManager.Instance.IsInFreeSpin() && SpinResult.Instance.GetTotalFreeSpinLightsCollected() == 5)
        {
            FreeSpinManager.Instance.AddFreeSpins(10);
        }
	}

    /// <summary>
    /// Plays one sound per win tier; NoWin and any other type stay silent.
    /// </summary>
    private void PlayWinSound()
    {
        switch (SpinResult.Instance.WinType)
        {
            case WinType.SmallWin:
                SoundManager.Instance.PlaySound(Sound.SmallWin); break;
            
            case WinType.NormalWin:
                SoundManager.Instance.PlaySound(Sound.NormalWin); break;
            
            case WinType.BigWin:
                SoundManager.Instance.PlaySound(Sound.BigWin); break;
            
            case WinType.HugeWin:
                SoundManager.Instance.PlaySound(Sound.HugeWin); break;
            
            default: break;
        }
    }

    /// <summary>
    /// Yields each frame until Global.IsGameWinPanelClosed is true.
    /// </summary>
    public IEnumerator WaitForGameWinPanelToBeClosed()
    {
        while (!Global.IsGameWinPanelClosed)
        {
            Global.IsGameWinPanelClosed = false;
            yield return null;	
        }
    }

    /// <summary>
    /// Stops the win panel after the given delay, without a close from the player.
    /// </summary>
    public IEnumerator CloseGameWinPanelAfterDuration(float durationInSeconds)
    {
        yield return new WaitForSeconds(durationInSeconds);
        GameWinPanel.instance.Stop();
    }
    
    /// <summary>
    /// Runs after the reels stop, in this order: win panel and sound, free spin light collection,
    /// waiting on the panel, rate popup, puppy animation, last free spin result, bonus result,
    /// level up, ending free spins, then starting strike mode or puppy tricks.
    /// </summary>
    public IEnumerator ShowWinResultAndTriggerActions(bool bStartingStrike)
    {
        PauseBackgroundMusicForAutoMode();
        
        PlayWinSound();

        
        //win display & collect free spin     
        if (SpinResult.Instance.WinType != WinType.NoWin)
        {
            GameWinPanel.instance.gameObject.SetActive(true);
            // Puts the animation layer one depth above the win panel so animations draw over it.
            AnimationManager.Instance.SetPanelDepth(GameWinPanel.instance.GetComponent<UIPanel>().depth + 1);
            GameWinPanel.instance.Play(SpinResult.Instance.WinType, SpinResult.Instance.TotalWin, true, true);
        }
        yield return StartCoroutine(CollectFreeSpin());

        if (SpinResult.Instance.WinType != WinType.NoWin)
        {
            SoundManager.Instance.PauseBackgroundMusic();   
        }

        // Wait for game win panel to close on big and huge wins
        switch (SpinResult.Instance.WinType)
        {
            case WinType.HugeWin:
            case WinType.BigWin:
                yield return StartCoroutine(WaitForGameWinPanelToBeClosed());
                break;

            case WinType.NoWin:
                break;
            
            default:
                // Smaller wins close the panel after 3 s without blocking the steps that follow.
                StartCoroutine(CloseGameWinPanelAfterDuration(3f));
                break;
        }

        //rate us window, should show after game win panel is closed
        if (RateAppManager.Instance.CheckShowRateUsWindowCondition())
        {
            RateAppManager.Instance.ShowRateAppPopupWindow();
            
            //if auto spin continues, wait, otherwise user can't stop auto spin
            if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
            {
                while (PopupWindowManager.Instance.IsPopupWindowShowing)
                {
                    yield return null;
                }
            }
        }

        //lose win sound
        if (SpinResult.Instance.WinType != WinType.NoWin)
        {
            SoundManager.Instance.UnPauseBackgroundMusic();
        }


        //if no bonusgame is triggered, this is the last chance to play puppyrick animation.
        if (Global.isPuppyTrickPowerActive && !Global.isStrikeBackPowerActive)
        {
            PuppyAnimationManager.Instance.StopPuppyAnimation();
            PuppyAnimationManager.Instance.PlayPuppyTricksAnimation(PuppyTricksHelper.Instance.GetTrickType());
        }
        else
        {
            PuppyAnimationManager.Instance.StopPuppyAnimation();
        }
        //bonus game in freespin or freespin in free spin
        if (FreeSpinManager.Instance.IsInFreeSpin() && FreeSpinManager.Instance.IsLastFreeSpin())
        {
            yield return StartCoroutine(FreeSpinManager.Instance.ShowFreeSpinResult());
        }

        yield return StartCoroutine(ShowBonusWinResult());
        //level up condition
        if (LevelUpManager.IsLevelUp())
        {
            SoundManager.Instance.StartCelebrationPopUpMusic();
            yield return StartCoroutine(LevelUpWindowManager.Instance.HandleLevelup());
            SoundManager.Instance.EndCelebrationPopUpMusic();

            if (Global.isDisplayedFirstTimeDeal == false)
                if (LevelUpManager.GetCurrentLevelProperties().Level >= 5)
                {
                    // Shown at most once: the flag is set when the player first levels up while at
                    // level 5 or higher.
                    Global.isDisplayedFirstTimeDeal = true;
                    LimitedOfferHelper.Instance.GetLimitedTimeOffer();
                }
        }

        // Free spins end only after their result, bonus result and level up have been shown.
        if (FreeSpinManager.Instance.IsInFreeSpin() && FreeSpinManager.Instance.IsLastFreeSpin())
        {
            FreeSpinManager.Instance.EndFreeSpin();
        }
        
        if (bStartingStrike)
        {
            StrikeBackHelper.Instance.StartStrikeBackMode();
        }

        if (PuppyTricksHelper.Instance.ShouldPlayPuppyTricks())
        {
            yield return StartCoroutine(PuppyTricksHelper.Instance.StartPuppyTrickMode());
        }
        
    }

    /// <summary>
    /// Waits for popups, shows the tips window for the episode's bonus type, then starts that
    /// bonus: wild icons, 5 free spins played at once, or a box or spinner game after the bonus
    /// icons pulse for 2 s.
    /// </summary>
    private IEnumerator PlayBonusGame()
    {
        SoundManager.Instance.StartCelebrationPopUpMusic();
        //play bonus description
        while (PopupWindowManager.Instance.IsPopupWindowShowing)
        {
            yield return null;
        }

        BonusGameTipsWindow.Instance.ShowBonusGameTipsWindows(Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].bonusType);
        while (BonusGameTipsWindow.Instance.isBonusGameWindowShowing)
        {
            yield return null;
        }

        SoundManager.Instance.EndCelebrationPopUpMusic();

        switch (Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].bonusType)
        {
            case BonusGameType.BONUS_WILD:
                IconManager.Instance.ChangedToWildIcons(Global.InteractionRewardType.None, SpinResult.Instance.BonusSymbolSprites);
                break;

            case BonusGameType.BONUS_FREESPINS:
                FreeSpinManager.Instance.AddFreeSpins(5);
                FreeSpinManager.isPlayingBonusGame = true;
                yield return StartCoroutine(FreeSpinManager.Instance.PlayFreeSpin());
                break;

            case BonusGameType.BONUS_BOX_GAME:
            case BonusGameType.BONUS_SPINNER_GAME:
                IconManager.Instance.PlayIconScale(SpinResult.Instance.BonusSymbolSprites, 0);
                yield return new WaitForSeconds(2f);
                IconManager.Instance.StopAllScalingIcons();

                BonusGame bonusGame = null;

                if (Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].bonusType == BonusGameType.BONUS_BOX_GAME)
                    bonusGame = BonusGameManager.Instance.GetBonusGame(BonusGameType.BONUS_BOX_GAME);
                else if (Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].bonusType == BonusGameType.BONUS_SPINNER_GAME)
                    bonusGame = BonusGameManager.Instance.GetBonusGame(BonusGameType.BONUS_SPINNER_GAME);

                if (bonusGame != null)
                {
                    bonusGame.StartBonusGame();
                }
                break;
        }

        yield return null;
    }

    /// <summary>
    /// Builds a [SLOTS_WIDTH][SLOTS_HEIGHT] grid from reel sprites. Row j is read from myIcons[j +
    /// 3], so with a height of 3 the icons used are 3, 4 and 5. myAllWheels must have at least
    /// SLOTS_WIDTH reels.
    /// </summary>
    private SlotsConstants.Symbols[][] GetSpinResult5x3Symbols()
    {
        SlotsConstants.Symbols[][] symbols5x3 = new SlotsConstants.Symbols[(int)SlotsConstants.SlotsSize.SLOTS_WIDTH][];
        for (int i = 0; i < symbols5x3.Length; i ++)
        {
            symbols5x3[i] = new SlotsConstants.Symbols[(int)SlotsConstants.SlotsSize.SLOTS_HEIGHT];
 
            for (int j = 0; j < symbols5x3[i].Length; j ++)
            {
                string nameOfSprite     = myAllWheels[i].myIcons[j + 3].spriteName;
                symbols5x3[i][j]        = myAllWheels[i].GetSymbol(nameOfSprite);
            }
        }
        return symbols5x3;
    }

    /// <summary>
    /// Finds the child named icon plus the number under the reel's wild overlay, clears its sprite
    /// name and disables the sprite.
    /// </summary>
    private void      RemoveWildIcons(int reelIndex, int iconNumber)
    {
        string iconName = string.Format("icon{0}", iconNumber);
        GameObject iconGameObject = WildWheels[reelIndex].transform.FindChild(iconName).GetComponent<UISprite>().gameObject;
        iconGameObject.GetComponent<UISprite>().spriteName = string.Empty;
        iconGameObject.GetComponent<UISprite>().enabled = false;
    }

    /// <summary>
    /// Clears icon1 to icon3 on every wild overlay column up to SLOTS_WIDTH.
    /// </summary>
    public void ResetWildWheels()
    {
        for (int i = 0; i < (int)SlotsConstants.SlotsSize.SLOTS_WIDTH; i ++)
        {
            for (int j = 1; j <= 3; j++)
                RemoveWildIcons(i, j);
        }
    }
    
}
