/*
 * Drives a new game into episode one, plays one seeded spin through its buttons and waits, then
 * checks the saved account's credits, demo flag and on-screen coin text against that spin's win.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FromInitToASpin() => Sandbox.Run(typeof(StartTests), nameof(FromInitToASpinBody));

    static void FromInitToASpinBody()
    {
        Play.ToEpisode1();
        Assert.Equal(10000, Play.Account.totalcurrentcredits);

        UnityEngine.Random.InitState(1);   // a spin that wins
        Play.Tap("mySpinBtn");
        Play.Wait(5);
        Play.Tap("OKButton");
        Play.Wait(15);

        var saved = Play.SavedAccount();
        Assert.Equal(30, saved.totalspinedcredits);
        // Start balance minus the 30-credit bet plus the win: a win of 50 would save 10020.
        Assert.Equal(10000 - 30 + SpinResult.Instance.TotalWin, saved.totalcurrentcredits);
        Assert.True(saved.HasShownLockReelDemo);
        Assert.True(SpinResult.Instance.TotalWin > 0);
        Assert.Equal(Global.ConvertToStringWithComma(saved.totalcurrentcredits), UpMenu.Instance.myCoinTxt.text);
    }
}
