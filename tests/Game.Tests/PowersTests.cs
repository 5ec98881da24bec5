using System;
using UnityEngine;
using Xunit;

// The bonus powers: the puppy's tricks on three bonus symbols, feeding and healing the puppy and
// striking back the king on his winning line, each from a new device through the first spin's reels; and
// catching the king, whose run keeps the reels off until it ends.
public class PowersTests
{
    // Seeds for the first spin's reels: three BONUS symbols; a winning line with the king's symbol. The reels start
    // where the last spin stopped, so the king's line again under a trick or a strike has its own seed.
    const int BonusSeed = 28;
    const int KingSeed = 4;
    const int KingUnderTrickSeed = 6;
    const int KingUnderStrikeSeed = 1;

    const int ShakeHand = (int)Global.TrickType.ShakeHand;
    const int Jump = (int)Global.TrickType.Jump;
    const int WaterBucket = (int)Global.StrikeType.WaterBucket;
    const int KetchUp = (int)Global.StrikeType.KetchUp;

    const string TrickGemsBtn = "NotEnoughTrickRemind/GetWay/GetByGems/GetByGemsBtn";
    const string WeaponGemsBtn = "NotEnoughWeaponRemind/GetWay/GetByGems/GetByGemsBtn";

    /// <summary>The first spin (past the lock-reel demo) on the seeded reels, up to the power's tips window, then its panel.</summary>
    static void SpinToPanel(int seed)
    {
        Play.Tap("mySpinBtn");
        Play.Wait(5);
        UnityEngine.Random.InitState(seed);
        Play.Tap("OKButton");
        Assert.True(Player.RunUntil(() => BonusGameTipsWindow.Instance.isBonusGameWindowShowing, 40), "no tips window");
        Play.Tap("BonusSpinButton");
        Play.Wait(2);
    }

    static void Spin(int seed)
    {
        UnityEngine.Random.InitState(seed);
        Play.Tap("mySpinBtn");
        Play.Wait(10);
    }

    /// <summary>The puppy was last fed or healed <paramref name="days"/> days ago, on the device and on the server.</summary>
    static void AgePuppy(int days)
    {
        Player.Execute(() =>
        {
            DateTime fed = DateTime.UtcNow.AddDays(-days);
            LocalUserAccount.GetInstance().LastTimePuppyFedOrHealed = fed;
            Parse.ParseUser.CurrentUser["LastTimePuppyFedOrHealed"] = fed;
            Parse.ParseUser.CurrentUser.SaveAsync();
        });
    }

    static int Health => PuppyTricksHelper.Instance.GetCurrentHealthMark();

    [Fact]
    public void PuppyTrickOnThreeBonusSymbols() => Sandbox.Run(typeof(PowersTests), nameof(PuppyTrickOnThreeBonusSymbolsBody));

    static void PuppyTrickOnThreeBonusSymbolsBody()
    {
        Play.ToEpisode1();
        SpinToPanel(BonusSeed);
        Assert.True(SpinResult.Instance.WonBonusGame);

        Play.Tap("ChaseTailButton");
        Play.Tap("GoBtn");
        Play.Wait(5);
        Assert.Equal(new[] { 1, 0, 1, 1, 1 }, Play.SavedAccount().AllTricksCount);
        Assert.True(Global.isPuppyTrickPowerActive);
        Assert.Equal(5, PuppyTricksHelper.CountRemaining);

        // The king's line while the power runs: no strike; the spin earns 3x XP.
        int xp = Play.Account.totalspinedcredits;
        Spin(KingUnderTrickSeed);
        Assert.True(SpinResult.Instance.NeedToPlayKingAnim());
        Assert.False(BonusGameTipsWindow.Instance.isBonusGameWindowShowing);
        Assert.Equal(xp + 3 * 30, Play.SavedAccount().totalspinedcredits);
        Assert.Equal(4, PuppyTricksHelper.CountRemaining);
    }

    [Fact]
    public void PuppyPanelWithoutTheTrick() => Sandbox.Run(typeof(PowersTests), nameof(PuppyPanelWithoutTheTrickBody));

    static void PuppyPanelWithoutTheTrickBody()
    {
        Play.ToEpisode1();
        Player.Execute(() =>
        {
            GamePlayer.Instance.CostTrickNum(ShakeHand, 1);
            GamePlayer.Instance.CostTrickNum(Jump, 1);
            GamePlayer.Instance.CostGems(1);
        });
        SpinToPanel(BonusSeed);

        // Shake Hand (the first trick) is used up: Go is off; one pack for 5 gems.
        Assert.False(UICamera.Tap("GoBtn"));
        Play.Tap(TrickGemsBtn);
        Assert.Equal(4, Play.Account.totalcurrentgems);
        Assert.Equal(1, Play.Account.AllTricksCount[ShakeHand]);

        // Jump is used up too, and 4 gems don't buy it; the player forfeits the trick.
        Play.Tap("JumpButton");
        Assert.False(UICamera.Tap(TrickGemsBtn));
        Play.Tap("NotEnoughTrickRemind/CancelBonusBtn");
        Play.Tap("PuppyTricksPanel/ConfirmDialog/YesBtn");
        Play.Wait(5);
        Assert.False(Global.isPuppyTrickPowerActive);
        Assert.False(Global.IsInSpinStatus);
        var saved = Play.SavedAccount();
        Assert.Equal(new[] { 1, 1, 1, 1, 0 }, saved.AllTricksCount);
        Assert.Equal(4, saved.totalcurrentgems);
    }

    [Fact]
    public void FeedAndHealThePuppy() => Sandbox.Run(typeof(PowersTests), nameof(FeedAndHealThePuppyBody));

    static void FeedAndHealThePuppyBody()
    {
        Play.ToEpisode1();
        AgePuppy(2);
        SpinToPanel(BonusSeed);
        Assert.Equal(3, Health);

        Play.Tap("FeedBtn");
        Play.Tap("DialogOKBtn");
        Play.Wait(5);
        Assert.Equal(4, Health);
        var saved = Play.SavedAccount();
        Assert.Equal(4, saved.TotalPuppyHealthMark);
        Assert.True(DateTime.UtcNow - saved.LastTimePuppyFedOrHealed < TimeSpan.FromMinutes(1));

        // Once a day: a second feeding only says so.
        Play.Tap("FeedBtn");
        Play.Tap("DialogOKBtn");
        Play.Wait(5);
        Assert.Equal(4, Health);

        // Healing costs a gem a missing heart.
        Play.Tap("HealBtn");
        Play.Tap("DialogOKBtn");
        Play.Wait(1);
        Assert.Equal(5, Health);
        Assert.Equal(9, Play.SavedAccount().totalcurrentgems);
    }

    [Fact]
    public void WeakPuppyUnhealed() => Sandbox.Run(typeof(PowersTests), nameof(WeakPuppyUnhealedBody));

    static void WeakPuppyUnhealedBody()
    {
        Play.ToEpisode1();
        AgePuppy(2);
        Player.Execute(() => GamePlayer.Instance.CostGems(9));
        SpinToPanel(BonusSeed);

        // Healing 2 hearts with 1 gem: the shop opens, nothing is spent.
        Play.Tap("HealBtn");
        Play.Tap("DialogOKBtn");
        Play.Wait(1);
        Assert.True(PurchaseManager.Instance.MainPurchaseShop.activeSelf);
        Assert.Equal(3, Health);
        Assert.Equal(1, Play.Account.totalcurrentgems);
        Play.Tap("ShopCloseBtn");
        Play.Tap("DialogNotNowBtn");

        Play.Tap("ChaseTailButton");
        Play.Tap("GoBtn");
        Play.Wait(5);
        int xp = Play.Account.totalspinedcredits;
        Spin(KingUnderTrickSeed);
        Assert.Equal(xp + 3 * 30, Play.Account.totalspinedcredits);

        // The second spin of the power asks to heal the weak puppy; not now stops the power.
        UnityEngine.Random.InitState(KingUnderTrickSeed);
        Play.Tap("mySpinBtn");
        Assert.True(Player.RunUntil(() => Player.Find("DialogNotNowBtn") != null, 10), "no heal prompt");
        Play.Tap("DialogNotNowBtn");
        Play.Wait(10);
        Assert.False(Global.isPuppyTrickPowerActive);
        Assert.Equal(xp + 3 * 30 + 30, Play.SavedAccount().totalspinedcredits);
        Assert.Equal(1, Play.Account.totalcurrentgems);
    }

    [Fact]
    public void StrikeBackTheKing() => Sandbox.Run(typeof(PowersTests), nameof(StrikeBackTheKingBody));

    static void StrikeBackTheKingBody()
    {
        Play.ToEpisode1();
        SpinToPanel(KingSeed);
        Assert.True(StrikeBackHelper.Instance.StrikeBackPanel.activeSelf);

        // The player picks a weapon: Ketchup, then one to the left, the water bucket, the first.
        Play.Tap("KetchupButton");
        Play.Tap("StrikeBackPanel/LeftSelectionArrow");
        Assert.False(UICamera.Tap("StrikeBackPanel/LeftSelectionArrow"));
        Play.Tap("StrikeBtn");
        Play.Wait(5);
        Assert.Equal(new[] { 0, 1, 1, 1, 1 }, Play.SavedAccount().AllWeaponsCount);
        Assert.True(Global.isStrikeBackPowerActive);
        Assert.Equal(3, StrikeBackHelper.CountRemaining);

        // The king's line again while the power runs: no new strike; the doubled bet earns double XP.
        int xp = Play.Account.totalspinedcredits;
        int credits = Play.Account.totalcurrentcredits;
        Spin(KingUnderStrikeSeed);
        Assert.True(SpinResult.Instance.NeedToPlayKingAnim());
        Assert.False(BonusGameTipsWindow.Instance.isBonusGameWindowShowing);
        Assert.False(StrikeBackHelper.Instance.StrikeBackPanel.activeSelf);
        var saved = Play.SavedAccount();
        Assert.Equal(xp + 2 * 30, saved.totalspinedcredits);
        Assert.Equal(credits - 30 + SpinResult.Instance.TotalWin, saved.totalcurrentcredits);
        Assert.Equal(2, StrikeBackHelper.CountRemaining);
    }

    [Fact]
    public void CatchTheKing() => Sandbox.Run(typeof(PowersTests), nameof(CatchTheKingBody));

    static void CatchTheKingBody()
    {
        // Caught, the king runs off with the reels' buttons gone; his run ends in his idle and the reels spin again.
        Play.ToEpisode1();
        Play.Tap("King");
        Play.Wait(2);
        var spinButton = DownMenu.Instance.mySpinBtn.GetComponent<BoxCollider>();
        Assert.False(spinButton.enabled);
        Assert.True(Player.RunUntil(() => spinButton.enabled, 60), "the king's run never ends");
        Assert.Equal(AnimClip.KingPuppyIdle, AnimationManager.Instance.mAnimationClip);
        Play.Tap("mySpinBtn");
        Play.Wait(5);
        Play.Tap("OKButton");
        Play.Wait(15);
        Assert.Equal(30, Play.SavedAccount().totalspinedcredits);

        // Between spins he can be caught again.
        Play.Tap("King");
        Assert.True(Player.RunUntil(() => AnimationManager.Instance.mAnimationClip == AnimClip.StrikeBackDuctTapeWhenCatched, 1));
    }

    [Fact]
    public void StrikeBackPanelWithoutTheWeapon() => Sandbox.Run(typeof(PowersTests), nameof(StrikeBackPanelWithoutTheWeaponBody));

    static void StrikeBackPanelWithoutTheWeaponBody()
    {
        Play.ToEpisode1();
        Player.Execute(() =>
        {
            GamePlayer.Instance.CostWeaponNum(WaterBucket, 1);
            GamePlayer.Instance.CostWeaponNum(KetchUp, 1);
            GamePlayer.Instance.CostGems(1);
        });
        SpinToPanel(KingSeed);

        // The water bucket (the first weapon) is used up: Strike is off; one for 5 gems.
        Assert.False(UICamera.Tap("StrikeBtn"));
        Play.Tap(WeaponGemsBtn);
        Assert.Equal(4, Play.Account.totalcurrentgems);
        Assert.Equal(1, Play.Account.AllWeaponsCount[WaterBucket]);

        // Ketchup is used up too, and 4 gems don't buy it; the player forfeits the strike.
        Play.Tap("KetchupButton");
        Assert.False(UICamera.Tap(WeaponGemsBtn));
        Play.Tap("NotEnoughWeaponRemind/CancelBonusBtn");
        Play.Tap("StrikeBackPanel/ConfirmDialog/YesBtn");
        Play.Wait(5);
        Assert.False(Global.isStrikeBackPowerActive);
        Assert.False(Global.IsInSpinStatus);
        var saved = Play.SavedAccount();
        Assert.Equal(new[] { 1, 0, 1, 1, 1 }, saved.AllWeaponsCount);
        Assert.Equal(4, saved.totalcurrentgems);
    }
}
