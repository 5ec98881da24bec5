/*
 * Gives static access to the Parse user backend: login, signup, remote user and object reads and
 * writes, all forwarded to one lazily created IParseHelper. Each login is a chain of asynchronous
 * tasks: an existence check, then login or signup, and for an anonymous-to-Facebook switch also a
 * delete of the anonymous account and a copy of its data. Each step starts the next from its
 * continuation and repeats itself through Retry when it fails. Every task in these chains, retries
 * included, is recorded in a shared list so LogoutParse and CancelAllRunningTasks can cancel them,
 * and the chain continuations return early once canceled. After a successful login the account is
 * stored locally, a sync service starts and IsParseLogined turns true; the class also mirrors
 * users to BaasBox and reads per-platform version tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;
using LitJson;

public class ParseHelper
{
    /// <summary>
    /// Backing object for every forwarded call. Instance fills it with a ParseUnitySdkHelper on
    /// first access and keeps that same object afterwards, so any state inside it is shared by all
    /// callers.
    /// </summary>
    private static IParseHelper mInstance;
    private static IParseHelper Instance
    {
        get
        {
            if (mInstance == null)
            {
                Logger.Log("mInstance = ParseUnitySdkHelper");
                mInstance = new ParseUnitySdkHelper();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Set to false at the start of each LoginParseAsync(LoginType, ...) call and by LogoutParse.
    /// It becomes true only once a login has passed through AfterParseLoginedProcessing, just
    /// before onLogined runs.
    /// </summary>
    public static bool IsParseLogined { get; private set; }

    /// <summary>
    /// Tasks started by the login chains, retries included, kept so CancelAllRunningTasks can
    /// cancel them. AddToParseTaskList prunes finished entries on each add, so the list holds only
    /// tasks still pending at the last add.
    /// </summary>
    private static List<MyTask> mParseTaskList = new List<MyTask>();

    /// <summary>
    /// These private wrappers only log and forward to Instance. The login chains and their retry
    /// lambdas call them, so every attempt goes through the same logging; the access token is never
    /// written to the log.
    /// </summary>
    private static MyTask<UserAccount> LoginParseAsync(string facebookId, string accessToken, DateTime accessTokenExpiresAt)
    {
        Logger.Log("LoginParseAsync(string facebookId, string accessToken, DateTime accessTokenExpiresAt)");
        Logger.LogVerbose("facebookId: " + facebookId + "\naccessTokenExpiresAt: " + accessTokenExpiresAt);

        return Instance.LoginParseAsync(facebookId, accessToken, accessTokenExpiresAt);
    }

    private static MyTask<UserAccount> LoginParseAsync(string userName, string password)
    {
        Logger.Log("LoginParseAsync(string userName, string password)");
        Logger.Log("userName: " + userName);

        return Instance.LoginParseAsync(userName, password);
    }

    private static MyTask<UserAccount> SignUpParseAsync(string userName, string password, string email)
    {
        Logger.Log("SignUpParseAsync");

        return Instance.SignUpParseAsync(userName, password, email);
    }

    private static MyTask<bool> IsUserExistOnParse(string userName)
    {
        Logger.Log("IsUserExistOnParse");

        return Instance.IsUserExistOnParse(userName);
    }

    // Check if user session is still cached for specific userName
    private static bool IsParseUserSessionCached(out UserAccount cachedUserAccount)
    {
        // Returns true only when the local account is anonymous and the cached Parse user is named
        // after this device's unique identifier. Any other cached user gives false, even though
        // cachedUserAccount is still filled, and the caller then goes on to a network login. No
        // cached user gives false with a null out value.
        bool isUserSessionCached = false;
        cachedUserAccount = Instance.GetCachedUserAccount();

        if (cachedUserAccount != null)
        {
            // If the latest login is anonymous, then we judge if anonymous user session is cached by checking the userName
            // is system unique id
            if (LocalUserAccount.GetInstance().IsAnonymousAccount && cachedUserAccount.username.Equals(Global.SystemInfo.DeviceUniqueIdentifier))
            {
                Logger.Log("Parse anonymous account cached");
                isUserSessionCached = true;
            }
            else
            {
                Logger.Log("Parse facebook account cached");
            }
        }

        Logger.Log("isUserSessionCached: " + isUserSessionCached);
        return isUserSessionCached;
    }

    /// <summary>
    /// Entry point for every login type. It builds AfterLoginRemoteAccountAction, which finishes
    /// any successful login. It then either hands that action a cached session at once or starts
    /// the network chain for the chosen type. onLogined runs only through that action, so it is
    /// never called when the network is unreachable or the type is unknown.
    /// </summary>
    public static void LoginParseAsync(LoginType loginType, Action onLogined)
    {
        Logger.Log("LoginParseAsync(bool loginWithFacebook), loginType: " + loginType.ToString());

        // Before login first set IsParseLogined = false, it will be set to true after login.
        if (IsParseLogined)
        {
            Logger.Log("Set IsParseLogined = false");
            IsParseLogined = false;
        }

        // Shared final step for every login path. It records analytics from the remote account's
        // previous values and resets PlayGameStartTime before AfterParseLoginedProcessing, so the
        // new start time is part of the account loaded locally and synced. Only then does it mark
        // the login done and call onLogined.
        var AfterLoginRemoteAccountAction = new Action<UserAccount>(delegate(UserAccount remoteUserAccount)
        {
            // Set login type for GA
            remoteUserAccount.LoginType = loginType;

            // Record last play time behavior to GA
            if (remoteUserAccount.PlayGameStartTime != default(DateTime))
            {
                // Length of the previous session, read from the remote account before
                // PlayGameStartTime is overwritten below. For example, a start of 10:00 and an
                // updatedAt of 10:40 give a 40-minute LastPlayTime.
                var lastPlayTime = remoteUserAccount.updatedAt - remoteUserAccount.PlayGameStartTime;
                GAEventHelper.CreateGAEvent(GAEvent.Behaviour.LastPlayTime, lastPlayTime);
            }

            // Set PlayGameStartTime to now
            remoteUserAccount.PlayGameStartTime = DateTime.UtcNow;

            // Record last total currency credits behavior
            GAEventHelper.CreateGAEvent(GAEvent.Behaviour.LastTotalCurrentCredits, remoteUserAccount.totalcurrentcredits);

            // Record last total spin credits behavior
            GAEventHelper.CreateGAEvent(GAEvent.Behaviour.LastTotalSpinedCredits, remoteUserAccount.totalspinedcredits);

            // Record last sound status
            GAEventHelper.CreateGAEvent(GAEvent.Behaviour.SoundStatus, remoteUserAccount.SoundOn);

            // AfterParseLoginedProcessing
            AfterParseLoginedProcessing(remoteUserAccount);

            // Set only after the local account has been initialized from the remote one, so
            // IsParseLogined is never true while the local account still holds pre-login data.
            IsParseLogined = true;

            // Invoke onLogined delegate
            if (onLogined != null)
            {
                onLogined();
            }
        });

        // Check if user account session is cached in Parse, if cached it will return user account immediately without login network request
        if (loginType == LoginType.LoginAnonymously || loginType == LoginType.LoginWithLatestLoginAccount)
        {
            // Only these two types may reuse a cached session; Facebook logins always go to the
            // network.
            UserAccount cachedUserAccount;

            if (IsParseUserSessionCached(out cachedUserAccount))
            {
                // A cache hit finishes the login synchronously, before this method returns, and
                // skips the reachability check.
                AfterLoginRemoteAccountAction(cachedUserAccount);
                return;
            }
        }

        // If user has not connected network, no need to go on:
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Returns without calling onLogined, leaving IsParseLogined false; nothing here
            // schedules another attempt.
            Logger.LogWarning("Notwork not reachable!");
            return;
        }

        // Login Parse
        if (loginType == LoginType.LoginWithFacebook)
        {
            // Login with Facebook account
            LoginParseWithFacebook(AfterLoginRemoteAccountAction);
        }
        else if (loginType == LoginType.LoginWithFacebookFromAnonymousAccount)
        {
            // Login with Facebook from default anonymous account, such as switching account on menu scene.
            LoginParseWithFacebookFromAnonymousAccount(AfterLoginRemoteAccountAction);
        }
        else if (loginType == LoginType.LoginAnonymously)
        {
            // Login Parse via system uniqueIdentifier without Facebook, this is for users who don't want to login with Facebook
            // In general it's an anonymous account
            LoginParseWithoutFacebook(Global.SystemInfo.DeviceUniqueIdentifier, AfterLoginRemoteAccountAction);

        }
        else if (loginType == LoginType.LoginWithLatestLoginAccount)
        {
            // Uses the user name of the current local account. LoginParseWithoutFacebook signs
            // that name up if Parse does not know it yet.
            LoginParseWithoutFacebook(LocalUserAccount.GetInstance().username, AfterLoginRemoteAccountAction);
        }
        else
        {
            // Any other LoginType value ends here without a login, and IsParseLogined stays false.
            Logger.LogError("Should choose one Login type");
        }
    }

    /// <summary>
    /// Moves the player from the anonymous account to Facebook, in this order. First it makes the
    /// anonymous account the Parse session, using the cached one or checking that it exists and
    /// logging into it. Next it deletes that account on Parse and BaasBox and logs in with
    /// Facebook. Then it copies the anonymous slots data into the Facebook account, saves it, and
    /// switches and cleans up locally. If no anonymous account exists on Parse, the delete and the
    /// copy are skipped.
    /// </summary>
    private static void LoginParseWithFacebookFromAnonymousAccount(Action<UserAccount> onParseLogined)
    {
        // Use local anonymous account, no need to login again
        var anonymousUserName = LocalUserAccount.GetInstance().username;

        // Login Facebook account
        var loginParseWithFacebook = new Action<UserAccount>(delegate(UserAccount anonymousRemoteAccount)
        {
            // This action receives the anonymous remote account, or null when there was none on
            // Parse. Null skips the data merge and the extra save.
            LoginParseWithFacebook(delegate(UserAccount facebookAccount)
            {
                // Finally we would change the login account from anonymous account to facebook account

                // The action onFacebookAccountSynced will synchronize the sync anonymous account data to facebook account and set the LocalUserAccount to facebook
                var onFacebookAccountSynced = new Action<UserAccount>(delegate(UserAccount syncedFacebookAccount)
                {
                    Logger.Log("onFacebookAccountSynced");

                    // The local account is switched before the anonymous file is deleted and
                    // before the login is reported, so onParseLogined runs with the Facebook
                    // account already current.
                    LocalUserAccount.SwitchLocalUserAccount(syncedFacebookAccount);

                    Logger.Log("Delete anonymous account on local disk.");
                    // anonymousUserName was read when this method started, before the switch, so
                    // this removes the anonymous account's file, not the Facebook one.
                    LocalUserAccount.DeleteLocalUserAccountOnDisk(anonymousUserName);

                    if (onParseLogined != null)
                    {
                        onParseLogined(syncedFacebookAccount);
                    }
                });

                // Synchronize all user account data from anonymous account to facebook account
                if (anonymousRemoteAccount != null)
                {
                    // 1. Synchronize and save to Parse
                    facebookAccount = LocalUserAccount.GetInstance().SyncSlotsDataFromAnonymousAccountToFacebookAccount(anonymousRemoteAccount, facebookAccount);

                    // The merged account is saved before any switch. A false result and a timeout
                    // from FailTaskWhenTimeout both count as failure, and only the save is
                    // retried. A cancel ends the chain without switching accounts.
                    var saveRemoteUserTask = SaveRemoteUserAsync(facebookAccount)
                        .FailTaskWhenTimeout(30)
                        .ContinueWith((saveTask) =>
                        {
                            if (saveTask.IsCanceled)
                            {
                                Logger.Log("LoginParseWithFacebookFromAnonymousAccount:SaveRemoteUserAsync canceled");
                                return;
                            }

                            if (saveTask.Result && !saveTask.IsTimeout)
                            {
                                Logger.LogVerbose("Save Facebook account to Parse successfully");
                                onFacebookAccountSynced(facebookAccount);
                            }
                            else
                            {
                                // facebookAccount was reassigned to the merged account above, so
                                // the retry lambda saves the merged data on every attempt.
                                Logger.LogError("Save Facebook account to Parse Failed, retry...");
                                // Retry SaveRemoteUserAsync() until success
                                saveTask.Retry(() => SaveRemoteUserAsync(facebookAccount), OnRetryTaskGot);
                            }
                        });

                    // Registered so a logout can cancel the save; each retry is registered the
                    // same way through OnRetryTaskGot.
                    AddToParseTaskList(saveRemoteUserTask);
                }
                else // 2. Save to local disk only
                {
                    // With no anonymous account on Parse there is nothing to merge, so the
                    // Facebook account is switched in without an extra save.
                    onFacebookAccountSynced(facebookAccount);
                }
            });
        });

        // Delete anonymous account on Parse first
        var deleteAnonymousAccountOnParse = new Action<UserAccount>(delegate(UserAccount anonymousRemoteAccount)
        {
            // 5. Start to delete anonymous account on Parse first
            var deleteRemoteUserTask = DeleteRemoteUserAsync()
                .ContinueWith((deleteTask) =>
                {
                    // DeleteRemoteUserAsync takes no account argument. This action is only reached
                    // once the anonymous account is the cached or just-logged-in Parse session.
                    if (deleteTask.IsCanceled)
                    {
                        Logger.Log("LoginParseWithFacebookFromAnonymousAccount:deleteParseUserAction canceled");
                        return;
                    }

                    if (deleteTask.Result)
                    {
                        // loginParseWithFacebook only starts the Facebook login, so the deletion
                        // is recorded right away, not after that login finishes.
                        Logger.LogVerbose("Delete anonymous account on Parse successfully");
                        // 6. Delete anonymous account on Parse successfully, then login with Facebook account
                        loginParseWithFacebook(anonymousRemoteAccount);

                        // Deleted success 
                        Instance.RecordDeletedAnonymousAccountOnParse(anonymousRemoteAccount);
                    }
                    else
                    {
                        // Only the delete is retried, and OnRetryTaskGot registers each new
                        // attempt for cancellation.
                        Logger.LogWarning("DeleteRemoteUserAsync failed, retry...");
                        // Retry DeleteRemoteUserAsync until success
                        deleteTask.Retry(DeleteRemoteUserAsync, OnRetryTaskGot);
                    }
                });

            // The BaasBox cleanup below starts without waiting for the Parse delete. Only the
            // Parse delete decides whether the Facebook login starts, and the BaasBox result is
            // never checked.
            AddToParseTaskList(deleteRemoteUserTask);

            // delete anonymous user from BaasBox if exist
            if (BaasBoxRestHelper.Instance != null)
            {
                // The user name sits in a single-quoted value inside a JSON string, so it goes
                // through EscapeConditionValue, which shows a worked example.
                string conditions = "{\"where\":\"username='" + EscapeConditionValue(anonymousRemoteAccount.username) + "'\"}";
                try
                {

                    // Looks up the ParseUsers record by user name and deletes it by id. An empty
                    // result or a missing id leaves BaasBox as it is, and the delete passes no
                    // callback, so its outcome is not observed.
                    BaasBoxRestHelper.Instance.QueryRecord("ParseUsers", conditions, new Action<string>(delegate(string result)
                    {
                        if (!string.IsNullOrEmpty(result))
                        {
                            string id = BaasBoxRestHelper.Instance.getRecordId(result);
                            if (!string.IsNullOrEmpty(id))
                            {
                                BaasBoxRestHelper.Instance.DeleteRecord("ParseUsers", id, null);
                            }
                        }
                    }));
                }
                catch (Exception e)
                {
                    // Only errors thrown while starting the query reach this catch; the Parse side
                    // of the switch goes on either way.
                    Logger.LogError("Exception BaasBoxRestHelper.Instance.Delete(): " + e.StackTrace);
                }
            }
        });

        // To reduce the times of login, we only check if anonymous user exists on Parse only when current login user is not anonymous.
        var currentUserAccount = Instance.GetCachedUserAccount();
        var anonymousUserId = Global.SystemInfo.DeviceUniqueIdentifier;
        // A cached session already named after the device id is the anonymous account itself, so
        // it is deleted at once, without the existence check and the extra login.
        if (currentUserAccount != null && currentUserAccount.username.Equals(anonymousUserId))
        {
            Logger.Log("Anonymous account already logined, delete it");
            deleteAnonymousAccountOnParse.Invoke(currentUserAccount);
        }
        else
        {
            // Otherwise the existence check uses anonymousUserName, the local account name read
            // when this method started.
            Logger.Log("Anonymous account has not logined yet, check if account exists on Parse");
            // 1. Check if anonymous account exist on Parse first
            var isUserExistTask = IsUserExistOnParse(anonymousUserName)
                .ContinueWith(delegate(MyTask<bool> checkUserTask)
                {
                    if (checkUserTask.IsCanceled)
                    {
                        Logger.Log("LoginParseWithFacebookFromAnonymousAccount:IsUserExistOnParse canceled");
                        return;
                    }

                    // IsSuccess false means the check itself failed and is retried. A successful
                    // check with Result false means the anonymous account does not exist.
                    if (checkUserTask.IsSuccess)
                    {
                        if (checkUserTask.Result)
                        {
                            Logger.Log("Anonymous account exist on Parse, then login anonymous account");
                            // 2. If anonymous account exist on Parse, login anonymous account first
                            var loginAnonymousTask = LoginParseAsync(anonymousUserName, "123456")
                                .ContinueWith(delegate(MyTask<UserAccount> loginTask)
                                {
                                    if (loginTask.IsCanceled)
                                    {
                                        Logger.Log("LoginParseWithFacebookFromAnonymousAccount:LoginParseAsync canceled");
                                        return;
                                    }

                                    if (loginTask.IsSuccess)
                                    {
                                        Logger.LogVerbose("Login anonymous account successfully, then delete anonymous account on Parse");
                                        // 3. If login anonymous account successfully, delete it on Parse
                                        var anonymousUserAccount = loginTask.Result;
                                        // The delete then runs against the session just opened for
                                        // the anonymous account.
                                        deleteAnonymousAccountOnParse(anonymousUserAccount);
                                    }
                                    else
                                    {
                                        Logger.Log("LoginParseAsync failed, retry...");
                                        // Retries with the same name and the same fixed password
                                        // used when non-Facebook accounts are signed up.
                                        loginTask.Retry(() => LoginParseAsync(anonymousUserName, "123456"), OnRetryTaskGot);
                                    }
                                });

                            AddToParseTaskList(loginAnonymousTask);
                        }
                        else // 4. If anonymous account NOT exist on Parse, login with Facebook account
                        {
                            Logger.Log("Anonymous account NOT exist on Parse, login with Facebook account");
                            // Passing null makes loginParseWithFacebook skip the merge and save of
                            // anonymous data.
                            loginParseWithFacebook(null);
                        }
                    }
                    else
                    {
                        Logger.Log("IsUserExistOnParse failed, retry...");
                        checkUserTask.Retry(() => IsUserExistOnParse(anonymousUserName), OnRetryTaskGot);
                    }
                });
            
            AddToParseTaskList(isUserExistTask);
        }
    }

    // Login Parse via Facebook account
    private static void LoginParseWithFacebook(Action<UserAccount> onParseLogined)
    {
        // The Facebook ID, token and expiry are read from FacebookUserProfile at call time. The
        // retry lambda below reads them again, so each attempt uses the values current at that
        // moment.
        var loginFacebookTask = LoginParseAsync(FacebookUserProfile.ID, FacebookUserProfile.AccessToken, FacebookUserProfile.AccessTokenExpiresAt)
            .ContinueWith(delegate(MyTask<UserAccount> loginTask)
            {
                if (loginTask.IsCanceled)
                {
                    Logger.Log("LoginParseWithFacebook canceled");
                    return;
                }

                // onParseLogined is called without a null check, so every caller passes a
                // delegate.
                if (loginTask.IsSuccess)
                {
                    // Set Parse User Data
                    onParseLogined(loginTask.Result);
                }
                else
                {
                    Logger.Log("LoginParseAsync failed, retry...");
                    loginTask.Retry(() => LoginParseAsync(FacebookUserProfile.ID, FacebookUserProfile.AccessToken, FacebookUserProfile.AccessTokenExpiresAt), OnRetryTaskGot);
                }
            });

        AddToParseTaskList(loginFacebookTask);
    }

    // Login Parse via userName without Facebook
    private static void LoginParseWithoutFacebook(string userName, Action<UserAccount> onParseLogined)
    {
        // Checks whether a Parse user with this name exists, then logs in with the fixed password
        // if it does or signs it up if not. In both cases onParseLogined receives the resulting
        // account. A failed step retries only itself, and a canceled one ends the chain without a
        // callback.
        var isUserExistTask = IsUserExistOnParse(userName)
                .ContinueWith(delegate(MyTask<bool> checkUserTask)
                {
                    if (checkUserTask.IsCanceled)
                    {
                        Logger.Log("LoginParseWithoutFacebook:IsUserExistOnParse canceled");
                        return;
                    }

                    if (checkUserTask.IsSuccess)
                    {
                        if (checkUserTask.Result)
                        {
                            // Login with userName and common password
                            var loginUserTask = LoginParseAsync(userName, "123456")
                                .ContinueWith(delegate(MyTask<UserAccount> loginTask)
                                {
                                    if (loginTask.IsCanceled)
                                    {
                                        Logger.Log("LoginParseWithoutFacebook:LoginParseAsync canceled");
                                        return;
                                    }

                                    if (loginTask.IsSuccess)
                                    {
                                        // Set Parse User Data
                                        onParseLogined(loginTask.Result);
                                    }
                                    else
                                    {
                                        Logger.Log("LoginParseAsync failed, retry...");
                                        loginTask.Retry(() => LoginParseAsync(userName, "123456"), OnRetryTaskGot);
                                    }
                                });

                            AddToParseTaskList(loginUserTask);
                        }
                        else
                        {
                            // Sign-up needs an email, so one is built from the user name plus a
                            // fixed domain suffix, giving each user name its own address.
                            var email = userName + "@facebook.com";

                            // Sign up a new account for the user
                            var signUpUserTask = SignUpParseAsync(userName, "123456", email)
                                .ContinueWith(delegate(MyTask<UserAccount> signUpTask)
                                {
                                    if (signUpTask.IsCanceled)
                                    {
                                        Logger.Log("LoginParseWithoutFacebook:SignUpParseAsync canceled");
                                        return;
                                    }

                                    if (signUpTask.IsSuccess)
                                    {
                                        // Set Parse User Data
                                        onParseLogined(signUpTask.Result);
                                    }
                                    else
                                    {
                                        Logger.Log("SignUpParseAsync failed, retry...");
                                        signUpTask.Retry(() => SignUpParseAsync(userName, "123456", email), OnRetryTaskGot);
                                    }
                                });

                            AddToParseTaskList(signUpUserTask);
                        }
                    }
                    else
                    {
                        Logger.Log("IsUserExistOnParse failed, retry...");
                        checkUserTask.Retry(() => IsUserExistOnParse(userName), OnRetryTaskGot);
                    }
                });

        AddToParseTaskList(isUserExistTask);
    }

    public static MyTask<bool> DeleteRemoteUserAsync()
    {
        Logger.Log("DeleteRemoteUserAsync");
        return Instance.DeleteRemoteUserAsync();
    }

    // After Parse logined, we do some common processing.
    public static void AfterParseLoginedProcessing(UserAccount remoteUserAccount)
    {
        Logger.LogVerbose("AfterParseLoginedProcessing");

        // Order matters here. The local account held before this login is written to disk first,
        // and InitLocalUserAccount then reloads the local account from remoteUserAccount.
        // GetInstance is called again for the sync step rather than reusing localUserAccount, so
        // the sync uses whatever instance initialization left current.
        var localUserAccount = LocalUserAccount.GetInstance();

        // 1. Save local user account to local storage
        LocalUserAccount.SaveLocalUserAccountToDisk(localUserAccount);

        // 2. Initialize local user account
        LocalUserAccount.InitLocalUserAccount(remoteUserAccount);

        // 3. Start auto sync local user account to remote Parse DB
        LocalUserAccount.GetInstance().StartSyncLocalUserAccountService(remoteUserAccount);
    }

    /// <summary>
    /// Clears IsParseLogined, then cancels every pending login-chain task and the backend's own
    /// tasks. A canceled chain continuation returns without reaching its callback.
    /// </summary>
    public static void LogoutParse()
    {
        Logger.Log("LogoutParse");

        IsParseLogined = false;

        ParseHelper.CancelAllRunningTasks();
    }

    public static MyTask<UserAccount> GetRemoteUserAsync()
    {
        Logger.Log("GetRemoteUserAsync");
        return Instance.GetRemoteUserAsync();
    }

    public static MyTask<bool> SaveRemoteUserAsync(UserAccount userAccount)
    {
        Logger.Log("SaveRemoteUserAsync");
        return Instance.SaveRemoteUserAsync(userAccount);
    }

    // Escape a value for use inside a quoted BaasBox where condition embedded in a JSON string
    private static string EscapeConditionValue(string value)
    {
        // Null and empty values are returned unchanged. Callers concatenate the result, and a null
        // adds nothing to the condition.
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        // The first layer escapes for the single-quoted condition value. Backslashes are doubled
        // before quotes get their backslash, so the added backslashes are not doubled again. For
        // example, a'b becomes a\'b.
        var escaped = value.Replace("\\", "\\\\").Replace("'", "\\'");
        // The second layer escapes the result for the JSON string literal that holds the
        // condition. For example, a\'b becomes a\\'b, which JSON decoding turns back into a\'b,
        // and x"y becomes x\"y.
        return escaped.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }

    /// <summary>
    /// Cleared on every exit path of CreateUpdateParseUsersOnBaasBox's callbacks and catches; that
    /// method never sets it to true.
    /// </summary>
    public static bool mIsSavingToBaasbox = false;
    /// <summary>
    /// Creates or updates the user in the BaasBox ParseUsers collection. It queries by user name,
    /// then updates a found record with a fresh updatedAt or creates one with both timestamps.
    /// After either succeeds on Android or iOS, it also links the device record to the Facebook ID.
    /// All of this runs in callbacks, so the method returns before any request finishes.
    /// </summary>
    public static void CreateUpdateParseUsersOnBaasBox(UserAccount userAccount)
    {
        string conditions = "{\"where\":\"username='" + EscapeConditionValue(userAccount.username) + "'\"}";
        
        try{
            BaasBoxRestHelper.Instance.QueryRecord("ParseUsers", conditions, new Action<string>(delegate(string result)
            {
                Dictionary<string, object> parseUserData = new Dictionary<string, object>();

                // A result without a record id is treated as not found, and that leads to a create
                // rather than an update.
                if (!string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(BaasBoxRestHelper.Instance.getRecordId(result)))
                {
                    // Set Parse User Data
                    SetParseUserData(userAccount, parseUserData, false);

                    string id = BaasBoxRestHelper.Instance.getRecordId(result);

                    Logger.LogVerbose("ParseUser exist on BaasBox. Start to update Baasbox record. Record id: " + id);
                    try
                    {

                        BaasBoxRestHelper.Instance.UpdateRecord("ParseUsers",
                            id,
                            parseUserData,
                            new Action<bool>(delegate(bool updateResult)
                            {
                                if (updateResult)
                                {
                                    Logger.LogVerbose("ParseUser updated successfully to Baasbox");

                                    // The device record is linked to the Facebook ID only on
                                    // Android and iOS players.
                                    if((UnityEngine.Application.platform == RuntimePlatform.Android) || 
                                        (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer))
                                    {                                        
                                        DeviceHelper.CreateUpdateRemoteDeviceBaasBoxEx(PushwooshNotificationService.hwid, PushwooshNotificationService.hwtoken, PushwooshNotificationService.hwtype,
											FacebookUserProfile.ID);
                                        UnityEngine.Debug.Log("the device info updated in baasbox with facebook info");                                      
                                    }
                                }
                                else
                                {
                                    Logger.LogError("ParseUser updated failed to Baasbox");
                                }
                                // Cleared whether the update worked or not, so a failed update
                                // still resets the flag.
                                ParseHelper.mIsSavingToBaasbox = false;
                            })
                        );
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Exception BaasBoxRestHelper.Instance.UpdateRecord(\"ParseUsers\", id, data, updateResult): " + e.StackTrace);
                        ParseHelper.mIsSavingToBaasbox = false;
                    }
                }
                else
                {
                    // Set Parse User Data
                    SetParseUserData(userAccount, parseUserData, true);

                    Logger.LogVerbose("ParseUser not exist. Start to create a new ParseUser record on Baasbox");
                    try
                    {

                        BaasBoxRestHelper.Instance.CreateRecord("ParseUsers",
                            parseUserData,
                            new Action<bool>(delegate(bool createResult)
                            {
                                if (createResult)
                                {
                                    Logger.LogVerbose("ParseUser record created successfully to Baasbox");
                                    if (
                                        (UnityEngine.Application.platform == RuntimePlatform.Android) || 
                                        (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer))
                                    {
                                        DeviceHelper.CreateUpdateRemoteDeviceBaasBoxEx(PushwooshNotificationService.hwid, PushwooshNotificationService.hwtoken, PushwooshNotificationService.hwtype,
											FacebookUserProfile.ID);
                                        UnityEngine.Debug.Log("the device info updated in baasbox with facebook info");                                     
                                    }
                                }
                                else
                                {
                                    Logger.LogError("ParseUser created failed to Baasbox");
                                }
                                // Cleared whether the create worked or not, matching the update
                                // branch.
                                ParseHelper.mIsSavingToBaasbox = false;
                            })
                        );
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Exception BaasBoxRestHelper.Instance.CreateRecord(\"ParseUsers\", id, data, createResult): " + e.StackTrace);
                        ParseHelper.mIsSavingToBaasbox = false;
                    }
                }
            }));
        }
        catch(Exception e)
        {
            // Catches errors thrown while starting the query, such as BaasBoxRestHelper.Instance
            // being null, and also clears the flag.
            Logger.LogError("Exception CreateUpdateParseUsersOnBaasBox: " + e.StackTrace);
            ParseHelper.mIsSavingToBaasbox = false;
        }
    }

    // Copy the UserAccount fields into parseUserData and set its timestamps
    private static void SetParseUserData(UserAccount userAccount, Dictionary<string, object> parseUserData, bool isNew)
    {
        Logger.Log("SetParseUserData");

        try
        {
            // Serialize UserAccount to json
            var userAccountJson = JsonMapper.ToJson(userAccount);

            // Deserialize json string to Dictionary
            var json = Json.Deserialize(userAccountJson);

            // Check if json object is dictionary object
            var data = json as Dictionary<string, object>;
            // The round trip through LitJson and MiniJSON turns the account into a plain
            // dictionary of its serialized members. If the result is not a JSON object,
            // parseUserData is left unchanged and no timestamps are added.
            if (data == null)
            {
                Logger.Log("Deserialize json from class failed! ClassName: UserAccount");
                return;
            }
            else
            {
                Logger.Log("Deserialize json from class successfully");

                var keys = new string[data.Keys.Count];
                data.Keys.CopyTo(keys, 0);
                foreach (var key in keys)
                {
                    if (data.ContainsKey(key))
                    {
                        // A key is written when it is absent, currently null or unequal. Both
                        // callers pass an empty dictionary, so every serialized member is copied.
                        if (!parseUserData.ContainsKey(key) || parseUserData[key] == null || !parseUserData[key].Equals(data[key]))
                        {
                            parseUserData[key] = data[key];
                        }
                    }
                }

                // New records get both createdAt and updatedAt, existing ones only a new
                // updatedAt. The escaped colons stay literal whatever the culture's time
                // separator, so 13:05:09 UTC always ends in T13:05:09Z.
                if (isNew)
                {
                    parseUserData["createdAt"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH\\:mm\\:ssZ");
                    parseUserData["updatedAt"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH\\:mm\\:ssZ");
                }
                else
                {
                    parseUserData["updatedAt"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH\\:mm\\:ssZ");
                }

                Logger.Log("SetParseUserData successfully");
            }
        }
        catch (Exception e)
        {
            // The exception is logged and swallowed, so the caller still sends parseUserData with
            // whatever was filled before the failure.
            Logger.LogError("SetParseUserData failed, exception: " + e);
        }
    }

    public static MyTask<List<DataObject>> GetFriendUserInfoListAsync(string[] friendIds)
    {
        return Instance.GetFriendUserInfoListAsync(friendIds);
    }

    public static MyTask<DataObject> GetParseObjectAsync(string className, string key, string value)
    {
        return Instance.GetParseObjectAsync(className, key, value);
    }

    public static MyTask<DataObject> SaveParseObjectAsync(DataObject dataObject)
    {
        return Instance.SaveParseObjectAsync(dataObject);
    }

    public static MyTask<List<DataObject>> GetHelpMeListAsync(string[] allFriendIds)
    {
        // Both list queries pass the local account's IsNewUser flag, read at call time, together
        // with the ids.
        return Instance.GetHelpMeListAsync(LocalUserAccount.GetInstance().IsNewUser, allFriendIds);
    }

    public static MyTask<List<DataObject>> GetInboxItemsAsync(string[] friendIds)
    {
        return Instance.GetInboxItemsAsync(LocalUserAccount.GetInstance().IsNewUser, friendIds);
    }

    /// <summary>
    /// Picks a per-platform table name, falling back to AssetBundle for any platform not listed,
    /// and reads its Version entry.
    /// </summary>
    public static MyTask<int> GetAssetBundleVersionAsync()
    {
        var getTask = new MyTaskCompletionSource<int>();

        var tableName = "AssetBundle";
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                tableName = "Android_AssetBundle";
                break;
            case RuntimePlatform.IPhonePlayer:
                tableName = "IOS_AssetBundle";
                break;
            case RuntimePlatform.WebGLPlayer:
                tableName = "WebGL_AssetBundle";
                break;
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                tableName = "WebPlayer_AssetBundle";
                break;
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                tableName = "Editor_AssetBundle";
                break;
            default:
                break;
        }

        Instance.GetAssetBundleVersionAsync(tableName)
            .ContinueWith(t =>
            {
                int version = 0;
                // version stays 0 unless Version parses as an int. The task always gets a result,
                // but SetSuccess is called only when parsing worked, so callers check IsSuccess to
                // tell a real 0 from a failed read. For example, a Version of "x" gives 0 without
                // success.
                if (t.IsSuccess && t.Result != null && t.Result.ContainsKey("Version") && int.TryParse(t.Result["Version"].ToString(), out version))
                {
                    getTask.SetSuccess();
                }
                getTask.SetResult(version);
            });

        return getTask.Task;
    }

    /// <summary>
    /// Uses the same per-platform table selection as GetAssetBundleVersionAsync, with the App
    /// tables.
    /// </summary>
    public static MyTask<AppVersion> GetAppVersionAsync()
    {
        var getTask = new MyTaskCompletionSource<AppVersion>();

        var tableName = "App";
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                tableName = "Android_App";
                break;
            case RuntimePlatform.IPhonePlayer:
                tableName = "IOS_App";
                break;
            case RuntimePlatform.WebGLPlayer:
                tableName = "WebGL_App";
                break;
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                tableName = "WebPlayer_App";
                break;
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                tableName = "Editor_App";
                break;
            default:
                break;
        }

        Instance.GetAppVersionAsync(tableName)
            .ContinueWith(t =>
            {
                AppVersion appVersion = null;
                // Any returned row counts as success, even without Version or IsMain, and missing
                // keys keep the AppVersion defaults. An IsMain that does not parse leaves
                // IsMainVersion false, because TryParse writes false on failure. A failed read
                // gives a null result without success.
                if (t.IsSuccess && t.Result != null)
                {
                    appVersion = new AppVersion();
                    if (t.Result.ContainsKey("Version"))
                    {
                        appVersion.Version = t.Result["Version"].ToString();
                    }
                    if(t.Result.ContainsKey("IsMain"))
                    {
                        bool.TryParse(t.Result["IsMain"].ToString(), out appVersion.IsMainVersion);
                    }

                    getTask.SetSuccess();
                }
                getTask.SetResult(appVersion);
            });

        return getTask.Task;
    }

    public static MyTask<bool> UploadLogAsync(string fileName, byte[] data)
    {
        return Instance.UploadLogAsync(fileName, data);
    }

    public static MyTask<DataObject> GetLatestInviteDynamicInfoAsync(string friendName)
    {
        return Instance.GetLatestInviteDynamicInfoAsync(friendName);
    }

    public static MyTask<List<DataObject>> GetDynamicInfosAsync(string facebookId)
    {
        return Instance.GetDynamicInfosAsync(facebookId);
    }

    public static MyTask<List<DataObject>> GetAllLimitedTimeOffersAsync()
    {
        return Instance.GetAllLimitedTimeOffersAsync();
    }

    public static void UpdateMyUserInfo()
    {
        Logger.Log("UpdateMyUserInfo");

        // Built from the FacebookUserProfile values current at call time, then saved.
        var userInfo = new UserInfo
        {
            FacebookID = FacebookUserProfile.ID,
            Gender = FacebookUserProfile.Gender,
            UserFullName = FacebookUserProfile.UserFullName
        };

        userInfo.Save();
    }

    /// <summary>
    /// Looks for a public field first and a public property only if no such field exists. The match
    /// must be exactly DateTime, so a DateTime? member returns false. Unknown names and any
    /// reflection exception also return false.
    /// </summary>
    public static bool IsDateTimeType(UserAccount objectClass, string memberName)
    {
        bool isDateTimeType = false;
        try
        {
            var fieldInfo = objectClass.GetType().GetField(memberName);
            if (fieldInfo != null)
            {
                if (fieldInfo.FieldType == typeof(DateTime))
                {
                    isDateTimeType = true;
                }
            }
            else
            {
                var propertyInfo = objectClass.GetType().GetProperty(memberName);
                if (propertyInfo != null)
                {
                    if (propertyInfo.PropertyType == typeof(DateTime))
                    {
                        isDateTimeType = true;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.LogError("Throw exception in ParseHelper.IsDateTimeType(), exception: " + e);
        }

        return isDateTimeType;
    }

    /// <summary>
    /// Returns null both for a missing key and for a stored null, so callers cannot tell the two
    /// apart. A null dict or key throws inside TryGetValue and also yields null.
    /// </summary>
    public static object getObjectValueForKey(Dictionary<string, object> dict, string key)
    {
        try
        {
            object valueObj;
            if (dict.TryGetValue(key, out valueObj))
            {
                return valueObj;
            }
            else
            {
                return null;
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the value's ToString(). A missing key, a stored null or any logged exception gives
    /// an empty string, so an empty result does not prove the stored value was empty.
    /// </summary>
    public static string getDataValueForKey(Dictionary<string, object> dict, string key)
    {
        try
        {
            object val;
            if (dict.TryGetValue(key, out val))
            {
                if (val != null)
                {
                    return val.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }
        catch (Exception e)
        {
            Logger.LogError("getDataValueForKey failed, exception: " + e);
            return string.Empty;
        }
    }

    /// <summary>
    /// Passed to every Retry call so each new attempt joins mParseTaskList and can be canceled like
    /// the first one.
    /// </summary>
    private static void OnRetryTaskGot(MyTask retryTask)
    {
        AddToParseTaskList(retryTask);
    }

    private static void AddToParseTaskList(MyTask task)
    {
        Logger.Log("AddToParseTaskList, remove completed or canceled task first");
        // Pruning on each add keeps the list from growing with finished tasks, and the Contains
        // check keeps a task from being listed twice.
        mParseTaskList.RemoveAll(t => t.IsCompleted || t.IsCanceled);

        if (!mParseTaskList.Contains(task))
        {
            mParseTaskList.Add(task);
        }
    }

    public static void CancelAllRunningTasks()
    {
        Logger.Log("CancelAllRunningTasks in ParseHelper");

        // The cancel loop runs over a copy after the shared list is cleared, so changes to
        // mParseTaskList during SetCanceled cannot break the loop.
        var tempList = new List<MyTask>(mParseTaskList);
        mParseTaskList.Clear();

        foreach (var item in tempList)
        {
            try
            {
                // Finished or already canceled tasks are skipped. An exception from one cancel is
                // logged, and the remaining tasks are still canceled.
                if (item != null && !item.IsCompleted && !item.IsCanceled)
                {
                    item.SetCanceled();
                }
            }
            catch (Exception e)
            {
                Logger.LogWarning("Cancel Parse task exception: " + e);
            }
        }

        // Then the backend implementation cancels its own pending work.
        Instance.CancelAllRunningTasks();
    }
}
