/*
 * Looks up the client's public IP and location from a public geolocation web service and stores
 * them, with the platform and the device identifier, as a "GA_UserIP" record through
 * BaasBoxRestHelper. The first instance persists across scene loads, and later instances destroy
 * themselves. QueryIP starts the request as a coroutine, which waits for the response before
 * parsing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using System;


public class IPRestHelper : MonoBehaviour
{
    public static IPRestHelper Instance;

    private const string ipPath = "https://freegeoip.net/json/";

    private void Awake()
    {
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

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDestroy()
    {
    }

    public void QueryIP()
    {
        StartCoroutine(IPEnumerator());
    }

    IEnumerator IPEnumerator()
    {
        byte[] encodingData = null;
        Logger.Log("Start the WWW of IPEnumerator");

        // Null post data makes this a GET request.
        WWW getRequest = new WWW(ipPath, encodingData);
        yield return getRequest;

        Logger.Log("End the WWW of IPEnumerator");

        try
        {
            // Only a finished, error-free response is parsed; any other response is dropped
            // without logging.
            if (getRequest.isDone && string.IsNullOrEmpty(getRequest.error) && getRequest.progress == 1)
            {
                Logger.LogVerbose(getRequest.text);
                var resultObject = Json.Deserialize(getRequest.text) as Dictionary<string, object>;
                if (resultObject == null)
                    yield break;

                // The dictionary indexer throws when a key is missing, and the catch below logs
                // that, so a reply missing any of these four keys stores nothing.
                string user_ip = resultObject["ip"] != null ? resultObject["ip"].ToString() : string.Empty;
                string user_country = resultObject["country_name"] != null ? resultObject["country_name"].ToString() : string.Empty;
                string user_region = resultObject["region_name"] != null ? resultObject["region_name"].ToString() : string.Empty;
                string user_city = resultObject["city"] != null ? resultObject["city"].ToString() : string.Empty;

                // An empty ip falls back to the address Unity reports for the local player; of the
                // two assignments, the externalIP one is kept.
                if (user_ip == string.Empty)
                {
                    var player = new NetworkPlayer();
                    user_ip = player.ipAddress;
                    user_ip = player.externalIP;
                }

                var userInfo = new Dictionary<string, object>();
                userInfo.Add("platform", Global.SystemInfo.Platform);
                userInfo.Add("device_id", Global.SystemInfo.DeviceUniqueIdentifier);
                userInfo.Add("user_ip", user_ip);
                userInfo.Add("user_country", user_country);
                userInfo.Add("user_region", user_region);
                userInfo.Add("user_city", user_city);

                // Nothing is recorded when no instance exists.
                if (BaasBoxRestHelper.Instance != null)
                {
                    BaasBoxRestHelper.Instance.CreateRecord("GA_UserIP", userInfo, null);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogError("Exception when getting User IP: " + ex.Message);
        }
    }
}
