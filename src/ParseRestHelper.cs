/*
 * Forwards a REST request through one cloud function instead of calling the target address
 * directly. The caller's data, the method and the target address are merged into one JSON body and
 * posted with the app id and REST key headers. CallParseRestAPI starts the coroutine through
 * TaskManager and returns at once, so the outcome arrives later through the callback. The callback
 * receives the response text whether the request succeeded or failed, so callers must check it
 * themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;
using Parse;

public class ParseRestHelper
{
    public static string classURL = "https://api.parse.com/1/classes";
    public static string userURL = "https://api.parse.com/1/users";
    public static string meURL = "https://api.parse.com/1/users/me";

    private const string restApiKey = "YOUR_REST_API_KEY";
    public static ParseRestHelper Instance;
    private static string appId = "YOUR_APPLICATION_ID";

    private static string cloudPath = "https://api.parse.com/1/functions/RestAPI";

    private static IEnumerator ParseRestAPIEnumerator(string url, Dictionary<string, object> data, string method, Action<string> onUpdated = null)
    {
        byte[] encodingData = null;

        if (data != null)
        {
            // Copying leaves the caller's dictionary unchanged, but Add throws if data already
            // holds a RestMethod or RestUrl key.
            Dictionary<string, object> dataDictionary = new Dictionary<string, object>(data);
            dataDictionary.Add("RestMethod", method);
            dataDictionary.Add("RestUrl", url);

            string dataValue = JsonMapper.ToJson(dataDictionary);
            encodingData = Encoding.ASCII.GetBytes(dataValue);
        }
        else
        {
            // With no data, the body carries only the two routing fields.
            Dictionary<string, object> dataDictionary = new Dictionary<string, object>();
            dataDictionary.Add("RestMethod", method);
            dataDictionary.Add("RestUrl", url);

            string dataValue = JsonMapper.ToJson(dataDictionary);
            encodingData = Encoding.ASCII.GetBytes(dataValue);
        }

        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers.Add("X-Parse-Application-Id", appId);
        headers.Add("X-Parse-REST-API-KEY", restApiKey);
        // The indexer is used rather than Add because the form's headers may already hold a
        // Content-Type entry, which Add would reject.
        headers["Content-Type"] = "application/json";

        Logger.Log("Start the WWW of ParseRestAPIEnumerator");
        WWW cloudRequest = new WWW(cloudPath, encodingData, headers);
        yield return cloudRequest;
        Logger.Log("End the WWW of ParseRestAPIEnumerator");

        string result = cloudRequest.text;
        string error = cloudRequest.error;

        // A failure is logged only when its error text is non-empty.
        if (cloudRequest.isDone && cloudRequest.error == null && cloudRequest.progress == 1f)
        {
            Logger.Log("ParseRestAPI answered");
        }
        else if (!string.IsNullOrEmpty(error))
        {
            Logger.LogError(error);
        }

        if (onUpdated != null)
            onUpdated(result);

        // The request is disposed only after its text and error have been read.
        cloudRequest.Dispose();
        cloudRequest = null;
    }

    public static void CallParseRestAPI(string url, Dictionary<string, object> data, string method, Action<string> onUpdated = null)
    {
        Logger.Log("CallParseRestAPI");
        TaskManager.CreateTask(ParseRestAPIEnumerator(url, data, method, onUpdated)).Start();
    }
}
