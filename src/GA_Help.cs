/*
 * Records gameplay analytics. An event id is built from an enum member's name plus optional
 * sub-values joined by colons. It is sent to the analytics Design API through GAHelper and also
 * stored as a BaasBox record with user and device fields. The GAEvent enums and GAEventHelper
 * string fields supply the parts of these ids. A coroutine, started at most once, reports the
 * accumulated auto and normal spin counters every 60 seconds and then resets them. A second
 * coroutine waits for network access, then creates a device-info record in BaasBox only when none
 * is found for this device id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Member names become the reported event ids, because CreateGAEventEx calls ToString on the main
/// event and on each sub-event, so renaming a member changes the id that analytics receives.
/// </summary>
public class GAEvent
{
    public enum Scene
    {
        LevelSelect,
        SceneTransition_,
    }

    public enum Behaviour
    {
        EnterGame,
        StartSpin,
        Bet,
        AutoSpin,
        AutoSpinedCount,
        NormalSpinedCount,
        StrikeType,
        GetDailyBonus,
        LastPlayTime,
        LastTotalCurrentCredits,
        LastTotalSpinedCredits,
        SoundStatus,
        LevelUp,
        OutOfChips,
    }

    public enum FacebookPost
    {
        Post1_DialogShown,
        Post2_ShareClicked,
        Post3_FBPost,
    }
    public enum Puppy
    {
        FeedPuppy,//feed my puppy
        PuppyTrickType, //puppy trick balloon
        HealPuppy1_DialogShown, //dialog box heal my puppy
        HealPuppy2_Result, //both success / failed

    }

    public enum Social
    {
        Invite1_SendClicked,
        Invite2_Result
    }

    public enum IAP
    {
        Purchase1_DialogShown, //iap dialog box
        Purchase2_ItemClicked, //click buy btn
        Purchase3_Result, //both success / failed
        Purchase,
    }

    public enum GetWeapon
    {
        GetWeapon_DialogShown, //dialog box get weapon
        GetWeapon_BuyClicked, //buy
        GetWeapon_TradeClicked, //trade
        GetWeapon_ForfeitClicked, //skip
        GetWeapon_GemsEnough  //get free weapon gems is enough
    }

    public enum GetTrick
    {
        GetTrick_DialogShown, //dialog box get trick
        GetTrick_BuyClicked, //buy
        GetTrick_TradeClicked, //trade
        GetTrick_ForfeitClicked, //skip
        GetTrick_GemsEnough //get free trick gems is enough
    }

    public enum GetLock
    {
        GetLock_DialogShown, //dialog box get lock
        GetLock_BuyClicked, //buy
        GetLock_TradeClicked, //trade
        GetLock_ForfeitClicked, //skip
        GetLock_ReelLocked //clicked item is locked
    }

    public enum Inbox
    {
        InboxMessageGot,
        InboxOpen,
    }
};

public class GAEventHelper
{
    /// <summary>
    /// Name of the BaasBox collection that every funnel event record from CreateGAEventEx is
    /// written to.
    /// </summary>
    public static string GA_EventCollection = "GA_FunnelEventCollection";

    /// <summary>
    /// Field names of each funnel event record; CreateGAEventEx fills seven of them, and these keys
    /// must stay distinct because the record is built with Dictionary.Add.
    /// </summary>
    public struct GA_EventCollection_Columns
    {
        public const string fbid = "fbid";
        public const string full_name = "full_name";
        public const string gender = "gender";
        public const string pictureUrl = "pictureUrl";
        public const string event_id = "event_id";
        public const string local_utc = "local_utc";
        public const string uuid = "uuid";
        public const string user_name = "user_name";
        public const string device_id = "device_id";
    }

    /// <summary>
    /// Name of the BaasBox collection for device records, which is first queried by id and then
    /// written only when no match comes back.
    /// </summary>
    public static string GA_DeviceInfo = "GA_DeviceInfo";

    public struct LearnMoreType
    {
        public const string FeelingLost = "Slide1_FeelingLost";
        public const string IntroVideo = "IntroVideo";
        public const string PlayEpisode = "Slide2_PlayEpisode";
        public const string StrikeKing = "Slide3_StrikeKing";
        public const string FeedPuppy = "Slide4_FeedPuppy";
        public const string SocialFeature = "Slide5_SocialFeature";
        public const string OffinePlay = "Slide6_OffinePlay";
    }

    public static string LearnMore_Type = string.Empty;



    public static string Strike_Type = string.Empty;

    public static string PurchaseEntryPoint_Type = string.Empty;
    public static string PurchaseItem_ID = string.Empty;

    public enum IAPEntryPoint
    {
        UserClick,
        OutofChips,
        GetMoreChips,
        GetWhack,
        GetBigDog,
        SkipEpisode,
        GemsNotEnough,
        LimitedTimeOffer,
        WeaponNotEnough,
        TrickNotEnough,
        LockWheel,
    }

    public struct HelpItem{
        public const string Tutorial="Tutorial";
        public const string IntroSlides="IntroSlides";
    }
    public static string HelpItem_Type = string.Empty;//"Tutorial" or "Intro Slides"

    public static string Post_Type=string.Empty;//"Levelup" or "Freespin"

    public enum InviteEntryPoint{
        Levelup,
        Freespin,
        UserClick,
    }

    /// <summary>
    /// Appended as the last sub-event when invites are sent; while it is still empty, the id ends
    /// with a trailing colon, as in "Invite1_SendClicked:Count3:".
    /// </summary>
    public static string InviteEntryPoint_Type=string.Empty;//"Levelup" or "Freespin" or "User click then level limit"
    /// <summary>
    /// 创建GA event
    /// </summary>
    public static void CreateGAEvent(object mainEvent, params object[] subEvents)
    {
        // Same as CreateGAEventEx with no completion callback, so the caller never learns whether
        // the record was stored.
        CreateGAEventEx(null, mainEvent, subEvents);
    }

    /// <summary>
    /// Builds the event id, sends it as a design event, then queues a record with user and device
    /// fields; action is passed through to CreateRecord and is not invoked when
    /// BaasBoxRestHelper.Instance is null.
    /// </summary>
    public static void CreateGAEventEx(System.Action<bool> action, object mainEvent, params object[] subEvents)
    {
        string event_id = mainEvent.ToString();

        try
        {
            if (subEvents != null)
            {
                // Each sub-event is appended as ":" plus its ToString, in order; for example,
                // Behaviour.AutoSpinedCount with "Count12" and "Level3" gives
                // "AutoSpinedCount:Count12:Level3".
                foreach (var e in subEvents)
                {
                    event_id+=":"+ e;
                }
            }

            // The one-string overload routes this to the Design API, not the Business one.
            GAHelper.NewEvent(event_id);

            Dictionary<string, object> values = new Dictionary<string, object>();

            // A null full name is stored as an empty string. The timestamp written next is UTC,
            // with escaped colons so the culture's time separator is not substituted, and ends in
            // a literal Z.
            values.Add(GA_EventCollection_Columns.fbid, FacebookUserProfile.ID);
            values.Add(GA_EventCollection_Columns.full_name, FacebookUserProfile.UserFullName ?? string.Empty);
            values.Add(GA_EventCollection_Columns.event_id, event_id);
            // For GA, Parse, baasbox standard
            values.Add(GA_EventCollection_Columns.local_utc, System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH\\:mm\\:ssZ"));

            values.Add(GA_EventCollection_Columns.uuid, Global.Uuid);
            values.Add(GA_EventCollection_Columns.user_name, LocalUserAccount.GetInstance().username);
            values.Add(GA_EventCollection_Columns.device_id, Global.SystemInfo.DeviceUniqueIdentifier);

            // Without a live BaasBox helper, the design event has already been sent but no record
            // is stored.
            if (BaasBoxRestHelper.Instance != null)
                BaasBoxRestHelper.Instance.CreateRecord(GA_EventCollection, values, action);
        }
        catch (UnityException)
        {
            // Only UnityException is caught here; any other exception from the steps above reaches
            // the caller.
            Debug.LogError("exeption to save on game analytics or parse.com or baasbox for funnel event id: " + event_id);
        }
    }

    /// <summary>
    /// A call with a string and a bool binds to this overload rather than the params one. When
    /// isMainEvent is false, nothing is sent; otherwise the id is the string alone, with no
    /// sub-events.
    /// </summary>
    public static void CreateGAEvent(string event_id, bool isMainEvent)
    {
        if(!isMainEvent)
            return;
        
        CreateGAEventEx(null, event_id);
    }

    #region Check spine count
    /// <summary>
    /// Guards StartCheckSpinCount so repeated calls do not start a second reporting coroutine.
    /// </summary>
    static bool mIsCheckSpinCountServiceStarted;
    /// <summary>
    /// Set once before the reporting loop begins and cleared by the callback of any spin-count
    /// event that completes.
    /// </summary>
    static bool isPreviousSpinedCountRequestInProgressing;
    public static void StartCheckSpinCount()
    {
        if (!mIsCheckSpinCountServiceStarted)
        {
            mIsCheckSpinCountServiceStarted = true;
            //every 60 seconds to send  spined result to GA server
            new CoroutineTask(CheckSpinCountCoroutine(), true);
        }
    }

    /// <summary>
    /// Runs for the life of the app; each pass waits 60 seconds, then reports whichever spin
    /// counters are non-zero.
    /// </summary>
    static IEnumerator CheckSpinCountCoroutine()
    {
        // This wait runs only once, before the loop is entered; nothing inside the loop reads the
        // flag.
        while(isPreviousSpinedCountRequestInProgressing){
            yield return null;
        }

        isPreviousSpinedCountRequestInProgressing = true;

        while (true)
        {
            yield return new WaitForSeconds(60);
            // Shared by both reports in a pass; either completion clears the in-progress flag.
            System.Action<bool>  onEventCreated=(bool result) =>
            {
                isPreviousSpinedCountRequestInProgressing=false;
            };

            // Produces an id such as "AutoSpinedCount:Count12:XP…:CP…:Level…", with XP taken from
            // total spun credits and CP from current credits.
            if (Global.AutoSpinedCount > 0)
            {
                CreateGAEventEx(onEventCreated, GAEvent.Behaviour.AutoSpinedCount, "Count" + Global.AutoSpinedCount, "XP" + LocalUserAccount.GetInstance().totalspinedcredits, "CP" + LocalUserAccount.GetInstance().totalcurrentcredits, "Level" + LocalUserAccount.GetInstance().currentlevel);
                // The counter is reset right after the event is queued, whether or not storing
                // succeeds, so those spins are not reported again.
                Global.AutoSpinedCount = 0;
            }

            if (Global.NormalSpinedCount > 0)
            {
                CreateGAEventEx(onEventCreated, GAEvent.Behaviour.NormalSpinedCount, "Count" + Global.NormalSpinedCount, "XP" + LocalUserAccount.GetInstance().totalspinedcredits, "CP" + LocalUserAccount.GetInstance().totalcurrentcredits, "Level" + LocalUserAccount.GetInstance().currentlevel);
                Global.NormalSpinedCount = 0;
            }

        }
    }

    #endregion

    #region Upload phone system info to baasbox
    /// <summary>
    /// Starts the device upload; every call starts another coroutine, and each one can query and
    /// create a record independently.
    /// </summary>
    public static void UploadDeviceSystemInfo()
    {
        new CoroutineTask(UploadDeviceSystemInfoCoroutine(), true);    
    }

    static IEnumerator UploadDeviceSystemInfoCoroutine()
    {
        while (true)
        {
            // Polls once per second until the network is reachable at all, then performs the
            // upload a single time.
            if (Application.internetReachability != NetworkReachability.NotReachable)
                break;

            yield return new WaitForSeconds(1);
        }

        UploadDeviceSystemInfoToBaasbox();
    }

    static void UploadDeviceSystemInfoToBaasbox()
    {
        var deviceUniqueIdentifier = Global.SystemInfo.DeviceUniqueIdentifier;

        // Backslashes, single quotes and double quotes are escaped so the identifier can sit
        // inside the single-quoted where value, which is itself inside a JSON string. A null
        // identifier becomes empty here only; the record below stores the raw value.
        var escapedIdentifier = (deviceUniqueIdentifier ?? string.Empty).Replace("\\", "\\\\\\\\").Replace("'", "\\\\'").Replace("\"", "\\\"");

        // For identifier abc, this yields {"where":"id='abc'"}.
        var recordParameter = "{\"where\":\"id='" + escapedIdentifier + "'\"}";

        BaasBoxRestHelper.Instance.QueryRecord(GA_DeviceInfo, recordParameter, result =>
        {
            // A non-empty result without "[]" is taken to mean the device already has a record, so
            // nothing is written; an empty or null result, or any result containing "[]", leads to
            // creating one.
            if (!string.IsNullOrEmpty(result) && !result.Contains("[]"))
            {
                return;
            }
            else
            {
                Dictionary<string, object> systemInfoKeyValuePair = new Dictionary<string, object>();

                // The identifier is stored both as "id", which the query above matches on, and as
                // "DeviceUniqueIdentifier".
                systemInfoKeyValuePair.Add("id", deviceUniqueIdentifier);
                systemInfoKeyValuePair.Add("Platform", Global.SystemInfo.Platform);
                systemInfoKeyValuePair.Add("DeviceName", Global.SystemInfo.DeviceName);
                systemInfoKeyValuePair.Add("DeviceUniqueIdentifier", Global.SystemInfo.DeviceUniqueIdentifier);
                systemInfoKeyValuePair.Add("operatingSystem", Global.SystemInfo.operatingSystem);
                systemInfoKeyValuePair.Add("PersistentDataPath", Global.SystemInfo.PersistentDataPath);
                systemInfoKeyValuePair.Add("ApplationDataPath", Global.SystemInfo.ApplationDataPath);
                systemInfoKeyValuePair.Add("StreamingAssetsPath", Global.SystemInfo.StreamingAssetsPath);
                systemInfoKeyValuePair.Add("installMode", Global.SystemInfo.installMode);
                systemInfoKeyValuePair.Add("sandboxType", Global.SystemInfo.sandboxType);
                systemInfoKeyValuePair.Add("systemLanguage", Global.SystemInfo.systemLanguage);
                systemInfoKeyValuePair.Add("unityVersion", Global.SystemInfo.unityVersion);
                systemInfoKeyValuePair.Add("version", Global.SystemInfo.version);
                systemInfoKeyValuePair.Add("deviceModel", Global.SystemInfo.deviceModel);
                systemInfoKeyValuePair.Add("deviceType", Global.SystemInfo.deviceType);
                systemInfoKeyValuePair.Add("graphicsDeviceID", Global.SystemInfo.graphicsDeviceID);
                systemInfoKeyValuePair.Add("graphicsDeviceName", Global.SystemInfo.graphicsDeviceName);
                systemInfoKeyValuePair.Add("graphicsDeviceType", Global.SystemInfo.graphicsDeviceType);
                systemInfoKeyValuePair.Add("graphicsDeviceVendor", Global.SystemInfo.graphicsDeviceVendor);
                systemInfoKeyValuePair.Add("graphicsDeviceVendorID", Global.SystemInfo.graphicsDeviceVendorID);
                systemInfoKeyValuePair.Add("graphicsDeviceVersion", Global.SystemInfo.graphicsDeviceVersion);
                systemInfoKeyValuePair.Add("graphicsMemorySize", Global.SystemInfo.graphicsMemorySize);
                systemInfoKeyValuePair.Add("graphicsMultiThreaded", Global.SystemInfo.graphicsMultiThreaded);
                systemInfoKeyValuePair.Add("graphicsShaderLevel", Global.SystemInfo.graphicsShaderLevel);
                systemInfoKeyValuePair.Add("maxTextureSize", Global.SystemInfo.maxTextureSize);
                systemInfoKeyValuePair.Add("npotSupport", Global.SystemInfo.npotSupport);
                systemInfoKeyValuePair.Add("processorType", Global.SystemInfo.processorType);
                systemInfoKeyValuePair.Add("processorCount", Global.SystemInfo.processorCount);
                systemInfoKeyValuePair.Add("supportedRenderTargetCount", Global.SystemInfo.supportedRenderTargetCount);
                systemInfoKeyValuePair.Add("supports3DTextures", Global.SystemInfo.supports3DTextures);
                systemInfoKeyValuePair.Add("supportsAccelerometer", Global.SystemInfo.supportsAccelerometer);
                systemInfoKeyValuePair.Add("supportsComputeShaders", Global.SystemInfo.supportsComputeShaders);
                systemInfoKeyValuePair.Add("supportsGyroscope", Global.SystemInfo.supportsGyroscope);
                systemInfoKeyValuePair.Add("supportsImageEffects", Global.SystemInfo.supportsImageEffects);
                systemInfoKeyValuePair.Add("supportsInstancing", Global.SystemInfo.supportsInstancing);
                systemInfoKeyValuePair.Add("supportsLocationService", Global.SystemInfo.supportsLocationService);
                systemInfoKeyValuePair.Add("supportsRenderTextures", Global.SystemInfo.supportsRenderTextures);
                systemInfoKeyValuePair.Add("supportsRenderToCubemap", Global.SystemInfo.supportsRenderToCubemap);
                systemInfoKeyValuePair.Add("supportsShadows", Global.SystemInfo.supportsShadows);
                systemInfoKeyValuePair.Add("supportsSparseTextures", Global.SystemInfo.supportsSparseTextures);
                systemInfoKeyValuePair.Add("supportsStencil", Global.SystemInfo.supportsStencil);
                systemInfoKeyValuePair.Add("supportsVibration", Global.SystemInfo.supportsVibration);
                systemInfoKeyValuePair.Add("systemMemorySize", Global.SystemInfo.systemMemorySize);
                systemInfoKeyValuePair.Add("SupportsTextureFormat_DXT1Crunched", Global.SystemInfo.SupportsTextureFormat.DXT1Crunched);
                systemInfoKeyValuePair.Add("SupportsTextureFormat_DXT5Crunched", Global.SystemInfo.SupportsTextureFormat.DXT5Crunched);
                systemInfoKeyValuePair.Add("SupportsTextureFormat_RGBA4444", Global.SystemInfo.SupportsTextureFormat.RGBA4444);
                Logger.LogVerbose("Device not exist. Start to create a new device record on Baasbox");

                // The result is only logged; a failed create is not retried by this code.
                BaasBoxRestHelper.Instance.CreateRecord(GA_DeviceInfo, systemInfoKeyValuePair, createResult =>
                {
                    if (createResult)
                    {
                        Logger.LogVerbose("DeviceInfo record created successfully to Baasbox");
                    }
                    else
                    {
                        Logger.LogError("DeviceInfo created failed to Baasbox");
                    }
                });
            }
        });
    }
    #endregion
}
