/*
 * Generic base for records kept both in a local JSON file and as a remote DataObject. Each
 * subclass names its uploadable members in SetParseObjectKeys, which the base constructor calls.
 * GetDataObject builds a DataObject by serializing the object with LitJson, reading the JSON back
 * with MiniJSON and copying only the listed keys plus UserName; GetUserObject goes the other way
 * by overlaying a DataObject onto a fresh instance's JSON. Save writes the local file, adopts the
 * ObjectId of any remote record with the same UserName, saves remotely and rewrites the file on
 * success.
 */
#region Using Directives

using System;
using System.Linq;
using System.Collections.Generic;

using Facebook.MiniJSON;

using LitJson;

using UnityEngine;

#endregion

public abstract class UserObject<T> where T : UserObject<T>, new()
{
    #region Fields

    /// <summary>
    /// Remote column that holds UserName; GetDataObject writes it, GetUserObject reads it and Save
    /// searches by it.
    /// </summary>
    private const string UserNameKey = "UserName";

    #endregion

    #region Properties

    public string UserName;

    public DateTime UpdatedAt;

    public DateTime CreatedAt;

    public string ObjectId;

    /// <summary>
    /// These names must match member names in this object's LitJson output, or GetDataObject skips
    /// them.
    /// </summary>
    protected string[] ParseObjectKeys;

    #endregion

    #region Methods

    protected UserObject()
    {
        // This virtual call runs the subclass override before the subclass constructor body, so
        // the override must not rely on values that body sets.
        SetParseObjectKeys();

        if (!Global.IsWebPlayer)
        {
            // Off the web player, a missing account name falls back to the device identifier; on
            // the web player, UserName is whatever the account holds, which may be null.
            UserName = LocalUserAccount.GetInstance().username ?? Global.SystemInfo.DeviceUniqueIdentifier;
        }
        else
        {
            UserName = LocalUserAccount.GetInstance().username;
        }
    }

    protected abstract void SetParseObjectKeys();

    public virtual MyTask<bool> Save()
    {
        var taskSource = new MyTaskCompletionSource<bool>();

        // save locally first
        SaveLocally(UserName);

        ParseHelper.GetParseObjectAsync(ToString(), UserNameKey, UserName).ContinueWith(
            t =>
                {
                    // Adopting the found ObjectId makes the DataObject built in SaveAsync carry
                    // that record's id.
                    if (t.Result != null)
                    {
                        ObjectId = t.Result.ObjectId;
                    }

                    SaveAsync().ContinueWith(task =>
                        {
                            if (task.Result)
                            {
                                // The file is rewritten only after a successful remote save; on
                                // failure the copy written before the lookup remains.
                                SaveLocally(UserName);
                                taskSource.SetResult(true);
                            }
                            else
                            {
                                taskSource.SetResult(false);
                            }
                        });
                });

        return taskSource.Task;
    }

    /// <summary>
    /// Does nothing on the web player. Example: userName "u1" on a UserInfo writes
    /// "u1_UserInfo.dat", and any unset timestamps are first filled with the local time so the file
    /// always has them.
    /// </summary>
    public virtual void SaveLocally(string userName)
    {
        if (!Global.IsWebPlayer)
        {
            if (UpdatedAt.Equals(default(DateTime)))
            {
                UpdatedAt = DateTime.Now;
            }

            if (CreatedAt.Equals(default(DateTime)))
            {
                CreatedAt = DateTime.Now;
            }

            var fileName = string.Format("{0}_{1}.dat", userName, GetType().Name);

            // The whole object is serialized, not just ParseObjectKeys, so local-only members such
            // as DynamicInfo.InfoUpdateTime also reach the file.
            var jsonContent = JsonMapper.ToJson(this);

            DataAccess.Write(fileName, jsonContent);
        }
    }

    /// <summary>
    /// Makes a single attempt: the task resolves false on failure, with no retry.
    /// </summary>
    public virtual MyTask<bool> SaveAsync()
    {
        var taskSource = new MyTaskCompletionSource<bool>();

        var className = ToString();

        var dataObject = GetDataObject(this);
        Logger.Log(
            string.Format("Start to save class {0} on Parse! UserName: {1}, Values: {2}", className, 
                this.UserName, JsonMapper.ToJson(this)));

        ParseHelper.SaveParseObjectAsync(dataObject).ContinueWith(task =>
        {
            if (task.IsSuccess)
            {
                Logger.Log(
                    string.Format("Successfully to save class {0} on Parse! UserName: {1}, Values: {2}", 
                    className, this.UserName, JsonMapper.ToJson(this)));
                taskSource.SetResult(true);
            }
            else
            {
                Logger.Log(string.Format("Failed to save UserObject on Parse! ClassName: {0}, UserName: {1}",
                    className, 
                    this.UserName));
                taskSource.SetResult(false);
            }
        });

        return taskSource.Task;
    }


    public virtual MyTask<bool> CreateAsync()
    {
        var taskSource = new MyTaskCompletionSource<bool>();

        var className = ToString();

        var dataObject = GetDataObject(this);

        ParseHelper.SaveParseObjectAsync(dataObject).ContinueWith(task =>
        {
            if (task.IsSuccess)
            {
                Logger.Log(string.Format("Successfully to save class {0} on Parse! UserName: {1}, Values: {2}", 
                    className, this.UserName, JsonMapper.ToJson(this)));
                taskSource.SetResult(true);
            }
            else
            {
                Logger.Log(string.Format("Failed to save UserObject on Parse! ClassName: {0}, UserName: {1}, retry...",
                    className,
                    this.UserName));

                // The failure branch passes a fresh save of the same dataObject to task.Retry.
                task.Retry(() => ParseHelper.SaveParseObjectAsync(dataObject), null, 1f);
            }
        });

        return taskSource.Task;
    }

    /// <summary>
    /// Returns this object unchanged on the web player or when the file is missing or empty;
    /// otherwise it returns a new instance read from the file and leaves this one as it was.
    /// </summary>
    public virtual T Get()
    {
        var retrievedObject = this as T;

        if (!Global.IsWebPlayer)
        {
            var fileName = string.Format("{0}_{1}.dat", UserName, typeof (T).Name);

            Logger.Log("Load file from: " + fileName);

            var content = DataAccess.Read(fileName);

            if (!string.IsNullOrEmpty(content))
            {
                try
                {
                    retrievedObject = JsonMapper.ToObject<T>(content);
                }
                catch (JsonException ex)
                {
                    // A file that fails to parse is deleted, so the next call finds no file and
                    // returns this object instead of failing again.
                    DataAccess.Delete(fileName);

                    Logger.LogError(ex);
                }
            }
        }

        return retrievedObject;
    }

    public static DataObject GetDataObject(UserObject<T> userObject)
    {
        var dataObject = new DataObject(userObject.ToString()) { ObjectId = userObject.ObjectId };

        dataObject[UserNameKey] = userObject.UserName;

        var jsonFormat = JsonMapper.ToJson(userObject);

        var jsonDictionary = Json.Deserialize(jsonFormat) as Dictionary<string, object>;

        // When the JSON does not read back as a dictionary, the returned DataObject holds only
        // UserName.
        if (jsonDictionary == null)
        {
            Logger.Log("Deserialize json from class failed! ClassName: " + userObject);
            return dataObject;
        }

        // Keys missing from the JSON are skipped. Example: with keys "UserFullName" and
        // "GAVersion", the DataObject gets UserName, UserFullName and GAVersion, while members
        // such as ObjectId and CreatedAt are not copied as columns.
        foreach (var g in userObject.ParseObjectKeys)
        {
            if (jsonDictionary.ContainsKey(g))
            {
                // A DateTime value is stored in its string form.
                if (jsonDictionary[g] is DateTime)
                {
                    jsonDictionary[g] = jsonDictionary[g].ToString();
                }

                dataObject[g] = jsonDictionary[g];
            }
        }

        return dataObject;
    }

    /// <summary>
    /// Returns null for a null or empty DataObject. Because it starts from a new T's JSON, absent
    /// columns keep their defaults and columns that T lacks are ignored.
    /// </summary>
    public static T GetUserObject(DataObject dataObject)
    {
        T customInfo = null;

        if (dataObject != null && dataObject.Any())
        {
            customInfo = new T();

            var jsonFormat = JsonMapper.ToJson(customInfo);

            var jsonDictionary = Json.Deserialize(jsonFormat) as Dictionary<string, object>;

            if (jsonDictionary == null)
            {
                Logger.LogError("Deserialize json from class failed! ClassName: " + customInfo);
            }
            else
            {
                // The keys are copied to an array first so the loop does not enumerate the
                // dictionary it is writing to.
                var keys = new string[jsonDictionary.Keys.Count];
                jsonDictionary.Keys.CopyTo(keys, 0);

                foreach (var k in keys)
                {
                    if (dataObject.ContainsKey(k))
                    {
                        jsonDictionary[k] = dataObject[k];
                    }
                }

                try
                {
                    customInfo = JsonMapper.ToObject<T>(Json.Serialize(jsonDictionary));
                }
                catch (Exception error)
                {
                    // If conversion fails, customInfo stays the default new T, and the identity
                    // fields below are still applied.
                    Logger.LogError(error);
                }
            }

            if (dataObject.ContainsKey(UserNameKey))
            {
                customInfo.UserName = dataObject[UserNameKey].ToString();
            }

            // These values come from the DataObject's own properties, so they are set after
            // conversion and override whatever the JSON held.
            customInfo.ObjectId = dataObject.ObjectId;

            if (dataObject.CreatedAt != null)
            {
                customInfo.CreatedAt = dataObject.CreatedAt.Value;
            }

            if (dataObject.UpdatedAt != null)
            {
                customInfo.UpdatedAt = dataObject.UpdatedAt.Value;
            }
        }

        return customInfo;
    }

    #endregion Methods
}
