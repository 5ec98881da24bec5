/*
 * Sends Graph API requests through Unity's WWW inside a coroutine and hands the wrapped response
 * to a callback. API builds the full URL, appends an access token and starts the coroutine through
 * TaskManager. The coroutine sends optional form data as a JSON body.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using LitJson;

public class FacebookRestHelper
{
    private const string facebookGraphPath = "https://graph.facebook.com";

    private static IEnumerator FacebookGraphEnumerator(string url, Dictionary<string, string> data, Action<FBResult> onUpdated)
    {
        byte[] encodingData = null;
        if (data != null)
        {
            var dataDictionary = new Dictionary<string, string>(data);
            var dataValue = JsonMapper.ToJson(dataDictionary);
            encodingData = Encoding.ASCII.GetBytes(dataValue);
        }

        Logger.Log("Start the WWW of FacebookGraphEnumerator");
        var request = new WWW(url, encodingData);
        yield return request;
        Logger.Log("End the WWW of FacebookGraphEnumerator");

        FBResult result = new FBResult(request);
        // Success and failure both call onUpdated with the same FBResult; only the log line
        // differs, so callers must inspect the result.
        if (request.isDone && request.error == null && request.progress == 1)
        {
            Logger.Log(request.text);
            if (onUpdated != null)
            {
                onUpdated(result);
            }
        }
        else
        {
            Logger.LogError(request.error);
            if (onUpdated != null)
            {
                onUpdated(result);
            }
        }
    }

    public static void API(string url, Dictionary<string, string> data, Action<FBResult> onUpdated = null, string accessToken = null)
    {
        Logger.Log("Call FacebookRestHelp.API");
        var fullUrl = url;
        // For example, /me with no explicit token becomes the Graph host plus /me?access_token=
        // and FacebookUserProfile.AccessToken, while a URL that already contains ? gets
        // &access_token= instead.
        if (!url.Contains(facebookGraphPath))
        {
            fullUrl = facebookGraphPath + url;
        }

        if (fullUrl.Contains("?"))
        {
            fullUrl = fullUrl + "&access_token=" + (accessToken ?? FacebookUserProfile.AccessToken);
        }
        else
        {
            fullUrl = fullUrl + "?access_token=" + (accessToken ?? FacebookUserProfile.AccessToken);
        }

        Logger.Log("url: " + url);

        TaskManager.CreateTask(FacebookGraphEnumerator(fullUrl, data, onUpdated)).Start();
    }
}
