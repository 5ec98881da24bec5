/*
 * Runs the Facebook flows of a browser build by calling page script functions through
 * Application.ExternalCall and waiting for the page to answer on a companion MonoBehaviour. Login,
 * invite, feed and deep-link calls store a fresh task source in a public field and return its
 * task. The matching handler on FacebookJavaScriptSdkHelperObject parses the string it receives
 * and completes that field through the static Instance. Profile and friend-list reads bypass the
 * page and go through FacebookRestHelper to the Graph API, completing local task sources in their
 * callbacks. Init completes at once, and logout, local-session restore and the expiry listener do
 * nothing here.
 */
using UnityEngine;
using Facebook;

using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// The handlers below always go through Instance. The constructor sets Instance only while it is
/// null, so unless Instance is reassigned, they complete the task sources of the first helper
/// constructed and not those of later ones.
/// </summary>
public class FacebookJavaScriptSdkHelper : IFacebookHelper
{
    /// <summary>
    /// FacebookLoginCallback calls this with user ID, token and a local expiry time before it
    /// completes the login task.
    /// </summary>
    public Action<string, string, DateTime> mOnFacebookLogined;
    /// <summary>
    /// Each task-source field holds only the latest request of its kind. A new call replaces the
    /// field, so if two calls overlap, the page's answer completes the newer task and the older one
    /// stays pending.
    /// </summary>
    public MyTaskCompletionSource<NetworkingEvent> loginTaskSource;
    public MyTaskCompletionSource<NetworkingEvent> appRequestTaskSource;
    public MyTaskCompletionSource<NetworkingEvent> feedTaskSource;
    public MyTaskCompletionSource<FacebookResult<string>> deepLinkTaskSource;

    public GameObject graphObject;
    public GameObject loginObject;

    public static FacebookJavaScriptSdkHelper Instance;

    public FacebookJavaScriptSdkHelper()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // A new callback object is created on every construction, even when Instance was already
        // set.
        loginObject = new GameObject("FacebookJavaScriptSdkHelperObject");
        loginObject.AddComponent<FacebookJavaScriptSdkHelperObject>();
        Logger.Log("FacebookJavaScriptSdkHelperObject has been created");
    }

    public void SetOnFacebookLogined(Action<string, string, DateTime> onFacebookLogined)
    {
        mOnFacebookLogined = onFacebookLogined;
    }

    /// <summary>
    /// The listener is discarded because nothing in this helper reports token expiry.
    /// </summary>
    public void SetOnFacebookAccessTokenExpired(Action onAccessTokenExpired)
    {

    }

    public MyTask<NetworkingEvent> LoginFacebookAsync(string scope)
    {
        // The source is stored before the external call because FacebookLoginCallback reads it
        // from Instance when the page answers.
        loginTaskSource = new MyTaskCompletionSource<NetworkingEvent>();
        Application.ExternalCall("FBLogin");
        return loginTaskSource.Task;
    }

    public void LoginFacebookWithLocalSession(string facebookId, string accessToken, DateTime accessTokenExpiresAt)
    {

    }

    /// <summary>
    /// Completes synchronously: the returned task already holds FB_InitSdkSuccess, and Result is
    /// never assigned.
    /// </summary>
    public MyTask<FacebookResult<bool>> InitFacebookSDKAsync()
    {
        MyTaskCompletionSource<FacebookResult<bool>> taskSource = new MyTaskCompletionSource<FacebookResult<bool>>();
        FacebookResult<bool> result = new FacebookResult<bool>()
        {
            NetworkingEvent = NetworkingEvent.FB_InitSdkSuccess
        };
        taskSource.SetResult(result);
        return taskSource.Task;
    }

    public void LogoutFacebook()
    {

    }

    /// <summary>
    /// FacebookRestHelper picks the request shape itself. A non-null formData becomes a JSON
    /// request body; otherwise the request has no body.
    /// </summary>
    public void API(string url, HttpMethod method, Dictionary<string, string> formData, Action<FBResult> action)
    {
        Logger.Log("Start to call FacebookRestHelper.Instance.API");
        FacebookRestHelper.API(url, formData, action);
    }

    public MyTask<FacebookResult<string>> GetDeepLinkAsync()
    {
        deepLinkTaskSource = new MyTaskCompletionSource<FacebookResult<string>>();
        Application.ExternalCall("FBGetDeepLink");
        return deepLinkTaskSource.Task;
    }

    public MyTask<FacebookResult<Dictionary<string, object>>> GetUserProfileAsync()
    {
        MyTaskCompletionSource<FacebookResult<Dictionary<string, object>>> taskSource = new MyTaskCompletionSource<FacebookResult<Dictionary<string, object>>>();
        Logger.Log("Start to call FacebookRestHelper.Instance.API");
        // Success needs three things: no error, non-empty text, and text that parses to a JSON
        // object. For example, a body of [1,2] parses to a list, the cast gives null, and the
        // result is FB_GetUserProfileFailed. Error is left unset on every failure path.
        FacebookRestHelper.API("/me", null, delegate (FBResult result)
        {
            FacebookResult<Dictionary<string, object>> userProfileResult = new FacebookResult<Dictionary<string, object>>();
            if (string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.Text))
            {
                try
                {
                    Dictionary<string, object> dictionary = Json.Deserialize(result.Text) as Dictionary<string, object>;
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
                catch (Exception e)
                {
                    Logger.LogError("Deserialize failed in FacebookJavaScriptSdkHelper:GetUserProfileAsync, exception: " + e);
                    userProfileResult.NetworkingEvent = NetworkingEvent.FB_GetUserProfileFailed;
                }
            }
            else
            {
                userProfileResult.NetworkingEvent = NetworkingEvent.FB_GetUserProfileFailed;
            }
            taskSource.SetResult(userProfileResult);
        });
        return taskSource.Task;
    }

    public MyTask<NetworkingEvent> InviteFriendsAsync(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
    {
        appRequestTaskSource = new MyTaskCompletionSource<NetworkingEvent>();
        Application.ExternalCall("FBAppRequest", message, to, filters);
        return appRequestTaskSource.Task;
    }

    public MyTask<NetworkingEvent> FeedAsync(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null)
    {
        feedTaskSource = new MyTaskCompletionSource<NetworkingEvent>();
		// The link is replaced by a fixed tracking URL whose redirect parameter is the escaped
		// original. For example, a?b=1 is sent as redirect=a%3Fb%3D1, and a null link gives an
		// empty redirect value.
		link = "https://www.game-links.example/api/trackfacebookclick?redirect=" + Uri.EscapeDataString(link ?? string.Empty);
        Application.ExternalCall("FBFeed", toId, link, linkName, linkCaption, linkDescription, picture, reference);

        return feedTaskSource.Task;
    }

    public MyTask<FacebookResult<string>> GetInvitableFriendListAsync()
    {
        MyTaskCompletionSource<FacebookResult<string>> taskSource = new MyTaskCompletionSource<FacebookResult<string>>();
        Logger.Log("Start to call FacebookRestHelper.Instance.API");
        // Unlike the profile read, the body is returned as raw JSON text without parsing. On
        // failure Error carries the request's error text, which may be empty when only the body
        // was empty.
        FacebookRestHelper.API("/me/invitable_friends", null, delegate (FBResult result)
        {
            var t = new FacebookResult<string>();
            if (string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.Text))
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetInvitableFriendsSuccess;
                t.Result = result.Text;
            }
            else
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetInvitableFriendsFailed;
                t.Error = result.Error;
            }
            taskSource.SetResult(t);
        });
        return taskSource.Task;
    }

    public MyTask<FacebookResult<string>> GetFriendListAsync()
    {
        MyTaskCompletionSource<FacebookResult<string>> taskSource = new MyTaskCompletionSource<FacebookResult<string>>();
        Logger.Log("Start to call FacebookRestHelper.Instance.API");
        FacebookRestHelper.API("/me/friends", null, delegate (FBResult result)
        {
            var t = new FacebookResult<string>();
            if (string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.Text))
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetFriendListSuccess;
                t.Result = result.Text;
            }
            else
            {
                t.NetworkingEvent = NetworkingEvent.FB_GetFriendListFailed;
                t.Error = result.Error;
            }
            taskSource.SetResult(t);
        });
        return taskSource.Task;
    }
}

/// <summary>
/// Receives the page's answers as single string arguments and completes the matching task source on
/// FacebookJavaScriptSdkHelper.Instance. Each handler assumes the corresponding Async call has
/// already stored its source.
/// </summary>
public class FacebookJavaScriptSdkHelperObject : MonoBehaviour
{
    void Awake()
    {
        // Keeps the handler object alive across scene loads, so answers that arrive after a scene
        // change still find it.
        DontDestroyOnLoad(gameObject);
    }

    public void FacebookLoginCallback(string result)
    {
        Logger.LogVerbose("The FacebookLoginCallback is called, result: " + (result == null ? "null" : "received"));
        // An empty or null answer counts as a failed login, not a cancel.
        if (string.IsNullOrEmpty(result))
        {
            FacebookJavaScriptSdkHelper.Instance.loginTaskSource.SetResult(NetworkingEvent.FB_LoginFailed);
            return;
        }
        NetworkingEvent networkingEvent;
        try
        {
            // Any exception from parsing, the expiry conversion or the login listener is caught
            // and becomes FB_LoginFailed, so the task is still completed.
            var dictionary = Json.Deserialize(result) as Dictionary<String, object>;
            if (dictionary != null)
            {
                // A nested error object still counts as an error because getDataValueForKey
                // returns it as serialized JSON rather than empty.
                string error = getDataValueForKey(dictionary, "error");
                string accessToken = getDataValueForKey(dictionary, "accessToken");
                string userId = getDataValueForKey(dictionary, "userID");

                var objValue = getObjectValueForKey(dictionary, "expiresIn");
                double expiresInSeconds = Convert.ToDouble(objValue);
                DateTime expiresAt = DateTime.Now.AddSeconds(expiresInSeconds);
                // Success needs no error text, a token and a user ID; an answer carrying
                // accessToken but no userID fails.
                if (!string.IsNullOrEmpty(error) || string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(userId))
                {
                    networkingEvent = NetworkingEvent.FB_LoginFailed;
                    Logger.LogError("Facebook login failed, token: " + (string.IsNullOrEmpty(accessToken) ? "empty" : "present") + ", userId: " + userId + ", error: " + error);
                }
                else
                {
                    networkingEvent = NetworkingEvent.FB_LoginSuccess;

                    // The listener finishes before the task is completed, so whatever it stores is
                    // in place when awaiting code sees FB_LoginSuccess.
                    if (FacebookJavaScriptSdkHelper.Instance.mOnFacebookLogined != null)
                    {
                        FacebookJavaScriptSdkHelper.Instance.mOnFacebookLogined(userId, accessToken, expiresAt);
                    }
                }
            }
            else
            {
                Logger.Log("Deserialize from result failed in FacebookLoginCallback");
                networkingEvent = NetworkingEvent.FB_LoginFailed;
            }
        }
        catch (Exception e)
        {
            Logger.LogError("Failed in FacebookLoginCallback, exception: " + e);
            networkingEvent = NetworkingEvent.FB_LoginFailed;
        }
        FacebookJavaScriptSdkHelper.Instance.loginTaskSource.SetResult(networkingEvent);
    }

    public void FacebookAppRequestCallback(string result)
    {
        Logger.LogVerbose("The FacebookAppRequestCallback is called, result: " + (result ?? "null"));
        // The raw substring test runs before parsing, so any answer containing cancel anywhere
        // reports FB_InviteFriendCanceled. This includes a cancel flag of true, which the string
        // reader would turn into an empty value.
        if (string.IsNullOrEmpty(result) || result.Contains("cancel"))
        {
            FacebookJavaScriptSdkHelper.Instance.appRequestTaskSource.SetResult(NetworkingEvent.FB_InviteFriendCanceled);
            return;
        }
        var dictionary = Json.Deserialize(result) as Dictionary<String, object>;
        if (dictionary == null)
        {
            FacebookJavaScriptSdkHelper.Instance.appRequestTaskSource.SetResult(NetworkingEvent.FB_InviteFriendFailed);
            return;
        }
        string error = getDataValueForKey(dictionary, "error");
        string cancel = getDataValueForKey(dictionary, "cancel");
        string request = getDataValueForKey(dictionary, "request");
        // Error takes precedence over cancel. An object with neither, such as one carrying only a
        // request ID, counts as success.
        if (!string.IsNullOrEmpty(error))
        {
            FacebookJavaScriptSdkHelper.Instance.appRequestTaskSource.SetResult(NetworkingEvent.FB_InviteFriendFailed);
        }
        else
        {
            if (!string.IsNullOrEmpty(cancel))
            {
                FacebookJavaScriptSdkHelper.Instance.appRequestTaskSource.SetResult(NetworkingEvent.FB_InviteFriendCanceled);
            }
            else
            {
                FacebookJavaScriptSdkHelper.Instance.appRequestTaskSource.SetResult(NetworkingEvent.FB_InviteFriendSuccess);
            }
        }
    }

    public void FacebookFeedCallback(string result)
    {
        Logger.LogVerbose("The FacebookFeedCallback is called, result: " + (result ?? "null"));
        // Here an empty answer means the post was canceled. There is no raw substring test, so
        // cancel is detected only when its value is a string or an object.
        if (string.IsNullOrEmpty(result))
        {
            FacebookJavaScriptSdkHelper.Instance.feedTaskSource.SetResult(NetworkingEvent.FB_PostCanceled);
            return;
        }
        var dictionary = Json.Deserialize(result) as Dictionary<String, object>;
        // Text that does not parse to a JSON object is a failure rather than a cancel.
        if (dictionary == null)
        {
            FacebookJavaScriptSdkHelper.Instance.feedTaskSource.SetResult(NetworkingEvent.FB_PostFailed);
            return;
        }
        string error = getDataValueForKey(dictionary, "error");
        string cancel = getDataValueForKey(dictionary, "cancel");
        string post_id = getDataValueForKey(dictionary, "post_id");
        if (!string.IsNullOrEmpty(error))
        {
            FacebookJavaScriptSdkHelper.Instance.feedTaskSource.SetResult(NetworkingEvent.FB_PostFailed);
        }
        else
        {
            if (!string.IsNullOrEmpty(cancel))
            {
                FacebookJavaScriptSdkHelper.Instance.feedTaskSource.SetResult(NetworkingEvent.FB_PostCanceled);
            }
            else
            {
                FacebookJavaScriptSdkHelper.Instance.feedTaskSource.SetResult(NetworkingEvent.FB_PostSuccess);
            }
        }
    }

    public void FacebookDeepLinkCallback(string result)
    {
        Logger.LogVerbose("The FacebookDeepLinkCallback is called.");
        // Every answer, including null or empty, is reported as FB_GetDeepLinkSuccess with the raw
        // string as Result, so callers must check Result themselves.
        var t = new FacebookResult<string>()
        {
            NetworkingEvent = NetworkingEvent.FB_GetDeepLinkSuccess,
            Result = result,
        };
        FacebookJavaScriptSdkHelper.Instance.deepLinkTaskSource.SetResult(t);
    }

    /// <summary>
    /// Missing keys give empty, nested objects are serialized back to JSON, and strings are
    /// returned as they are. A JSON null is returned as null. Any other type makes the cast throw,
    /// which is caught and gives empty, so a value of 5 returns empty. A null dict also ends in the
    /// catch.
    /// </summary>
    public static string getDataValueForKey(Dictionary<String, object> dict, string key)
    {
        try
        {
            object result;
            if (dict.TryGetValue(key, out result))
            {
                if (result is Dictionary<String, object>)
                {
                    return Json.Serialize(result);
                }
                return (string)result;
            }
            return string.Empty;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns the value untouched, or null when the key is missing, so numeric conversion is left
    /// to the caller.
    /// </summary>
    public static object getObjectValueForKey(Dictionary<String, object> dict, string key)
    {
        try
        {
            object result;
            if (dict.TryGetValue(key, out result))
            {
                return result;
            }
            return null;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
