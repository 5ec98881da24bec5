/*
 * Keeps one shared user record loaded from the BaasBox ParseUsers collection, lets callers add or
 * update a device in its list, and writes the record back. GetInstanceFromBaasBox must run first:
 * it creates the shared Instance and fills UserData with the first result's fbname, id and
 * devices. AddUpdateDevice and SaveInstanceToBaasbox then work on that same Instance rather than
 * on the object they are called on.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class ParseUserPush
{
    public List<ParseUserDeviceObject> Devices;
    public Dictionary<string, object> UserData;

    /// <summary>
    /// Single shared object; the constructor is private, so only GetInstanceFromBaasBox creates it,
    /// and it is reused across calls.
    /// </summary>
    public static ParseUserPush Instance;

    private ParseUserPush()
    {
        this.Devices = new List<ParseUserDeviceObject>();
    }

    public static ParseUserPush GetInstanceFromBaasBox(string result)
    {
        if (Instance == null)
        {
            Instance = new ParseUserPush();
        }

        // Expects a JSON object with a "data" array. The first element is treated as the user, and
        // its fbname and id keys must exist or the lookups below throw.
        Dictionary<string, object> parseUser = (Dictionary<string, object>)Json.Deserialize(result);
        List<object> parseUserList = (List<object>)parseUser["data"];
        // With an empty data array the method returns null, although Instance has already been
        // created.
        if (parseUserList == null || parseUserList.Count == 0)
        {
            return null;
        }

        Dictionary<string, object> user = (Dictionary<string, object>)((List<object>)parseUser["data"])[0];

        // UserData is rebuilt on each call, so fields from an earlier user do not carry over.
        Instance.UserData = new Dictionary<string, object>();
        Instance.UserData.Add("fbname", user["fbname"]);
        Instance.UserData.Add("id", user["id"]);

        if (user.ContainsKey("devices"))
        {
            Instance.Devices = ParseUserDeviceObject.getDevices((List<object>)user["devices"]);
            Instance.UserData.Add("devices", Instance.Devices);
        }
        else
        {
            user.Add("devices", Instance.Devices);
            Instance.UserData.Add("devices", Instance.Devices);
        }
        
        return Instance;
    }

    public void SaveInstanceToBaasbox()
    {
        if (Instance == null || this.UserData == null)
        {
            return;
        }

        // Reassigning the devices entry makes the saved data carry the current list object,
        // including devices added after loading. The record id is the id field read at load time.
        Instance.UserData["devices"] = Instance.Devices;
        BaasBoxRestHelper.Instance.UpdateRecord("ParseUsers",
            Instance.UserData["id"].ToString(), Instance.UserData, (result) =>
            {
                if (result)
                {
                    Logger.LogVerbose("ParseUser updated successfully to Baasbox");
                }
                else
                {
                    Logger.LogError("ParseUser updated failed to Baasbox");
                }
            });
    }

    /// <summary>
    /// Matches on hwid with ordinal string equality. A match gets the new token and type; otherwise
    /// a new entry is appended, so a hwid added only through this method appears once.
    /// </summary>
    public void AddUpdateDevice(string hwid, string hwtoken, string hwtype)
    {
        bool isExist = false;
        if (Instance.Devices != null && Instance.Devices.Count > 0)
        {
            for (int i = 0; i < Instance.Devices.Count; ++i)
            {
                ParseUserDeviceObject device = Instance.Devices[i];
                if (device.hwid == hwid)
                {
                    device.hwtoken = hwtoken;
                    device.hwtype = hwtype;
                    isExist = true;
                    break;
                }
            }
        }

        if (!isExist)
        {
            ParseUserDeviceObject device = new ParseUserDeviceObject(hwid, hwtoken, hwtype);
            Instance.Devices.Add(device);
        }
    }
}
