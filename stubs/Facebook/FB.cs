// Stand-in for the Facebook Unity SDK: FB, FB.Canvas, FBResult, HttpMethod and the SDK's delegates.
// Logs in as the user in FacebookSettings and answers the Graph paths the game asks for from it.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public delegate void FacebookDelegate(FBResult result);

    public delegate void InitDelegate();
}

public class FBResult
{
    public FBResult(WWW www)
    {
        Text = www.text;
        Error = www.error;
    }

    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public sealed class FB
{
    static long lastId = 1000000000000000;

    public static readonly List<FacebookAppRequest> AppRequests = new List<FacebookAppRequest>();
    public static readonly List<FacebookShare> Shares = new List<FacebookShare>();

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; set; }
    public static string UserId { get; set; }
    public static string AccessToken { get; set; }
    public static DateTime AccessTokenExpiresAt { get; set; }

    /// <summary>
    /// Init is ready at once and the callback runs before Init returns, with no app setup, where
    /// the SDK calls back only once its platform has finished initialising.
    /// </summary>
    public static void Init(InitDelegate onInitComplete)
    {
        IsInitialized = true;
        onInitComplete?.Invoke();
    }

    /// <summary>
    /// No login dialog opens and scope is ignored: the user in FacebookSettings.Current is logged
    /// in, or the login is answered as cancelled when CancelLogin is set, before this returns.
    /// </summary>
    public static void LogInWithReadPermissions(string scope, FacebookDelegate callback)
    {
        var s = FacebookSettings.Current;
        if (s.CancelLogin)
        {
            Answer(callback, new Dictionary<string, object> { { "is_logged_in", false }, { "cancelled", true } });
            return;
        }
        UserId = s.Id;
        AccessToken = s.AccessToken;
        AccessTokenExpiresAt = s.Expires;
        IsLoggedIn = true;
        Answer(callback, new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", s.Id }, { "access_token", s.AccessToken },
            { "expiration_timestamp", new DateTimeOffset(s.Expires.ToUniversalTime()).ToUnixTimeSeconds() } });
    }

    public static void LogOut()
    {
        IsLoggedIn = false;
        UserId = string.Empty;
        AccessToken = string.Empty;
        AccessTokenExpiresAt = default(DateTime);
    }

    /// <summary>
    /// Nothing is sent to the Graph API, unlike the SDK: method and formData are ignored, and only
    /// me, the settings' id and the me/ edges built in Me are answered, from the settings, with
    /// fields selected here; any other path gives error 100.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        var s = FacebookSettings.Current;
        if (!IsLoggedIn || string.IsNullOrEmpty(AccessToken))
            GraphError(callback, "An active access token must be used to query information about the current user.", 2500);
        else if (AccessToken != s.AccessToken || s.Expires < DateTime.UtcNow)
            GraphError(callback, "Error validating access token: The session is invalid.", 190);
        else
        {
            var parts = query.Split('?');
            var path = parts[0].Trim('/');
            string fields = null;
            if (parts.Length > 1)
                foreach (var pair in parts[1].Split('&'))
                    if (pair.StartsWith("fields="))
                        fields = Uri.UnescapeDataString(pair.Substring(7));
            var me = Me(s);
            var edge = path.StartsWith("me/") ? path.Substring(3) : null;
            if (path == "me" || path == s.Id)
                Answer(callback, fields == null ? Me(s, false) : Select(me, fields));
            else if (edge != null && me.ContainsKey(edge))
            {
                var answer = fields == null ? (Dictionary<string, object>)me[edge] : Edge(me[edge], fields);
                answer["summary"] = new Dictionary<string, object> { { "total_count", ((List<object>)answer["data"]).Count } };
                Answer(callback, answer);
            }
            else
                GraphError(callback, "Unsupported get request.", 100);
        }
    }

    /// <summary>
    /// No request dialog opens, unlike the SDK: the request is only stored in AppRequests and
    /// answered as sent to every id in to, with filters, excludeIds and maxRecipients ignored.
    /// </summary>
    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
        string data, string title, FacebookDelegate callback)
    {
        if (!IsLoggedIn)
        {
            callback?.Invoke(new FBResult(string.Empty, "User is not logged in."));
            return;
        }
        var request = new FacebookAppRequest { Id = NextId(), Message = message, To = to ?? new string[0], Data = data, Title = title };
        AppRequests.Add(request);
        Debug.Log("FB.AppRequest " + request.Id + " to " + string.Join(",", request.To));
        Answer(callback, new Dictionary<string, object> { { "request", request.Id }, { "to", request.To.ToList<object>() } });
    }

    /// <summary>
    /// No share dialog opens, unlike the SDK: the link is only stored in Shares and answered with a
    /// new post id.
    /// </summary>
    public static void ShareLink(string contentURL, string contentTitle, string contentDescription, string photoURL, FacebookDelegate callback)
    {
        if (!IsLoggedIn)
        {
            callback?.Invoke(new FBResult(string.Empty, "User is not logged in."));
            return;
        }
        var share = new FacebookShare { Id = UserId + "_" + NextId(), Link = contentURL, Title = contentTitle, Description = contentDescription, Picture = photoURL };
        Shares.Add(share);
        Debug.Log("FB.ShareLink " + share.Id + " " + contentURL);
        Answer(callback, new Dictionary<string, object> { { "postId", share.Id } });
    }

    /// <summary>
    /// This always answers with empty text, whether or not the app was opened from a link.
    /// </summary>
    public static void GetDeepLink(FacebookDelegate callback)
    {
        callback?.Invoke(new FBResult(string.Empty));
    }

    public sealed class Canvas
    {
        /// <summary>
        /// No payment dialog opens and nothing is charged, unlike the SDK: every call is answered
        /// as an order the user cancelled.
        /// </summary>
        public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax, string requestId,
            string pricepointId, string testCurrency, FacebookDelegate callback)
        {
            Debug.Log("FB.Canvas.Pay " + product + ": not paid");
            Answer(callback, new Dictionary<string, object> { { "error_code", 1383010 }, { "error_message", "User canceled the order." } });
        }
    }

    static string NextId()
    {
        return (++lastId).ToString();
    }

    static void Answer(FacebookDelegate callback, object json, string error = null)
    {
        callback?.Invoke(new FBResult(Json.Serialize(json), error));
    }

    // An error answer: the Graph error in the text, and the HTTP status in Error, as the SDK gives it.
    static void GraphError(FacebookDelegate callback, string message, int code)
    {
        Answer(callback, new Dictionary<string, object> { { "error", new Dictionary<string, object> {
            { "message", message }, { "type", "OAuthException" }, { "code", code } } } }, "400 Bad Request");
    }

    static Dictionary<string, object> Me(FacebookSettings s, bool withEdges = true)
    {
        var me = new Dictionary<string, object> { { "id", s.Id }, { "name", s.Name } };
        if (s.Email != null)
            me["email"] = s.Email;
        if (s.Gender != null)
            me["gender"] = s.Gender;
        if (withEdges)
        {
            me["friends"] = Data(s.Friends, false);
            me["taggable_friends"] = Data(s.Friends, false);
            me["invitable_friends"] = Data(s.InvitableFriends, true);
        }
        return me;
    }

    static Dictionary<string, object> Data(List<FacebookFriend> friends, bool withPicture)
    {
        return new Dictionary<string, object> { { "data", friends.Select(f =>
        {
            var item = new Dictionary<string, object> { { "id", f.Id }, { "name", f.Name } };
            if (withPicture)
                item["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> {
                    { "is_silhouette", false }, { "url", "https://graph.facebook.com/" + f.Id + "/picture?type=normal" } } } };
            return (object)item;
        }).ToList() } };
    }

    // fields like "id,name,taggable_friends.fields(id)" or "friends{id}"
    static Dictionary<string, object> Select(Dictionary<string, object> source, string fields)
    {
        var result = new Dictionary<string, object>();
        if (source.ContainsKey("id"))
            result["id"] = source["id"];
        int depth = 0, start = 0;
        for (int i = 0; i <= fields.Length; i++)
        {
            if (i < fields.Length && fields[i] != ',')
            {
                depth += "({".IndexOf(fields[i]) >= 0 ? 1 : ")}".IndexOf(fields[i]) >= 0 ? -1 : 0;
                continue;
            }
            if (depth > 0)
                continue;
            var field = fields.Substring(start, i - start).Trim();
            start = i + 1;
            int open = field.IndexOfAny(new[] { '(', '{' });
            var name = open < 0 ? field : field.Substring(0, field.IndexOfAny(new[] { '.', '{' }));
            object value;
            if (source.TryGetValue(name, out value))
                result[name] = open < 0 ? value : Edge(value, field.Substring(open + 1, field.Length - open - 2));
        }
        return result;
    }

    static Dictionary<string, object> Edge(object edge, string fields)
    {
        var data = (List<object>)((Dictionary<string, object>)edge)["data"];
        return new Dictionary<string, object> { { "data", data.Select(item => (object)Select((Dictionary<string, object>)item, fields)).ToList() } };
    }
}
