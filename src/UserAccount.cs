/*
 * Holds the player's saved state as plain public fields with no behaviour of its own. The starting
 * values belong to a new player: 10000 chips, 10 gems, level 1, puppy health 5 and one of each
 * weapon and trick. Most first-time flags start true and are expected to be cleared as each first
 * event happens.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's account. The field names are the JSON keys of the saved account and the columns of the
/// Parse user; a new account holds the starting values.
/// </summary>
public class UserAccount
{
    /// <summary>
    /// A new account is named after the device identifier until a log-in fills it.
    /// </summary>
    public string username = Global.SystemInfo.DeviceUniqueIdentifier;
    public string email;
    public string fbname;
    public string fullname;
    public string gender;
    public string location;
    public string relationship;
    public string pictureURL;
    public string birthday;
    public string AppRate;
    public string DeviceId;
    public string GAVersion;
    public string Platform;
    public string SceneLoadingUuid;

    public DateTime createdAt;
    public DateTime updatedAt;
    /// <summary>
    /// Local time here but UTC for LastTimePuppyFedOrHealed, so the two are not directly
    /// comparable; the other dates start at DateTime.MinValue.
    /// </summary>
    public DateTime FirstPlayTime = DateTime.Now;
    public DateTime FirstTimeDealShowTime;
    public DateTime LastTimePuppyFedOrHealed = DateTime.UtcNow;
    public DateTime LatestFeedBackTime;
    public DateTime PlayGameStartTime;
    public DateTime getDailyBonusTime;

    public int totalspinedcredits;
    public int totalwoncredits;
    public int totalfreespincredits;
    public int totalbonuscredits;
    public int totalboughtcredits;
    public int totalfeedpuppycredits;
    public int totalcurrentcredits = 10000;
    public int totalcurrentgems = 10;
    public int totalbonusgems;
    public int totalcostgems;
    public int totalboughtgems;
    /// <summary>
    /// Written by the level-up window when a level is paid.
    /// </summary>
    public int currentlevel = 1;
    public int TotalPuppyHealthMark = 5;

    public bool IsFirstPlay = true;
    public bool IsFirstGetDailyBonus = true;
    public bool IsFirstPlayVideo = true;
    public bool IsUserInvitionNotified;
    public bool IsFirstLoginFacebook = true;
    public bool IsFacebookLogined;
    public bool IsNewUser = true;
    public bool IsFirstTimeDeal_Chips = true;
    public bool IsFirstTimeDeal_Gems = true;
    public bool HasAskedToRateApp;
    public bool HasShownLockReelDemo;
    public bool SoundOn = true;

    /// <summary>
    /// A new account holds the enum's zero value.
    /// </summary>
    public LoginType LoginType;

    // index: the item's position in the shop (0..4)
    public List<int> AllWeaponsCount = new List<int>() { 1, 1, 1, 1, 1 };
    /// <summary>
    /// Five shop positions, one of each to start, like the weapons above.
    /// </summary>
    public List<int> AllTricksCount = new List<int>() { 1, 1, 1, 1, 1 };
    // index: episode - 1
    public List<bool> HasShownComicForEposode = new List<bool>() { false, false, false, false, false, false, false, false, false, false };
    /// <summary>
    /// Null on a new account, unlike the other lists, which start filled.
    /// </summary>
    public List<string> FriendIds;
}
