/*
 * Declares types shared across the game: interfaces for named data storage, Facebook sign-in and
 * requests, the Parse backend and a Supersonic ad agent. It also holds enums and constant holders
 * for game events, sounds, animations, products and login choices. TimeoutListener turns
 * TimeoutEvent members into strings with ToString, so those names act as keys. Most enums rely on
 * implicit numbering, so their values depend on member order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Text storage addressed by name; one Write overload adds a path before the name.
/// </summary>
public interface IDataAccess
{
   string Read(string name);
   void Write(string name, string context);
   void Write(string path,string name,string context);
   void Delete(string name);
   bool Exists(string name);
}
internal interface IFacebookHelper
{
    /// <summary>
    /// The callback's two strings and DateTime line up with the facebookId, accessToken and expiry
    /// taken by LoginFacebookWithLocalSession and IParseHelper.LoginParseAsync.
    /// </summary>
    void SetOnFacebookLogined(System.Action<string,string,System.DateTime> onFacebookLogined);
    void SetOnFacebookAccessTokenExpired(System.Action onAccessTokenExpired);
    /// <summary>
    /// Login, invite and feed calls report their outcome as a NetworkingEvent, while the other
    /// async calls wrap their value in FacebookResult.
    /// </summary>
    MyTask<NetworkingEvent> LoginFacebookAsync(string scope);
    void LoginFacebookWithLocalSession(string facebookId, string accessToken, System.DateTime accessTokenExpiresAt);
    MyTask<FacebookResult<bool>> InitFacebookSDKAsync();
    void LogoutFacebook();
    MyTask<FacebookResult<string>> GetDeepLinkAsync();
    MyTask<FacebookResult<System.Collections.Generic.Dictionary<string, object>>> GetUserProfileAsync();
    void API(string url, Facebook.HttpMethod method, System.Collections.Generic.Dictionary<string,string> formData, System.Action<FBResult> action);
    /// <summary>
    /// Every parameter after message is optional; the arrays and the filter list default to null,
    /// and data and title default to empty strings.
    /// </summary>
    MyTask<NetworkingEvent> InviteFriendsAsync(string message, string[] to = null, System.Collections.Generic.List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "");
    MyTask<NetworkingEvent> FeedAsync(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", System.Collections.Generic.Dictionary<string,string[]> properties = null);
    MyTask<FacebookResult<string>> GetInvitableFriendListAsync();
    MyTask<FacebookResult<string>> GetFriendListAsync();

}
public interface IParseHelper
{
    /// <summary>
    /// The two LoginParseAsync overloads differ by signature: one takes Facebook credentials with
    /// an expiry, the other a user name and password.
    /// </summary>
    MyTask<UserAccount> LoginParseAsync(string facebookId, string accessToken, System.DateTime accessTokenExpiresAt);
    MyTask<UserAccount> LoginParseAsync(string userName, string password);
    MyTask<UserAccount> SignUpParseAsync(string userName, string password, string email);
    MyTask<bool> IsUserExistOnParse(string userName);
    MyTask<bool> DeleteRemoteUserAsync();
    void LogoutParse();
    MyTask<UserAccount> GetRemoteUserAsync();
    MyTask<bool> SaveRemoteUserAsync(UserAccount userAccount);
    MyTask<DataObject> GetParseObjectAsync(string className, string key, string value);
    MyTask<DataObject> SaveParseObjectAsync(DataObject dataObject);
    MyTask<System.Collections.Generic.List<DataObject>> GetHelpMeListAsync(bool isNewUser, string[] allFriendIds);
    MyTask<System.Collections.Generic.List<DataObject>> GetDynamicInfosAsync(string facebookId);
    MyTask<System.Collections.Generic.List<DataObject>> GetFriendUserInfoListAsync(string[] friendIds);
    MyTask<System.Collections.Generic.List<DataObject>> GetAllLimitedTimeOffersAsync();
    MyTask<System.Collections.Generic.List<DataObject>> GetInboxItemsAsync(bool isNewUser, string[] friendIds);
    MyTask<DataObject> GetLatestInviteDynamicInfoAsync(string friendName);
    /// <summary>
    /// Both version queries take a type name and return a generic DataObject rather than a typed
    /// value.
    /// </summary>
    MyTask<DataObject> GetAssetBundleVersionAsync(string typeName);
    MyTask<DataObject> GetAppVersionAsync(string typeName);
    UserAccount GetCachedUserAccount();
    void CancelAllRunningTasks();
    MyTask<bool> UploadLogAsync(string fileName, byte[] data);
    void RecordDeletedAnonymousAccountOnParse(UserAccount anonymousAccount);

}
/// <summary>
/// showRewardedVideo is overloaded with a placement name, and getPlacementInfo returns the
/// SupersonicPlacement for a name.
/// </summary>
public interface SupersonicIAgent
{
	// start
	void start();

	void reportAppStarted();

	void onResume();

	void onPause();

	// optional
	void setAge(int age);

	// optional
	void setGender(string gender);

	// Rewarded Video API
	void initRewardedVideo(string appKey, string userId);
	void showRewardedVideo();
	bool isRewardedVideoAvailable();
	void showRewardedVideo(string placementName);
	SupersonicPlacement getPlacementInfo(string name);

	// Interstitial API
	void initInterstitial(string appKey, string userId);
	void showInterstitial();
	bool isInterstitialAdAvailalbe();

    // Offerwall API
    void initOfferwall(string appKey, string userId);
    void showOfferwall();
    bool isOfferwallAvailable();
	void getOfferwallCredits();
}
/// <summary>
/// Four unsigned 32-bit values; as a struct it is copied whole on assignment.
/// </summary>
internal struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
/// <summary>
/// Explicit values are grouped by tens (1-2, 11-12, 21-23, 100-101), so adding a member does not
/// shift existing numbers.
/// </summary>
public enum DynamicInfoType
{
    HelpMeEarn = 1,
    HelpedMeEarn = 2,
    SendGift = 11,
    SendMessage = 12,
    InviteNewFriend = 21,
    InviteNewFriendWithGifts = 22,
    FriendJoiningGameBonus = 23,
    AutoHelp_NoCredits = 100,
    AutoHelp_FirstPlay = 101,
}

/// <summary>
/// Values run implicitly from HugeWin = 0 to DailyBonus = 29. None is 26, so default(FeedType) is
/// HugeWin, not None.
/// </summary>
public enum FeedType
{
    HugeWin = 0,
    BigWin,
    FreeSpin,
    BonusWin,
    StrikeBigDog,
    StrikeDuctTape,
    StrikeKetchup,
    StrikeWhack,
    StrikeWaterBucket,
    CommonLevelup,
    NewEpisodeUnlocked,
    LevelUp2,
    LevelUp3,
    LevelUp4,
    LevelUp5,
    LevelUp6,
    LevelUp7,
    LevelUp8,
    LevelUp9,
    LevelUp10,
    LevelUp11,
    FirstTimeLogin,
    OutOfCredit,
    HelpMeEarn,
    HelpedMeEarn,
    NoChips,
    None,
    FirstLoginFaceBook,
    MultipleHelpMeEarn,
    DailyBonus
}

/// <summary>
/// Member names are keys in TimeoutListener, where FacebookLogin, ParseLogin and
/// SaveUserProfileToParse get their own durations by name. Renaming any member changes its key.
/// </summary>
public enum TimeoutEvent
{
    FacebookInitSDK,
    FacebookLogin,
    ParseLogin,
    UserLogin,
    GetFacebookUserInfo,
    GetFacebookFriendList,
    GetInvitableFriendList,
    SaveUserProfileToParse,
    GetUserSettings,
    SyncLocalUserAccount,
    SaveParseUser,
    GetParseUser
}

/// <summary>
/// Values are implicit: NormalClick is 0 and the default, Level1SpinClick to Level10SpinClick are
/// 31 to 40, Level1Background to Level10Background are 41 to 50, and None is 51. Inserting a member
/// shifts every value after it.
/// </summary>
public enum Sound
{
    NormalClick = 0,
    SpinClick,
    SmallWin,
    NormalWin,
    BigWin,
    HugeWin,
    WheelMoving,
    BonusEffectBegin,
    BonusEffectLoop,
    BonusEffectEnd,
    SpinStop,
    CoinFly,
    CoinIncrease,
    BigHugeWinBgm,
    BigHugeWinCoinsFall,
    HugeWinFireworks,
    PuppyBark,
    KingAttack,
    UnderSea,
    SelectBackground,
    Level1FeatherDuster,
    Level2Coin,
    Level3PuppyGrowls,
    Level47KingGulp,
    Level5LobsterAttack,
    Level6PirateBoo,
    Level9DogGrowls,
    Level10CleanPoster,
    StrikeBackBigDog,
    StrikeBackKetchup,
    StrikeBackWaterBucket,
    Level1SpinClick,
    Level2SpinClick,
    Level3SpinClick,
    Level4SpinClick,
    Level5SpinClick,
    Level6SpinClick,
    Level7SpinClick,
    Level8SpinClick,
    Level9SpinClick,
    Level10SpinClick,

    Level1Background,
    Level2Background,
    Level3Background,
    Level4Background,
    Level5Background,
    Level6Background,
    Level7Background,
    Level8Background,
    Level9Background,
    Level10Background,

    None,
    LevelUpStart,
    LevelUpEnd,

    Level1RealSlow,

    WinlineIconZooming,
    WinlineIconFlashing,
    WinlineKingInteractionAnimation,
    WinlineRegularIconAnimation
}

/// <summary>
/// The level ranges in the names are contiguous from 1 to 99 and map to indices 0 to 6.
/// </summary>
internal enum AutoOptionPatternIndex
{
  Level1To45 = 0,
  Level46To54 = 1,
  Level55To64 = 2,
  Level65To74 = 3,
  Level75To84 = 4,
  Level85To94 = 5,
  Level95To99 = 6,
}

/// <summary>
/// Numbering starts at 1, so Amount_5 is 5 and default(ActiveAutoAmount), which is 0, names no
/// member.
/// </summary>
internal enum ActiveAutoAmount
{
    Amount_1 = 1,
    Amount_2,
    Amount_3,
    Amount_4,
    Amount_5,
}

/// <summary>
/// Explicit values rise from 6 to 99 in member order.
/// </summary>
internal enum MaxTurningLevel
{
    Turning1 = 6,
    Turning2 = 15,
    Turning3 = 25,
    Turning4 = 35,
    Turning5 = 99,
}

/// <summary>
/// The List and array fields are references, so copies of this struct share them. ActiveAutoAmount
/// here is a plain int, not the enum of that name.
/// </summary>
public struct LevelProperties
{
    public int Level;
    public int AchievedEpisode;
    public List<int> BetRangeList;
    public int HourlyBonus;
    public int LevelUpRewards;
    public int LevelUpGems;
    public UnlockItem UnlockItem;
    public List<int> AutoOptionList;
    public int ActiveAutoAmount;
    public int ExperienceToNextLevel;
    public int ExperienceToNextEpisode;
    public float Progress;
    public int[] AllEpisodeBetArray;
    public int EpisodeMaxBet;
}

/// <summary>
/// None = 0 makes default(AnimClip) None; later members take consecutive values, so their order
/// matters.
/// </summary>
public enum AnimClip
{
    None = 0,
    LevelGreeting,
    GameWin,
    KingPuppyIdle,
    KingPuppyStop,
    KingRunBack,
    KingsCasino_FeatherDust,
    Hardship_Coin,
    BestFriends_Puppy,
    JungleForager_Banana,
    DeepOcean_Lobster,
    Pirates_Pirate,
    DreamFeast_TurkeyLeg,
    Millionaires_Trophy,
    BeachVacation_Ball,
    Revolution_Poster,

    // Strike Back
    StrikeBackWhack,
    StrikeBackDuctTape,
    StrikeBackBigDog,
    StrikeBackWaterBucket,
    StrikeBackKetchup,
    KingTimeout,
    StrikeBackWhackWhenCatched,
    StrikeBackDuctTapeWhenCatched,
    StrikeBackBigDogWhenCatched,
    StrikeBackWaterBucketWhenCatched,
    StrikeBackKetchupWhenCatched,
    KingRandomRun,

    // Puppy Tricks
    PuppyEating,
    PuppyHappy,
    PuppyHungry,
    PuppySad,
    PuppyStarving,
    PuupyVeryHungry,
}

public enum MonetizationType
{
    None,
    GetStrikeBack,
    GetMoreChips,
    IdleForAWhile,
    GoToNextMission
}

/// <summary>
/// BONUS_NONE is 0, so default(BonusGameType) is BONUS_NONE.
/// </summary>
public enum BonusGameType
{
    BONUS_NONE = 0,
    BONUS_STRIKEBACK,
    BONUS_PUPPYTRICKS,
    BONUS_FREESPINS,
    BONUS_WILD,
    BONUS_BOX_GAME,
	BONUS_SPINNER_GAME
}

/// <summary>
/// Do not delete
/// </summary>
public struct ProductItem
{
    /// <summary>
    /// Ids chain by +1: the first group is 0 to 5, the Strike packs 6 to 10 and the Episode packs
    /// 11 to 15, with -1 for none. Names repeat across groups, e.g. Pack_499USD and
    /// Pack_Strike_499USD both use "499USD", so a name alone does not identify one id.
    /// </summary>
    public const int Pack_None = -1;
    public const string PackName_None = "None";
    public const int Pack_499USD = 0;
    public const string PackName_499USD = "499USD";
    public const int Pack_999USD = Pack_499USD + 1;
    public const string PackName_999USD = "999USD";
    public const int Pack_1999USD = Pack_999USD + 1;
    public const string PackName_1999USD = "1999USD";
    public const int Pack_3999USD = Pack_1999USD + 1;
    public const string PackName_3999USD = "3999USD";
    public const int Pack_5999USD = Pack_3999USD + 1;
    public const string PackName_5999USD = "5999USD";
    public const int Pack_9999USD = Pack_5999USD + 1;
    public const string PackName_9999USD = "9999USD";

    public const int Pack_Strike_499USD = Pack_9999USD + 1;
    public const string PackName_Strike_499USD = PackName_499USD;
    public const int Pack_Strike_2999USD = Pack_Strike_499USD + 1;
    public const string PackName_Strike_2999USD = "2999USD";
    public const int Pack_Strike_4999USD = Pack_Strike_2999USD + 1;
    public const string PackName_Strike_4999USD = "4999USD";
    public const int Pack_Strike_6999USD = Pack_Strike_4999USD + 1;
    public const string PackName_Strike_6999USD = "6999USD";
    public const int Pack_Strike_9999USD = Pack_Strike_6999USD + 1;
    public const string PackName_Strike_9999USD = PackName_9999USD;

    public const int Pack_Episode_3999USD = Pack_Strike_9999USD + 1;
    public const string PackName_Episode_3999USD = PackName_3999USD;
    public const int Pack_Episode_4999USD = Pack_Episode_3999USD + 1;
    public const string PackName_Episode_4999USD = PackName_Strike_4999USD;
    public const int Pack_Episode_5999USD = Pack_Episode_4999USD + 1;
    public const string PackName_Episode_5999USD = PackName_5999USD;
    public const int Pack_Episode_7999USD = Pack_Episode_5999USD + 1;
    public const string PackName_Episode_7999USD = "7999USD";
    public const int Pack_Episode_9999USD = Pack_Episode_7999USD + 1;
    public const string PackName_Episode_9999USD = PackName_9999USD;
}

/// <summary>
/// Values are implicit from 0; the same holds for LoginType and IAPItemUse below.
/// </summary>
public enum LimitedTimeOfferType
{
    FirstTimeDeal_Gems,
    FirstTimeDeal_Chips,
    HolidayDeal,
    RegularDeal,
    OutOfChipsDeal
}

public enum LoginType
{
    LoginWithFacebook,
    LoginAnonymously,
    LoginWithLatestLoginAccount,
    LoginWithFacebookFromAnonymousAccount
}

public enum IAPItemUse
{
    Use_GetPuppyTrick,
    Use_GetKingWeapon,
    Use_Common,
    Use_Unlock
}

/// <summary>
/// NoWin is -1, so default(WinType) is SmallWin; values rise from SmallWin at 0 to BonusWin at 4.
/// </summary>
public enum WinType
{
    NoWin = -1,
    SmallWin = 0,
    NormalWin,
    BigWin,
    HugeWin,
    BonusWin
}

/// <summary>
/// NA is 6 and NextEpisode is 7; UnlockItemNames has a display string for every member name except
/// NA.
/// </summary>
public enum UnlockItem
{
    MaxBet = 0,
    InviteFriend,
    MoneyRain,
    Gems,
    MaxAutoSpin,
    HourlyBonus,
    NA,
    NextEpisode
}

public struct UnlockItemNames
{
    public const string MaxBet = "Higher Max Bet";
    public const string InviteFriend = "Invite Friends";
    public const string MoneyRain = "Mega Bonus";
    public const string Gems = "Mega Gems";
    public const string MaxAutoSpin = "Max AutoSpin";
    public const string HourlyBonus = "Higher Hourly Bonus";
    public const string NextEpisode = "Next Episode Unlocked";  
}

/// <summary>
/// FB_LoginSuccess is pinned to 0 and the rest follow in order, so default(NetworkingEvent) is
/// FB_LoginSuccess and an inserted member renumbers those after it.
/// </summary>
public enum NetworkingEvent
{
    FB_LoginSuccess = 0,
    FB_LoginFailed,
    FB_LoginCanceled,

    FB_InitSdkSuccess,
    
    FB_GetDeepLinkSuccess,
    FB_GetDeepLinkFailed,

    FB_GetUserProfileSuccess,
    FB_GetUserProfileFailed,
    
    FB_GetPictureSuccess,
    FB_GetPictureFailed,

    FB_InviteFriendSuccess,
    FB_InviteFriendFailed,
    FB_InviteFriendCanceled,

    FB_PostSuccess,
    FB_PostCanceled,
    FB_PostFailed,

    FB_GetInvitableFriendsSuccess,
    FB_GetInvitableFriendsFailed,
    FB_GetInvitableFriendsEmpty,

    FB_BadAccessToken,

    FB_GetFriendListFailed,
    FB_GetFriendListSuccess,

    Parse_LoginSuccess,
    Parse_LoginFailed,

    User_Login,
    User_Logout
}
