/*
 * Holds the signed-in user's Facebook data in static fields shared across the app, and AccessToken
 * is the default token FacebookRestHelper appends to Graph URLs. Setting IsFriendListGot,
 * IsInvitableFriendListGot or IsUserProfileGot to true invokes the matching listener, and the
 * friend-list flags pass the current list. The list must therefore be filled before its flag is
 * set. Clear returns every field and flag to its empty state.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Every member is static, so instances of this struct carry no data.
/// </summary>
public struct FacebookUserProfile
{
    public static Action OnUserProfileGot;
    public static Action<List<FacebookUserInfo>> OnFriendListGot;
    public static Action<List<FacebookUserInfo>> OnInvitableFriendListGot;

    private static bool mIsFriendListGot = false;
    private static bool mIsInvitableFriendListGot = false;

    private static bool mIsUserProfileGot = false;

    public static bool IsFriendListGot
    {
        get
        {
            return mIsFriendListGot;
        }
        set
        {
            // The listener fires on every assignment of true, even when the flag was already true.
            // Listener exceptions are logged as warnings and are not rethrown.
            mIsFriendListGot = value;
            if (mIsFriendListGot && OnFriendListGot != null)
            {
                try
                {
                    OnFriendListGot(FriendList);
                }
                catch (Exception e)
                {
                    Logger.LogWarning("Throw exception when execute OnFriendListGot, exception: " + e);
                }
            }
        }
    }

    public static bool IsInvitableFriendListGot
    {
        get
        {
            return mIsInvitableFriendListGot;
        }
        set
        {
            mIsInvitableFriendListGot = value;
            if (mIsInvitableFriendListGot && OnInvitableFriendListGot != null)
            {
                try
                {
                    OnInvitableFriendListGot(InvitableFriendList);
                }
                catch (Exception e)
                {
                    Logger.LogWarning("Throw exception when execute OnInvitableFriendListGot, exception: " + e);
                }
            }
        }
    }

    public static bool IsUserProfileGot
    {
        get
        {
            return mIsUserProfileGot;
        }
        set
        {
            mIsUserProfileGot = value;
            if (mIsUserProfileGot && OnUserProfileGot != null)
            {
                try
                {
                    OnUserProfileGot();
                }
                catch (Exception e)
                {
                    Logger.LogWarning("Throw exception when execute OnUserProfileGot, exception: " + e);
                }
            }
        }
    }

    /// <summary>
    /// The flags are set to false after the lists are replaced, which fires no listener.
    /// OnUserProfileGot is dropped, but the two friend-list listeners stay registered.
    /// </summary>
    public static void Clear()
    {
        UserFullName = string.Empty;
        UserEmail = string.Empty;
        ID = string.Empty;
        Gender = string.Empty;
        Birthday = string.Empty;
        Location = string.Empty;
        Relationship = string.Empty;
        PictureUrl = string.Empty;
        AccessToken = string.Empty;
        PictureTexture2D = null;
        AccessTokenExpiresAt = default(DateTime);
        FriendList = new List<FacebookUserInfo>();
        IsFriendListGot = false;
        InvitableFriendList = new List<FacebookUserInfo>();
        IsInvitableFriendListGot = false;
        IsUserProfileGot = false;
        OnUserProfileGot = null;
    }

    public static string UserFullName = string.Empty;
    public static string UserEmail = string.Empty;
    public static string ID = string.Empty;
    public static string Gender = string.Empty;
    public static string Birthday = string.Empty;
    public static string Location = string.Empty;
    public static string Relationship = string.Empty;
    public static string PictureUrl = string.Empty;
    public static Texture2D PictureTexture2D = null;

    public static string AccessToken = string.Empty;
    /// <summary>
    /// Stays at default(DateTime) until set, and Clear restores that value.
    /// </summary>
    public static DateTime AccessTokenExpiresAt;

    public static List<FacebookUserInfo> FriendList = new List<FacebookUserInfo>();
    public static List<FacebookUserInfo> InvitableFriendList = new List<FacebookUserInfo>();
}
