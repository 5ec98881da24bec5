/*
 * Registers, updates and deletes device records on a remote backend. CreateUpdateRemoteDevice
 * forwards to the Parse path, which queries by hardware id, reuses the first match or builds a new
 * object, writes only non-empty fields and saves if anything changed. The BaasBox paths build a
 * JSON where string around a quoted value, so they first reject values containing quotes or
 * backslashes. They then query and update, create or delete by the record id taken from the
 * response. The Ex variant instead finds the user by fbid and edits that user's device list
 * through ParseUserPush.
 */
using Facebook.MiniJSON;
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DeviceHelper
{
    /// <summary>
    /// Collection name used by every BaasBox device query, update, create and delete here; the
    /// Parse path uses its own class name.
    /// </summary>
    public static string T_Device = "GA_Device";

    /// <summary>
    /// Field names shared by the Parse object keys and the BaasBox data dictionaries, so both
    /// backends store the same column names.
    /// </summary>
    public static class Columns
    {
        public static string deviceid = "deviceid";
        public static string hwid = "hwid";
        public static string hwtype = "hwtype";
        public static string fbid = "fbid";
        public static string hwtoken = "hwtoken";
        public static string GAVersion = "GAVersion";
    }

    /// <summary>
    /// Returns false when the value contains a single quote, double quote or backslash, since such
    /// a character could end the quoted literal in the where strings built below or break their
    /// JSON. A null value throws, so every caller checks for empty first.
    /// </summary>
    private static bool IsSafeWhereValue(string value)
    {
        return value.IndexOfAny(new char[] { '\'', '"', '\\' }) < 0;
    }

    /// <summary>
    /// Create or update the device id to remote database
    /// </summary>
    public static void CreateUpdateRemoteDevice(string deviceid, string hwid, string hwtoken, string hwtype, string fbid)
    {
        CreateUpdateRemoteDeviceParse(deviceid, hwid, hwtoken, hwtype, fbid);
    }

    /// <summary>
    /// Both hwid and deviceid are required. The query runs asynchronously and all field writes
    /// happen in the continuation, so the method returns before anything is saved.
    /// </summary>
    public static void CreateUpdateRemoteDeviceParse(string deviceid, string hwid, string hwtoken, string hwtype, string fbid)
    {
        ParseObject deviceObject = null;

        if (string.IsNullOrEmpty(hwid) || string.IsNullOrEmpty(deviceid))
        {
            Debug.Log("The device id is not valid!");
            return;
        }

        // Lookup is by hwid only; deviceid is written onto whatever record is found.
        var query = ParseObject.GetQuery("Device").WhereEqualTo(DeviceHelper.Columns.hwid, hwid);
        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.LogError("Device query failed: " + t.Exception);
                return;
            }

            IEnumerable<ParseObject> result = t.Result;
            // MoveNext on a fresh enumerator tests for at least one result without counting; the
            // loop then takes only the first match.
            if (result != null && result.GetEnumerator().MoveNext())
            {
                foreach (ParseObject obj in result)
                {
                    deviceObject = obj;
                    Debug.Log("device: " + deviceObject.ToString());
                    break;
                }
            }
            else
            {
                deviceObject = new ParseObject("Device");
                // A platform default is filled in only for a newly created object; an existing
                // record keeps its stored hwtype unless the caller passes one. Example: an empty
                // hwtype on an Android build gives "Android", and on any platform other than
                // Android or iPhone it gives "Web".
                if (string.IsNullOrEmpty(hwtype))
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        hwtype = "Android";
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        hwtype = "iOS";
                    }
                    else
                    {
                        hwtype = "Web";
                    }
                }
            }

            if (deviceObject == null)
            {
                Debug.Log("the device object is null. exception!");
                return;
            }

            // The app version is written on every call, so an existing record is marked changed
            // whenever its stored version differs.
            deviceObject[DeviceHelper.Columns.GAVersion] = Global.Version.AppVersion;

            // deviceid and hwid were checked at entry, so these two writes always happen. The
            // remaining fields are written only when non-empty, so an empty argument never clears
            // a stored value.
            if (!string.IsNullOrEmpty(deviceid))
            {
                deviceObject[DeviceHelper.Columns.deviceid] = deviceid;
            }

            if (!string.IsNullOrEmpty(hwid))
            {
                deviceObject[DeviceHelper.Columns.hwid] = hwid;
            }

            if (!string.IsNullOrEmpty(hwtoken))
            {
                deviceObject[DeviceHelper.Columns.hwtoken] = hwtoken;
            }

            if (!string.IsNullOrEmpty(hwtype))
            {
                deviceObject[DeviceHelper.Columns.hwtype] = hwtype;
            }

            if (!string.IsNullOrEmpty(fbid))
            {
                deviceObject[DeviceHelper.Columns.fbid] = fbid;
            }

            // Saving only when dirty skips the network call when every field already matched the
            // stored record; the save task's result is not checked here.
            if (deviceObject.IsDirty)
            {
                deviceObject.SaveAsync();
            }
        });
    }

    /// <summary>
    /// Requires both hwid and fbid. fbid is the only value placed in the where string, so it alone
    /// is checked for quote characters.
    /// </summary>
    public static void CreateUpdateRemoteDeviceBaasBoxEx(string hwid, string hwtoken, string hwtype, string fbid)
    {
        if (string.IsNullOrEmpty(hwid) || string.IsNullOrEmpty(fbid))
        {
            Debug.Log("The device id or fbid is not valid!");
            return;
        }

        if (!IsSafeWhereValue(fbid))
        {
            Debug.Log("The device id or fbid is not valid!");
            return;
        }

        // Example: fbid abc gives {"where":"fbname='abc'"}.
        string where = "{\"where\":\"fbname='" + fbid + "'\"}";

        BaasBoxRestHelper.Instance.QueryRecord("ParseUsers",
            where, (result) =>
            {
                // Parses the response into the shared ParseUserPush instance; null means no user
                // matched, and then nothing is saved.
                ParseUserPush user = ParseUserPush.GetInstanceFromBaasBox(result);
                if (user != null)
                {
                    // The device list is changed in memory first, then the whole user data,
                    // including that list, is sent as an update.
                    user.AddUpdateDevice(hwid, hwtoken, hwtype);
                    user.SaveInstanceToBaasbox();
                }
            });
    }

    /// <summary>
    /// Upserts a device record keyed by hwid: query first, then update the found record or create a
    /// new one from the same data dictionary.
    /// </summary>
    public static void CreateUpdateRemoteDeviceBaasBox(string hwid, string hwtoken, string hwtype, string fbid)
    {
        if (string.IsNullOrEmpty(hwid) || !IsSafeWhereValue(hwid))
        {
            Debug.Log("The device id is not valid!");
            return;
        }

        string where = "{\"where\":\"hwid='" + hwid + "'\"}";

        BaasBoxRestHelper.Instance.QueryRecord(T_Device,
            where, (result) =>
            {
                // Built the same way for update and create; an empty hwtoken or fbid is left out
                // of the data.
                Dictionary<string, object> data = new Dictionary<string, object>();

                if (!string.IsNullOrEmpty(hwid))
                {
                    data.Add(DeviceHelper.Columns.hwid, hwid);
                }

                if (!string.IsNullOrEmpty(hwtoken))
                {
                    data.Add(DeviceHelper.Columns.hwtoken, hwtoken);
                }

                // Unlike the Parse path, hwtype is always sent: when empty it defaults to the
                // running platform, even for an existing record.
                if (string.IsNullOrEmpty(hwtype))
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        hwtype = "Android";
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        hwtype = "iOS";
                    }
                    else
                    {
                        hwtype = "Web";
                    }
                }

                data.Add(DeviceHelper.Columns.hwtype, hwtype);

                if (!string.IsNullOrEmpty(fbid))
                {
                    data.Add(DeviceHelper.Columns.fbid, fbid);
                }

                // An empty response, or one containing "[]" (an empty data list), is taken to mean
                // no matching record, which leads to creation.
                if (!string.IsNullOrEmpty(result) && !result.Contains("[]"))
                {
                    // exist the record: update
                    string id = BaasBoxRestHelper.Instance.getRecordId(result);
                    Logger.LogVerbose("Device exist. Start to update Baasbox record. Record id: " + id);
                    BaasBoxRestHelper.Instance.UpdateRecord(T_Device, id, data, (updateResult) =>
                    {
                        if (updateResult)
                        {
                            Logger.LogVerbose("Device updated successfully to Baasbox");
                        }
                        else
                        {
                            Logger.LogError("Device updated failed to Baasbox");
                        }
                    });
                }
                else
                {
                    // not exist: add a new record
                    Logger.LogVerbose("Device not exist. Start to create a new device record on Baasbox");
                    BaasBoxRestHelper.Instance.CreateRecord(T_Device, data, (createResult) =>
                    {
                        if (createResult)
                        {
                            Logger.LogVerbose("Device record created successfully to Baasbox");
                        }
                        else
                        {
                            Logger.LogError("Device created failed to Baasbox");
                        }
                    });
                }
            });
    }

    /// <summary>
    /// Removes the device record whose hwid matches; when the query finds nothing, nothing is
    /// deleted and nothing is logged.
    /// </summary>
    public static void DeleteRemoteDevice(string hwid)
    {
        if (string.IsNullOrEmpty(hwid) || !IsSafeWhereValue(hwid))
        {
            Debug.Log("The device id is not valid!");
            return;
        }

        string where = "{\"where\":\"hwid='" + hwid + "'\"}";

        BaasBoxRestHelper.Instance.QueryRecord(T_Device,
            where, (result) =>
            {
                if (!string.IsNullOrEmpty(result) && !result.Contains("[]"))
                {
                    // getRecordId yields a single id, so if several records share the hwid only
                    // that one is deleted.
                    string id = BaasBoxRestHelper.Instance.getRecordId(result);
                    Logger.LogVerbose("Device exist. Start to delete Baasbox record. Record id: " + id);
                    BaasBoxRestHelper.Instance.DeleteRecord(T_Device, id, (deleteResult) =>
                    {
                        if (deleteResult)
                        {
                            Logger.LogVerbose("Device delete successfully from Baasbox");
                        }
                        else
                        {
                            Logger.LogError("Device delete failed from Baasbox");
                        }
                    });
                }
            });
    }
}
