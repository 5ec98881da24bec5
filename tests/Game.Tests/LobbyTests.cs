/*
 * Drives the lobby and the shop by taps, slider drags and waits, then checks labels, sprite names,
 * the scene, the live account and the account saved to disk. Each Fact passes its static body to
 * Sandbox.Run by type and name, and most bodies begin with Play.ToLobby or Play.ToEpisode1. Store
 * purchases are finished by PaidByStore raising the market-purchase event, and server-side effects
 * are read back from RestServer records and documents. The expected numbers build on a starting
 * account of 10000 credits and 10 gems.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The lobby's and the shop's jobs: episode selection, download and skip, purchases, the gem exchange and trade,
// the limited-time offers, the hourly bonus and buying chips for a friend.
public class LobbyTests
{
    // The store answering paid for an item: only a test may do this.
    static void PaidByStore(string itemId)
    {
        // The purchase event is raised through Player.Execute with an empty payload and no extras.
        // First throws if no currency pack has the given ItemId, so a wrong id fails the test at
        // once. The one-second wait lets the game credit the account before the asserts read it.
        Player.Execute(() => StoreEvents.OnMarketPurchase(StoreInfo.CurrencyPacks.First(p => p.ItemId == itemId), "", new Dictionary<string, string>()));
        Play.Wait(1);
    }

    static string Label(string path) => Player.Find(path).GetComponent<UILabel>().text;

    static string Scene => SceneManager.CurrentScene.SceneName;

    static void ToLevel5()
    {
        // Adds exactly the experience that the current level's properties name as needed for the
        // next episode. The tests use this to make Episode2 show Download and to start the
        // limited-time offer.
        Player.Execute(() => GamePlayer.Instance.UpdateExperienceToAccount(LevelUpManager.GetCurrentLevelProperties().ExperienceToNextEpisode));
    }

    [Fact]
    public void EpisodeSelection() => Sandbox.Run(typeof(LobbyTests), nameof(EpisodeSelectionBody));

    static void EpisodeSelectionBody()
    {
        Play.ToLobby();
        // Tapping a locked episode opens the Pre scene on it. Its card shows level 10 as needed,
        // and the GoodToKnow hint is gone two seconds later.
        Play.Tap("Episode3");
        Play.Wait(1);
        Assert.Equal("Pre", Scene);
        Assert.Equal("10", Label("Episode3/GoodToKnow/NeededLevel"));
        Assert.Equal("Level 10", Label("Episode3/statusText/lockRemind"));
        Play.Wait(2);
        Assert.Null(Player.Find("Episode3/GoodToKnow"));
        Assert.StartsWith("Deep in the jungles", Label("PreScrollView/gameDescription"));

        // Each right-arrow tap moves one episode, from index 3 up to 10. At 10 the right indicator
        // shows Arrow_null, and nine left taps bring the index back to 1, where the left indicator
        // does the same.
        for (int episode = 4; episode <= 10; episode++)
        {
            Play.Tap("rightArrow");
            Play.Wait(2);
            Assert.Equal(episode, PreScrollView.Instance.currentLevelIndex);
        }
        Assert.Equal("Arrow_null", Player.Find("RightIndication").GetComponent<UISprite>().spriteName);
        for (int episode = 9; episode >= 1; episode--)
        {
            Play.Tap("leftArrow");
            Play.Wait(2);
            Assert.Equal(episode, PreScrollView.Instance.currentLevelIndex);
        }
        Assert.Equal("Arrow_null", Player.Find("LeftIndication").GetComponent<UISprite>().spriteName);

        Play.Tap("Episode1");
        // Loading an episode gets up to 20 seconds of game time before MainGame must be the scene.
        Play.Wait(20);
        Assert.Equal("MainGame", Scene);
        Assert.Equal(1, LevelManager.Instance.CurrentLevel.Index);
        // The king's greeting: the episode's frames and his words.
        Assert.StartsWith("Lvl_01_", Player.Find("AnimationManager/King").GetComponent<UISprite>().spriteName);
        Assert.Equal("COME TO MY CASINO!\nMAYBE YOU WILL WIN!", Label("RightBubbleContent"));

        Play.Tap("myBackBtn");
        Play.Wait(15);
        Assert.Equal("Pre", Scene);
    }

    [Fact]
    public void EpisodeDownload() => Sandbox.Run(typeof(LobbyTests), nameof(EpisodeDownloadBody));

    static void EpisodeDownloadBody()
    {
        Play.ToLobby();
        ToLevel5();
        // The 30-second wait covers fetching every main resource of level 2 into
        // persistentDataPath, after which the status sprite becomes Play_button.
        Assert.Equal("Download", Label("Episode2/statusText/lockRemind"));
        Play.Tap("Episode2");
        Play.Wait(30);
        foreach (var name in ResourcesManager.GetLevelMainResourceNames(2))
        {
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, name)), name);
        }
        Assert.Equal("Play_button", Player.Find("Episode2/statusText").GetComponent<UISprite>().spriteName);

        Play.Tap("Episode2");
        Play.Wait(20);
        Assert.Equal("MainGame", Scene);
        Assert.Equal(2, LevelManager.Instance.CurrentLevel.Index);

        // Assert.Single requires exactly one scene-loading record and one download record, each
        // with its timing key.
        var sceneLoading = Assert.Single(RestServer.Records("app.sceneloading"));
        Assert.True(sceneLoading.ContainsKey("Pre_MainGame_SpentTime_1"));
        Assert.True(Assert.Single(RestServer.Records("app.download")).ContainsKey("Android_Level2Bg_SpentTime"));
        Assert.Contains(RestServer.Documents("GA_FunnelEventCollection"), d => (string)d["event_id"] == "LevelSelect:GotoEpisode_2:AchievedEpisode_2");
    }

    [Fact]
    public void SkipEpisodeWithGems() => Sandbox.Run(typeof(LobbyTests), nameof(SkipEpisodeWithGemsBody));

    static void SkipEpisodeWithGemsBody()
    {
        Play.ToLobby();
        Play.Tap("Gem");
        Play.Tap("ExchangeTabInGemsItem");
        Play.Tap("Exchange_SkipEpisodeItem");
        // With 10 gems the first skip, at 25, fails with a message and changes neither gems nor
        // experience.
        Assert.Equal("25", Label("SkipEpisodeBtn/costGems"));
        Play.Tap("SkipEpisodeBtn");
        Assert.Equal("You don't have enough gems to unlock the new episode.", Label("SkipNotSuccess/Description"));
        Play.Tap("SkipNotSuccess/OKBtn");
        Assert.Equal(10, Play.Account.totalcurrentgems);
        Assert.Equal(0, Play.Account.totalspinedcredits);

        Play.Tap("GemsTabInExchangeItem");
        Play.Tap("GemsButton6");
        // The asserts below expect 30 gems once the 2000_gems pack is paid. Paying the skip then
        // leaves 30 minus SkipEpisodeGems[1], sets the saved experience to 960 and sets the
        // achieved episode to 2.
        PaidByStore("2000_gems");
        Play.Tap("ExchangeTabInGemsItem");
        Play.Tap("Exchange_SkipEpisodeItem");
        Play.Tap("SkipEpisodeBtn");
        Play.Tap("SkipConfirmDialog/YesBtn");
        var saved = Play.SavedAccount();
        Assert.Equal(30 - Constants.SkipEpisodeGems[1], saved.totalcurrentgems);
        Assert.Equal(960, saved.totalspinedcredits);
        Assert.Equal(2, LevelUpManager.GetCurrentLevelProperties().AchievedEpisode);

        Play.Tap("SkipConfirmDialog/GoBackBtn");
        // After the skip the offer moves on to episode 3, whose name is at index 2, and the price
        // becomes 50 gems.
        Assert.Equal("Unlock Episode 3: " + Global.EpisodeName[2], Label("SkipeEpisodeInfo"));
        Assert.Equal("50", Label("SkipEpisodeBtn/costGems"));
    }

    [Fact]
    public void BuyChips() => Sandbox.Run(typeof(LobbyTests), nameof(BuyChipsBody));

    static void BuyChipsBody()
    {
        Play.ToLobby();
        Play.Tap("Coin");
        // Opening a purchase credits nothing. Credits stay 10000 and the first-time chips deal
        // still stands until the store answers.
        Play.Tap("ChipsButton1");
        Play.Wait(1);
        Assert.Equal(10000, Play.Account.totalcurrentcredits);
        Assert.True(Play.Account.IsFirstTimeDeal_Chips);

        // The 100000_pack credits 150000 here, so the saved total is 10000 + 150000 = 160000,
        // shown with thousands separators. The chips first-time deal is used up, while the gems
        // one remains.
        PaidByStore("100000_pack");
        var saved = Play.SavedAccount();
        Assert.Equal(150000, saved.totalboughtcredits);
        Assert.Equal(160000, saved.totalcurrentcredits);
        Assert.False(saved.IsFirstTimeDeal_Chips);
        Assert.True(saved.IsFirstTimeDeal_Gems);
        Assert.Equal("160,000", Label("PreUpMenu/myCoinTxt"));
    }

    [Fact]
    public void GemExchangeAndTrade() => Sandbox.Run(typeof(LobbyTests), nameof(GemExchangeAndTradeBody));

    static void GemExchangeAndTradeBody()
    {
        Play.ToLobby();
        Play.Tap("Gem");
        // The slider starts at 1 gem for 1,000 chips and at 0.55 gives 5 gems for 5,000. At 1 it
        // trades all 10000 credits for 10 gems, leaving 0 credits and 20 gems, after which the
        // trade button takes no taps.
        Assert.Equal("1,000", Label("TradeBg/iconIcon/iconsNum"));
        Assert.Equal("1", Label("TradeBg/gemsIcon/gemsNum"));
        Play.Slide("TradelRatioBar", 0.55f);
        Assert.Equal("5,000", Label("TradeBg/iconIcon/iconsNum"));
        Assert.Equal("5", Label("TradeBg/gemsIcon/gemsNum"));
        Play.Slide("TradelRatioBar", 1f);
        Play.Tap("tradeBtn");
        Play.Tap("ConfirmDialog/YesBtn");
        Assert.Equal(0, Play.Account.totalcurrentcredits);
        Assert.Equal(20, Play.Account.totalcurrentgems);
        Assert.False(UICamera.Tap("tradeBtn"));

        int ductTape = (int)Global.StrikeType.DuctTape;
        Play.Tap("ExchangeTabInGemsItem");
        // The 20-gem duct-tape pack spends every gem and leaves 6 of that weapon. The Whack pack
        // then only shows the not-enough-gems dialog, and the Whack count stays 1.
        Assert.Equal("20", Label("Exchage_DuctTape10X/costGems"));
        Play.Tap("Exchage_DuctTape10X");
        Play.Tap("ExchangeConfirmDialog/YesBtn");
        var saved = Play.SavedAccount();
        Assert.Equal(0, saved.totalcurrentgems);
        Assert.Equal(6, saved.AllWeaponsCount[ductTape]);

        Play.Tap("Exchage_Whack2X");
        Assert.Equal("You don't have enough gems.", Label("CommonDialog/Description"));
        Assert.Equal(1, Play.Account.AllWeaponsCount[(int)Global.StrikeType.Whack]);
    }

    [Fact]
    public void LimitedTimeOffer() => Sandbox.Run(typeof(LobbyTests), nameof(LimitedTimeOfferBody));

    static void LimitedTimeOfferBody()
    {
        Play.ToLobby();
        // No offer panel exists before the experience is added. Entering Episode1 afterwards
        // starts an offer whose timer reads between 59 and 60 minutes.
        Assert.Null(Player.Find("LimitedTimeOfferPanel"));
        ToLevel5();
        Play.Tap("Episode1");
        Play.Wait(20);
        var left = TimeSpan.Parse(Label("DealTimeBtn/DealTimeLabel"));
        Assert.InRange(left, TimeSpan.FromMinutes(59), TimeSpan.FromMinutes(60));

        Play.Tap("DealTimeBtn");
        Play.Wait(1);
        // GetItBtn only opens the purchase, so credits stay 10000 until PaidByStore answers.
        Play.Tap("GetItBtn");
        Play.Wait(1);
        Assert.Equal(10000, Play.Account.totalcurrentcredits);
        Assert.NotNull(Player.Find("LimitedTimeOfferPanel"));

        // The 5000_pack credits 5500, taking credits from 10000 to 15500, and swaps the chips
        // offer for the gems offer. The 5000_gems pack then adds 55 gems to the 10. With both
        // offers bought, the panel and its timer button are gone.
        PaidByStore("5000_pack");
        Assert.Equal(15500, Play.SavedAccount().totalcurrentcredits);
        Assert.NotNull(Player.Find("LimitedTimeOfferPanel/GemsOfferInfo"));
        Assert.Null(Player.Find("LimitedTimeOfferPanel/ChipsOfferInfo"));

        Play.Tap("GetItBtn");
        PaidByStore("5000_gems");
        Assert.Equal(10 + 55, Play.SavedAccount().totalcurrentgems);
        Assert.Null(Player.Find("LimitedTimeOfferPanel"));
        Assert.Null(Player.Find("DealTimeBtn"));
    }

    [Fact]
    public void TheOutOfChipsDealWithoutAHolidayDeal() => Sandbox.Run(typeof(LobbyTests), nameof(WithoutAHolidayDealBody));

    static void WithoutAHolidayDealBody()
    {
        // Deletes the HolidayDeal row of the LimitedTimeOffers class before the game starts,
        // blocking on both calls. With that row gone, the out-of-chips offer must count as got on
        // reaching episode 1.
        Parse.ParseObject.GetQuery("LimitedTimeOffers").WhereEqualTo("Type", (int)LimitedTimeOfferType.HolidayDeal)
            .FirstAsync(System.Threading.CancellationToken.None).Result.DeleteAsync(System.Threading.CancellationToken.None).Wait();
        Play.ToEpisode1();
        Assert.True(LimitedTimeOfferManager.IsOutOfChipsOfferGot);
    }

    [Fact]
    public void HourlyBonus() => Sandbox.Run(typeof(LobbyTests), nameof(HourlyBonusBody));

    static void HourlyBonusBody()
    {
        Play.ToLobby();
        // The bonus shows 1,000 chips. Collecting it gives 11000, removes the tree and its button,
        // and starts a timer that reads between 3.9 and 4 hours.
        Assert.Equal("1,000", Label("DailyBonusTree/BonusChips"));
        Play.Tap("CollectBonusBtn");
        Play.Wait(5);
        Assert.Equal(11000, Play.SavedAccount().totalcurrentcredits);
        Assert.Null(Player.Find("DailyBonusTree"));
        Assert.InRange(TimeSpan.Parse(Label("DailyBonusTime")), TimeSpan.FromHours(3.9), TimeSpan.FromHours(4));
        Assert.False(UICamera.Tap("CollectBonusBtn"));
        // Closing a window turns the menu's buttons back on; the bonus button stays hidden with its tree.
        Play.Tap("Coin");
        Play.Tap("ShopCloseBtn");
        Assert.False(UICamera.Tap("CollectBonusBtn"));
        Assert.False(UICamera.Tap("ChipsButton1"));

        // Moving the last collection four hours back makes the bonus due. Within two seconds the
        // tree's collider is on again, and collecting adds the current level's HourlyBonus.
        Player.Execute(() => Play.Account.getDailyBonusTime = DateTime.UtcNow.AddHours(-4));
        Play.Wait(2);
        Assert.True(Player.Find("DailyBonusTree").GetComponent<BoxCollider>().enabled);
        Play.Tap("CollectBonusBtn");
        Play.Wait(5);
        Assert.Equal(11000 + LevelUpManager.GetCurrentLevelProperties().HourlyBonus, Play.SavedAccount().totalcurrentcredits);
    }

    [Fact]
    public void BuyChipsForAFriend() => Sandbox.Run(typeof(LobbyTests), nameof(BuyChipsForAFriendBody));

    static void BuyChipsForAFriendBody()
    {
        Play.ToEpisode1();
        Play.Tap("buyForFriend");
        Play.Tap("myBuyCoin");
        Play.Tap("ChipsButton6");
        // Chips bought for a friend leave the player's own credits at 10000 and their bought
        // credits at 0.
        PaidByStore("2000_pack");
        var saved = Play.SavedAccount();
        Assert.Equal(10000, saved.totalcurrentcredits);
        Assert.Equal(0, saved.totalboughtcredits);
    }
}
