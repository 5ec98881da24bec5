/*
 * Reads and writes records in BaasBox document collections over REST. Each public call builds a
 * URL from BaseUrl and passes it to SendRequest, which schedules a coroutine through
 * ExecuteTimer.ExecuteInMainThread. That coroutine sends the request made by
 * RestHelper.NewRestRequest, waits for it, and reports success and the answer text to a callback.
 * Query answers reach the caller as raw JSON, and getRecordId takes the first record's id from
 * one, so a look-up-then-change runs QueryRecord, getRecordId and then UpdateRecord or
 * DeleteRecord.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Records in BaasBox document collections: {BaseUrl}/document/{collection}[/{id}]. Requests are built
/// by RestHelper.NewRestRequest; answers come back as BaasBox JSON {"result":"ok","data":...}.
/// </summary>
public class BaasBoxRestHelper : MonoBehaviour
{
    public static BaasBoxRestHelper Instance;

    public string BaseUrl = "https://baasbox.example";

    void Awake()
    {
        // Only the first instance is kept, and it survives scene loads; any later copy destroys
        // its own game object.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// whereJson is {"where":"field='value'"}; onResult gets the answer text {"data":[...]}, not called on failure.
    /// </summary>
    public void QueryRecord(string collection, string whereJson, Action<string> onResult)
    {
        // Only the text of the where clause goes to the server, escaped into the query string, and
        // the rest of whereJson is ignored.
        string where = (string)JsonMapper.ToObject(whereJson)["where"];
        SendRequest(GetCollectionUrl(collection) + "?where=" + WWW.EscapeURL(where), null, null, (isSucceeded, result) =>
        {
            if (isSucceeded && onResult != null)
            {
                onResult(result);
            }
        });
    }

    public string getRecordId(string resultJson)
    {
        JsonData records = JsonMapper.ToObject(resultJson)["data"];
        // An empty data array gives null, so callers must read null as "no record found".
        return records.Count > 0 ? records[0]["id"].ToString() : null;
    }

    public void CreateRecord(string collection, Dictionary<string, object> data, Action<bool> onDone)
    {
        SendRequest(GetCollectionUrl(collection), data, null, (isSucceeded, result) => OnDone(onDone, isSucceeded));
    }

    public void UpdateRecord(string collection, string id, Dictionary<string, object> data, Action<bool> onDone)
    {
        SendRequest(GetCollectionUrl(collection) + "/" + id, data, "PUT", (isSucceeded, result) => OnDone(onDone, isSucceeded));
    }

    public void DeleteRecord(string collection, string id, Action<bool> onDone)
    {
        SendRequest(GetCollectionUrl(collection) + "/" + id, new Dictionary<string, object>(), "DELETE", (isSucceeded, result) => OnDone(onDone, isSucceeded));
    }

    private string GetCollectionUrl(string collection)
    {
        return BaseUrl + "/document/" + collection;
    }

    private static void OnDone(Action<bool> onDone, bool isSucceeded)
    {
        if (onDone != null)
        {
            onDone(isSucceeded);
        }
    }

    private void SendRequest(string url, object data, string method, Action<bool, string> onAnswered)
    {
        // StartCoroutine is a Unity API that belongs on the main thread, so starting the coroutine
        // is handed to ExecuteTimer instead of being done here.
        ExecuteTimer.ExecuteInMainThread(() =>
        {
            StartCoroutine(SendRequestEnumerator(url, data, method, onAnswered));
        });
    }

    private IEnumerator SendRequestEnumerator(string url, object data, string method, Action<bool, string> onAnswered)
    {
        WWW request = RestHelper.NewRestRequest(url, data, method);
        yield return request;
        bool isSucceeded = request.error == null;
        if (!isSucceeded)
        {
            // The log names the verb: the given method, or else GET when there is no body and POST
            // when there is one, which matches QueryRecord and CreateRecord.
            Logger.LogError((method ?? (data == null ? "GET" : "POST")) + " " + url + ": " + request.error);
        }
        onAnswered(isSucceeded, isSucceeded ? request.text : null);
    }
}
