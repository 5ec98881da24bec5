/*
 * Describes one message record that is sent to the remote backend through UserObject. From,
 * UserFullName and Gender are read from FacebookUserProfile when the object is built, To defaults
 * to "All", and the Info setter caps the text length. The typed constructor fills in a fixed
 * message for two types, and CreateDynamicInfo stores a new record through CreateAsync.
 */
#region Using Directives


using UnityEngine;

#endregion

public sealed class DynamicInfo : UserObject<DynamicInfo>
{
    #region Fields
    /// <summary>
    /// Any Info longer than this keeps its first 400 characters plus "...", so a stored message is
    /// at most 403 characters.
    /// </summary>
    private const int mInfoLength = 400;

    private static int mMaxCountEachGet = 50;

    private string mInfo;
    #endregion Fields


    #region Properties
    public DynamicInfoType Type;
    public bool Done;
    public int CreditsForFriend;
    public bool IsInviteNewUser;
    public string InfoUpdateTime;

    /// <summary>
    /// These initializers also run in the parameterless constructor that GetUserObject uses, before
    /// remote values overwrite the listed keys.
    /// </summary>
    public string From = FacebookUserProfile.ID;
    public string To = "All";

    public string Info
    {
        get { return mInfo; }
        set
        {
            // Example: a 450-character value becomes its first 400 characters followed by "...",
            // 403 in all, while a value of exactly 400 is kept as is.
            if (value.Length > mInfoLength)
            {
                mInfo = value.Substring(0, mInfoLength) + "...";
            }
            else
            {
                mInfo = value;
            }
        }
    }

    public string UserFullName = FacebookUserProfile.UserFullName;
    public string Gender = FacebookUserProfile.Gender;

    #endregion Properties


    #region Methods
    public DynamicInfo() { }

    public DynamicInfo(DynamicInfoType type)
    {
        Type = type;

        // Any type other than these two leaves Info null.
        switch (type)
        {
            case DynamicInfoType.AutoHelp_FirstPlay:
                Info = "I landed on the remote island called King Bling Island, my puppy will be fine with your help.";
                break;
            case DynamicInfoType.AutoHelp_NoCredits:
                Info = "I'm out of chips, that will be great if you would like to help me.";
                break;
        }
    }

    protected override void SetParseObjectKeys()
    {
        // GetDataObject copies only these members into the remote record; InfoUpdateTime is not
        // listed, so it exists only on the local object.
        ParseObjectKeys = new[] {
                                    "From",
                                    "To",
                                    "Info",
                                    "Type",
                                    "Done",
                                    "CreditsForFriend",
                                    "UserFullName",
                                    "IsInviteNewUser",
                                    "Gender",
                                };
    }

    public static MyTask<bool> CreateDynamicInfo(DynamicInfo dynamicInfo)
    {
        Logger.Log("CreateDynamicInfo");

        return dynamicInfo.CreateAsync();
    }
    #endregion Methods

}
