/*
 * Describes one loadable asset and tracks where it lives and how far its download or load has got.
 * The constructor fixes the name, type and level index, then derives the persistent-storage path,
 * a starting OnDisk or OnServer status and a URL for reading the bundled or stored copy. Setting
 * ResourceRemoteDownloadStatus notifies OnRemoteResourceStatusUpdated. OnAtlasLoaded hands a
 * loaded atlas to one-shot subscribers. Static helpers build the platform-specific URLs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Resource
{
    public delegate void AtlasLoadedDelegate(UIAtlas atlas);

    public event AtlasLoadedDelegate OnAtlasLoadedEvent;

    public enum Status
    {
        Cached,
        OnDisk,
        OnServer,
        InMemory
    }

    public enum RemoteDownloadStatus
    {
        NotStart,
        PreDownload,
        StartDownload,
        Downloading,
        Failed,
        Success
    }

    public enum Type
    {
        Local,
        Remote,
        PreDownload
    }

    /// <summary>
    /// Backing field; starts as NotStart and is reached through the ResourceRemoteDownloadStatus
    /// property.
    /// </summary>
    private RemoteDownloadStatus resourceRemoteDownloadStatus;

    #region Properties

    public string ResourceName
    {
        get;
        private set;
    }

    public string ResourceLocalFilePath
    {
        get;
        private set;
    }

    public string ResourceLocalDownloadUrl
    {
        get;
        private set;
    }

    public string ResourceRemoteDownloadUrl;

    public bool IsMandatoryResourceWhenLoadingLevel
    {
        get;
        private set;
    }

    public bool NeedLoadToMemory = true;
    public Type ResourceType
    {
        get;
        private set;
    }

    public Action<Resource> OnRemoteResourceStatusUpdated;

    public Action<WWW> OnLocalResourceLoaded;

    public int LevelIndex
    {
        get;
        private set;
    }

    public Resource NextResource;

    public Resource PreviousPreDownloadResource;
    public Resource NextPreDownloadResource;

    public WWW ResourceDownloadTask;
    public CoroutineTask PreDownloadTask;

    public UnityEngine.Object[] ResourceContents;

    public Status ResourceStatus;
    public bool IsLoading;

    public bool Loaded;

    public DateTime StartLoadingTime;

    /// <summary>
    /// Must be non-null and non-empty before GetResourceGroupDownloadProgress is called.
    /// </summary>
    public List<Resource> ResourceGroup;

    public UIAtlas Atlas;

    #endregion

    #region Constructor

    public Resource(string resourceName, Type resourceType, int levelIndex, bool isMandatoryResourceWhenLoadingLevel)
    {
        ResourceName = resourceName;
        LevelIndex = levelIndex;
        IsMandatoryResourceWhenLoadingLevel = isMandatoryResourceWhenLoadingLevel;
        resourceRemoteDownloadStatus = RemoteDownloadStatus.NotStart;
        ResourceType = resourceType;

        ResourceLocalFilePath = GetLocalResourcePath(resourceName);
        // Local resources always start as OnDisk. The others count as OnDisk only outside the web
        // player and only when DataAccess finds the name; otherwise they are OnServer.
        ResourceStatus = (ResourceType == Type.Local) || (!Global.IsWebPlayer && DataAccess.Exists(resourceName)) ? Status.OnDisk : Status.OnServer;
        // Always includes the platform folder for Local and PreDownload types.
        ResourceLocalDownloadUrl = GetLocalDownloadUrl(resourceName, resourceType, true);
    }

    #endregion

    public void OnAtlasLoaded(UIAtlas atlas)
    {
        this.Atlas = atlas;
        if (this.OnAtlasLoadedEvent != null)
        {
            this.OnAtlasLoadedEvent(atlas);
            // Subscribers are dropped after firing, so handlers must be re-added before any later
            // atlas load.
            this.OnAtlasLoadedEvent = null;
        }
        Logger.LogVerbose(string.Format("Successfully load UIAtlas [{0}] from local disk, spend time: [{1}]", this.ResourceName, DateTime.Now - this.StartLoadingTime));
    }

    public RemoteDownloadStatus ResourceRemoteDownloadStatus
    {
        get
        {
            return resourceRemoteDownloadStatus;
        }

        set
        {
            // Only real changes are logged, but the listener is notified on every assignment,
            // including the same value.
            if (value != resourceRemoteDownloadStatus)
            {
                Logger.Log(string.Format("Resource: {0}, DownloadStatus: {1}", ResourceName, value));
            }
            resourceRemoteDownloadStatus = value;
            if (OnRemoteResourceStatusUpdated != null)
            {
                OnRemoteResourceStatusUpdated(this);
            }
        }
    }

    public float GetResourceGroupDownloadProgress()
    {
        int finishedResourceCount = ResourceGroup.Count(r => r.IsComplete);
        // Completed members count as whole shares and the active download adds its fraction.
        // Example: 1 of 4 complete with a task at 0.5 gives 0.25 + 0.125 = 0.375.
        var progress = finishedResourceCount == 0 ? 0f : (float)finishedResourceCount / ResourceGroup.Count;
        if (ResourceDownloadTask != null)
        {
            progress += ResourceDownloadTask.progress / ResourceGroup.Count;
        }
        return progress;
    }

    public bool IsComplete;

    #region Static functions

    public static string GetLocalResourcePath(string resourceName)
    {
        // Remote resources are stored in and read from this folder.
        return Application.persistentDataPath + "/" + resourceName;
    }

    /// <param name="resourceName">Resource name</param>
    /// <param name="resourceType">Local or Remote</param>
    /// <param name="withPlatformName">Whether to include the platform folder</param>
    public static string GetLocalDownloadUrl(string resourceName, Type resourceType, bool withPlatformName)
    {
        // Local and PreDownload resources resolve to bundled assets; Remote ones read the stored
        // copy through a file URL.
        if (resourceType == Type.Local || resourceType == Resource.Type.PreDownload)
        {
            return GetLocalDownloadUrl(resourceName, withPlatformName);
        }
        else
        {
            return "file:///" + Application.persistentDataPath + "/" + resourceName;
        }
    }

    public static string GetLocalDownloadUrl(string resourceName, bool withPlatformName)
    {
		string localDownloadUrl;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                var platformName = withPlatformName ? "Android/" : string.Empty;
                localDownloadUrl = string.Format("jar:file://{0}!/assets/{2}{1}", Application.dataPath, resourceName, platformName);
                break;
            case RuntimePlatform.IPhonePlayer:
                platformName = withPlatformName ? "IOS/" : string.Empty;
                localDownloadUrl = string.Format("file:///{0}/Raw/{2}{1}", Application.dataPath, resourceName, platformName);
                break;
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.OSXWebPlayer:
                platformName = withPlatformName ? "Web/" : string.Empty;
                // The web player URL has no file scheme and is resolved relative to the data path.
                localDownloadUrl = string.Format("{0}/StreamingAssets/{2}{1}", Application.dataPath, resourceName, platformName);
                break;
            case RuntimePlatform.WebGLPlayer:
                platformName = withPlatformName ? "WebGL/" : string.Empty;
                localDownloadUrl = string.Format("{0}/StreamingAssets/{2}{1}", Application.dataPath, resourceName, platformName);
                break;
            default:
                platformName = withPlatformName ? "Web/" : string.Empty;
                // Editor and desktop builds use the Web folder with a file URL.
                localDownloadUrl = string.Format("file://{0}/StreamingAssets/{2}{1}", Application.dataPath, resourceName, platformName);
                break;
        }
        Logger.Log("Got local download Url: " + localDownloadUrl);
        return localDownloadUrl;
    }
    #endregion
}
