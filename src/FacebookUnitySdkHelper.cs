/*
 * Implements the Facebook operations on top of the Facebook Unity SDK's static FB class, turning
 * each callback-based call into a MyTask that is completed inside the SDK callback. Each async
 * method creates its own local task source, so overlapping calls do not interfere. Every response
 * body except login's goes through IsAccessTokenExpired, which treats Graph error code 190 as an
 * expired token and fires the expired-token listener; the Async methods then report failure. The
 * login listener is fed from three places: an interactive login, a restored local session, and an
 * init that finds the user already logged in.
 */
using System;
using System.Collections.Generic;

using Facebook;

using UnityEngine;

public class FacebookUnitySdkHelper : IFacebookHelper
{
    /// <summary>
    /// Receives user ID, token and expiry whenever this helper learns of a logged-in session.
    /// </summary>
    private Action<string, string, DateTime> mOnFacebookLogined;
    /// <summary>
    /// Fired each time IsAccessTokenExpired sees code 190, so several failing responses fire it
    /// several times.
    /// </summary>
    private Action mOnAccessTokenExpired;

    public void SetOnFacebookLogined(Action<string, string, DateTime> onFacebookLogined)
    {
        mOnFacebookLogined = onFacebookLogined;
    }

    public void SetOnFacebookAccessTokenExpired(Action onAccessTokenExpired)
    {
        mOnAccessTokenExpired = onAccessTokenExpired;
    }

    public MyTask<NetworkingEvent> LoginFacebookAsync(string scope)
    {
        MyTaskCompletionSource<NetworkingEvent> taskSource = new MyTaskCompletionSource<NetworkingEvent>();
        FB.LogInWithReadPermissions(scope, delegate (FBResult result)
        {
            Logger.LogVerbose("LoginFacebookAsync, result: " + (result.Text == null ? "null" : "received"));
            NetworkingEvent networkingEvent;
            // An error means failure. No error while FB.IsLoggedIn is still false is reported as
            // FB_LoginCanceled.
            if (!string.IsNullOrEmpty(result.Error))
            {
                networkingEvent = NetworkingEvent.FB_LoginFailed;
            }
            else
            {
                if (!FB.IsLoggedIn)
                {
                    networkingEvent = NetworkingEvent.FB_LoginCanceled;
                }
                else
                {
                    networkingEvent = NetworkingEvent.FB_LoginSuccess;

                    if (mOnFacebookLogined != null)
                    {
                        mOnFacebookLogined(FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt);
                    }
                }
            }

            taskSource.SetResult(networkingEvent);
        });

        return taskSource.Task;
    }

    /// <summary>
    /// Restores a saved session by writing the values straight into FB and marking it logged in.
    /// Nothing is checked with the server, so a stale token is noticed only when a later response
    /// fails, for example through IsAccessTokenExpired.
    /// </summary>
    public void LoginFacebookWithLocalSession(string facebookId, string accessToken, DateTime accessTokenExpiresAt)
    {
        FB.UserId = facebookId;
        FB.AccessToken = accessToken;
        FB.AccessTokenExpiresAt = accessTokenExpiresAt;
        FB.IsLoggedIn = true;
        // The token itself is logged only as empty or present.
        Logger.LogVerbose(string.Format("FB values after set, FB.UserId: {0}, FB.IsLoggedIn: {1}, FB.AccessTokenExpiresAt: {2}, FB.AccessToken: {3}", FB.UserId, FB.IsLoggedIn, FB.AccessTokenExpiresAt, string.IsNullOrEmpty(FB.AccessToken) ? "empty" : "present"));

        if (mOnFacebookLogined != null)
        {
            Logger.Log("mOnFacebookLogined called in LoginFacebookWithLocalSession");
            mOnFacebookLogined(FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt);
        }
    }

    public MyTask<FacebookResult<bool>> InitFacebookSDKAsync()
    {
        MyTaskCompletionSource<FacebookResult<bool>> taskSource = new MyTaskCompletionSource<FacebookResult<bool>>();
        // The task completes inside FB.Init's callback. Result tells the caller whether a session
        // already existed, and in that case the login listener has already run by the time the
        // task completes.
        FB.Init(delegate
        {
            if (FB.IsLoggedIn)
            {
                Logger.LogVerbose("Facebook already logined when Init Facebook SDK.");
                if (mOnFacebookLogined != null)
                {
                    mOnFacebookLogined(FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt);
                }
            }

            FacebookResult<bool> result = new FacebookResult<bool>()
            {
                NetworkingEvent = NetworkingEvent.FB_InitSdkSuccess,
                Result = FB.IsLoggedIn
            };
            taskSource.SetResult(result);
        });
        return taskSource.Task;
    }

    public void LogoutFacebook()
    {
        // Before initialization the call does nothing.
        if (FB.IsInitialized)
        {
            FB.LogOut();
        }
    }

    public void API(string url, HttpMethod method, Dictionary<string, string> formData, Action<FBResult> action)
    {
        Logger.Log("Start to call FB.API");
        // IsAccessTokenExpired is called for its side effect of firing the expired-token listener.
        // action receives every result, so it must not be null and must check the result itself.
        FB.API(url, method, delegate (FBResult result) {
            IsAccessTokenExpired(result.Text);
            action(result);
        }, formData);
    }

    public MyTask<FacebookResult<string>> GetDeepLinkAsync()
    {
        MyTaskCompletionSource<FacebookResult<string>> taskSource = new MyTaskCompletionSource<FacebookResult<string>>();
        FacebookDelegate callback = delegate (FBResult result)
        {
            var t = new FacebookResult<string>();
            // A 190 error in the body fails the request even when result.Error is empty. Error is
            // then copied from result.Error and may be empty.
            if (!string.IsNullOrEmpty(result.Error) || IsAccessTokenExpired(result.Text))
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetDeepLinkFailed;
                t.Error = result.Error;
            }
            else
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetDeepLinkSuccess;
                t.Result = result.Text;
            }
            taskSource.SetResult(t);
        };
        FB.GetDeepLink(callback);

        return taskSource.Task;
    }

    public MyTask<FacebookResult<Dictionary<string, object>>> GetUserProfileAsync()
    {
        MyTaskCompletionSource<FacebookResult<Dictionary<string, object>>> taskSource = new MyTaskCompletionSource<FacebookResult<Dictionary<string, object>>>();
        FacebookDelegate callback = delegate (FBResult result)
        {
            var userProfileResult = new FacebookResult<Dictionary<string, object>>();
            // This failure carries no Error text. The body must parse to a JSON object; a
            // top-level list, for example, gives null from the cast and fails.
            if (!string.IsNullOrEmpty(result.Error) || IsAccessTokenExpired(result.Text))
            {
                userProfileResult.NetworkingEvent = NetworkingEvent.FB_GetUserProfileFailed;
            }
            else
            {
                Dictionary<string, object> dictionary = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
                if (dictionary == null)
                {
                    userProfileResult.NetworkingEvent = NetworkingEvent.FB_GetUserProfileFailed;
                }
                else
                {
                    userProfileResult.NetworkingEvent = NetworkingEvent.FB_GetUserProfileSuccess;
                    userProfileResult.Result = dictionary;
                }
            }
            taskSource.SetResult(userProfileResult);
        };
        FB.API("/me", HttpMethod.GET, callback);
        return taskSource.Task;
    }

    public MyTask<NetworkingEvent> InviteFriendsAsync(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
    {
        MyTaskCompletionSource<NetworkingEvent> taskSource = new MyTaskCompletionSource<NetworkingEvent>();
        FacebookDelegate callback = delegate (FBResult result)
        {
            if (!string.IsNullOrEmpty(result.Error) || IsAccessTokenExpired(result.Text))
            {
                taskSource.SetResult(NetworkingEvent.FB_InviteFriendFailed);
            }
            else
            {
                // Any occurrence of cancel in the response text, such as a cancelled field, marks
                // the invite canceled rather than sent.
                if (result.Text.Contains("cancel"))
                {
                    taskSource.SetResult(NetworkingEvent.FB_InviteFriendCanceled);
                }
                else
                {
                    taskSource.SetResult(NetworkingEvent.FB_InviteFriendSuccess);
                }
            }
        };
        FB.AppRequest(message, to, filters,
            excludeIds, maxRecipients, data, title,
            callback);
        return taskSource.Task;
    }

    public MyTask<NetworkingEvent> FeedAsync(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null)
    {
        MyTaskCompletionSource<NetworkingEvent> taskSource = new MyTaskCompletionSource<NetworkingEvent>();
        FacebookDelegate callback = delegate (FBResult result)
        {
            if (!string.IsNullOrEmpty(result.Error) || IsAccessTokenExpired(result.Text))
            {
                taskSource.SetResult(NetworkingEvent.FB_PostFailed);
            }
            else
            {
                if (result.Text.Contains("cancel"))
                {
                    taskSource.SetResult(NetworkingEvent.FB_PostCanceled);
                }
                else
                {
                    taskSource.SetResult(NetworkingEvent.FB_PostSuccess);
                }
            }
        };
        // As in the browser helper, the shared link is the fixed tracking URL with the original
        // link escaped into its redirect parameter; a null link gives an empty value.
        link = "https://www.game-links.example/api/trackfacebookclick?redirect=" + Uri.EscapeDataString(link ?? string.Empty);
        FB.ShareLink(link, linkName, linkDescription,
                     picture, callback);
        return taskSource.Task;
    }

    public MyTask<FacebookResult<string>> GetInvitableFriendListAsync()
    {
        MyTaskCompletionSource<FacebookResult<string>> taskSource = new MyTaskCompletionSource<FacebookResult<string>>();
        FacebookDelegate callback = delegate (FBResult result)
        {
            var t = new FacebookResult<string>();
            if (!string.IsNullOrEmpty(result.Error) || IsAccessTokenExpired(result.Text))
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetInvitableFriendsFailed;
                t.Error = result.Error;
            }
            else
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetInvitableFriendsSuccess;
                t.Result = result.Text;
            }
            taskSource.SetResult(t);
        };
        // The raw JSON text is handed back unparsed for callers to parse.
        FB.API("/me/invitable_friends", HttpMethod.GET, callback);
        return taskSource.Task;
    }

    public MyTask<FacebookResult<string>> GetFriendListAsync()
    {
        MyTaskCompletionSource<FacebookResult<string>> taskSource = new MyTaskCompletionSource<FacebookResult<string>>();
        FacebookDelegate callback = delegate (FBResult result)
        {
            var t = new FacebookResult<string>();
            if (!string.IsNullOrEmpty(result.Error) || IsAccessTokenExpired(result.Text))
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetFriendListFailed;
                t.Error = result.Error;
            }
            else
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetFriendListSuccess;
                t.Result = result.Text;
            }
            taskSource.SetResult(t);
        };
        FB.API("/me/friends", HttpMethod.GET, callback);
        return taskSource.Task;
    }

    /// <summary>
    /// Returns true only when the body parses to an object whose error member is itself an object
    /// with code 190. MiniJSON reads 190 as an integer, so ToString yields 190 and the Equals test
    /// matches. Empty text, an error given as a plain string, and parse exceptions are logged where
    /// reached and yield false.
    /// </summary>
    bool IsAccessTokenExpired(string facebookResult)
    {
        bool tokenExpired = false;
        if (string.IsNullOrEmpty(facebookResult))
        {
            return tokenExpired;
        }

        try
        {
            var dictionary = Facebook.MiniJSON.Json.Deserialize(facebookResult) as Dictionary<string, object>;
            if (dictionary != null && dictionary.ContainsKey("error"))
            {
                Logger.LogError("Has error in IsAccessTokenExpired, error: " + dictionary["error"]);
                var errorInfo = dictionary["error"] as Dictionary<string, object>;
                if (errorInfo != null)
                {
                    var message = errorInfo.ContainsKey("message") ? errorInfo["message"].ToString() : string.Empty;
                    var type = errorInfo.ContainsKey("type") ? errorInfo["type"].ToString() : string.Empty;
                    var code = errorInfo.ContainsKey("code") ? errorInfo["code"].ToString() : string.Empty;
                    var error_subcode = errorInfo.ContainsKey("error_subcode") ? errorInfo["error_subcode"].ToString() : string.Empty;
                    Logger.LogError(string.Format("message: {0}, type: {1}, code: {2}, error_subcode: {3}", message, type, code, error_subcode));
                    // Only the code decides: type and error_subcode are logged but not checked, so
                    // every 190 variant counts as expired.
                    if (code.Equals("190"))
                    {
                        tokenExpired = true;
                        Logger.Log("Call mOnAccessTokenExpired callback.");
                        if (mOnAccessTokenExpired != null)
                        {
                            mOnAccessTokenExpired();
                        }
                    }
                }
            }
        }
        catch(Exception e)
        {
            Logger.LogError("Throw exception in IsAccessTokenExpired, exception: " + e);
        }
        return tokenExpired;
    }

}
