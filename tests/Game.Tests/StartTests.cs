using Xunit;

public class StartTests
{
    [Fact]
    public void FromInitToASpin() => Sandbox.Run(typeof(StartTests), nameof(FromInitToASpinBody));

    static void FromInitToASpinBody()
    {
        Play.ToEpisode1();
        Assert.Equal(10000, Play.Account.totalcurrentcredits);

        Play.Tap("mySpinBtn");
        Play.Wait(5);
        Play.Tap("OKButton");
        Play.Wait(15);

        var saved = Play.SavedAccount();
        Assert.Equal(30, saved.totalspinedcredits);
        Assert.Equal(10000 - 30 + SpinResult.Instance.TotalWin, saved.totalcurrentcredits);
        Assert.True(saved.HasShownLockReelDemo);
    }
}
