/*
 * Holds one device entry of a user record (hardware id, push token, platform type) and turns a
 * deserialized JSON device list into such entries.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class ParseUserDeviceObject
{
    public string hwid;
    public string hwtoken;
    public string hwtype;

    public ParseUserDeviceObject(string hwid, string hwtoken, string hwtype)
    {
        this.hwid = hwid;
        this.hwtoken = hwtoken;
        this.hwtype = hwtype;
    }

    /// <summary>
    /// Each element must be a dictionary. Missing keys become empty strings, and non-dictionary
    /// elements are skipped with a warning, so the output can be shorter than the input. A null
    /// list throws on Count.
    /// </summary>
    public static List<ParseUserDeviceObject> getDevices(List<object> result)
    {
        List<ParseUserDeviceObject> devices = new List<ParseUserDeviceObject>();
        for (int i = 0; i < result.Count; ++i)
        {
            Dictionary<string, object> user = result[i] as Dictionary<string, object>;
            if (user != null)
            {
                string hwid = user.ContainsKey("hwid") ? user["hwid"].ToString() : string.Empty;
                string hwtoken = user.ContainsKey("hwtoken") ? user["hwtoken"].ToString() : string.Empty;
                string hwtype = user.ContainsKey("hwtype") ? user["hwtype"].ToString() : string.Empty;

                ParseUserDeviceObject device = new ParseUserDeviceObject(hwid, hwtoken, hwtype);
                devices.Add(device);
            }
            else
            {
                Logger.LogWarning("device should not be null in ParseUserDeviceObject");
            }
        }
        return devices;
    }
}
