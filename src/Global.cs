/*
 * Holds process-wide static state shared across the game: constants, enums, grouped device and
 * version fields, and many flags and counters that other code reads and writes directly. It also
 * provides helpers for comma-separated and "k" credit text, for bucketing the screen aspect ratio
 * into ScreenType, for milliseconds since the Unix epoch, for a bet-based price multiple and for
 * opening the store page. The class assigns none of the SystemInfo or Version fields itself, so
 * they keep their default values until something sets them.
 */
using System;

public class Global
{
    /// <summary>
    /// 24 × 60 × 60 × 1000, one day in milliseconds, the same unit GetCurrentUTCTime returns.
    /// </summary>
    public const long OneDayTime = 86400000L;
    public const int ExchangeTrickOrWeaponPack = 5;

    #region struct

    /// <summary>
    /// These structs have only static members and are never needed as instances; they group related
    /// fields under a dotted name such as Global.SystemInfo.Platform.
    /// </summary>
    public struct Version
    {
        public static int AssetBundleVersion;
        public static string AppVersion = string.Empty;
    }

    public struct SystemInfo
    {
        /// <summary>
        /// Each flag is false until code sets it.
        /// </summary>
        public struct SupportRenderTextureFormat
        {
            public static bool ARGB1555;
            public static bool ARGB4444;
            public static bool ARGB2101010;
            public static bool ARGB32;
            public static bool ARGBFloat;
            public static bool ARGBHalf;
            public static bool ARGBInt;
            public static bool Default;
            public static bool DefaultHDR;
            public static bool Depth;
            public static bool R8;
            public static bool RFloat;
            public static bool RGB565;
            public static bool RGFloat;
            public static bool RGHalf;
            public static bool RGInt;
            public static bool RHalf;
            public static bool RInt;
            public static bool Shadowmap;
        }
        public struct SupportsTextureFormat
        {
            public static bool DXT5Crunched;
            public static bool DXT1Crunched;
            public static bool RGBA4444;
        }
        public static string PersistentDataPath;
        public static string DeviceUniqueIdentifier;
        public static string Platform;
        public static string DeviceName;
        public static string deviceModel;
        public static string graphicsDeviceName;
        public static string graphicsDeviceType;
        public static string graphicsDeviceVendor;
        public static int graphicsDeviceVendorID;
        public static int graphicsMemorySize;
        public static bool graphicsMultiThreaded;
        public static int maxTextureSize;
        public static string npotSupport;
        public static string operatingSystem;
        public static int processorCount;
        public static string processorType;
        public static bool supports3DTextures;
        public static bool supportsAccelerometer;
        public static bool supportsComputeShaders;
        public static bool supportsGyroscope;
        public static bool supportsImageEffects;
        public static bool supportsInstancing;
        public static bool supportsLocationService;
        public static bool supportsRenderTextures;
        public static bool supportsRenderToCubemap;
        public static bool supportsShadows;
        public static int supportsStencil;
        public static bool supportsVibration;
        public static string deviceType;
        public static int graphicsDeviceID;
        public static string graphicsDeviceVersion;
        public static int graphicsShaderLevel;
        public static int supportedRenderTargetCount;
        public static bool supportsSparseTextures;
        public static int systemMemorySize;
        public static string ApplationDataPath;
        public static string StreamingAssetsPath;
        public static string installMode;
        public static string sandboxType;
        public static string systemLanguage;
        public static string unityVersion;
        public static string version;
    }
    public struct StrikeWeaponName
    {
        public const string DuctTape = "Duct-tape Him";
        public const string BigDog = "Release Guard Dog";
        public const string Whack = "Whack the King";
        public const string Ketchup = "Spray Ketchup";
        public const string WaterBucket = "Dump Water";
    }
    #endregion


    #region enum

    public enum FirstTimeDealType
    {
        ChipsDeal,
        GemsDeal,
        None
    }

    public enum InteractionRewardType
    {
        Strike_FreeSpins,
        Strike_3LockedWildsReel1,
        Strike_3LockedWildsReel3,
        Strike_3xWin,
        Strike_2xBet,
        None,
        Trick_100FreeChips,
        Trick_2WildsAddedRandomly,
        Trick_2xWin,
        Trick_3xXP,
        Trick_Collect1FreespinSymbol
    }

    public enum StrikeType
    {
        WaterBucket,
        KetchUp,
        BigDog,
        Whack,
        DuctTape,
        None
    }

    public enum ThreeBoxesType
    {
        LeftBox,
        MiddleBox,
        RightBox
    }

    public enum TrickType
    {
        ShakeHand,
        ChaseTail,
        CatchBall,
        CatchTreat,
        Jump,
        BigAndHugeWin,
        None
    }

    public enum LevelIndex
    {
        EPISODE_FIVE = 5,
        EPISODE_SEVEN = 7
    }

    #endregion

    /// <summary>
    /// Ten display names in a fixed order; reordering them changes which name any index returns.
    /// </summary>
    public static string[] EpisodeName = { "KING'S CASINO", "BEST FRIENDS", "JUNGLE FORAGER", "DEEP OCEAN", "PIRATES", "DREAM FEAST", "MILLIONAIRES", "BEACH VACATION", "HARDSHIP", "REVOLUTION" };


    public static bool DisableWinCreditAnimation = false;
    public static int TotalGemsNum = 0;
    public static bool IsInSpinStatus = false;
    public static bool IsFirstBoot;
    public static bool IsWebPlayer;
    public static bool IsEditor;

    public static bool HasShownLoginFacebookMessage = false;
    public static bool IsAutoLoginNotified = false;

    public static int currentLevelIndex = -1;

    public static bool isPreIconsMoving = false;


    public static bool isDaliyBonusGame = false;

    public static bool isShouldShowStrikeKing = false;

    public static bool isUserClickScreen = false;

    public static bool IsFirstSyncRemoteData = true;

    public static bool isStrikeBackPowerActive = false;
    public static bool isPuppyTrickPowerActive = false;

    public static bool isHealthStateAnimationFinished = true;

    public static bool isPlayingKingTimeout = false;
    public static string StrikeAnimation = string.Empty;
    /// <summary>
    /// Backing field for Uuid; null until the first read.
    /// </summary>
    private static string uuid = null;
    public static FirstTimeDealType FirstTimeDealShownFirstly = FirstTimeDealType.None;
    public static long InitialFeedPuppyTime = 0;
    public static long LatestTimeOfCancelFeedPuppy = 0;

    public static bool isShowShopWindow = false;

    public static bool isShowOutChipsWindow = false;
    public static int BonusGameRewardChips = 0;

    public static UnityEngine.Vector2 UpMenuCoinPosition;
    public static UnityEngine.Vector2 UpMenuGemPosition;
    public static DateTime? lastestDailyBonusTime;

    public static DateTime? setDailyBonusTime;
    public static DateTime? getUpdatedAt;

    public static DateTime LastUpdatedBeforeThisSession;
    /// <summary>
    /// Static initializers run in textual order, so getUpdatedAt is still null here, and
    /// Convert.ToDateTime turns that null into DateTime.MinValue, which is CurrentTime's starting
    /// value.
    /// </summary>
    public static DateTime CurrentTime = Convert.ToDateTime(getUpdatedAt);
    public static DateTime? getDailyBonusTime = new DateTime(2, 2, 2, 2, 2, 2, 2);


    public static int lastDay = -1;
    public static bool IsNomalEnter = true;

    public static bool isDisplayedFirstTimeDeal = false;

    public static int ShowLockTipWindowCount = 0;

    public static bool isStopAuto = false;

    public static int PreviousAutoSpinCount = 0;
    public static int AutoSpinedCount = 0;
    public static int NormalSpinedCount = 0;

    public static StrikeType PreviousStrikeType = StrikeType.None;
    public static int PreviousFreeSpinCount = 0;
    /// <summary>
    /// Starts at BigAndHugeWin rather than None, unlike PreviousStrikeType.
    /// </summary>
    public static TrickType PreviousTrickType = TrickType.BigAndHugeWin;


    public static int LatestBet = 0;
    public static int PreviousBet = 0;

    public static bool IsGameWinPanelClosed = false;

    public static bool isBeginMovingFinished = false;
    public static bool isBackMovingFinished = false;

    public static bool isBeginMovingStarted = false;
    public static bool isBackMovingStarted = false;

    public static bool isFromPreScene = false;

    public static int ScreenType;

    public static string GameWinText;

    public static int WinCreditText;

    public static int ThreeBoxesResultCredits;

    public static int BoxNum;

    public static bool ReadyToPlayStrikeGame = false;

    public static bool CanShowNoticeInMessageBox = false;

    public static int CurrentHelpMessageIndex = -1;

    public static int CurrentSlidePage = 1;

    public static int TimesOfEnterPre = 0;

    public static bool OutOfChipsFlag = false;

    public static bool hasAddedFunnelInIntroSlides = false;
    public static bool hasAddedFunnelInIntroVideo = false;
    public static bool hasAddedFunnelInLevelSelection = false;
    public static bool hasAddedFunnelInLevelTutorial = false;
    public static bool hasAddedFunnelInSpinEvent = false;
    public static bool hasAddedFunnelInLoadingAfterInit = false;
    public static bool hasAddedFunnelInLoadingAfterIntroVideo = false;
    public static bool hasAddedFunnelInLoadingAfterSelection = false;
    public static bool hasAddedFunnelInLoadingAfterIntroSlides = false;
    public static bool hasAddedFunnelInboxOpen = false;

    /// <summary>
    /// Creates a GUID string on the first read and returns that same string afterwards, so every
    /// caller in one process sees the same identifier.
    /// </summary>
    public static string Uuid
    {
        get
        {
            if (string.IsNullOrEmpty(uuid))
            {
                uuid = Guid.NewGuid().ToString();
            }
            return uuid;
        }
    }

    /// <summary>
    /// Builds the text in groups of three digits from the right, putting each new group in front
    /// after a comma: 1234567 gives ",567", then ",234,567", then "1,234,567". The leftmost group
    /// is not padded. Values under 1000, including every negative value, skip the loop and come
    /// back as plain digits, so -5000 gives "-5000".
    /// </summary>
    public static string ConvertToStringWithComma(int intValue)
    {
        string num = string.Empty;
        while ((intValue / 1000) > 0)
        {
            // Inner groups must be three digits wide: a remainder of 5 from 1005 becomes ",005",
            // and 50 from 1050 becomes ",050".
            if ((intValue % 1000) >= 100)
            {
                num = "," + (intValue % 1000) + num;
            }
            else if ((intValue % 1000) < 100 && (intValue % 1000) >= 10)
            {
                num = ",0" + (intValue % 1000) + num;
            }
            else
            {
                num = ",00" + (intValue % 1000) + num;
            }
            intValue = intValue / 1000;
        }
        num = intValue + num;
        return num;
    }

    /// <summary>
    /// Values of 1000 or more are divided as floats and get a "k" suffix: 1500 gives "1.5k", 2000
    /// gives "2k" and 1234 gives "1.234k". Smaller values keep all their digits. The decimal
    /// separator follows the current culture, because the float is turned into text with default
    /// formatting.
    /// </summary>
    public static string ConvertToStringK(int currentCredits)
    {
        string num = string.Empty;
        if (currentCredits >= 1000f)
        {
            num = (float)currentCredits / 1000f + "k";
        }
        else
        {
            num = currentCredits.ToString();
        }
        return num;
    }

    /// <summary>
    /// Parses with Convert.ToInt32, which throws on text that is not an integer and turns null into
    /// 0; below 1000 the input text is returned exactly as given.
    /// </summary>
    public static string ConvertToStringK(string currentCredits)
    {
        string num = string.Empty;
        int credits = Convert.ToInt32(currentCredits);
        if (credits >= 1000f)
        {
            num = (float)credits / 1000f + "k";
        }
        else
        {
            num = currentCredits;
        }
        return num;
    }

    /// <summary>
    /// Uses the same grouping as ConvertToStringWithComma after parsing the text to an int; "1005"
    /// gives "1,005".
    /// </summary>
    public static string ConvertToString(string currentCredits)
    {
        string num = string.Empty;
        int intValue = Convert.ToInt32(currentCredits);
        while ((intValue / 1000) > 0)
        {
            if ((intValue % 1000) >= 100)
            {
                num = "," + (intValue % 1000) + num;
            }
            else if ((intValue % 1000) < 100 && (intValue % 1000) >= 10)
            {
                num = ",0" + (intValue % 1000) + num;
            }
            else
            {
                num = ",00" + (intValue % 1000) + num;
            }
            intValue = intValue / 1000;
        }
        num = intValue + num;
        return num;
    }

    /// <summary>
    /// Buckets width/height into a code by testing the upper bounds in ascending order, so the
    /// first bound that holds wins: 5:4 (1.25) gives 3, 4:3 (1.333) gives 4, 3:2 (1.5) gives 2,
    /// 16:10 (1.6) gives 0 and 16:9 (1.778) gives 1. A portrait screen, with a ratio below 1,
    /// always falls into 3.
    /// </summary>
    public static void setScreenType()
    {
        if (((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height) <= 1.28)
        {
            ScreenType = 3;
        }
        else if (((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height) <= 1.35)
        {
            ScreenType = 4;
        }
        else if (((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height) <= 1.51)
        {
            ScreenType = 2;
        }
        else if (((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height) <= 1.61)
        {
            ScreenType = 0;
        }
        else
        {
            ScreenType = 1;
        }
    }

    /// <summary>
    /// Maps the chosen box to 0, 1 or 2. The credits are stored in every case; a value outside the
    /// three named boxes leaves BoxNum unchanged.
    /// </summary>
    public static void setThreeBoxesResult(ThreeBoxesType threeBoxes, int creditText)
    {
        if (threeBoxes == ThreeBoxesType.LeftBox)
        {
            BoxNum = 0;
        }
        else if (threeBoxes == ThreeBoxesType.MiddleBox)
        {
            BoxNum = 1;
        }
        else if (threeBoxes == ThreeBoxesType.RightBox)
        {
            BoxNum = 2;
        }

        ThreeBoxesResultCredits = creditText;
    }

    /// <summary>
    /// The text is cleared first, so any win type without a case ends up empty; WinCreditText is
    /// set in every case.
    /// </summary>
    public static void SetGameWin(WinType winType, int creditText)
    {
        GameWinText = string.Empty;
        switch (winType)
        {
            case WinType.HugeWin:
                GameWinText = "Huge Win";
                break;
            case WinType.BigWin:
                GameWinText = "Big Win";
                break;
            case WinType.BonusWin:
                GameWinText = "Bouns Win";
                break;
            default:
                break;
        }
        WinCreditText = creditText;
    }
    /// <summary>
    /// Returns whole milliseconds since the Unix epoch. Using UtcNow keeps the local time zone out
    /// of the result, and the cast drops any fraction.
    /// </summary>
    public static long GetCurrentUTCTime()
    {
        DateTime dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        TimeSpan span = DateTime.UtcNow - dt1970;
        return (long)span.TotalMilliseconds;
    }
    /// <summary>
    /// Finds the selected bet's position in the current level's bet list and maps each pair of
    /// positions to one multiple: positions 0 and 1 give 1, 2 and 3 give 2, 4 gives 3. If the bet
    /// is absent, the loop ends at the list's length, so a six-entry list yields 4.
    /// </summary>
    public static int GetPriceMultiple()
    {
        int[] betarray = LevelUpManager.GetCurrentLevelProperties().AllEpisodeBetArray;
        int betnumindex;
        for (betnumindex = 0; betnumindex < betarray.Length; betnumindex++)
        {
            if (betarray[betnumindex] == DownMenu.SelectedBetNum)
            {
                break;
            }
        }
        return betnumindex / 2 + 1;
    }
    /// <summary>
    /// Opens the store page on iPhone or Android and does nothing on other platforms. If OpenURL
    /// throws, the error is logged, and on Android a web store address is tried instead.
    /// </summary>
    public static void OpenAppInAppStore()
    {
        try
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                UnityEngine.Application.OpenURL("itms-apps://itunes.apple.com/app/YOUR_APP_STORE_ID");
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                UnityEngine.Application.OpenURL("market://details?id=com.zenteliointeractive.zentelioslots");
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError(ex);
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenteliointeractive.zentelioslots");
            }
        }

    }
}
