/*
 * Checks the game's services: feedback and rating forms, settings, sound, the opening comic, log
 * upload, version checks, level bundles, account sync and analytics. Each body runs through
 * Sandbox.Run in a fresh load over a new data folder. A Fact may run several bodies in turn; only
 * ComicOnTheFirstLoadingOnly passes one folder to both of its runs, so its second start sees what
 * the first saved. Assertions read UI labels, Parse queries answered by the stub server (Rows,
 * ServerUser), files under persistentDataPath, Application.OpenedURLs and the analytics log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Parse;
using UnityEngine;
using Xunit;

// The service jobs: the feedback survey, rating the app, settings and about, sound, the comic, the log file and its
// upload, the version check, the level bundles in Loading, the account sync and the analytics records.
public class ServiceTests
{
    static string Label(string path) => Player.Find(path).GetComponent<UILabel>().text;

    static bool Shown(string path) => Player.Find(path) != null;

    static string Scene => SceneManager.CurrentScene.SceneName;

    /// <summary>
    /// .Result blocks until the query ends, so each call returns every row saved so far.
    /// </summary>
    static List<ParseObject> Rows(string className) => ParseObject.GetQuery(className).FindAsync().Result.ToList();

    /// <summary>
    /// Single throws unless the server holds exactly one user.
    /// </summary>
    static ParseUser ServerUser() => ParseUser.Query.FindAsync().Result.Single();

    /// <summary>
    /// Joins the names of the clips now playing, in component order; the result is empty when none
    /// play.
    /// </summary>
    static string Playing() => string.Join(",", SoundManager.Instance.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name));

    /// <summary>
    /// The pattern holds the device id; when no file matches this yields "", so File.Exists is
    /// false.
    /// </summary>
    static string LogFile => Directory.GetFiles(Application.persistentDataPath, "*Log_" + Global.SystemInfo.DeviceUniqueIdentifier + ".txt").FirstOrDefault() ?? "";

    // The first spin of a new account, past its lock-reel demo.
    static void FirstSpin()
    {
        Play.Tap("mySpinBtn");
        Play.Wait(3);
        Play.Tap("OKButton");
        Play.Wait(10);
    }

    [Fact]
    public void FeedbackSurvey() => Sandbox.Run(typeof(ServiceTests), nameof(FeedbackSurveyBody));

    static void FeedbackSurveyBody()
    {
        UnityEngine.Random.InitState(1);
        Play.ToEpisode1();
        FirstSpin();
        // Down to 10 chips, with no out-of-chips deal fetched (with one, the deal is shown instead of this window).
        Player.Execute(() =>
        {
            // Ten chips is below the 30 a spin costs, so the next spin opens the out-of-chips
            // window.
            GamePlayer.Instance.CostCredits(Play.Account.totalcurrentcredits - 10);
            LimitedTimeOfferManager.IsOutOfChipsOfferGot = false;
        });
        Play.Tap("mySpinBtn");
        Play.Wait(2);
        Play.Tap("FeedBackBtn");
        Play.Wait(1);
        var form = Player.Find("FeedBackManager").GetComponent<FeedBackManager>();

        Play.Tap("SendBtn");
        // SendState is read after 1.2 so the reply message has time to be set.
        Play.Wait(1.2f);
        Assert.Equal("You Haven't Marked Game Rate...", form.SendState.text);
        // A star rating, the source and answers Q1 to Q5; Q6 and the comments are left out on
        // purpose.
        foreach (var button in new[] { "FeedBackManager/Star3", "QUserSource_OtherBtn", "Q1YesBtn", "Q2NoInsultingBtn", "Q3NotPlayBtn", "Q4YesBtn", "Q5NotCareBtn" })
        {
            Play.Tap(button);
        }
        Play.Tap("SendBtn");
        Play.Wait(1.2f);
        Assert.Equal("Need to complete all questions...", form.SendState.text);
        Play.Tap("Q6NoBtn");
        Play.Tap("SendBtn");
        Play.Wait(2);
        // Even with Q6 answered the form is refused, since the general comments are still empty.
        Assert.Equal("Need to complete all questions...", form.SendState.text);
        Assert.Empty(Rows("UserFeedback"));
        // A refused send saves no row and gives no chips.
        Assert.Equal(10, Play.Account.totalcurrentcredits);

        Play.Type("GeneralComments", "More episodes, please");
        Play.Tap("SendBtn");
        Play.Wait(2);
        var row = Assert.Single(Rows("UserFeedback"));
        Assert.Equal(3L, row["GameRate"]);
        // Answers are stored as long codes; the expected codes line up with the keys in the order
        // listed.
        Assert.Equal(new object[] { 4L, 1L, 2L, 3L, 1L, 2L, 2L },
            new[] { "UserComeFrom", "ThinkBackgroundStoryFun", "ThinkKingRemarksFunny", "LikeStrikeGame", "LikePuppyAsCompanion", "LikePlayOffine", "WouldInviteFBFriend" }.Select(k => row[k]));
        Assert.Equal("More episodes, please", row["GeneralComments"]);
        // 10 + 10000: a sent survey pays 10000 chips.
        Assert.Equal(10010, Play.Account.totalcurrentcredits);
        // The save stamps a UTC time, checked here to be within the last five minutes.
        Assert.True(Play.SavedAccount().LatestFeedBackTime > DateTime.UtcNow.AddMinutes(-5));

        Play.Tap("GoBackToGameBtn");
        // Leaving the survey also closes the out-of-chips window and clears its flag.
        Assert.False(Global.isShowOutChipsWindow);
        Assert.False(Shown("RunOutChipsWindow"));
    }

    // From a new account on episode 1 to a big win (a seeded spin), at level 10 or at level 1, its win panel closed.
    static void BigWin(bool atLevel10)
    {
        UnityEngine.Random.InitState(1);
        Play.ToEpisode1();
        FirstSpin();
        if (atLevel10)
        {
            // 4000 experience brings the account to level 10, as the method's comment says.
            Player.Execute(() => GamePlayer.Instance.UpdateExperienceToAccount(4000));
        }
        // Reseeding before this spin makes it the big win.
        UnityEngine.Random.InitState(4);
        Play.Tap("mySpinBtn");
        Play.Wait(10);
        Assert.Equal(WinType.BigWin, SpinResult.Instance.WinType);
        // The rate prompt waits until the win panel is closed.
        Assert.False(Shown("RateUsWindow"));
        Play.Tap("CloseButtonObject");
        Play.Wait(2);
    }

    [Fact]
    public void RateTheApp()
    {
        // Three loads in turn, each over a new data folder, so each body starts a new account.
        Sandbox.Run(typeof(ServiceTests), nameof(RateBelowLevel10Body));
        Sandbox.Run(typeof(ServiceTests), nameof(RateWithFourStarsBody));
        Sandbox.Run(typeof(ServiceTests), nameof(RateWithFiveStarsBody));
    }

    static void RateBelowLevel10Body()
    {
        BigWin(false);
        Assert.False(Shown("RateUsWindow"));
    }

    static void RateWithFourStarsBody()
    {
        BigWin(true);
        Assert.True(Shown("RateUsWindow"));
        int credits = Play.Account.totalcurrentcredits;
        Play.Tap("OkBtn");
        // OK with no star picked is refused with this message.
        Assert.Equal("Please rate us 1 to 5 stars.", Label("RemindInfo"));
        Play.Tap("RateContent/Star4");
        Play.Tap("OkBtn");
        Play.Tap("SubmitBtn");
        Assert.Equal("Please kindly provide your comments/suggestions to help us do better.", Label("RemindInfo"));
        // A 4-star rating needs a suggestion, so nothing is saved yet.
        Assert.Empty(Rows("UserRateAPP"));

        Play.Type("Suggestion", "More episodes");
        Play.Tap("SubmitBtn");
        Play.Wait(2);
        var row = Assert.Single(Rows("UserRateAPP"));
        Assert.Equal(4L, row["GameRate"]);
        Assert.Equal("More episodes", row["Suggestion"]);
        Assert.Equal("1.0.0", row["GAVersion"]);
        // The rating pays 1000 chips.
        Assert.Equal(credits + 1000, Play.Account.totalcurrentcredits);
        Assert.False(Shown("RateUsWindow"));
        var saved = Play.SavedAccount();
        Assert.True(saved.HasAskedToRateApp);
        // AppRate is saved as text holding the rating.
        Assert.Contains("\"Rate\":4", saved.AppRate);
        bool askAgain = true;
        // Once asked, the condition check must say not to ask again.
        Player.Execute(() => askAgain = RateAppManager.Instance.CheckShowRateUsWindowCondition());
        Assert.False(askAgain);
    }

    static void RateWithFiveStarsBody()
    {
        BigWin(true);
        int credits = Play.Account.totalcurrentcredits;
        Play.Tap("RateContent/Star5");
        Play.Tap("OkBtn");
        // A 5-star rating skips the suggestion and opens the store page, recorded in OpenedURLs.
        Play.Tap("RateItBtn");
        Play.Wait(2);
        Assert.Equal(credits + 1000, Play.Account.totalcurrentcredits);
        Assert.Equal("market://details?id=com.zenteliointeractive.zentelioslots", Assert.Single(Application.OpenedURLs));
        Assert.Equal(5L, Assert.Single(Rows("UserRateAPP"))["GameRate"]);
        Assert.False(Shown("RateUsWindow"));
    }

    [Fact]
    public void SettingsSocialAndAbout() => Sandbox.Run(typeof(ServiceTests), nameof(SettingsSocialAndAboutBody));

    static void SettingsSocialAndAboutBody()
    {
        Play.ToLobby();
        Assert.False(Shown("PreUpMenu/mySettingWindow"));
        Play.Tap("mySetting");
        Assert.True(Shown("PreUpMenu/mySettingWindow"));
        Play.Tap("mySocialBtn");
        Assert.False(Shown("PreUpMenu/mySettingWindow"));
        Assert.True(Shown("PreUpMenu/mySocialWindow"));
        Assert.Equal("User Name", Label("mySocialWindow/myName"));
        // A new account's 10000 chips in display format.
        Assert.Equal("$10,000", Label("mySocialWindow/myTotalCredits"));
        Play.Tap("mySocialCloseBtn");
        Assert.False(Shown("PreUpMenu/mySocialWindow"));

        Play.Tap("mySetting");
        Play.Tap("myAboutBtn");
        Assert.Equal("Version : 1.0.0", Label("PreUpMenu/myAboutWindow/Panel/versionInfo"));
        Play.Tap("myAboutCloseBtn");
        Assert.False(Shown("PreUpMenu/myAboutWindow"));
    }

    [Fact]
    public void SoundOnAndOff() => Sandbox.Run(typeof(ServiceTests), nameof(SoundOnAndOffBody));

    static void SoundOnAndOffBody()
    {
        UnityEngine.Random.InitState(1);
        Play.ToLobby();
        // Only the lobby's music plays at first.
        Assert.Equal("SelectBackground", Playing());
        Play.Tap("mySetting");
        Play.Tap("mySoundSwitchBtn");
        Assert.False(Play.Account.SoundOn);
        // Switching sound off is saved locally at once.
        Assert.False(Play.SavedAccount().SoundOn);
        Assert.Equal("", Playing());
        Play.Wait(30);
        // After 30 the server user also holds the setting, so it has been synced.
        Assert.Equal(false, ServerUser()["SoundOn"]);

        Play.Tap("Episode1");
        Play.Wait(20);
        Play.Tap("mySpinBtn");
        Play.Wait(0.5f);
        // A spin makes no sound while sound is off.
        Assert.Equal("", Playing());
        Play.Wait(2.5f);
        Play.Tap("OKButton");
        Play.Wait(10);

        Play.Tap("mySetting");
        Play.Tap("mySoundSwitchBtn");
        Assert.True(Play.Account.SoundOn);
        Play.Tap("mySpinBtn");
        Play.Wait(0.5f);
        // Once switched back on, a spin plays both click clips.
        Assert.Equal("SpinClick,Level1SpinClick", Playing());
    }

    [Fact]
    public void ComicOnTheFirstLoadingOnly()
    {
        string device = Sandbox.NewDataFolder();
        // Both runs share this folder, so the second start finds the first's saved account.
        Sandbox.Run(typeof(ServiceTests), nameof(ComicFirstStartBody), device);
        Sandbox.Run(typeof(ServiceTests), nameof(ComicSecondStartBody), device);
    }

    static void ComicFirstStartBody()
    {
        Play.Start();
        Play.Wait(5);
        Assert.True(Shown("ComicPanel"));
        // Enter is refused while the comic plays.
        Assert.False(UICamera.Tap("EnterGameBtn"));
        Play.Wait(15);
        Assert.False(Shown("ComicPanel"));
        Play.Tap("EnterGameBtn");
        Play.Wait(5);
        Play.Tap("mConnectWithFacebook/CloseBtn");
        Play.Wait(10);
        // Index 0 marks the comic as shown for episode 1.
        Assert.True(Play.SavedAccount().HasShownComicForEposode[0]);
    }

    static void ComicSecondStartBody()
    {
        Play.Start();
        Play.Wait(1);
        Assert.False(Shown("ComicPanel"));
        Play.Wait(4);
        // Without the comic, the second start reaches Pre within these waits.
        Assert.Equal("Pre", Scene);
    }

    [Fact]
    public void LogFileAndUpload()
    {
        Sandbox.Run(typeof(ServiceTests), nameof(LogFileAndUploadBody));
        Sandbox.Run(typeof(ServiceTests), nameof(NoLogFileBody));
    }

    static void LogFileAndUploadBody()
    {
        Play.Start();
        // Logging is switched on before the waits so the login lines are written.
        Player.Execute(() => Logger.Instance.OpenLog = true);
        Play.Wait(20);
        Play.Tap("EnterGameBtn");
        Play.Wait(5);
        Play.Tap("mConnectWithFacebook/CloseBtn");
        Play.Wait(10);
        string logged = File.ReadAllText(LogFile);
        Assert.Contains("Log start, User UUID: " + Global.Uuid, logged);
        Assert.Contains("Info:    User.LoginAnonymously", logged);

        // While the server can't save the file, the upload is not done: the log stays and is sent once it can.
        string filesFolder = Path.Combine(Application.persistentDataPath, "ParseFiles");
        // A plain file at the ParseFiles path keeps that folder from being created, so the server
        // cannot store the upload.
        File.WriteAllText(filesFolder, "");
        Play.Tap("myUploadLogBtn");
        Play.Wait(2);
        Assert.Equal("Uploading...", Label("myUploadLogBtn"));
        Assert.Empty(Rows("Log"));
        // The pending upload leaves the earlier log content in place.
        Assert.StartsWith(logged, File.ReadAllText(LogFile));
        File.Delete(filesFolder);
        // With the blocking file gone, the upload goes through on its retry.
        Play.Wait(2);
        var row = Assert.Single(Rows("Log"));
        Assert.Equal(Global.SystemInfo.DeviceUniqueIdentifier, row["username"]);
        // The uploaded file begins with the content logged earlier.
        Assert.StartsWith(logged, File.ReadAllText(((ParseFile)row["File"]).Url.LocalPath));
        // After the upload, the local log either no longer holds the login line or is gone.
        Assert.DoesNotContain("User.LoginAnonymously", File.Exists(LogFile) ? File.ReadAllText(LogFile) : "");
        Assert.Equal("Uploaded", Label("myUploadLogBtn"));
    }

    static void NoLogFileBody()
    {
        Play.ToLobby();
        // In a run where OpenLog is not set, no log file exists and no upload button shows.
        Assert.False(File.Exists(LogFile));
        Assert.False(Shown("myUploadLogBtn"));
    }

    [Fact]
    public void ForcedUpdate() => Sandbox.Run(typeof(ServiceTests), nameof(ForcedUpdateBody));

    static void ForcedUpdateBody()
    {
        // The server's version row is edited before the start so the version check reads the new
        // value.
        var version = ParseObject.GetQuery("Version").WhereEqualTo("Type", "Android_App").FirstAsync(CancellationToken.None).Result;
        version["Version"] = "1.0.1";
        version["IsMain"] = true;
        version.SaveAsync().Wait();
        // The planted bundle is listed at version 0.
        string bundle = Path.Combine(Application.persistentDataPath, "Android_Level2Bg.assetbundle");
        File.WriteAllText(bundle, "an episode 2 bundle of version 0");
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "DownloadedAssetBundleVersionList.dat"), "{\"Android_Level2Bg.assetbundle\":0}");

        Play.Start();
        Play.Wait(20);
        Play.Tap("EnterGameBtn");
        Play.Wait(5);
        // The forced update removed the planted version-0 bundle.
        Assert.False(File.Exists(bundle));
        Assert.Equal("You are required to update to the latest version to ensure everything continues to work properly.", Label("PopupMessage"));
        Assert.Equal("Update", Label("MiddleButtonTitle"));
        // There is no second button, so the prompt cannot be dismissed.
        Assert.False(Shown("RightButton"));
        Play.Tap("MiddleButton");
        Assert.Equal("market://details?id=com.zenteliointeractive.zentelioslots", Assert.Single(Application.OpenedURLs));
    }

    [Fact]
    public void UpdateNeededButNotForced() => Sandbox.Run(typeof(ServiceTests), nameof(UpdateNeededButNotForcedBody));

    static void UpdateNeededButNotForcedBody()
    {
        string bundle = Path.Combine(Application.persistentDataPath, "Android_Level2Bg.assetbundle");
        File.WriteAllText(bundle, "an episode 2 bundle of version 2");
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "DownloadedAssetBundleVersionList.dat"), "{\"Android_Level2Bg.assetbundle\":2}");

        Play.ToLobby();
        Assert.True(VersionManager.IsNeedUpdateApp);
        // Here the update is not forced: the version-2 bundle is kept, and no prompt or store page
        // appears.
        Assert.True(File.Exists(bundle));
        Assert.False(Shown("PopupMessage"));
        Assert.Empty(Application.OpenedURLs);
    }

    [Fact]
    public void AnUpdateWithFewerVersionParts() => Sandbox.Run(typeof(ServiceTests), nameof(AnUpdateWithFewerVersionPartsBody));

    // The server's 1.1 is newer than the app's 1.0.0, though its digits run together make a smaller number.
    static void AnUpdateWithFewerVersionPartsBody()
    {
        var version = ParseObject.GetQuery("Version").WhereEqualTo("Type", "Android_App").FirstAsync(CancellationToken.None).Result;
        version["Version"] = "1.1";
        version.SaveAsync().Wait();
        Play.ToLobby();
        // No IsMain is set here, so the update is noted without a prompt.
        Assert.True(VersionManager.IsNeedUpdateApp);
        Assert.False(Shown("PopupMessage"));
    }

    [Fact]
    public void LevelBundlesInLoading() => Sandbox.Run(typeof(ServiceTests), nameof(LevelBundlesInLoadingBody));

    static void LevelBundlesInLoadingBody()
    {
        Play.ToLobby();
        string bundle = Path.Combine(Application.streamingAssetsPath, "Android", "Android_Level1Greetings.assetbundle");
        // Moving the bundle away makes its local load fail.
        File.Move(bundle, bundle + ".away");
        try
        {
            Play.Tap("Episode1");
            Play.Wait(10);
            Assert.Equal("Loading", Scene);
            Assert.Contains(GA.API.AnalyticsLog.Events, e => e.Name.StartsWith("Failed to download local resource 'Android_Level1Greetings.assetbundle'"));
        }
        finally
        {
            // The bundle is restored even if an assert above fails, so the assets folder is not
            // left without it.
            File.Move(bundle + ".away", bundle);
        }
        Play.Wait(5);
        // Once the bundle is back, Loading carries on to MainGame.
        Assert.Equal("MainGame", Scene);
        foreach (var name in new[] { "Bg", "WheelIcons", "IconsAnimation", "IconsExtendsAnimation", "Greetings" })
        {
            // The bundle's name is passed as the assert message, so a failure says which one did
            // not load.
            Assert.True(ResourcesManager.Instance.GetResource("Android_Level1" + name + ".assetbundle").Loaded, name);
        }
    }

    [Fact]
    public void AccountSync() => Sandbox.Run(typeof(ServiceTests), nameof(AccountSyncBody));

    static void AccountSyncBody()
    {
        Play.ToLobby();
        // Collecting the bonus adds 1000 chips.
        Play.Tap("CollectBonusBtn");
        var user = ServerUser();
        user["totalcurrentcredits"] = 15000;
        // The server's credits are changed behind the app's back.
        user.SaveAsync().Wait();
        Play.Wait(30);
        // 16000 = the server's 15000 + the 1000 bonus collected.
        Assert.Equal(16000, Play.Account.totalcurrentcredits);
        user = ServerUser();
        Assert.Equal(16000L, user["totalcurrentcredits"]);
        Assert.Equal(1000L, user["totalbonuscredits"]);
        Play.Wait(30);
        Assert.Equal(16000L, ServerUser()["totalcurrentcredits"]);
        // After another 30 both sides still hold 16000, and the local save does too.
        Assert.Equal(16000, Play.SavedAccount().totalcurrentcredits);
    }

    [Fact]
    public void AnalyticsAndRecords() => Sandbox.Run(typeof(ServiceTests), nameof(AnalyticsAndRecordsBody));

    static void AnalyticsAndRecordsBody()
    {
        Play.ToEpisode1();
        Play.Tap("myBackBtn");
        // Returning to the lobby adds the second Pre visit to the scene records.
        Play.Wait(15);
        string device = Global.SystemInfo.DeviceUniqueIdentifier;

        var events = GA.API.AnalyticsLog.Events.Where(e => e.Kind == "Design").Select(e => e.Name).ToList();
        Assert.Contains("SceneTransition_Pre:loading_start:Init", events);
        var copies = RestServer.Documents("GA_FunnelEventCollection");
        // Each design event is copied once to the server; both sides are sorted before comparing.
        Assert.Equal(events.OrderBy(e => e), copies.Select(d => (string)d["event_id"]).OrderBy(e => e));
        Assert.All(copies, d => Assert.Equal(device, (string)d["user_name"]));

        var scenes = Assert.Single(RestServer.Records("app.sceneloading"));
        Assert.Equal(Global.Uuid, (string)scenes["id"]);
        Assert.Equal("1.0.0", (string)scenes["GAVersion"]);
        // Keys are numbered by visit, so Pre_StartAt_2 comes from returning to the lobby.
        foreach (var key in new[] { "Init_StartAt", "Init_Pre_SpentTime_1", "Pre_StartAt_1", "Pre_MainGame_SpentTime_1", "MainGame_StartAt_1", "MainGame_Pre_SpentTime_1", "Pre_StartAt_2" })
        {
            Assert.True(scenes.ContainsKey(key), key);
        }

        var deviceInfo = Assert.Single(RestServer.Documents("GA_DeviceInfo"));
        Assert.Equal(device, (string)deviceInfo["id"]);
        Assert.Equal("Android", (string)deviceInfo["Platform"]);
        var ip = Assert.Single(RestServer.Documents("GA_UserIP"));
        Assert.Equal(device, (string)ip["device_id"]);
        // The test server sees the loopback address as the user's IP.
        Assert.Equal("127.0.0.1", (string)ip["user_ip"]);
    }
}
