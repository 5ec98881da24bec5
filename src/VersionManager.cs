/*
 * Decides whether the installed app is out of date and cleans up stale downloaded asset bundles.
 * StartGetAssetBundleVersion and StartGetAppVersion fetch remote values, compare them with
 * Global.Version, set the flags and fire the matching callback. Downloaded bundles are tracked in
 * a local JSON file that maps each bundle name to the bundle version stamped by
 * SaveAssetbundleVersionLocally. CheckAssetBundleVersion compares those stamps with the app's own
 * bundle version.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;

public class AppVersion
{
    public string Version;
    public bool IsMainVersion;
}

public class VersionManager
{
    #region Properties

    /// <summary>
    /// This class only ever sets it to true, by |= or by direct assignment, so once either check
    /// finds an update it stays true.
    /// </summary>
    public static bool IsNeedUpdateApp { get; private set; }

    public static bool IsAssetBundleVersionGot { get; private set; }

    public static bool IsAppVersionGot { get; private set; }

    public static System.Action OnAssetBundleVersionGot;

    public static System.Action OnAppVersionGot;

    public static AppVersion AppVersion { get; private set; }

    #endregion

    public static void RefreshGameForWeb()
    {
        if (Global.IsWebPlayer)
        {
            // ExternalCall invokes the named JavaScript function on the hosting web page.
            UnityEngine.Application.ExternalCall("RefreshGame");
        }
    }

    /// <summary>
    /// Reads and rewrites the whole record; the entry for the name is created or overwritten with
    /// the app's current bundle version.
    /// </summary>
    public static void SaveAssetbundleVersionLocally(string assetbundleName)
    {
        Logger.Log("SaveAssetbundleVersionLocally");
        Dictionary<string, int> downloadedAssetbundleVersionList = GetDownloadedAssetBundleVerionList();
        downloadedAssetbundleVersionList[assetbundleName] = Global.Version.AssetBundleVersion;
        SaveDownloadedAssetBundleVersionListLocally(downloadedAssetbundleVersionList);
    }

    public static void StartGetAssetBundleVersion()
    {
        GetAssetBundleVersionAsync().ContinueWith(t =>
            {
                int assetbundleVersion = t.Result;
                // An update is needed when the remote number is higher, e.g. local 3 against
                // remote 4.
                IsNeedUpdateApp |= Global.Version.AssetBundleVersion < assetbundleVersion;
                IsAssetBundleVersionGot = true;

                if (OnAssetBundleVersionGot != null)
                    OnAssetBundleVersionGot();
            });
    }

    public static void StartGetAppVersion()
    {
        GetAppVersionAsync().ContinueWith(t =>
            {
                // A negative comparison means the local version is older, e.g. local "1.2" against
                // remote "1.10" compares 2 with 10.
                IsNeedUpdateApp |= CompareVersions(Global.Version.AppVersion, t.Result.Version) < 0;
                AppVersion = t.Result;
                IsAppVersionGot = true;

                // Callbacks fire after the flags and the result are stored, so handlers can read
                // them.
                if (OnAppVersionGot != null)
                    OnAppVersionGot();
            });
    }

    public static void CheckAssetBundleVersion()
    {
        Dictionary<string, int> downloadedAssetbundleVersionList = GetDownloadedAssetBundleVerionList();
        if (!downloadedAssetbundleVersionList.Any())
            return;

        // A bundle newer than the app's bundle version means the app itself is behind, and nothing
        // is deleted in that case.
        if (downloadedAssetbundleVersionList.Values.Any(version => version > Global.Version.AssetBundleVersion))
        {
            Logger.Log("Need to update the app version");

            // App version is out-dated
            IsNeedUpdateApp = true;
        }
        else
        {
            // Delete all out-dated assetbundle
            Dictionary<string, int> outdatedAssetbundleVersionList = downloadedAssetbundleVersionList.Where(
                ab => ab.Value < Global.Version.AssetBundleVersion)
                .ToDictionary(ab => ab.Key, ab => ab.Value);

            // The loop walks a separate dictionary, so removing entries from the record inside it
            // is allowed. With app version 3, the record {a:2, b:3} becomes {b:3} and a is
            // deleted; entries equal to the app's version stay.
            Dictionary<string, int> assetbundleList = new Dictionary<string, int>(outdatedAssetbundleVersionList);
            foreach (var item in assetbundleList)
            {
                if (DataAccess.Exists(item.Key))
                {
                    Logger.Log("Delete the assetbundle in local disk due to assetbundle version is old, " +
                               "assetbundle name: " + item.Key + ", version: " + item.Value + ", app assetbundle version: " + Global.Version.AssetBundleVersion);
                    DataAccess.Delete(item.Key);
                }

                // The entry is dropped even when the file no longer exists.
                downloadedAssetbundleVersionList.Remove(item.Key);
            }

            SaveDownloadedAssetBundleVersionListLocally(downloadedAssetbundleVersionList);
        }
    }

    #region Private Methods

    /// <summary>
    /// Compares dotted numbers part by part. Missing parts and parts that fail to parse count as 0,
    /// so "1.2" equals "1.2.0" and an empty string is below "1.0". A null argument throws on Split.
    /// </summary>
    private static int CompareVersions(string a, string b)
    {
        string[] pa = a.Split('.');
        string[] pb = b.Split('.');
        for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
        {
            int va = 0, vb = 0;
            if (i < pa.Length) Int32.TryParse(pa[i], out va);
            if (i < pb.Length) Int32.TryParse(pb[i], out vb);
            if (va != vb) return va.CompareTo(vb);
        }
        return 0;
    }

    private static MyTask<int> GetAssetBundleVersionAsync()
    {
        Logger.Log("GetAssetBundleVersionAsync");
        // The returned task is completed only in the success branch; on failure the query is
        // handed to Retry with a 1f argument.
        var getTask = new MyTaskCompletionSource<int>();

        ParseHelper.GetAssetBundleVersionAsync().ContinueWith(t =>
            {
                if (t.IsSuccess)
                {
                    Logger.LogVerbose("Successfully get assetbundle version: " + t.Result);
                    getTask.SetResult(t.Result);
                }
                else // it is a error, retry query
                {
                    t.Retry(ParseHelper.GetAssetBundleVersionAsync, null, 1f);
                }
            });

        return getTask.Task;
    }

    private static MyTask<AppVersion> GetAppVersionAsync()
    {
        Logger.Log("GetAppVersionAsync");
        MyTaskCompletionSource<AppVersion> getTask = new MyTaskCompletionSource<AppVersion>();

        ParseHelper.GetAppVersionAsync().ContinueWith(t =>
            {
                if (t.IsSuccess)
                {
                    Logger.LogVerbose("Successfully get app version: " + t.Result.Version + ", isMain: " + t.Result.IsMainVersion);
                    getTask.SetResult(t.Result);
                }
                else // it is a error, retry query
                {
                    t.Retry(ParseHelper.GetAppVersionAsync, null, 1f);
                }
            });

        return getTask.Task;
    }

    private static Dictionary<string, int> GetDownloadedAssetBundleVerionList()
    {
        Dictionary<string, int> downloadedAssetbundleVersionList = new Dictionary<string, int>();
        string data = DataAccess.Read("DownloadedAssetBundleVersionList.dat");
        if (!string.IsNullOrEmpty(data))
            downloadedAssetbundleVersionList = JsonMapper.ToObject<Dictionary<string, int>>(data);

        return downloadedAssetbundleVersionList;
    }

    private static void SaveDownloadedAssetBundleVersionListLocally(Dictionary<string, int> downloadedAssetbundleVersionList)
    {
        DataAccess.Write("DownloadedAssetBundleVersionList.dat", JsonMapper.ToJson(downloadedAssetbundleVersionList));
    }

    #endregion
}
