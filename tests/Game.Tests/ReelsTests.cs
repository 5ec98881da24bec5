/*
 * Checks the slot reels end to end: bet changes, level-up rewards, auto and free spins, the slowed
 * table, the king's win clip, reel locks, the pay table and running out of chips. Each Fact passes
 * its body's name to Sandbox.Run, which finds the body by reflection and runs it in a fresh load,
 * so every body starts from a new account. Bodies drive the game through Play taps and waits and
 * seed UnityEngine.Random so spin outcomes repeat. They then assert on labels, the saved account
 * and static manager flags. The helpers at the bottom share one rule: a new account's first spin
 * goes through FirstSpin before any plain Spin.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The reels' jobs: bet, auto spin, free spins, locked reels, the pay table, out of chips and level up.
public class ReelsTests
{
    [Fact]
    public void TheNextSpinTakesTheChosenBetTimesThirty() => Sandbox.Run(typeof(ReelsTests), nameof(ChangeBetBody));

    static void ChangeBetBody()
    {
        Play.ToLobby();
        // One spin at bet 1 adds 30 experience in these bodies, so 270 becomes the 300 that the
        // comment below names.
        Player.Execute(() => GamePlayer.Instance.UpdateExperienceToAccount(270));
        Play.Tap("Episode1");
        Play.Wait(20);

        // Level 2 bets 1 a line only; the spin to 300 XP reaches level 3, which also bets 2.
        Assert.False(UICamera.Tap("myRaiseBetBtn"));
        // The seed fixes the reels so the spin results asserted below repeat from run to run.
        UnityEngine.Random.InitState(3);
        FirstSpin();
        Play.Tap("myRaiseBetBtn");
        // A second raise is refused, so 2 is the top bet at level 3.
        Assert.False(UICamera.Tap("myRaiseBetBtn"));
        Assert.Equal("2", Label("myBetTxt"));
        // The total is the per-line bet times 30 lines: 2 × 30 = 60.
        Assert.Equal("60", Label("myTottalBetTxt"));

        // Read before the spin so the expected balance is credits − 60 + this spin's win.
        int credits = Play.Account.totalcurrentcredits;
        Spin();
        var saved = Play.SavedAccount();
        // 360 = 270 + 30 + 60, the two spins' total bets on top of the 270 set above.
        Assert.Equal(360, saved.totalspinedcredits);
        Assert.Equal(credits - 60 + SpinResult.Instance.TotalWin, saved.totalcurrentcredits);

        Play.Tap("myReduceBetBtn");
        // The second reduce is refused at the floor of 1, which leaves the total at 1 × 30 = 30.
        Assert.False(UICamera.Tap("myReduceBetBtn"));
        Assert.Equal(1, DownMenu.SelectedBetNum);
        Assert.Equal("30", Label("myTottalBetTxt"));
    }

    [Fact]
    public void ALevelUpPaysTheNewLevelsRewardsOnce() => Sandbox.Run(typeof(ReelsTests), nameof(LevelUpBody));

    static void LevelUpBody()
    {
        Play.ToLobby();
        // 590 + 30 from the next spin gives the 620 that the comment below names.
        Player.Execute(() => GamePlayer.Instance.UpdateExperienceToAccount(590));
        Play.Tap("Episode1");
        Play.Wait(20);

        // 620 XP is level 4: 50 chips and 5 gems.
        UnityEngine.Random.InitState(8);
        Play.Tap("mySpinBtn");
        Play.Wait(5);
        // The first spin of a new account shows a demo that needs OKButton before the spin can
        // finish.
        Play.Tap("OKButton");
        // RunUntil polls up to 30; the Screen dump is appended so a failure shows what was on
        // screen.
        Assert.True(Player.RunUntil(() => Shown("LevelUpWindow"), 30), "no level-up window" + Screen());
        Assert.Equal("Level 4", Label("LevelLabel"));
        Assert.Equal("+50 chips\n+5 gems", Label("RewardLabel"));
        Assert.Equal(UnlockItemNames.Gems, Label("UnlockLabel"));
        WaitForSpinEnd();
        // No close tap is made, yet the window must be gone by the time the spin has ended.
        Assert.False(Shown("LevelUpWindow"));
        var saved = Play.SavedAccount();
        Assert.Equal(4, saved.currentlevel);
        // 10000 is a new account's balance: minus the 30 bet, plus the win, plus the 50-chip
        // reward.
        Assert.Equal(10000 - 30 + SpinResult.Instance.TotalWin + 50, saved.totalcurrentcredits);
        // 15 is the 10 gems a new account has plus the 5 of the reward.
        Assert.Equal(15, saved.totalcurrentgems);

        int credits = saved.totalcurrentcredits;
        Spin();
        saved = Play.SavedAccount();
        Assert.Equal(credits - 30 + SpinResult.Instance.TotalWin, saved.totalcurrentcredits);
        // A second spin at level 4 adds no second reward, so the gems stay at 15.
        Assert.Equal(15, saved.totalcurrentgems);

        // 960 XP is level 5: 50 chips, episode 2 and the first limited-time offer.
        Player.Execute(() => GamePlayer.Instance.UpdateExperienceToAccount(930));
        credits = Play.Account.totalcurrentcredits;
        Play.Tap("mySpinBtn");
        Assert.True(Player.RunUntil(() => Shown("LevelUpWindow"), 30), "no level-up window" + Screen());
        Assert.Equal(UnlockItemNames.NextEpisode, Label("UnlockLabel"));
        Play.Tap("LevelUpWindow/CloseBtn");
        Play.Wait(5);
        // The offer panel comes after the level-up window closes and must be shut before leaving.
        Play.Tap("OfferPanelCloseBtn");
        Assert.Equal(5, Play.Account.currentlevel);
        Assert.Equal(credits - 30 + SpinResult.Instance.TotalWin + 50, Play.Account.totalcurrentcredits);
        Play.Tap("myBackBtn");
        Play.Wait(15);
        // Back in the lobby, episode 2 has lost its locker while episode 3 keeps one.
        Assert.Null(Object("Episode2/locker"));
        Assert.NotNull(Object("Episode3/locker"));
    }

    [Fact]
    public void AutoSpinRunsTheChosenCountUntilStopped() => Sandbox.Run(typeof(ReelsTests), nameof(AutoSpinBody));

    static void AutoSpinBody()
    {
        Play.ToEpisode1();
        UnityEngine.Random.InitState(6);
        FirstSpin();

        // Turbo answers only during auto or free spins; level 1 offers 10 auto spins only.
        Play.Tap("autoAnimCheckBox");
        // Turbo does not react before an auto spin has started.
        Assert.False(AutoSpinManager.isFastMode);
        Play.Tap("myAutoBtn");
        // Level 1 offers only the first auto choice, so the second is refused.
        Assert.False(UICamera.Tap("AutoButtons2"));
        Play.Tap("AutoButtons1");
        Play.Wait(2);
        Play.Tap("autoAnimCheckBox");
        Assert.True(AutoSpinManager.isFastMode);
        // The sprite name is how the game shows turbo on.
        Assert.Equal("Turbo_Active", Object("autoAnimCheckBox").GetComponent<UISprite>().spriteName);
        // Both checks are needed: the auto run can be over while its last spin is still turning.
        Assert.True(Player.RunUntil(() => !AutoSpinManager.Instance.IsInAutoSpin() && !Global.IsInSpinStatus, 300), "the auto spins did not end" + Screen());
        // 30 from the first spin plus 10 auto spins of 30 each = 330.
        Assert.Equal(30 + 10 * 30, Play.SavedAccount().totalspinedcredits);

        Play.Tap("myAutoBtn");
        Play.Tap("AutoButtons1");
        Play.Wait(2);
        Play.Tap("myStopAutoBtn");
        WaitForSpinEnd();
        // Stop is tapped while the second run's first spin turns; that spin still counts, so the
        // total is 30 + 11 × 30 = 360.
        Assert.Equal(30 + 11 * 30, Play.SavedAccount().totalspinedcredits);
    }

    [Fact]
    public void FiveLightsGiveTenFreeSpinsWithNoBet() => Sandbox.Run(typeof(ReelsTests), nameof(FreeSpinsBody));

    static void FreeSpinsBody()
    {
        Play.ToEpisode1();
        UnityEngine.Random.InitState(2); // no strike-back offer from the king during these free spins
        FirstSpin();

        // Four lights collected before; a spin with a scatter brings the fifth.
        Player.Execute(() => GamePlayer.Instance.GetFreeSpinResult().CollectLights(4));
        Play.Tap("mySpinBtn");
        Assert.True(Player.RunUntil(() => BonusGameTipsWindow.Instance.isBonusGameWindowShowing, 30), "no free spins" + Screen());
        Assert.Equal("Congratulations! You won 10 free spins!", Label("BonusGameMessage"));
        // 60 = 30 from the first spin + 30 from this one; the free spins add nothing below.
        Assert.Equal(60, Play.Account.totalspinedcredits);

        // Free spins are played even with too few chips for a paid spin.
        Player.Execute(() => GamePlayer.Instance.CostCredits(Play.Account.totalcurrentcredits - 20));
        Play.Tap("BonusSpinButton");
        // The share popup appears only when all the free spins are done, so it marks their end.
        Assert.True(Player.RunUntil(() => FreeSpinManager.isFreeSpinSharePopUpVisible, 300), "the free spins did not end" + Screen());
        int won = FreeSpinManager.Instance.GetTotalFreeSpinCredits();
        Assert.Equal(string.Format("Congratulations! You won {0} from free spins.", won), Label("FreeSpinTotalWinCredits"));
        Play.Tap("FreeSpinCloseButton");
        WaitForSpinEnd();
        Assert.False(FreeSpinManager.Instance.IsInFreeSpin());
        var saved = Play.SavedAccount();
        Assert.Equal(60, saved.totalspinedcredits);
        // The spent total stays at 60 and the balance is the 20 left plus the free-spin winnings,
        // so no bet was charged.
        Assert.Equal(20 + won, saved.totalcurrentcredits);
        Assert.Equal(0, Play.Account.FreeSpinLightsCollected);
    }

    [Fact]
    public void FourLightsMaySlowTheNextSpinOnly() => Sandbox.Run(typeof(ReelsTests), nameof(SlowedSpinBody));

    // Four lights may give a spin the slowed table; a spin without them has the normal table again.
    static void SlowedSpinBody()
    {
        Play.ToEpisode1();
        // This private static field holds the table that the last StartSpin picked.
        var table = typeof(Slots).GetField("RETURN_REEL_DISTRIBUTION_TABLE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        // This is episode 1's low win-rate entry, which holds both the normal table and the slowed
        // tableNFS.
        var distribution = SlotsConstants.AllEpisodeReelDistribution[1][SlotsConstants.WinRateEnum.Low];
        bool slowed = false;
        Player.Execute(() =>
        {
            Play.Account.FreeSpinLightsCollected = 4;
            // The slowed table is only a chance with four lights, so seeds 0 to 9 are tried until
            // one spin picks it.
            for (int seed = 0; seed < 10 && !slowed; seed++)
            {
                UnityEngine.Random.InitState(seed);
                GamePlayer.Instance.StartSpin(User.Slots, 1, 30, false);
                // GetValue returns object, so == compares references, the same check that
                // Assert.Same makes below.
                slowed = table.GetValue(null) == distribution.tableNFS;
            }
            Play.Account.FreeSpinLightsCollected = 0;
            // With the lights cleared, one more spin must put the normal table back.
            GamePlayer.Instance.StartSpin(User.Slots, 1, 30, false);
        });
        Assert.True(slowed);
        Assert.Same(distribution.table, table.GetValue(null));
    }

    [Fact]
    public void AWinAsTheKingRunsBackPlaysAfterHisIdle() => Sandbox.Run(typeof(ReelsTests), nameof(RunBackWinBody));

    // The king's remarks on a win come while his idle runs back (its frames 34 to 40): the win clip plays after it.
    static void RunBackWinBody()
    {
        Play.ToEpisode1();
        UnityEngine.Random.InitState(1);
        FirstSpin();
        // Seed 1 makes the first spin a win, so the remarks below have a win to react to.
        Assert.True(SpinResult.Instance.TotalWin > 0);
        Func<string> king = () => Object("AnimationManager/King").GetComponent<UISprite>().spriteName;
        Player.Execute(() => AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyIdle));
        // Substring(5) drops "King_", so "King_36" gives 36; above 33 means the idle has reached
        // its run-back frames.
        Assert.True(Player.RunUntil(() => AnimationManager.Instance.mAnimationClip == AnimClip.KingPuppyIdle
            && king() != null && king().StartsWith("King_") && int.Parse(king().Substring(5)) > 33, 60), "no run back");
        Player.Execute(() => AnimationManager.Instance.PlayKingsRemarks());
        bool won = false;
        // The assignment keeps the last poll's result; RunUntil's own return is ignored and won is
        // asserted instead.
        Player.RunUntil(() => won = AnimationManager.Instance.mAnimationClip == AnimClip.GameWin && !string.IsNullOrEmpty(king()) && !king().StartsWith("King_"), 20);
        Assert.True(won);
    }

    [Fact]
    public void ALockedReelIsHeldForFiveSpins() => Sandbox.Run(typeof(ReelsTests), nameof(LockWheelBody));

    static void LockWheelBody()
    {
        Play.ToEpisode1();
        UnityEngine.Random.InitState(6);
        FirstSpin();

        // The lock shows on a reel as it stops; at bet 1 it costs 2 gems.
        Play.Tap("mySpinBtn");
        // The lock button answers only while the reel is stopping, so the tap is retried until it
        // takes.
        Assert.True(Player.RunUntil(() => UICamera.Tap("WheelLockButton1"), 10), "no lock" + Screen());
        WaitForSpinEnd();
        // A new account's 10 gems minus the 2 that the lock costs.
        Assert.Equal(8, Play.SavedAccount().totalcurrentgems);
        string[] held = Reel(0);
        // Five spins hold the reel, with the counter showing what is left: 4 after the first down
        // to 0 after the fifth.
        for (int spins = 4; spins >= 0; spins--)
        {
            Spin();
            Assert.Equal(held, Reel(0));
            Assert.Equal(spins.ToString(), Label("WheelLockNumber1"));
        }
        Spin();
        // The sixth spin frees the reel, so its icons change and the lock flag clears.
        Assert.NotEqual(held, Reel(0));
        Assert.False(LockWheelsManager.LockedWheelNumber[0]);
    }

    [Fact]
    public void ALockWithoutEnoughGemsOffersGemsInstead() => Sandbox.Run(typeof(ReelsTests), nameof(LockWheelNoGemsBody));

    static void LockWheelNoGemsBody()
    {
        Play.ToEpisode1();
        UnityEngine.Random.InitState(1);
        FirstSpin();
        // This leaves 1 gem of 10, short of the 2 that a lock costs.
        Player.Execute(() => GamePlayer.Instance.CostGems(9));

        Play.Tap("mySpinBtn");
        Assert.True(Player.RunUntil(() => UICamera.Tap("WheelLockButton1"), 10), "no lock" + Screen());
        Assert.True(Shown("mGetGemsRemind"));
        Assert.Equal("1,000", Label("iconsNum"));
        Assert.Equal("1", Label("gemsNum"));
        // The tap is refused: no gem is taken and the reel stays unlocked.
        Assert.Equal(1, Play.Account.totalcurrentgems);
        Assert.False(LockWheelsManager.LockedWheelNumber[0]);

        Play.Tap("mGetGemsRemind/CancelBtn");
        // Cancel asks for confirmation; Yes closes the prompt without any purchase.
        Play.Tap("mConfirmDialog/YesBtn");
        WaitForSpinEnd();
        Assert.False(Shown("mGetGemsRemind"));
        Assert.False(PopupWindowManager.Instance.IsPopupWindowShowing);
        Assert.Equal(1, Play.SavedAccount().totalcurrentgems);
    }

    [Fact]
    public void ThePayTableOpensOnItsJackpotTabAndCloses() => Sandbox.Run(typeof(ReelsTests), nameof(PayTableBody));

    static void PayTableBody()
    {
        Play.ToEpisode1();
        Assert.False(Shown("payTableWindow"));
        Play.Tap("payTableBtn");
        Assert.True(Shown("payTableWindow"));
        Assert.True(Shown("JackpotTab"));
        Assert.False(Shown("PayLinesTab"));
        // The pay table counts as a popup, so the flag is checked both open and closed.
        Assert.True(PopupWindowManager.Instance.IsPopupWindowShowing);

        Play.Wait(1);
        Play.Tap("PayLinesBtnInJackpot");
        Assert.True(Shown("PayLinesTab"));
        Assert.False(Shown("JackpotTab"));
        Play.Tap("JackpotBtnInPayLines");
        Assert.True(Shown("JackpotTab"));
        Assert.False(Shown("PayLinesTab"));

        Play.Tap("payTableCloseBtn");
        Assert.False(Shown("payTableWindow"));
        Assert.False(Shown("JackpotTab"));
        Assert.False(PopupWindowManager.Instance.IsPopupWindowShowing);
    }

    [Fact]
    public void TheOutOfChipsWindowOpensWhenASpinCantBePaid() => Sandbox.Run(typeof(ReelsTests), nameof(OutOfChipsBody));

    static void OutOfChipsBody()
    {
        Play.ToEpisode1();
        UnityEngine.Random.InitState(1);
        FirstSpin();
        // This leaves 20 chips, one bet of 30 short.
        Player.Execute(() => GamePlayer.Instance.CostCredits(Play.Account.totalcurrentcredits - 20));

        // With the out-of-chips deal fetched from the server, the deal shows instead of the window.
        Play.Tap("mySpinBtn");
        Play.Wait(2);
        Assert.True(Shown("LimitedTimeOfferPanel"));
        // While the deal is shown, the out-of-chips flag stays off.
        Assert.False(Global.isShowOutChipsWindow);
        Play.Tap("OfferPanelCloseBtn");
        Play.Wait(1);

        // Clearing this flag makes the next refused spin open the window instead of the deal.
        Player.Execute(() => LimitedTimeOfferManager.IsOutOfChipsOfferGot = false);
        Play.Tap("mySpinBtn");
        Play.Wait(2);
        Assert.True(Shown("RunOutChipsWindow"));
        Assert.True(Global.isShowOutChipsWindow);
        var saved = Play.SavedAccount();
        Assert.Equal(20, saved.totalcurrentcredits);
        // Only the first spin's 30 is counted; neither refused tap charged anything.
        Assert.Equal(30, saved.totalspinedcredits);
        Assert.Equal(2, GA.API.AnalyticsLog.Events.Count(e => e.Name.StartsWith("OutOfChips")));

        Play.Tap("RunOutChipsWindow/CloseBtn");
        Assert.False(Shown("RunOutChipsWindow"));
        Assert.False(Global.isShowOutChipsWindow);

        // 30 chips pay a spin at bet 1.
        Player.Execute(() => GamePlayer.Instance.AddBonusCreditsToAccount(10));
        Spin();
        saved = Play.SavedAccount();
        Assert.Equal(60, saved.totalspinedcredits);
        // 30 − 30 leaves only this spin's win.
        Assert.Equal(SpinResult.Instance.TotalWin, saved.totalcurrentcredits);
    }

    static bool Shown(string name) => Object(name) != null;

    static GameObject Object(string name) => Player.Find(name);

    /// <summary>
    /// All() is true on an object with no BoxCollider, so such an object counts as tappable.
    /// </summary>
    static bool IsTappable(GameObject go) => go != null && go.GetComponents<BoxCollider>().All(b => b.enabled);

    static void WaitForSpinEnd()
    {
        // The first wait lets the spin begin before the poll, so a spin that has not yet started
        // is not read as over.
        Play.Wait(1);
        Assert.True(Player.RunUntil(() => !Global.IsInSpinStatus && IsTappable(Object("mySpinBtn")), 60), "the spin did not end" + Screen());
        Play.Wait(1);
    }

    static void Spin()
    {
        Play.Tap("mySpinBtn");
        WaitForSpinEnd();
    }

    /// <summary>The first spin of a new account, past the lock-reel demo.</summary>
    static void FirstSpin()
    {
        Play.Tap("mySpinBtn");
        Play.Wait(5);
        Play.Tap("OKButton");
        WaitForSpinEnd();
    }

    /// <summary>
    /// Sprite lines are dropped to keep the failure dump readable.
    /// </summary>
    static string Screen() => "\n" + string.Join("\n", UICamera.Screen().Where(l => !l.Contains("[sprite]")));

    static string Label(string name) => Object(name).GetComponent<UILabel>().text;

    /// <summary>
    /// Skip(3) drops each wheel's first three icons; the rest are compared by sprite name, element
    /// by element.
    /// </summary>
    static string[] Reel(int index) => TableController.Instance.myAllWheels[index].myIcons.Skip(3).Select(icon => icon.spriteName).ToArray();
}
