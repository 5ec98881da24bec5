/*
 * A static front end over one IFacebookHelper, created on first use as FacebookUnitySdkHelper,
 * that starts Facebook SDK work and handles the results. Each wrapper chains a continuation onto
 * the helper's task. The continuation copies results into FacebookUserProfile or LocalUserAccount
 * and broadcasts the NetworkingEvent through NetworkingHelper. The login path runs LoginFacebook,
 * then LoginFacebookProcessing, which initializes the SDK if needed and then takes an existing
 * session, a saved local session or an interactive login. AfterFacebookLoginedProcessing then
 * starts the profile, picture and friend fetches, and each of them retries itself on failure. The
 * shared state is IsFacebookLogined, mIsInitialized and mFacebookTaskList, which records pending
 * tasks so LogoutFacebook can cancel them.
 */
using Facebook;

using System;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;


public class FacebookHelper
{
    /// <summary>
    /// Set true by the login paths in this class and reset by LogoutFacebook.
    /// LoginFacebookProcessing reads it to skip a new SDK login when a session already exists.
    /// </summary>
    public static bool IsFacebookLogined = false;

    /// <summary>
    /// Backing field for Instance. It is created on first access and kept afterwards, so the
    /// callbacks registered in InitFacebookSDKAsync stay bound to one helper object.
    /// </summary>
    private static IFacebookHelper mInstance;
    /// <summary>
    /// Set true only inside continuations that see FB_InitSdkSuccess. While it is false, both login
    /// entry points run InitFacebookSDKAsync first. Nothing in this class sets it back to false, so
    /// logout does not force a second init.
    /// </summary>
    private static bool mIsInitialized = false;

    /// <summary>
    /// Pending tasks kept so CancelAllRunningTasks can cancel them. AddToFacebookTaskList prunes
    /// finished entries whenever one is added, so the list does not keep completed tasks for long.
    /// </summary>
    private static List<MyTask> mFacebookTaskList = new List<MyTask>();

    /// <summary>
    /// Every static member reaches the helper through this getter, so the first call of any of them
    /// creates the FacebookUnitySdkHelper.
    /// </summary>
    private static IFacebookHelper Instance
    {
        get
        {
            if (mInstance == null)
            {
                Logger.Log("mInstance = FacebookUnitySdkHelper");
                mInstance = new FacebookUnitySdkHelper();
            }
            return mInstance;
        }
    }

    public static MyTask<NetworkingEvent> LoginFacebookAsync(string scope)
    {
        Logger.Log("LoginFacebookAsync");
        // scope is passed through unchanged. LoginFacebookProcessing passes a comma-separated
        // permission list here.
        return Instance.LoginFacebookAsync(scope);
    }

    public static MyTask<FacebookResult<bool>> InitFacebookSDKAsync()
    {
        Logger.Log("InitFacebookSDKAsync");
        // Both callbacks are registered before Instance.InitFacebookSDKAsync is started, so they
        // are in place for any login or expiry the helper reports from that point on. Calling this
        // method again registers them again through the same setters.
        Instance.SetOnFacebookLogined((userId, accessToken, accessTokenExpiresAt) =>
        {
            FacebookUserProfile.ID = userId;
            FacebookUserProfile.AccessToken = accessToken;
            // An expiry equal to DateTime.MinValue is treated as unknown and replaced by a local
            // estimate. This way FacebookUserProfile.AccessTokenExpiresAt never holds a date that
            // is already in the past for a fresh login.
            if (accessTokenExpiresAt == default(DateTime) || accessTokenExpiresAt == DateTime.MinValue)
            {
                if (Global.IsEditor) // because we already ignore the access token expiring check in editor, we just need to give a valid local value
                    FacebookUserProfile.AccessTokenExpiresAt = DateTime.Now + new TimeSpan(0, 1, 0, 0);
                else
                    FacebookUserProfile.AccessTokenExpiresAt = DateTime.Now + new TimeSpan(60, 0, 0, 0); // FB access tokens last 60 days
            }
            else
                FacebookUserProfile.AccessTokenExpiresAt = accessTokenExpiresAt;
            // The URL embeds both the user id and the current access token, so it goes stale when
            // the token changes. GetMyPicture downloads from this string.
            FacebookUserProfile.PictureUrl = string.Format("https://graph.facebook.com/{0}/picture?type=normal&return_ssl_resources=1", FacebookUserProfile.ID) + "&access_token=" + FacebookUserProfile.AccessToken;
        });
        // On expiry the session is dropped, and the saved token and expiry are cleared and written
        // back. This keeps the stale token from staying in the saved account.
        Instance.SetOnFacebookAccessTokenExpired(() =>
        {
            LogoutFacebook();
            // we need to clear the local access token too, when we alrealy know it should be reset
            LocalUserAccount.GetInstance().AccessToken = string.Empty;
            LocalUserAccount.GetInstance().AccessTokenExpiresAt = default(DateTime);
            LocalUserAccount.GetInstance().SaveLocalUserAccount();
        });
        // Callers chain on the returned task and read t.Result.NetworkingEvent for the init
        // outcome and t.Result.Result for whether the SDK already holds a login.
        return Instance.InitFacebookSDKAsync().ContinueWith(t =>
        {
            NetworkingHelper.InvokeNetworkingEvent(t.Result.NetworkingEvent);
        });
    }

    /// <summary>
    /// The flag is cleared first, then the SDK logout and profile clear run. Last, every
    /// still-running task in mFacebookTaskList is cancelled and the list is emptied.
    /// </summary>
    public static void LogoutFacebook()
    {
        Logger.Log("LogoutFacebook");
        IsFacebookLogined = false;
        Instance.LogoutFacebook();
        //Clear user account
        FacebookUserProfile.Clear();

        CancelAllRunningTasks();
    }

    /// <summary>
    /// Calls the graph API with the given method and params
    /// </summary>
    /// <param name="url">Graph path</param>
    /// <param name="method">HTTP Method GET,POST,DELETE</param>
    /// <param name="formData">Key-value data</param>
    /// <param name="action">Callback action</param>
    public static void API(string url, HttpMethod method, Dictionary<string, string> formData, Action<FBResult> action)
    {
        Logger.Log("Graph API call");
        // This call is not added to mFacebookTaskList, so CancelAllRunningTasks cannot cancel it.
        // Its result arrives only through action.
        Instance.API(url, method, formData, action);
    }
    public static MyTask<FacebookResult<string>> GetDeepLinkAsync()
    {
        Logger.Log("GetDeepLinkAsync");
        // The continuation only broadcasts the event. Callers still get the FacebookResult, whose
        // Result string is the link that DeepLinkCallback parses. The task is tracked so logout
        // cancels it.
        var getTask = Instance.GetDeepLinkAsync().ContinueWith(t =>
        {
            if (t.IsCanceled) 
            {
                Logger.Log("FacebookHelper:GetDeepLinkAsync task canceled");
                return;
            }
            NetworkingHelper.InvokeNetworkingEvent(t.Result.NetworkingEvent);
        });
        AddToFacebookTaskList(getTask);
        return getTask;
    }

    public static MyTask<NetworkingEvent> GetUserProfileAsync()
    {
        // Callers get taskSource.Task rather than the tracked continuation. It carries a plain
        // NetworkingEvent that is set only after the profile fields have been copied. On
        // cancellation taskSource is cancelled too, so code waiting on it does not wait forever.
        var taskSource = new MyTaskCompletionSource<NetworkingEvent>();
        Logger.Log("GetUserProfileAsync");
        var getTask = Instance.GetUserProfileAsync().ContinueWith(t =>
        {
            if (t.IsCanceled) 
            {
                Logger.Log("FacebookHelper:GetUserProfileAsync task canceled");
                taskSource.SetCanceled();
                return;
            }
            // dict is read only on FB_GetUserProfileSuccess. Each field is copied only when its
            // key is present, so a response without a key such as "birthday" leaves the earlier
            // value in FacebookUserProfile.
            var dict = t.Result.Result;
            if (t.Result.NetworkingEvent == NetworkingEvent.FB_GetUserProfileSuccess && dict != null)
            {
                if (dict.ContainsKey("email"))
                    FacebookUserProfile.UserEmail = dict["email"].ToString();

                if (dict.ContainsKey("name"))
                    FacebookUserProfile.UserFullName = dict["name"].ToString();

                if (dict.ContainsKey("gender"))
                    FacebookUserProfile.Gender = dict["gender"].ToString();

                if (dict.ContainsKey("birthday"))
                    FacebookUserProfile.Birthday = dict["birthday"].ToString();

                if (dict.ContainsKey("relationship_status"))
                    FacebookUserProfile.Relationship = dict["relationship_status"].ToString();

                // location is a nested object, and only its "name" entry is stored. The casts
                // expect a Dictionary<string, object> holding a string under "name".
                object locationObject;
                if (dict.ContainsKey("location"))
                {
                    if (dict.TryGetValue("location", out locationObject))
                        FacebookUserProfile.Location = (string)((Dictionary<string, object>)locationObject)["name"];
                }
            }
            // The result is set on every path that was not cancelled, including failure events,
            // and the same event is then broadcast.
            taskSource.SetResult(t.Result.NetworkingEvent);
            NetworkingHelper.InvokeNetworkingEvent(t.Result.NetworkingEvent);
        });
        AddToFacebookTaskList(getTask);
        return taskSource.Task;
    }

    public static MyTask<NetworkingEvent> GetFriendListAsync()
    {
        Logger.Log("GetFriendListAsync");
        var taskSource = new MyTaskCompletionSource<NetworkingEvent>();
        var getTask = Instance.GetFriendListAsync().ContinueWith(t =>
        {
            if (t.IsCanceled) 
            {
                Logger.Log("FacebookHelper:GetFriendListAsync task canceled");
                taskSource.SetCanceled();
                return;
            }
            if (t.Result.NetworkingEvent == NetworkingEvent.FB_GetFriendListSuccess)
            {
                // Result here is raw JSON text parsed with the SDK's MiniJSON. Each element of the
                // "data" array is read as an object with "id" and "name" entries.
                var dict = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(t.Result.Result);
                Logger.Log(t.Result.Result);
                if (dict.ContainsKey("data"))
                {
                    var data = ((List<object>)dict["data"]);
                    // FriendIds is replaced on each successful fetch, while
                    // FacebookUserProfile.FriendList is only appended to, and ids already present
                    // are skipped. For example, a friend missing from a newer response stays in
                    // FriendList but not in FriendIds.
                    LocalUserAccount.GetInstance().FriendIds = new List<string>();
                    foreach (object item in data)
                    {
                        var userId = ((Dictionary<string, object>)item)["id"].ToString();
                        var userFullName = ((Dictionary<string, object>)item)["name"].ToString();
                        // Built the same way as the user's own picture URL in
                        // InitFacebookSDKAsync, so it carries the access token current at fetch
                        // time.
                        var pictureUrl = string.Format("https://graph.facebook.com/{0}/picture?type=normal&return_ssl_resources=1", userId) + "&access_token=" + FacebookUserProfile.AccessToken;
                        var userInfo = new FacebookUserInfo(userId, userFullName, pictureUrl);
                        if (!FacebookUserProfile.FriendList.Any(f => f.UserID.Equals(userId)))
                            FacebookUserProfile.FriendList.Add(userInfo);
                        LocalUserAccount.GetInstance().FriendIds.Add(userId);
                    }

                    if(Global.IsWebPlayer)
                        LocalUserAccount.GetInstance().SyncLocalUserAccount(); // we can't do it in the web, too slow
                    else
                        LocalUserAccount.GetInstance().SaveLocalUserAccount();
                }
                // Set on any success event, even when the response had no "data" key and nothing
                // was stored.
                FacebookUserProfile.IsFriendListGot = true;
            }
            taskSource.SetResult(t.Result.NetworkingEvent);
            NetworkingHelper.InvokeNetworkingEvent(t.Result.NetworkingEvent);
        });
        AddToFacebookTaskList(getTask);
        return taskSource.Task;
    }
    public static MyTask<NetworkingEvent> GetInvitableFriendListAsync()
    {
        Logger.Log("GetInvitableFriendListAsync");
        var taskSource = new MyTaskCompletionSource<NetworkingEvent>();
        var getTask = Instance.GetInvitableFriendListAsync().ContinueWith(t =>
        {
            if (t.IsCanceled)
            {
                Logger.Log("FacebookHelper:GetInvitableFriendListAsync task canceled");
                taskSource.SetCanceled();
                return;
            }
            if (t.Result.NetworkingEvent == NetworkingEvent.FB_GetInvitableFriendsSuccess)
            {
                // Unlike GetFriendListAsync, the picture URL comes from the response itself at
                // picture.data.url. bool.Parse reads is_silhouette without regard to case, and a
                // true value leaves the URL null.
                var dictionary = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(t.Result.Result);
                if (dictionary.ContainsKey("data"))
                {
                    var data = ((List<object>)dictionary["data"]);
                    foreach (object item in data)
                    {
                        var dict = ((Dictionary<string, object>)item);

                        var userId = dict["id"].ToString();
                        var userFullName = dict["name"].ToString();
                        var picture = ((Dictionary<string, object>)dict["picture"])["data"];
                        var pictureDict = (Dictionary<string, object>)picture;
                        var isSilhouette = bool.Parse(pictureDict["is_silhouette"].ToString());
                        var pictureUrl = isSilhouette ? null : pictureDict["url"].ToString();
                        var userInfo = new FacebookUserInfo(userId, userFullName, pictureUrl);
                        if (!FacebookUserProfile.InvitableFriendList.Any(f => f.UserID.Equals(userId)))
                            FacebookUserProfile.InvitableFriendList.Add(userInfo);
                    }
                }
                else
                {
                    Logger.Log("There is no invitable friend.");
                    // A success response without "data" is rewritten to
                    // FB_GetInvitableFriendsEmpty on the shared result object, so both taskSource
                    // and the broadcast report Empty instead of Success.
                    t.Result.NetworkingEvent = NetworkingEvent.FB_GetInvitableFriendsEmpty;
                }
                // Marked as fetched in both the filled and the empty case, but not on failure,
                // where only the error is logged.
                FacebookUserProfile.IsInvitableFriendListGot = true;
            }
            else
            {
                Logger.LogError("Get invitable friend list failed. Error: " + t.Result.Error);
            }
            taskSource.SetResult(t.Result.NetworkingEvent);
            NetworkingHelper.InvokeNetworkingEvent(t.Result.NetworkingEvent);
        });
        AddToFacebookTaskList(getTask);

        return taskSource.Task;
    }
    public static MyTask<NetworkingEvent> InviteFriendsAsync(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
    {
        Logger.Log("InviteFriendsAsync");
        // The optional arguments are passed through unchanged. The task is not added to
        // mFacebookTaskList, so logout does not cancel an open invite.
        return Instance.InviteFriendsAsync(message, to, filters, excludeIds, maxRecipients, data, title).ContinueWith(t =>
        {
            NetworkingHelper.InvokeNetworkingEvent(t.Result);
        });
    }

    public static MyTask<NetworkingEvent> FeedAsync(string toId = "", string link = "", string linkName = "", string linkCaption = "",
                                                   string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
                                                   string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null)
    {
        Logger.Log("FeedAsync started");
        // Spaces in the picture URL become %20 before it is handed on, and other characters are
        // left as they are. picture must not be null, since Contains is called on it.
        if (picture.Contains(" "))
            picture = picture.Replace(" ", "%20");
        // Like InviteFriendsAsync, this task is not tracked for cancellation.
        return Instance.FeedAsync(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties).ContinueWith(t =>
        {
            NetworkingHelper.InvokeNetworkingEvent(t.Result);
        });
    } 



    /// <summary>
    /// Use local saved facebook id, access token and access token expires at;
    /// </summary>
    /// <param name="facebookId">Local saved facebook id</param>
    /// <param name="accessToken">Local saved access token</param>
    /// <param name="accessTokenExpiresAt">Local saved access token expires date</param>
    /// <returns></returns>
    public static MyTask<bool> LoginFacebookWithLocalSessionAsync(string facebookId, string accessToken, DateTime accessTokenExpiresAt)
    {
        // The returned task completes with a bool and is never cancelled. It is true once a
        // session is in place and false only when SDK init fails.
        var task = new MyTaskCompletionSource<bool>();
        Logger.Log("LoginFacebookWithLocalSessionAsync");
        Logger.Log(string.Format("facebookId: {0}, accessTokenExpiresAt: {1}", facebookId, accessTokenExpiresAt));
        if (!mIsInitialized)
        {
            Logger.Log("InitFacebookSDKAsync when LoginFacebookWithLocalSessionAsync");
            InitFacebookSDKAsync().ContinueWith(t =>
            {
                if (t.Result.NetworkingEvent == NetworkingEvent.FB_InitSdkSuccess)
                {
                    mIsInitialized = true;
                    // If the SDK reports an existing login, the supplied saved session is not
                    // applied. Otherwise the saved session is applied and the flag is set with no
                    // server check.
                    IsFacebookLogined = t.Result.Result;
                    if (IsFacebookLogined)
                    {
                        Logger.Log("Facebook logined successfully when LoginFacebookWithLocalSessionAsync");
                    }
                    else
                    {
                        Instance.LoginFacebookWithLocalSession(facebookId, accessToken, accessTokenExpiresAt);
                        IsFacebookLogined = true;
                        Logger.LogVerbose("LoginFacebookWithLocalSession successfully");
                    }
                    task.SetResult(true);
                }
                else
                {
                    Logger.LogError("Init Facebook SDK failed when LoginFacebookWithLocalSessionAsync");
                    task.SetResult(false);
                }
            });
        }
        else
        {
            // When the SDK is already initialized, the saved id, token and expiry go straight to
            // the helper, and the task completes synchronously with true.
            Instance.LoginFacebookWithLocalSession(facebookId, accessToken, accessTokenExpiresAt);
            IsFacebookLogined = true;
            Logger.LogVerbose("LoginFacebookWithLocalSession successfully");
            task.SetResult(true);
        }
        return task.Task;
    }

    public static void LoginFacebook(Action<bool> onLoginResult)
    {
        Logger.Log("LoginFacebook");
        // On cancellation this reports false. On true it reports success and starts the profile
        // and friend fetches. On false it neither calls onLoginResult nor stops, but starts
        // LoginFacebook again with the same callback, so onLoginResult fires only once a later
        // attempt succeeds or is cancelled.
        LoginFacebookProcessing().ContinueWith(t =>
        {
            if (t.IsCanceled)
            {
                if (onLoginResult != null)
                    onLoginResult(false);
            }
            else if (t.Result)
            {
                if (onLoginResult != null)
                    onLoginResult(true);
                AfterFacebookLoginedProcessing();
            }
            else
            {
                // login facebook failed, sometimes facebook can't get done, just re-try login, don't show "login failed" message, let the user wait for login again
                LoginFacebook(onLoginResult);
                // Each failed attempt is also recorded through RestHelper with the current UTC
                // time, after the next attempt has already been started.
                RestHelper.Instance.UpdateLoadingSceneRestRecord("FacebookLoginFailed", RestHelper.GetUtcTime(), null);
            }
        });
    }

    /// <summary>
    /// Resolves true when a session exists by any route and false when init or the SDK login fails.
    /// The checks run in this order: initialized and logged in returns true at once; initialized
    /// but not logged in runs the SDK login; not initialized runs init first, then uses an
    /// SDK-reported login, then a valid saved session, and only then the SDK login.
    /// </summary>
    private static MyTask<bool> LoginFacebookProcessing()
    {
        Logger.Log("LoginFacebookProcessing");
        var taskSource = new MyTaskCompletionSource<bool>();
        // Kept in a variable so both branches below can start the same interactive login, which
        // asks for public_profile, email and user_friends.
        Action onInitialized = () =>
        {
            LoginFacebookAsync("public_profile, email, user_friends").ContinueWith(t =>
            {
                if (t.Result == NetworkingEvent.FB_LoginSuccess)
                {
                    Logger.LogVerbose("LoginFacebookAsync().ContinueWith is called. The status is FB_LoginSuccess");
                    FacebookHelper.IsFacebookLogined = true;
                    taskSource.SetResult(true);
                }
                else if (t.Result == NetworkingEvent.FB_LoginFailed)
                {
                    Logger.LogVerbose("LoginFacebookAsync().ContinueWith is called. The status is FB_LoginFailed");
                    taskSource.SetResult(false);
                }
                else if (t.Result == NetworkingEvent.FB_LoginCanceled)
                {
                    Logger.LogVerbose("LoginFacebookAsync().ContinueWith is called. The status is FB_LoginCanceled");
                    taskSource.SetCanceled();
                    taskSource.SetResult(false);
                }
                // Every login outcome is broadcast after taskSource is handled, and unused
                // resources are unloaded afterwards.
                NetworkingHelper.InvokeNetworkingEvent(t.Result);
                ResourcesManager.UnloadUnusedResources();
            });
        };
        if (mIsInitialized)
        {
            if (!FacebookHelper.IsFacebookLogined)
            {
                onInitialized();
            }
            else
            {
                // when the user clicks some buttons, we already "SetXXXInteractable", so if the FB is logined, we just return true
                taskSource.SetResult(true);
            }
        }
        else
        {
            InitFacebookSDKAsync().ContinueWith(t =>
            {
                if (t.Result.NetworkingEvent == NetworkingEvent.FB_InitSdkSuccess)
                {
                    mIsInitialized = true;
                    IsFacebookLogined = t.Result.Result;
                    if (IsFacebookLogined)
                    {
                        taskSource.SetResult(true);
                        // The SDK already had a session and no LoginFacebookAsync call runs here,
                        // so FB_LoginSuccess is raised by hand.
                        NetworkingHelper.InvokeNetworkingEvent(NetworkingEvent.FB_LoginSuccess); // we need to update some UI when we login with the local session
                    }
                    else if (LocalUserAccount.GetInstance().IsFacebookLocalSessionValid()) // in web player, FB.Get LoginState and GetAccessToken are not permited, so we need to judge is the local session valid
                    {
                        Logger.Log("Try to auto login with local Facebook accesstoken");
                        // The local-session task is started but not waited on. Because
                        // mIsInitialized was just set true, that method applies the session
                        // synchronously, so IsFacebookLogined is already true when taskSource is
                        // set.
                        LoginFacebookWithLocalSessionAsync(LocalUserAccount.GetInstance().fbname, LocalUserAccount.GetInstance().AccessToken, LocalUserAccount.GetInstance().AccessTokenExpiresAt);
                        taskSource.SetResult(true);
                    }
                    else
                    {
                        Logger.LogVerbose("onInitialized() is called after InitFacebookSDKAsync().ContinueWith()");
                        onInitialized();
                    }
                }
                else
                {
                    // Init failure ends with false. LoginFacebook then starts another attempt,
                    // which runs InitFacebookSDKAsync again because mIsInitialized is still false.
                    taskSource.SetResult(false);
                }
            });
        }
        return taskSource.Task;
    }

    /// <summary>
    /// The four fetches start together and do not wait on each other, and each registers its own
    /// tasks for cancellation. GetMyPicture uses FacebookUserProfile.PictureUrl, which the login
    /// callback set in InitFacebookSDKAsync fills.
    /// </summary>
    public static void AfterFacebookLoginedProcessing()
    {
        Logger.Log("AfterFacebookLoginedProcessing");
        //Graph API
        GetMyPicture();
        GetUserProfile();
        GetFriendList();
        GetInvitableFriendList();
    }

    private static void GetMyPicture()
    {
        Logger.Log("GetMyPicture");
        var getTask = ResourcesManager.GetPictureAsync(FacebookUserProfile.PictureUrl).ContinueWith(t =>
        {
            if (t.IsCanceled) 
            {
                Logger.Log("GetMyPicture:GetPictureAsync task canceled");
                return;
            }
            // A failed download starts again at once through recursion, with no delay or limit,
            // and a cancelled one stops. On success the texture is stored even if null, but only a
            // non-null texture is saved as "<id>_UserPicture.png".
            if (!t.IsSuccess) {
                GetMyPicture();
            } else {
                FacebookUserProfile.PictureTexture2D = t.Result;
                NetworkingHelper.InvokeNetworkingEvent(NetworkingEvent.FB_GetPictureSuccess);
                if(t.Result != null)
                    ResourcesManager.SaveResourceToLocalDisk(FacebookUserProfile.ID + "_UserPicture.png", t.Result);
            }
        });
        AddToFacebookTaskList(getTask);
    }

    private static void GetFriendList()
    {
        Logger.Log("GetFriendList");
        var getTask = GetFriendListAsync().ContinueWith(t =>
        {
            if (t.IsCanceled) 
            {
                Logger.Log("GetFriendList:GetFriendListAsync task canceled");
                return;
            }
            // Only FB_GetFriendListFailed triggers a new fetch. Any other event goes on to
            // download pictures for whatever FriendList holds.
            if (t.Result == NetworkingEvent.FB_GetFriendListFailed)
            {
                GetFriendList();
            }
            else
            {
                GetPicturesInQueue(FacebookUserProfile.FriendList);
            }
        });
        AddToFacebookTaskList(getTask);
    }
    private static void GetInvitableFriendList()
    {
        Logger.Log("GetInvitableFriendList");
        var getTask = GetInvitableFriendListAsync().ContinueWith(t =>
        {
            if (t.IsCanceled) 
            {
                Logger.Log("GetInvitableFriendList:GetInvitableFriendListAsync task canceled");
                return;
            }
            // Retries only on the Failed event. Success and Empty both end here.
            if (t.Result == NetworkingEvent.FB_GetInvitableFriendsFailed)
            {
                GetInvitableFriendList();
            }
        });
        AddToFacebookTaskList(getTask);
    }

    /// <summary>
    /// Drops entries without a PictureUrl, starts up to 20 downloads, then lets each success start
    /// the next unstarted entry. This keeps at most 20 first attempts running at once.
    /// </summary>
    private static void GetPicturesInQueue(List<FacebookUserInfo> fabookUserInfoList)
    {
        if (fabookUserInfoList == null)
            return;

        fabookUserInfoList = fabookUserInfoList.Where(i => !string.IsNullOrEmpty(i.PictureUrl)).ToList();
        if (!fabookUserInfoList.Any())
            return;

        //Download at most 20 pictures at the same time, the rest follow in a queue
        var provisionCount = 20;
        if (provisionCount > fabookUserInfoList.Count)
            provisionCount = fabookUserInfoList.Count;

        // downloadingCount holds the index of the last entry started. For example, with 25
        // entries, indexes 0–19 start and downloadingCount is 19. The first success raises it to
        // 20 and starts entry 20, the fifth success starts entry 24, and the sixth makes it 25,
        // which equals Count, so nothing more starts.
        int downloadingCount = provisionCount - 1;

        for (int i = 0; i < provisionCount; i++)
        {
            var friendInfo = fabookUserInfoList[i];
            var getTask = ResourcesManager.GetPictureAsync(friendInfo.PictureUrl).ContinueWith(task =>
            {
                if (task.IsCanceled) 
                {
                    Logger.Log("GetPicturesInQueue:GetPictureAsync task canceled");
                    return;
                }
                if (task.IsSuccess)
                {
                    // friendInfo belongs to this loop pass. It is reassigned to the next entry
                    // before the next download is chained with task.GetContinuation(), and the
                    // retry lambda below reads it at the moment it runs.
                    friendInfo.Picture = task.Result;
                    downloadingCount++;
                    if (downloadingCount < fabookUserInfoList.Count)
                    {
                        friendInfo = fabookUserInfoList[downloadingCount];
                        var nextGetTask = ResourcesManager.GetPictureAsync(friendInfo.PictureUrl).ContinueWith(task.GetContinuation());
                        AddToFacebookTaskList(nextGetTask);
                    }
                }
                else
                {
                    Logger.Log("Get picture of friend " + friendInfo.UserFullName + " failed, retry...");
                    // A failed download goes through task.Retry with the same URL and 1f as its
                    // third argument. Each retry task is passed to OnRetryTaskGot so logout can
                    // cancel it.
                    task.Retry(() => ResourcesManager.GetPictureAsync(friendInfo.PictureUrl), OnRetryTaskGot, 1f);
                }
            });

            AddToFacebookTaskList(getTask);
        }
    }

    private static void GetUserProfile()
    {
        Logger.Log("GetUserProfile");
        var getTask = GetUserProfileAsync().ContinueWith(t =>
        {
            if (t.IsCanceled) 
            {
                Logger.Log("GetUserProfile:GetUserProfileAsync task canceled");
                return;
            }
            // Only FB_GetUserProfileFailed triggers a retry. Every other event marks the profile
            // as fetched and sends the user info through RestHelper.
            if (t.Result == NetworkingEvent.FB_GetUserProfileFailed)
            {
                GetUserProfile();
            }
            else
            {
                FacebookUserProfile.IsUserProfileGot = true;
                RestHelper.Instance.UpdateLoadingSceneUserInfo();
            }
        });
        AddToFacebookTaskList(getTask);
    }

    /// <summary>
    /// FB_GetDeepLinkFailed starts a fresh request. Any other result goes to DeepLinkCallback,
    /// which also handles empty links and errors.
    /// </summary>
    public static void GetDeepLink()
    {
        Logger.Log("GetDeepLink");
        var getTask = GetDeepLinkAsync().ContinueWith(t =>
        {
            if (t.IsCanceled) 
            {
                Logger.Log("GetDeepLink:GetDeepLinkAsync task canceled");
                return;
            }
            if (t.Result.NetworkingEvent == NetworkingEvent.FB_GetDeepLinkFailed)
            {
                GetDeepLink();
            }
            else
            {
                DeepLinkCallback(t.Result);
            }
        });
        AddToFacebookTaskList(getTask);
    }
	
    /// <summary>
    /// Classifies the deep link and records it through UserPostHelper. It reads the current
    /// FacebookUserProfile values, so fields not yet fetched are sent as they stand.
    /// </summary>
    private static void DeepLinkCallback(FacebookResult<string> facebookResult)
    {
        var link = facebookResult.Result;
        // An empty link or the literal value "<platform dependent>" counts as no link and is only
        // logged in the else branch.
        if (!string.IsNullOrEmpty(link) && !link.Equals("<platform dependent>"))
        {
            var isFromFeed = false;
            var fbId = FacebookUserProfile.ID;
            var userName = FacebookUserProfile.UserFullName;
            var gender = FacebookUserProfile.Gender;
            var pictureUrl = FacebookUserProfile.PictureUrl;
            var referFbId = string.Empty;

            Logger.LogVerbose("deep link response.Text: " + link);
            UserPostHelper.Create_GA_DeepLinkHistoryObject(link, fbId, userName, gender, pictureUrl);

            // A link counts as coming from a feed in three ways, checked in this order:
            // "fb_source=feed", the "refer=" marker that also carries a referrer id, or
            // "request_ids" in the query. Only the second sets referFbId.
            if (link.Contains("fb_source=feed"))
            {
                isFromFeed = true;
            }
            else if (link.Contains("refer=kingblingfeed"))
            {
                isFromFeed = true;
                // Adding 5 skips the four letters of "fbid" and the character after them. For
                // "…fbid=1234567890123&fb_ref=…" the 13-digit id ends 13 characters after
                // startIndex, which is inside the range, so only the id is cut out. Otherwise
                // everything from startIndex to the end is taken.
                var startIndex = link.IndexOf("fbid") + 5;
                var endIndex = link.IndexOf("&fb_ref=");
                if (endIndex > startIndex + 12 && endIndex < startIndex + 18) // FB ID length has a possible range
                    referFbId = link.Substring(startIndex, endIndex - startIndex);
                else
                    referFbId = link.Substring(startIndex);
            }
            else
            {
                try
                {
                    // Only this branch parses the link as a Uri. A malformed link is logged as a
                    // warning and stays not from a feed. The match finds "request_ids" anywhere in
                    // the query string.
                    var index = new Uri(link).Query.IndexOf("request_ids");

                    if (index != -1)
                    {
                        isFromFeed = true;
                    }
                }
                catch (UriFormatException urlFormatEx)
                {
                    Logger.LogWarning(urlFormatEx);
                }
            }
            Logger.LogVerbose(string.Format("This is {0} a feed user", isFromFeed ? string.Empty : "not"));

            if (isFromFeed)
            {
                var userLoginType = string.Empty;
                // IsNewUser picks "new" or "return" as the login type sent with the referral
                // record. referFbId stays empty unless the refer branch set it.
                if (LocalUserAccount.GetInstance().IsNewUser)
                    userLoginType = "new";
                else
                    userLoginType = "return";
                UserPostHelper.Create_GA_ReferUserHistoryObject(userLoginType, referFbId, fbId, userName, gender, pictureUrl);
            }

            // "pushnotification" is checked before "feedpuppy", so a link containing both is
            // attributed to the first. The click record is sent only in the web player.
            string notificationFrom = string.Empty;
            if (link.Contains("pushnotification"))
            {
                notificationFrom = "pushnotification";
            }
            else if (link.Contains("feedpuppy"))
            {
                notificationFrom = "feedpuppy";
            }

            if (!notificationFrom.Equals(string.Empty) && Global.IsWebPlayer)
            {
                UserPostHelper.Create_GAPushNotificationClickHistoryObject(notificationFrom, "Facebook", FacebookUserProfile.ID, FacebookUserProfile.UserFullName, FacebookUserProfile.Gender, FacebookUserProfile.PictureUrl);
            }
        }
        else
        {
            // Both messages can be logged for one result, and neither is logged when the link is
            // the literal "<platform dependent>" and no error is set.
            if (string.IsNullOrEmpty(link))
                Logger.Log("Deep link is empty");
            if (!string.IsNullOrEmpty(facebookResult.Error))
                Logger.LogWarning("Failed to get deep link response.Error: " + facebookResult.Error);
        }
    }

    /// <summary>
    /// Passed to task.Retry so each retry task is tracked the same way as the first attempt.
    /// </summary>
    private static void OnRetryTaskGot(MyTask retryTask)
    {
        AddToFacebookTaskList(retryTask);
    }

    /// <summary>
    /// Prunes completed and cancelled entries before adding, and ignores a task that is already in
    /// the list.
    /// </summary>
    private static void AddToFacebookTaskList(MyTask task)
    {
        Logger.Log("AddToFacebookTaskList, remove completed or canceled task first");
        mFacebookTaskList.RemoveAll(t => t.IsCompleted || t.IsCanceled);
        if (!mFacebookTaskList.Contains(task))
            mFacebookTaskList.Add(task);
    }

    /// <summary>
    /// Works on a copy and empties the shared list first, so a task added while the loop runs lands
    /// in the emptied list and is not cancelled by this call. Exceptions are caught per task and
    /// logged as warnings, so one failure does not stop the rest from being cancelled.
    /// </summary>
    public static void CancelAllRunningTasks()
    {
        Logger.Log("CancelAllRunningTasks in FacebookHelper");
        var taskList = new List<MyTask>(mFacebookTaskList);
        mFacebookTaskList.Clear();
        foreach (var task in taskList)
        {
            try
            {
                if (task != null && task.IsCompleted == false && task.IsCanceled == false)
                {
                    task.SetCanceled();
                }
            }
            catch (System.Exception ex)
            {
                Logger.LogWarning("Cancel Parse task exception: " + ex);
            }
        }
    }
}
