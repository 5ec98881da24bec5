using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's session: the Facebook log-in (FacebookHelper), the Parse log-in (ParseHelper) and the
/// friend, help-me and inbox lists that come with them. A log-in is done when the account's first sync
/// with Parse is done; then NetworkingEvent.User_Login is raised.
/// </summary>
public static class User
{
    private static Slots mSlots;
    private static int mSlotsLevelIndex;

    private static bool mIsAccountSynced;
    private static MyTask<bool> mSwitchUserTask;
    private static Action<List<DynamicInfo>> mOnHelpMeListGot;

    public static Action OnLocalFacebookUserPictureGot;
    public static Action<List<DynamicInfo>> OnAllInboxItemListGot { get; set; }

    public static List<UserInfo> FriendUserInfoList = new List<UserInfo>();
    public static List<DynamicInfo> HelpMeList = new List<DynamicInfo>();
    public static List<DynamicInfo> AllInboxItemList = new List<DynamicInfo>();
    public static bool IsAllInboxItemListGot { get; private set; }
    public static bool HasReadInbox { get; set; }

    /// <summary>
    /// The slot machine of the current level, made again when the level changes.
    /// </summary>
    public static Slots Slots
    {
        get
        {
            var levelIndex = LevelManager.Instance.CurrentLevel.Index;
            if (mSlots == null || mSlotsLevelIndex != levelIndex)
            {
                mSlots = new Slots(SlotsConstants.WinRateEnum.Low, false, levelIndex);
                mSlotsLevelIndex = levelIndex;
            }
            return mSlots;
        }
    }

    public static bool IsLogined
    {
        get { return FacebookHelper.IsFacebookLogined && ParseHelper.IsParseLogined; }
    }

    /// <summary>
    /// Logs in with Facebook, then with Parse; an anonymous local account is merged into the Facebook account.
    /// The result is false when the Facebook log-in is canceled.
    /// </summary>
    public static MyTask<bool> LoginFacebookAsync()
    {
        Logger.Log("User.LoginFacebookAsync");
        var loginTask = new MyTaskCompletionSource<bool>();
        ListenToFacebookUserProfile();
        FacebookHelper.LoginFacebook(isLogined =>
        {
            if (loginTask.Task.IsCanceled)
            {
                return;
            }
            if (!isLogined)
            {
                loginTask.SetResult(false);
                return;
            }

            LocalUserAccount.GetInstance().UpdateLocalFacebookUserProfileInfo();
            var loginType = LocalUserAccount.GetInstance().IsAnonymousAccount ? LoginType.LoginWithFacebookFromAnonymousAccount : LoginType.LoginWithFacebook;
            LoginParse(loginType, () => loginTask.SetResult(true));
        });
        return loginTask.Task;
    }

    public static void LoginAnonymously()
    {
        Logger.Log("User.LoginAnonymously");
        LoginParse(LoginType.LoginAnonymously, null);
    }

    /// <summary>
    /// Logs in again with the saved Facebook session when it is still valid and Facebook takes it, else through
    /// Facebook's log-in; then with Parse.
    /// </summary>
    public static void LoginWithLatestLoginAccount()
    {
        Logger.Log("User.LoginWithLatestLoginAccount");
        var localUserAccount = LocalUserAccount.GetInstance();
        if (!localUserAccount.IsFacebookLocalSessionValid())
        {
            LoginFacebookAsync();
            return;
        }

        ListenToFacebookUserProfile();
        FacebookHelper.LoginFacebookWithLocalSessionAsync(localUserAccount.fbname, localUserAccount.AccessToken, localUserAccount.AccessTokenExpiresAt).ContinueWith(t =>
        {
            if (t.IsCanceled)
            {
                return;
            }
            if (t.Result)
            {
                // Facebook answers first: a session it refuses is logged out and its saved token cleared (FacebookHelper).
                FacebookHelper.API("/me", Facebook.HttpMethod.GET, null, result =>
                {
                    if (!FacebookHelper.IsFacebookLogined)
                    {
                        LoginFacebookAsync();
                        return;
                    }
                    FacebookHelper.AfterFacebookLoginedProcessing();
                    LoginParse(LoginType.LoginWithFacebook, null);
                });
            }
            else
            {
                LoginFacebookAsync();
            }
        });
    }

    /// <summary>
    /// Logs out and logs in with Facebook again, maybe as another Facebook user.
    /// </summary>
    public static MyTask<bool> SwitchUserAccount()
    {
        Logger.Log("User.SwitchUserAccount");
        Logout();
        mSwitchUserTask = LoginFacebookAsync();
        return mSwitchUserTask;
    }

    /// <summary>
    /// Stops a running switch: the player stays logged out and the switch task is canceled.
    /// </summary>
    public static void CancelSwitchUserAccount()
    {
        Logger.Log("User.CancelSwitchUserAccount");
        var switchUserTask = mSwitchUserTask;
        mSwitchUserTask = null;
        if (switchUserTask != null && !switchUserTask.IsCompleted && !switchUserTask.IsCanceled)
        {
            Logout();
            switchUserTask.SetCanceled();
        }
    }

    /// <summary>
    /// Loads the Facebook picture saved on disk at the last log-in, then calls OnLocalFacebookUserPictureGot.
    /// </summary>
    public static void GetFacebookUserPictureLocally()
    {
        var pictureName = LocalUserAccount.GetInstance().fbname + "_UserPicture.png";
        if (string.IsNullOrEmpty(LocalUserAccount.GetInstance().fbname) || !DataAccess.Exists(pictureName))
        {
            return;
        }

        ResourcesManager.GetPictureAsync(Resource.GetLocalDownloadUrl(pictureName, Resource.Type.Remote, false)).ContinueWith(t =>
        {
            if (!t.IsSuccess || FacebookUserProfile.PictureTexture2D != null)
            {
                return;
            }
            FacebookUserProfile.PictureTexture2D = t.Result;
            if (OnLocalFacebookUserPictureGot != null)
            {
                OnLocalFacebookUserPictureGot();
            }
        });
    }

    public static void SetOnHelpMeListGotCallback(Action<List<DynamicInfo>> onHelpMeListGot)
    {
        mOnHelpMeListGot = onHelpMeListGot;
    }

    private static void LoginParse(LoginType loginType, Action onLogined)
    {
        LocalUserAccount.GetInstance().SetOnFirstTimeSynced(isDataChanged =>
        {
            Logger.Log("User logined and synced, login type: " + loginType);
            mIsAccountSynced = true;
            NetworkingHelper.InvokeNetworkingEvent(NetworkingEvent.User_Login);
            LimitedTimeOfferManager.StartGetLimitedTimeOffer();
            ParseHelper.CreateUpdateParseUsersOnBaasBox(LocalUserAccount.GetInstance());
            if (FacebookHelper.IsFacebookLogined)
            {
                LocalUserAccount.GetInstance().UpdateLocalFacebookUserProfileInfo();
            }
            if (FacebookUserProfile.IsUserProfileGot)
            {
                ParseHelper.UpdateMyUserInfo();
            }
            if (FacebookUserProfile.IsFriendListGot)
            {
                GetFriendLists();
            }
            if (onLogined != null)
            {
                onLogined();
            }
        });
        ParseHelper.LoginParseAsync(loginType, null);
    }

    private static void Logout()
    {
        FacebookHelper.LogoutFacebook();
        ParseHelper.LogoutParse();
        LocalUserAccount.GetInstance().StopSyncLocalUserAccountService();

        mIsAccountSynced = false;
        FriendUserInfoList = new List<UserInfo>();
        HelpMeList = new List<DynamicInfo>();
        AllInboxItemList = new List<DynamicInfo>();
        IsAllInboxItemListGot = false;
        HasReadInbox = false;
        if (FacebookUIHelper.Instance != null)
        {
            FacebookUIHelper.Instance.IsFriendListGot = false;
        }

        NetworkingHelper.InvokeNetworkingEvent(NetworkingEvent.User_Logout);
    }

    private static void ListenToFacebookUserProfile()
    {
        FacebookUserProfile.OnUserProfileGot = () =>
        {
            LocalUserAccount.GetInstance().UpdateLocalFacebookUserProfileInfo();
            FacebookHelper.GetDeepLink();
            if (mIsAccountSynced)
            {
                ParseHelper.UpdateMyUserInfo();
            }
        };
        FacebookUserProfile.OnFriendListGot = friendList =>
        {
            if (mIsAccountSynced)
            {
                GetFriendLists();
            }
        };
    }

    /// <summary>
    /// Gets the Facebook friends' game infos, their help requests and the inbox items they sent.
    /// </summary>
    private static void GetFriendLists()
    {
        var friendIds = FacebookUserProfile.FriendList.Select(f => f.UserID).ToArray();

        ParseHelper.GetFriendUserInfoListAsync(friendIds).ContinueWith(t =>
        {
            if (t.IsCanceled || !t.IsSuccess)
            {
                return;
            }
            FriendUserInfoList = t.Result.Select(o => UserInfo.GetUserObject(o)).Where(info => info != null).ToList();
            foreach (var friendUserInfo in FriendUserInfoList)
            {
                friendUserInfo.GetDynamicInfosAsync();
            }
            if (FacebookUIHelper.Instance != null)
            {
                FacebookUIHelper.Instance.IsFriendListGot = true;
            }
        });

        ParseHelper.GetHelpMeListAsync(friendIds).ContinueWith(t =>
        {
            if (t.IsCanceled || !t.IsSuccess)
            {
                return;
            }
            HelpMeList = ToDynamicInfos(t.Result);
            if (mOnHelpMeListGot != null)
            {
                mOnHelpMeListGot(HelpMeList);
            }
        });

        ParseHelper.GetInboxItemsAsync(friendIds).ContinueWith(t =>
        {
            if (t.IsCanceled || !t.IsSuccess)
            {
                return;
            }
            AllInboxItemList = ToDynamicInfos(t.Result);
            IsAllInboxItemListGot = true;
            if (OnAllInboxItemListGot != null)
            {
                OnAllInboxItemListGot(AllInboxItemList);
            }
        });
    }

    private static List<DynamicInfo> ToDynamicInfos(List<DataObject> dataObjects)
    {
        return dataObjects.Select(o => DynamicInfo.GetUserObject(o)).Where(info => info != null).ToList();
    }
}
