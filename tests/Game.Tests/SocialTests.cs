using System;
using System.IO;
using System.Linq;
using Facebook;
using LitJson;
using Parse;
using UnityEngine;
using Xunit;

// The Facebook and friends jobs: log-ins, switching account, invites, posts, the friends panel, helping a friend
// and the inbox, played from the start with taps and waits.
public class SocialTests
{
    [Fact]
    public void FacebookLogInAndTheFirstShare() => Sandbox.Run(typeof(SocialTests), nameof(FacebookLogInAndTheFirstShareBody));

    static void FacebookLogInAndTheFirstShareBody()
    {
        Play.Start();
        Play.Wait(20);
        Play.Tap("EnterGameBtn");
        Play.Wait(5);

        // A canceled log-in at the prompt leaves the player out of Facebook and off the server.
        FacebookSettings.Current.CancelLogin = true;
        Play.Tap("mConnectWithFacebook/LoginFacebookBtn");
        Play.Wait(5);
        Assert.False(FacebookHelper.IsFacebookLogined);
        Assert.Empty(Rows("_User"));

        FacebookSettings.Current.CancelLogin = false;
        Play.Tap("ProfilePicture");
        Play.Wait(10);
        Assert.True(User.IsLogined);
        Assert.Equal("100000000000001", Saved().fbname);
        Assert.Equal("Alex Player", Saved().fullname);

        // The first-login popup's Share posts and pays 2,500 chips, once.
        Play.Tap("MiddleButton");
        Play.Wait(2);
        Assert.Single(FB.Shares);
        Assert.Equal(12500, Saved().totalcurrentcredits);
        Assert.False(Saved().IsFirstLoginFacebook);
        Assert.Null(Player.Find("NormalPopupWindow"));

        Play.Wait(31);
        var user = Rows("_User").Single();
        Assert.Equal("100000000000001", user.Get<string>("fbname"));
        Assert.Equal(12500, user.Get<int>("totalcurrentcredits"));
    }

    [Fact]
    public void AnonymousLogInTheSecondStartAndFacebook()
    {
        var folder = Sandbox.NewDataFolder();
        Sandbox.Run(typeof(SocialTests), nameof(AnonymousFirstStart), folder);
        Sandbox.Run(typeof(SocialTests), nameof(AnonymousSecondStartThenFacebook), folder);
    }

    static void AnonymousFirstStart()
    {
        Play.ToLobby();
        Assert.True(ParseHelper.IsParseLogined);
        Assert.Equal(Global.SystemInfo.DeviceUniqueIdentifier, Rows("_User").Single().Get<string>("username"));
        Play.Tap("DailyBonusTree");
        Play.Wait(3);
        Assert.Equal(11000, Play.SavedAccount().totalcurrentcredits);
    }

    static void AnonymousSecondStartThenFacebook()
    {
        // No comic the second time; the same anonymous user, with its chips, and no second sign-up.
        Play.Start();
        Play.Wait(10);
        Play.Tap("mConnectWithFacebook/CloseBtn");
        Play.Wait(5);
        Assert.True(ParseHelper.IsParseLogined);
        Assert.Equal(Global.SystemInfo.DeviceUniqueIdentifier, ParseUser.CurrentUser.Username);
        Assert.Single(Rows("_User"));
        Assert.Equal(11000, Play.Account.totalcurrentcredits);

        // Facebook from the anonymous account: a new Facebook user takes its chips; the anonymous user is gone.
        Play.Tap("ProfilePicture");
        Play.Wait(10);
        Assert.True(User.IsLogined);
        var user = Rows("_User").Single();
        Assert.Equal("100000000000001", user.Get<string>("fbname"));
        Assert.Equal(11000, user.Get<int>("totalcurrentcredits"));
        Assert.Equal(11000, Saved().totalcurrentcredits);
        Assert.Equal(Global.SystemInfo.DeviceUniqueIdentifier, Rows("UserDeletedByMerge").Single().Get<string>("UserName"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, Global.SystemInfo.DeviceUniqueIdentifier + "_LocalUserAccount.dat")));
    }

    [Fact]
    public void FacebookLogInFromAnAnonymousAccountIntoAnExistingOne()
    {
        var first = Sandbox.NewDataFolder();
        var second = Sandbox.NewDataFolder();
        Sandbox.Run(typeof(SocialTests), nameof(FirstDeviceWithFacebook), first);
        File.Copy(Path.Combine(first, "ParseStore.json"), Path.Combine(second, "ParseStore.json"));
        Sandbox.Run(typeof(SocialTests), nameof(SecondDeviceAnonymousThenFacebook), second);
    }

    static void FirstDeviceWithFacebook()
    {
        ToLobbyWithFacebook();
        Play.Tap("MiddleButton");
        Play.Wait(31);
    }

    static void SecondDeviceAnonymousThenFacebook()
    {
        SystemInfo.deviceUniqueIdentifier = "second-device";
        Play.ToLobby();
        Play.Tap("DailyBonusTree");
        Play.Wait(3);
        Play.Tap("ProfilePicture");
        Play.Wait(10);

        // The Facebook account keeps its 12,500 and gains what the anonymous account won (1,000); no second share offer.
        Assert.True(User.IsLogined);
        Assert.Equal(13500, Play.Account.totalcurrentcredits);
        Assert.Equal(13500, Rows("_User").Single().Get<int>("totalcurrentcredits"));
        Assert.Null(Player.Find("NormalPopupWindow"));
    }

    [Fact]
    public void NextStartWithASavedFacebookSessionNoLongerGood()
    {
        var first = Sandbox.NewDataFolder();
        Sandbox.Run(typeof(SocialTests), nameof(FirstStartWithFacebookAnd11000), first);
        foreach (var secondStart in new[] { nameof(SecondStartWithAnExpiredSession), nameof(SecondStartWithARefusedSession) })
        {
            var folder = Sandbox.NewDataFolder();
            foreach (var file in Directory.GetFiles(first))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            Sandbox.Run(typeof(SocialTests), secondStart, folder);
        }
    }

    static void FirstStartWithFacebookAnd11000()
    {
        ToLobbyWithFacebook();
        Play.Tap("RightButton");
        Play.Tap("DailyBonusTree");
        Play.Wait(31);
    }

    static void SecondStartWithAnExpiredSession()
    {
        var account = SavedSession();
        account["AccessTokenExpiresAt"] = DateTime.Now.AddDays(-1).ToString(System.Globalization.CultureInfo.InvariantCulture);
        File.WriteAllText(SavedFile(), account.ToJson());
        SecondStartLogsInWithFacebookAgain();
    }

    // The player changed their Facebook password: Facebook refuses the saved token and gives a new one at the log-in.
    static void SecondStartWithARefusedSession()
    {
        FacebookSettings.Current.AccessToken = "EAAnewstandintoken0001";
        SecondStartLogsInWithFacebookAgain();
    }

    // Facebook's log-in again, into the same server account with its chips.
    static void SecondStartLogsInWithFacebookAgain()
    {
        Play.Start();
        Play.Wait(20);
        Assert.True(User.IsLogined);
        Assert.Equal(11000, Play.Account.totalcurrentcredits);
        Assert.Equal(11000, Rows("_User").Single().Get<int>("totalcurrentcredits"));
        Assert.Equal(FacebookSettings.Current.AccessToken, (string)SavedSession()["AccessToken"]);
    }

    // The saved account's file: the first name in the saved list.
    static string SavedFile()
    {
        var names = JsonMapper.ToObject<string[]>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "LocalUserAccountNameList.dat")));
        return Path.Combine(Application.persistentDataPath, names[0] + "_LocalUserAccount.dat");
    }

    static JsonData SavedSession() => JsonMapper.ToObject(File.ReadAllText(SavedFile()));

    [Fact]
    public void SwitchAccount() => Sandbox.Run(typeof(SocialTests), nameof(SwitchAccountBody));

    static void SwitchAccountBody()
    {
        ToLobbyWithFacebook();
        Play.Tap("RightButton");
        var alex = Play.Account.username;

        // "Not you?", then Cancel before the switch is done: logged out, still Alex's account.
        Play.Tap("mySetting");
        Play.Tap("mySocialBtn");
        Play.Tap("fb_logout_btn");
        Play.Tap("RightButton");
        Play.Wait(5);
        Assert.False(User.IsLogined);
        Assert.Equal(alex, Play.Account.username);

        // The device's Facebook user is now Blake: the switch logs Blake in, with an account of Blake's own.
        FacebookSettings.Current = Blake();
        Play.Tap("MiddleButton");
        Play.Tap("mySetting");
        Play.Tap("mySocialBtn");
        Play.Tap("fb_logout_btn");
        Play.Wait(5);
        Assert.True(User.IsLogined);
        Assert.Equal("100000000000002", Saved().fbname);
        Assert.Equal("Blake Friend", Saved().fullname);
        Assert.NotEqual(alex, Play.Account.username);
        Assert.Equal(2, Rows("_User").Length);
        Assert.Contains("logged in with Facebook", Player.Find("PopupMessage").GetComponent<UILabel>().text);
    }

    [Fact]
    public void InviteFriendsWithAGift() => Sandbox.Run(typeof(SocialTests), nameof(InviteFriendsWithAGiftBody));

    static void InviteFriendsWithAGiftBody()
    {
        // Earning by invites needs Facebook: the prompt's "Log In" logs the anonymous player in.
        Play.ToLobby();
        Play.Tap("EarnButton");
        Assert.Contains("logged in with facebook", Player.Find("PopupMessage").GetComponent<UILabel>().text);
        Play.Tap("MiddleButton");
        Play.Wait(10);
        Assert.True(User.IsLogined);

        Play.Tap("EarnButton");
        Play.Wait(1);
        Assert.True(UICamera.Tap(RowChild("mFriendItemTemplate(Clone)", "Emery Invitee", "selectBox")));
        Play.Tap("mSendGiftButton");
        Play.Wait(2);
        Assert.Equal(new[] { "AVinvite0000000000000005" }, FB.AppRequests.Single().To);
        var gift = Rows("DynamicInfo").Single();
        Assert.Equal((int)DynamicInfoType.InviteNewFriendWithGifts, gift.Get<int>("Type"));
        Assert.Equal("100000000000001", gift.Get<string>("From"));
        Assert.Equal("Emery Invitee", gift.Get<string>("To"));
        Assert.Equal(500, gift.Get<int>("CreditsForFriend"));
        Assert.Null(Player.Find("mSendGiftButton"));

        // Search, then both: each gets the request, but Emery's gift was already sent today.
        Play.Tap("EarnButton");
        Play.Wait(1);
        Search("zz");
        Assert.DoesNotContain(Player.ActiveObjects, go => go.name == "mFriendItemTemplate(Clone)");
        Search("fin");
        Assert.True(UICamera.Tap(RowChild("mFriendItemTemplate(Clone)", "Finley Invitee", "selectBox")));
        Assert.Null(Player.ActiveObjects.FirstOrDefault(go => go.name == "userName" && go.GetComponent<UILabel>().text == "Emery Invitee"));
        Search("");
        Assert.True(UICamera.Tap(RowChild("mFriendItemTemplate(Clone)", "Emery Invitee", "selectBox")));
        Play.Tap("mSendGiftButton");
        Play.Wait(2);
        Assert.Equal(2, FB.AppRequests.Last().To.Length);
        Assert.Equal(new[] { "Emery Invitee", "Finley Invitee" }, Rows("DynamicInfo").Select(r => r.Get<string>("To")).OrderBy(t => t));
    }

    static void Search(string text)
    {
        Play.Type("mSearch", text);
    }

    [Fact]
    public void FeedPosts() => Sandbox.Run(typeof(SocialTests), nameof(FeedPostsBody));

    static void FeedPostsBody()
    {
        Play.ToLobby();

        // Not logged in, and the log-in canceled: no post, no chips.
        FacebookSettings.Current.CancelLogin = true;
        Feed(700);
        Play.Wait(2);
        Assert.Empty(FB.Shares);
        Assert.Equal(10000, Play.Account.totalcurrentcredits);

        // Logged in first, then posted, then paid; a post without a bonus pays nothing.
        FacebookSettings.Current.CancelLogin = false;
        Feed(700);
        Play.Wait(10);
        Assert.True(User.IsLogined);
        Assert.Single(FB.Shares);
        Assert.Equal(10700, Saved().totalcurrentcredits);
        Feed(0);
        Play.Wait(1);
        Assert.Equal(2, FB.Shares.Count);
        Assert.Equal(10700, Saved().totalcurrentcredits);
    }

    static void Feed(int bonusCredits)
    {
        Player.Execute(() => FacebookUIHelper.Instance.FeedAsync(true, FeedType.None, "Share it", "SHARE", null, null, null, bonusCredits));
    }

    [Fact]
    public void FriendsPanel() => Sandbox.Run(typeof(SocialTests), nameof(FriendsPanelBody));

    static void FriendsPanelBody()
    {
        BlakePlaysToo();
        Row("DynamicInfo", "UserName", "blake", "From", "100000000000002", "To", "100000000000001", "Type", (int)DynamicInfoType.HelpedMeEarn,
            "Done", false, "CreditsForFriend", 300, "UserFullName", "Blake Friend", "Info", "I earned you 300 chips");
        Row("DynamicInfo", "UserName", "blake", "From", "100000000000002", "To", "100000000000001", "Type", (int)DynamicInfoType.HelpedMeEarn,
            "Done", true, "CreditsForFriend", 200, "UserFullName", "Blake Friend", "Info", "I earned you 200 chips");
        ToEpisode1WithFacebook();
        Play.Tap("FriendsPanelButton");
        Play.Wait(1);

        // Help me earn: the invitable friend gets an app request, the playing friend a post; a request row for each.
        Assert.True(UICamera.Tap(RowChild("FriendInfoRow(Clone)", "Blake Friend", "SelectBox")));
        Assert.True(UICamera.Tap(RowChild("FriendInfoRow(Clone)", "Emery Invitee", "SelectBox")));
        Play.Tap("FriendsListUI/Background/SelectedFriendsAction/HelpMeEarn");
        Play.Wait(2);
        Assert.Equal(new[] { "AVinvite0000000000000005" }, FB.AppRequests.Single().To);
        Assert.Single(FB.Shares);
        var asks = Rows("DynamicInfo").Where(r => r.Get<int>("Type") == (int)DynamicInfoType.HelpMeEarn).Select(r => r.Get<string>("To"));
        Assert.Equal(new[] { "100000000000002", "Emery Invitee" }, asks.OrderBy(t => t));

        // Blake's news: "Accept" takes the chips he earned and marks the row done; one accepted before stays closed.
        Assert.True(UICamera.Tap(RowChild("FriendInfoRow(Clone)", "Blake Friend", "FriendName")));
        Play.Wait(1);
        var credits = Play.Account.totalcurrentcredits;
        Assert.False(UICamera.Tap(RowChild("DynamicInfoRow(Clone)", "I earned you 200 chips", "Action/ActionButton")));
        Assert.True(UICamera.Tap(RowChild("DynamicInfoRow(Clone)", "I earned you 300 chips", "Action/ActionButton")));
        Play.Wait(1);
        Assert.Equal(credits + 300, Play.Account.totalcurrentcredits);
        Assert.True(Rows("DynamicInfo").Single(r => r.Get<int>("CreditsForFriend") == 300).Get<bool>("Done"));
    }

    [Fact]
    public void HelpAFriendStrikeTheKing() => Sandbox.Run(typeof(SocialTests), nameof(HelpAFriendStrikeTheKingBody));

    static void HelpAFriendStrikeTheKingBody()
    {
        BlakePlaysToo();
        Row("DynamicInfo", "UserName", "blake", "From", "100000000000002", "To", "100000000000001", "Type", (int)DynamicInfoType.HelpMeEarn,
            "Done", false, "CreditsForFriend", 0, "UserFullName", "Blake Friend", "Info", "Help me strike back at the king");
        ToEpisode1WithFacebook();
        Play.Tap("FriendsPanelButton");
        Play.Wait(1);
        Assert.True(UICamera.Tap(RowChild("FriendInfoRow(Clone)", "Blake Friend", "FriendName")));
        Play.Wait(1);
        Assert.True(UICamera.Tap(RowChild("DynamicInfoRow(Clone)", "Help", "Action/ActionButton")));
        Play.Wait(10);

        // The king's scene lists Blake's request; Help, tap the King (caught, he runs off); after his run the
        // strike-back clip ends the game: the request is done, Blake gets his chips and a post, and the game goes back
        // to the casino the player came from.
        Assert.Equal("StrikeBackKing", SceneManager.CurrentScene.SceneName);
        Assert.Equal("Blake Friend", Player.Find("HelpFriendInfoRowTemplate(Clone)/FriendName").GetComponent<UILabel>().text);
        Assert.NotNull(Player.Find("ExplainLabel"));
        Assert.Null(Player.Find("CongratulationLabel"));
        Play.Tap("HelpButton");
        Assert.Null(Player.Find("HelpButton"));
        Play.Tap("King");
        Play.Wait(5);
        Assert.StartsWith("Pos", Player.Find("AnimationManager/King").GetComponent<UISprite>().spriteName);
        Assert.Empty(FB.Shares);
        Play.Wait(30);
        Assert.True(Rows("DynamicInfo").Single(r => r.Get<int>("Type") == (int)DynamicInfoType.HelpMeEarn).Get<bool>("Done"));
        var helped = Rows("DynamicInfo").Single(r => r.Get<int>("Type") == (int)DynamicInfoType.HelpedMeEarn);
        Assert.Equal(("100000000000002", 20), (helped.Get<string>("To"), helped.Get<int>("CreditsForFriend")));
        Assert.Single(FB.Shares);
        Assert.Equal("MainGame", SceneManager.CurrentScene.SceneName);
    }

    [Fact]
    public void InboxGifts() => Sandbox.Run(typeof(SocialTests), nameof(InboxGiftsBody));

    static void InboxGiftsBody()
    {
        // Blake invited the player with a gift before the player joined, and a bonus for a friend who joined;
        // a gift already taken and one from someone who is not a Facebook friend are not the player's to take.
        Gift("100000000000002", "Alex Player", DynamicInfoType.InviteNewFriendWithGifts, 500, false);
        Gift("100000000000002", "100000000000001", DynamicInfoType.FriendJoiningGameBonus, 200, false);
        Gift("100000000000002", "100000000000001", DynamicInfoType.FriendJoiningGameBonus, 700, true);
        Gift("100000000000009", "Alex Player", DynamicInfoType.InviteNewFriendWithGifts, 900, false);

        Play.ToLobby();
        Play.Tap("mySetting");
        Play.Tap("myInboxBtn");
        Assert.Contains("logged in with facebook", Player.Find("PopupMessage").GetComponent<UILabel>().text);
        Play.Tap("MiddleButton");
        Play.Wait(10);
        Assert.Equal("2", Player.Find("mUnreadMessageCount_OnSetting").GetComponent<UILabel>().text);

        Play.Tap("mySetting");
        Play.Tap("myInboxBtn");
        Play.Wait(1);
        Assert.Equal(2, Player.ActiveObjects.Count(go => go.name == "mInboxItemTemplate(Clone)"));
        Assert.True(UICamera.Tap(RowChild("mInboxItemTemplate(Clone)", "Your friend Blake Friend has sent you a 500 free chips.", "itemButton")));
        Assert.True(UICamera.Tap(Player.Find("mInboxItemTemplate(Clone)/itemButton")));
        Play.Wait(3);
        Assert.Equal(10700, Saved().totalcurrentcredits);
        Assert.Equal(new[] { 200, 500, 700 }, Rows("DynamicInfo").Where(r => r.Get<bool>("Done")).Select(r => r.Get<int>("CreditsForFriend")).OrderBy(c => c));
        Assert.Null(Player.Find("mInboxItemTemplate(Clone)"));
    }

    static void Gift(string from, string to, DynamicInfoType type, int credits, bool done)
    {
        Row("DynamicInfo", "UserName", "user" + from, "From", from, "To", to, "Type", (int)type, "Done", done, "CreditsForFriend", credits,
            "UserFullName", from == "100000000000002" ? "Blake Friend" : "Someone Else", "Gender", "male", "Info", "Invite");
    }

    // Blake, a Facebook friend of the player, plays the game: his game wrote his UserInfo row.
    static void BlakePlaysToo()
    {
        Row("UserInfo", "UserName", "blake", "FacebookID", "100000000000002", "UserFullName", "Blake Friend", "Gender", "male");
    }

    static void ToEpisode1WithFacebook()
    {
        ToLobbyWithFacebook();
        Play.Tap("RightButton");
        Play.Tap("Episode1");
        Play.Wait(20);
    }

    static FacebookSettings Blake() => new FacebookSettings
    {
        Id = "100000000000002", Name = "Blake Friend", Gender = "male", AccessToken = "EAAblakestandintoken0002",
        Expires = new DateTime(2099, 12, 31, 0, 0, 0, DateTimeKind.Utc),
        Friends = { new FacebookFriend { Id = "100000000000001", Name = "Alex Player" } }
    };

    // First start: past the comic, "Log In" on the Facebook prompt.
    static void ToLobbyWithFacebook()
    {
        Play.Start();
        Play.Wait(20);
        Play.Tap("EnterGameBtn");
        Play.Wait(5);
        Play.Tap("mConnectWithFacebook/LoginFacebookBtn");
        Play.Wait(10);
    }

    // The child at a path of the active row (an object of that name) that shows that text in one of its labels.
    static GameObject RowChild(string rowName, string text, string path)
    {
        var row = Player.ActiveObjects.First(go => go.name == rowName && go.GetComponentsInChildren<UILabel>().Any(l => l.text == text)).transform;
        foreach (var name in path.Split('/'))
        {
            row = row.Cast<Transform>().First(child => child.name == name);
        }
        return row.gameObject;
    }

    // The account file of the latest log-in, as the game saved it.
    static UserAccount Saved() => JsonMapper.ToObject<UserAccount>(File.ReadAllText(SavedFile()));

    // A row another player's game wrote on the server.
    static void Row(string className, params object[] keysAndValues)
    {
        var row = new ParseObject(className);
        for (int i = 0; i < keysAndValues.Length; i += 2)
        {
            row[(string)keysAndValues[i]] = keysAndValues[i + 1];
        }
        row.SaveAsync().Wait();
    }

    static ParseObject[] Rows(string className) => ParseObject.GetQuery(className).FindAsync().Result.ToArray();
}
