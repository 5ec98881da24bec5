/*
 * Keeps one long-lived registry of Resource objects for asset bundles and drives their loading
 * from local URLs, from remote servers, and through a pre-download chain on the web player,
 * optionally loading the prefabs inside into memory as UIAtlas and other objects. Loads reach the
 * coroutines by three routes: a FIFO queue advanced by Update, NextResource links followed when a
 * load finishes, and remote status flags that Update turns into downloads. Failed loads go into a
 * retry list that a one-second monitor restarts, with at most ten in flight. Successful loads are
 * noted in a session list of cached names, saved to disk on non-web platforms, and reported to a
 * backend record per bundle.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Threading;

using Parse;
using System.Threading.Tasks;

/// <summary>
/// Resources manager.
/// </summary>
public class ResourcesManager : MonoBehaviour
{
	/// <summary>
	/// Singleton assigned in Awake; a later copy destroys its own GameObject, so static callers
	/// reach the first surviving instance.
	/// </summary>
	public static ResourcesManager Instance;

	/// <summary>
	/// List to store all UIAtlas resources.
	/// </summary>
	private List<Resource> mResourceList;

	/// <summary>
	/// Resources waiting for loading queue.
	/// </summary>
	private Queue<Resource> mResourcesLoadingQueue;

	/// <summary>
	/// List for retrying load resources when last time loading resource failed.
	/// </summary>
	private List<Resource> mRetryResourceList;

	/// <summary>
	/// List for recording the resources for predownload compontent.
	/// </summary>
	private List<Resource> mPreDownloadResourceList;

	/// <summary>
	/// List for recording the resources which have been cached in local disk.
	/// </summary>
	private List<string> mCachedResourceNameList;

	/// <summary>
	/// Bundle names whose end-of-load record the backend accepted; once a name is here,
	/// UpdateAssetBundleRecord skips both the start and the end record for it.
	/// </summary>
	private List<string> mAssetBundleRecordUpdatedList;

	/// <summary>
	/// Cap on retry loads in flight at once, read by ResourcesRetryMonitor;
	/// GetPreDownloadResourceNameList also uses its value, 10, as the number of NoWin bundles.
	/// </summary>
	private const int mRetryResourceMaxCount = 10;

    /// <summary>
    /// The first instance registers itself and survives scene changes; any later instance removes
    /// its whole GameObject, not just this component.
    /// </summary>
    void Awake()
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

    /// <summary>
    /// The collections are created here rather than in Awake, so Update's null check covers frames
    /// before Start runs; they must exist before PreDownloadResources fills
    /// mPreDownloadResourceList.
    /// </summary>
    void Start ()
	{
		mResourceList = new List<Resource> ();
		mRetryResourceList = new List<Resource> ();
		mResourcesLoadingQueue = new Queue<Resource> ();
		mAssetBundleRecordUpdatedList = new List<string>();
		mPreDownloadResourceList = new List<Resource> ();
		mCachedResourceNameList = new List<string>();

		// Only the web player starts the pre-download chain at startup.
		if (Global.IsWebPlayer) {
			Logger.LogVerbose ("Start pre download resources...");
			PreDownloadResources (GetPreDownloadResourceNameList());
		}

		// The retry monitor is started once and polls once a second for the manager's lifetime.
		new CoroutineTask(ResourcesRetryCoroutine(), true);

		VersionManager.StartGetAppVersion();
		VersionManager.StartGetAssetBundleVersion();
		VersionManager.CheckAssetBundleVersion();

		// Low priority makes Unity spend less time per frame on background loading such as
		// LoadAssetAsync, so frames stay smooth while those loads finish later.
		Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.Low;
	}

	void Update ()
	{
		// Nothing registered means no queue or status work; this also guards frames before Start
		// has created the list.
		if (mResourceList == null || mResourceList.Count == 0) {
			return;
		}

		// The queue is advanced before the status pass, so a head started here is already marked
		// IsLoading when later code checks it.
		LoadResourceInQueue ();

		foreach (Resource resource in mResourceList) {
			// GetDownloadUri and GetDownloadUriAsync only set StartDownload; switching to
			// Downloading before the call keeps the next frame from starting the same download a
			// second time.
			if (resource.ResourceRemoteDownloadStatus == Resource.RemoteDownloadStatus.StartDownload) {
				resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Downloading;
				DownloadResourceFromRemoteServer (resource);
			} else if (resource.ResourceRemoteDownloadStatus == Resource.RemoteDownloadStatus.Failed) {
				// Resetting Failed to NotStart lets a later LoadResourceAnsyc or URL lookup
				// request the resource again instead of leaving it stuck.
				resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.NotStart;
			}
		}
	}

	IEnumerator ResourcesRetryCoroutine ()
	{
		Logger.Log ("Start resources retry monitor");

		// The loop has no exit; it ends only when its CoroutineTask or this object stops.
		while (true) {
			ResourcesRetryMonitor ();
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Pre download resources by specified name list.
	/// </summary>
	/// <param name="resourceNameList">Resource name list.</param>
	private void PreDownloadResources (List<string> resourceNameList)
	{
		foreach (string resourceName in resourceNameList) {
			// Each name becomes prefix + name + ".assetbundle", for example "Level1Bg" turns into
			// prefix + "Level1Bg.assetbundle", and is registered as Type.PreDownload so a later
			// real request can replace it.
			mPreDownloadResourceList.Add (AddOrGetResource (Constants.GetPlatformPrefix () + resourceName + ".assetbundle", Resource.Type.PreDownload));
		}

		// The argument is a List<Resource>, so overload resolution picks the public overload, not
		// this method; it links the chain and starts its first download.
		PreDownloadResources (mPreDownloadResourceList);
	}

	/// <summary>
	/// Gets the pre download resource name list.
	/// </summary>
	/// <returns>The pre download resource name list.</returns>
	private List<string> GetPreDownloadResourceNameList ()
	{
		// The order of this list is the download order of the chain, because each successful
		// pre-download starts the next one; 65 names in total.
		List<string> resourceNameList = new List<string>() {
			"Level1Bg",
			"Level1WheelIcons",
			"Level1Greetings",
			"Level1Animation",
			"Level1IconsAnimation",
			"Level1IconsExtendsAnimation"
		};

		// Each loop adds names numbered 1 through its bound inclusive, for example SmallWin1 to
		// SmallWin7.
		for (int i = 1; i <= 7; i++) {
			resourceNameList.Add ("SmallWin" + i);
		}

		for (int i = 1; i <= mRetryResourceMaxCount; i++) {
			resourceNameList.Add ("NoWin" + i);
		}

		for (int i = 1; i <= 7; i++) {
			resourceNameList.Add ("NormalWin" + i);
		}

		for (int i = 1; i <= 8; i++) {
			resourceNameList.Add ("BigWin" + i);
		}

		for (int i = 1; i <= 7; i++) {
			resourceNameList.Add ("HugeWin" + i);
		}

		resourceNameList.Add ("StrikeBack_BigDog");
		resourceNameList.Add ("StrikeBack_DuctTape");
		resourceNameList.Add ("StrikeBack_Ketchup");
		resourceNameList.Add ("StrikeBack_Spank");
		resourceNameList.Add ("StrikeBack_WaterBucket");
		resourceNameList.Add ("KingRandomRun");
		resourceNameList.Add ("IdleLoop");
		resourceNameList.Add ("CatchBall");
		resourceNameList.Add ("CatchTreat");
		resourceNameList.Add ("ChaseTail");
		resourceNameList.Add ("EattingHappy");
		resourceNameList.Add ("FillBowl");
		resourceNameList.Add ("RootToRoot");
		resourceNameList.Add ("Happy");
		resourceNameList.Add ("Sad");
		resourceNameList.Add ("ShakeHand");
		resourceNameList.Add ("Jump");
		resourceNameList.Add ("Hungry");
		resourceNameList.Add ("Starving");
		resourceNameList.Add ("VeryHungry");

		Logger.Log ("PreDownloadResourceNameList:\n" + string.Join ("\n", resourceNameList.ToArray ()));

		return resourceNameList;
	}

	private void ResourcesRetryMonitor ()
	{
		if (!mRetryResourceList.Any ()) {
			return;
		}

		// Example: 12 entries with 3 still loading give retryCount 7, so up to 7 idle ones restart
		// this tick and loads in flight stay at 10. If more than 10 are loading, Take gets a
		// negative count and yields nothing.
		int loadingCount = mRetryResourceList.Count (r => r.IsLoading);
		int retryCount = mRetryResourceMaxCount - loadingCount;
		IEnumerable<Resource> resourceToRetry = mRetryResourceList.Where (r => !r.IsLoading).Take (retryCount);

		if (resourceToRetry.Any ()) {
			// The query is lazy and filters on IsLoading, which each start sets to true; copying
			// it first fixes the set of resources this tick retries.
			List<Resource> retryResources = new List<Resource> (resourceToRetry);
			foreach (Resource resource in retryResources) {
				Logger.Log ("Retry loading resource: " + resource.ResourceName);
				// Dispatch follows the resource's type; resources of any other type stay in the
				// list without being restarted.
				if (resource.ResourceType == Resource.Type.Remote) {
					DownloadResourceFromRemoteServer (resource);
				} else if (resource.ResourceType == Resource.Type.Local) {
					DownloadResourceFromLocalDisk (resource);
				} else if (resource.ResourceType == Resource.Type.PreDownload) {
					PreDownloadResource (resource);
				}
			}
		}
	}

	private void LoadResourceInQueue ()
	{
		// The queue is also written by LoadAtlasInQueue, so reads and writes take the same lock.
		lock (mResourcesLoadingQueue) {
			if (mResourcesLoadingQueue.Any ()) {
				// Only the head is ever loading; entries behind it wait until it reports Loaded.
				Resource resource = mResourcesLoadingQueue.Peek ();

				if (resource.Loaded) {
					Logger.Log ("First resource finish loaded");
					mResourcesLoadingQueue.Dequeue ();

					// The next head is started in the same frame the old one leaves, so the queue
					// does not idle for a frame.
					if (mResourcesLoadingQueue.Any ()) {
						Resource nextResource = mResourcesLoadingQueue.Peek ();

						Logger.Log ("Start to load next resource in queue, resource name: " + nextResource.ResourceName);
						DownloadResourceFromLocalDisk (nextResource);
					}
				} else if (!resource.IsLoading) {
					Logger.Log ("First resource is in loading");
					DownloadResourceFromLocalDisk(resource);
				}
			}
		}
	}

	
	/// <summary>
	/// Adds or gets a resourece to resource list for pre-download, if the resource do not exist in resource list, this
	/// method will return a new created resource and added to resource list.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="resourceName">Resource name.</param>
	public Resource AddOrGetResource (string resourceName, Resource.Type resourceType = Resource.Type.Local, int levelIndex = 0, bool isMandatoryResourceWhenLoadingLevel = false)
	{
		// Lookup is by exact name, so callers must pass the full prefixed name with the
		// ".assetbundle" suffix.
		Resource resource = GetResource (resourceName);
		if (resource == null) {
			resource = new Resource (resourceName, resourceType, levelIndex, isMandatoryResourceWhenLoadingLevel);
			mResourceList.Add (resource);
		} else {
			// A resource known only as a pre-download is replaced by a fresh object with the
			// requested type, level and mandatory flag at the same index; carrying over
			// PreDownloadTask lets StopPreDownloadResource still stop the running chain step.
			if (resource.ResourceType == Resource.Type.PreDownload) {
				CoroutineTask task = resource.PreDownloadTask;
				int index = mResourceList.IndexOf(resource);

				resource = new Resource (resourceName, resourceType, levelIndex, isMandatoryResourceWhenLoadingLevel);
				resource.PreDownloadTask = task;
				mResourceList [index] = resource;
			}
		}

		// An existing non-PreDownload resource is returned unchanged, so the type, level and
		// mandatory arguments are ignored for it.
		return resource;
	}

	/// <summary>
	/// Gets a resource from resource list.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="resourceName">Resource name.</param>
	public Resource GetResource (string resourceName)
	{
		// Case-sensitive ordinal match; the first entry with the name wins.
		return mResourceList.FirstOrDefault (r => r.ResourceName.Equals (resourceName));
	}

	/// <summary>
	/// Checks if all mandatory resources have been loaded.
	/// </summary>
	/// <returns><c>true</c>, if all mandatory resources loaded was ised, <c>false</c> otherwise.</returns>
	public bool IsAllMandatoryResourcesLoaded ()
	{
		// With an empty list or no mandatory entries the result is true.
		bool isLoaded = true;
		foreach (Resource resource in mResourceList) {
			if (resource.IsMandatoryResourceWhenLoadingLevel && !resource.Loaded) {
				isLoaded = false;
				break;
			}
		}

		return isLoaded;
	}
	
	/// <summary>
	/// Gets the mandatory resources progress.
	/// </summary>
	/// <returns>The mandatory resources progress.</returns>
	public float GetMandatoryResourcesLoadingProgress ()
	{
		float downloadProgresss = 0f;
		// Progress comes from the first mandatory resource that is loading; the result is 0 both
		// before any mandatory load starts and after all have finished.
		Resource resource = mResourceList.FirstOrDefault (r => r.IsMandatoryResourceWhenLoadingLevel && r.IsLoading);
		if (resource != null) {
			downloadProgresss = resource.GetResourceGroupDownloadProgress ();
		}

		return downloadProgresss;
	}

	/// <summary>
	/// Checks if resource exist in local disk.
	/// <returns><c>true</c> if local resource exist, otherwise <c>false</c>.</returns>
	/// </summary>
	/// <param name="resourceName">Resource name.</param>
	public static bool CheckResourceLocally (string resourceName)
	{
		return DataAccess.Exists (resourceName);
	}

	/// <summary>
	/// Gets the level main resource names.
	/// </summary>
	/// <returns>The level resource name.</returns>
	/// <param name="episodeIndex">Episode index.</param>
	public static string[] GetLevelMainResourceNames (int episodeIndex)
	{
		// Each template takes episodeIndex as format argument 0; these names carry no platform
		// prefix, unlike the names used by the atlas methods.
		List<string> resourceNameList = new List<string>()
		{
			string.Format (Constants.Resource.LevelBg + ".assetbundle", episodeIndex),
			string.Format (Constants.Resource.LevelWheelIcons + ".assetbundle", episodeIndex),
			string.Format (Constants.Resource.LevelGreetings + ".assetbundle", episodeIndex),
			string.Format (Constants.Resource.LevelAnimation + ".assetbundle", episodeIndex),
			string.Format (Constants.Resource.LevelIconAnimation + ".assetbundle", episodeIndex)
		};
		// Episode 1 yields five names, every other episode six.
		if (episodeIndex != 1) {
			resourceNameList.Add (string.Format (Constants.Resource.LevelIconExtendsAnimation + ".assetbundle", episodeIndex));
		}
		return resourceNameList.ToArray ();
	}

	/// <summary>
	/// Checks if all level resources downloaded.
	/// </summary>
	/// <returns><c>true</c> if all level resources downloaded, otherwise <c>false</c>.</returns>
	/// <param name="episodeIndex">Episode index.</param>
	public static bool CheckIfAllLevelResourcesDownloaded (int episodeIndex)
	{
		string[] resourceNameList = GetLevelMainResourceNames (episodeIndex);
		bool result = true;
		foreach (string resourceName in resourceNameList) {
			// The compound &= evaluates every check without short-circuiting; a single missing
			// file makes the result false.
			result &= CheckResourceLocally (resourceName);
		}

		return result;
	}

	/// <summary>
	/// Load UIAtlas in queue, the loading work is processed in sequence.
	/// </summary>
	/// <param name="atlasName">Atlas name.</param>
	/// <param name="isMandatory">If set to <c>true</c> the specified atlas is mandatory.</param>
	public MyTask<UIAtlas> LoadAtlasInQueue (string atlasName, bool isMandatory = false)
	{
		// Loading is started later by Update through LoadResourceInQueue, not by this call; the
		// task completes when the resource raises OnAtlasLoadedEvent.
		var tcs = new MyTaskCompletionSource<UIAtlas>();

		// A null or empty name completes the task at once with a null atlas.
		if (string.IsNullOrEmpty(atlasName)) {
			tcs.SetResult(null);
		    return tcs.Task;
		}

		string resourceName = Constants.GetPlatformPrefix () + atlasName + ".assetbundle";
		Resource resource = AddOrGetResource (resourceName, Resource.Type.Local, 0, isMandatory);
		// The handler is added even if the atlas is already present, in which case it waits for
		// the next time the event is raised.
		resource.OnAtlasLoadedEvent += tcs.SetResult;

		lock (mResourcesLoadingQueue) {
			mResourcesLoadingQueue.Enqueue (resource);
		}

		return tcs.Task;
	}

	/// <summary>
	///   Load UIAtlases down in queue, these UIAtlases will be downloaded in sequence. It make sense to load
	///   small UIAtlas first.
	/// </summary>
	/// <param name="resourceList">List of resource which contains UIAtlas.</param>
	public void LoadAtlasInQueue (List<Resource> resourceList)
	{
		if (resourceList == null || !resourceList.Any ()) {
			return;
		}

		Resource resource = resourceList.FirstOrDefault();
		if (resource == null) {
			return;
		}

		// Links each element to the following one, e.g. [A, B, C] gives A→B and B→C; a one-element
		// list gets no links.
		for (int i = 0; i < resourceList.Count - 1; i++) {
			resourceList[i].NextResource = resourceList[i + 1];
		} 

		// Only the head is started; each finished load calls LoadNextResource, which walks the
		// links. A Remote resource already saved to disk is read locally.
		if (resource.ResourceType != Resource.Type.Remote || resource.ResourceStatus == Resource.Status.OnDisk) {
			DownloadResourceFromLocalDisk (resource);
		} else {
			DownloadResourceFromRemoteServer (resource);
		}
	}

	/// <summary>
	/// Pre download resources in queue.
	/// </summary>
	/// <param name="preDownloadResourceList">Pre download resource list.</param>
	public void PreDownloadResources (List<Resource> preDownloadResourceList)
	{
		// An empty list means nothing starts.
		if (!preDownloadResourceList.Any ()) {
			return;
		}

		Logger.LogVerbose ("Start PreDownloadResources");

		// The links are built on the manager's own pre-download list, while the download starts
		// from the argument's first element.
		SetPreDownloadResourceSequence (mPreDownloadResourceList);
		PreDownloadResource (preDownloadResourceList [0]);
	}

	/// <summary>
	/// Determines whether resource is cached (cached in local disk) .
	/// </summary>
	/// <returns><c>true</c> if this resource is local; otherwise, <c>false</c>.</returns>
	/// <param name="resourceName">Resource name.</param>
	public bool IsResourceCached (string resourceName)
	{
		// Names without the prefix are prefixed first, so "X.assetbundle" and prefix +
		// "X.assetbundle" match the same entry.
		string platformPrefix = Constants.GetPlatformPrefix ();
		if (!resourceName.StartsWith (platformPrefix)) {
			resourceName = platformPrefix + resourceName;
		}

		// The list holds names loaded successfully in this session, from pre-download, local or
		// remote loads; it is not a disk check.
		return mCachedResourceNameList.Contains(resourceName);
	}

	/// <summary>
	/// Sets the pre download resource sequence.
	/// </summary>
	/// <param name="preDownloadResourceList">pre download resource list.</param>
	private void SetPreDownloadResourceSequence (List<Resource> preDownloadResourceList)
	{
		Logger.Log ("SetPreDownloadResourceSequence");

		// Builds a two-way chain, e.g. [A, B, C] gives A.Next=B, B.Prev=A, B.Next=C, C.Prev=B; the
		// first element's previous and the last element's next are not written.
		for (int i = 0; i < preDownloadResourceList.Count; i++) {
			if (i >= 1) {
				preDownloadResourceList [i].PreviousPreDownloadResource = preDownloadResourceList [i - 1];
			}
			
			if (i < preDownloadResourceList.Count - 1) {
				preDownloadResourceList [i].NextPreDownloadResource = preDownloadResourceList [i + 1];
			}
		}
	}

	/// <summary>
	/// Pre download resource.
	/// </summary>
	/// <param name="resource">Resource.</param>
	private void PreDownloadResource(Resource resource)
	{
		// IsLoading is set before the coroutine starts so the retry monitor skips this resource
		// while it runs.
		resource.IsLoading = true;
		resource.PreDownloadTask = new CoroutineTask(PreDownloadResourcesCoroutine(resource), true);
	}

	/// <summary>
	/// Pres the download resources coroutine.
	/// </summary>
	/// <returns>The download resources coroutine.</returns>
	/// <param name="resource">Resource.</param>
	private IEnumerator PreDownloadResourcesCoroutine (Resource resource)
	{
		Logger.Log (string.Format ("Start to pre download remote resource: {0}, download Url: {1}", resource.ResourceName, resource.ResourceLocalDownloadUrl));

		WWW downloadTask = new WWW (resource.ResourceLocalDownloadUrl);
		resource.ResourceDownloadTask = downloadTask;

		yield return downloadTask;

		// Cleared before the result check so a failed resource counts as idle for the retry
		// monitor.
		resource.IsLoading = false;

		// Success requires a finished request with no error, a readable bundle and full progress.
		if (downloadTask.isDone && downloadTask.error == null && downloadTask.assetBundle != null && downloadTask.progress == 1f) {
			Logger.LogVerbose (string.Format ("Successfully to pre download remote resource {0}", resource.ResourceName));
			resource.ResourceStatus = Resource.Status.OnDisk;

			AddResourceToCachedList(resource.ResourceName);

			// Unload(true) frees the bundle and anything loaded from it; the download only warms
			// the resource and keeps no contents.
			downloadTask.assetBundle.Unload (true);
			RemoveResourceFromRetryList (resource);

			// The link is cleared only on success, so after a failure a later successful retry
			// resumes the chain from this resource.
			if (resource.NextPreDownloadResource != null) {
				PreDownloadResource (resource.NextPreDownloadResource);
				resource.NextPreDownloadResource = null;
			}
		} else {
			Logger.LogWarning (string.Format ("Failed to pre download remote reource '{0}', error: {1}", resource.ResourceName, downloadTask.error ?? string.Empty));
			AddResourceToRetryList (resource);
		}

		// Runs on both paths, so the WWW and the task handles are released even after a failure.
		downloadTask.Dispose ();
		resource.ResourceDownloadTask = null;
		resource.PreDownloadTask = null;
	}

	/// <summary>
	/// Stops the pre download resource.
	/// </summary>
	/// <param name="resource">Resource.</param>
	private void StopPreDownloadResource (Resource resource)
	{
		Logger.Log ("StopPreDownloadResource, resource name: " + resource.ResourceName);
		// Stops the coroutine only if it is still running; a finished step needs no stop.
		if (resource.PreDownloadTask != null && resource.PreDownloadTask.Running) {
			resource.PreDownloadTask.Stop ();
		}

		lock (mPreDownloadResourceList) {
			// Removal is by name because AddOrGetResource may have replaced the object in
			// mResourceList; the chain is then relinked without it.
			mPreDownloadResourceList.RemoveAll (r => r.ResourceName.Equals(resource.ResourceName));
			SetPreDownloadResourceSequence (mPreDownloadResourceList);
		}
	}

	/// <summary>
	/// Load UIAtlas asynctronously.
	/// </summary>
	/// <param name="atlasName">Atlas name.</param>
	/// <param name="isMandatory">If set to <c>true</c> the specified atlas is mandatory.</param>
	public MyTask<UIAtlas> LoadAtlasAsync(string atlasName, bool isMandatory = false)
	{
		MyTaskCompletionSource<UIAtlas> tcs = new MyTaskCompletionSource<UIAtlas> ();

		if (string.IsNullOrEmpty(atlasName)) {
			tcs.SetResult(null);
			return tcs.Task;
		}

		string resourceName = Constants.GetPlatformPrefix () + atlasName + ".assetbundle";

		Resource.Type resourceType;
		// An existing file gives Type.Remote, a missing one Type.Local; the type only matters when
		// a new Resource is created or a PreDownload entry replaced, and later for retries and
		// LoadNextResource.
		if (DataAccess.Exists(resourceName)) {
			resourceType = Resource.Type.Remote;
		} else {
			resourceType = Resource.Type.Local;
		}

		Resource resource = AddOrGetResource (resourceName, resourceType, 0, isMandatory);

		// An atlas already loaded completes the task at once.
		if (resource.Atlas != null) {
			tcs.SetResult(resource.Atlas);
		} else {
			resource.OnAtlasLoadedEvent += tcs.SetResult;
			// If a load is already running, the handler just waits for it; otherwise contents are
			// forced into memory so LoadResourceContentsToCache raises the atlas event.
			if (!resource.IsLoading) {
				resource.NeedLoadToMemory = true;
				DownloadResourceFromLocalDisk (resource);
			}
		}

		return tcs.Task;
	}

	/// <summary>
	/// Gets the UI atlas.
	/// </summary>
	/// <returns>The UI atlas.</returns>
	/// <param name="atlasName">Atlas name.</param>
	public UIAtlas GetUIAtlas (string atlasName)
	{
		UIAtlas atlas = GetUIAtlasFromResource (atlasName);

		if (atlas == null) {
			Logger.LogWarning (string.Format ("Atlas {0} has not been loaded", atlasName));
		}
		
		return atlas;
	}
	
	/// <summary>
	/// Gets UIAtlas from resource.
	/// </summary>
	/// <returns>The UI atlas from resource.</returns>
	/// <param name="atlasName">Atlas name.</param>
	public UIAtlas GetUIAtlasFromResource (string atlasName)
	{
		if (string.IsNullOrEmpty(atlasName)) {
			return null;
		}

		UIAtlas atlas = null;
		Resource resource = GetResource (Constants.GetPlatformPrefix () + atlasName + ".assetbundle");

		if (resource != null && resource.ResourceContents != null && resource.ResourceContents.Any ()) {
			// The atlas is reassigned for each GameObject, so the result is the UIAtlas of the
			// last GameObject in the contents.
			foreach (UnityEngine.Object t in resource.ResourceContents) {
				GameObject newGo = t as GameObject;
				if (newGo != null) {
					atlas = newGo.GetComponent<UIAtlas> ();
				}
			}
		}
		
		return atlas;
	}

	/// <summary>
	/// Gets the UI atlas when loaded.
	/// </summary>
	/// <returns>The UI atlas when loaded.</returns>
	/// <param name="atlasName">Atlas name.</param>
	public MyTask<UIAtlas> GetUIAtlasWhenLoaded (string atlasName)
	{
		var tcs = new MyTaskCompletionSource<UIAtlas> ();

		UIAtlas atlas = GetUIAtlasFromResource (atlasName);

		// With no registered resource the returned task has no handler and stays pending.
		if (atlas == null) {
			Resource resource = GetResource(Constants.GetPlatformPrefix () + atlasName + ".assetbundle");
			if (resource != null) {
				resource.OnAtlasLoadedEvent += tcs.SetResult;
			}
		} else {
			tcs.SetResult(atlas);
		}

		return tcs.Task;
	}

	/// <summary>
	/// Unloads the atlas material.
	/// </summary>
	/// <param name="resource">Resource.</param>
	private void UnloadAtlasMaterial (Resource resource)
	{
		if (resource.ResourceContents != null) {
			foreach (UnityEngine.Object t in resource.ResourceContents) {
				GameObject gameObject = t as GameObject;
				if (gameObject != null) {
					UIAtlas atlas = gameObject.GetComponent<UIAtlas> ();
					if (atlas != null) {
						// The texture is unloaded and the material references cleared before
						// destroying the object, so nothing else holds them.
						Resources.UnloadAsset (atlas.spriteMaterial.mainTexture);
						atlas.spriteMaterial.mainTexture = null;
						atlas.spriteMaterial = null;
					}
				}

				// allowDestroyingAssets is true because these objects come from a bundle, not from
				// scene instances.
				DestroyImmediate (gameObject, true);
			}

			// Clearing the contents makes a second call on the same resource do nothing.
			resource.ResourceContents = null;
		}
	}

	/// <summary>
	/// Unloads the atlas.
	/// </summary>
	/// <param name="atlasName">Atlas name.</param>
	public void UnloadAtlas (string atlasName)
	{
		if (string.IsNullOrEmpty(atlasName)) {
			return;
		}

		Resource resource = GetResource (Constants.GetPlatformPrefix () + atlasName + ".assetbundle");
		if (resource != null) {
			UnloadAtlasMaterial (resource);

			resource.Atlas  = null;
			// Removing the entry means a later load of this atlas creates a fresh Resource instead
			// of reusing this cleared one.
			mResourceList.Remove (resource);
			resource = null;
			UnloadUnusedResources ();
			Logger.Log("Successfully unload UIAtlas: " + atlasName);
		}
	}

	/// <summary>
	/// Loads the resource ansyc.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public void LoadResourceAnsyc (Resource resource)
	{
		if (resource != null) {
			switch (resource.ResourceStatus)
			{
			// Statuses other than OnDisk and OnServer are ignored.
			case Resource.Status.OnDisk:
				Logger.Log (string.Format("Load resource {0} from local disk", resource.ResourceName));
				DownloadResourceFromLocalDisk (resource);
				break;
			case Resource.Status.OnServer:
				// A non-null download task means a download is already in progress, so no second
				// URL lookup starts.
				if (resource.ResourceDownloadTask == null) {
					Logger.Log (string.Format ("Load resource {0} from remote server", resource.ResourceName));
					resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.PreDownload;
					// GetDownloadUri sets StartDownload, and the next Update starts the actual
					// download.
					GetDownloadUri(resource);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Downloads the resource from local disk.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public void DownloadResourceFromLocalDisk (Resource resource)
	{
		// IsLoading is set before the coroutine starts so the queue and the retry monitor treat
		// the resource as busy at once.
		resource.IsLoading = true;
		StartCoroutine (DownloadResourceFromLocalDiskCoroutine (resource));
	}

	/// <summary>
	/// Downloads the resource from remote server.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public void DownloadResourceFromRemoteServer (Resource resource)
	{
		// Stops any pre-download of the same bundle first, so it is not fetched twice at once.
		StopPreDownloadResource (resource);

		resource.IsLoading = true;
		// Started by string name so StopAllRemoteDownloadingTask can stop it with StopCoroutine.
		StartCoroutine ("DownloadResourceFromRemoteCoroutine", resource);
	}

	/// <summary>
	/// Updates the asset bundle record at the backend database
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="endRecord">If set to <c>true</c> end record.</param>
	private void UpdateAssetBundleRecord (string assetBundleName, Dictionary<string, object> data, bool endRecord)
	{
		//return if the assetBundle has been updated before
		if (mAssetBundleRecordUpdatedList.Contains (assetBundleName)) {
			return;
		}

		// Start records pass endRecord false and never mark the name; only an accepted end record
		// stops later reports for this bundle.
		RestHelper.Instance.UpdateAssetBundleRestRecord (data, (result) => {
			if (result && endRecord) {
				mAssetBundleRecordUpdatedList.Add(assetBundleName);
			}
		});
	}

	/// <summary>
	/// Downloads the resource from local disk coroutine.
	/// </summary>
	/// <returns>The resource from local disk coroutine.</returns>
	/// <param name="resource">Resource.</param>
	private IEnumerator DownloadResourceFromLocalDiskCoroutine (Resource resource)
	{
		resource.StartLoadingTime = DateTime.Now;
		Dictionary<string, object> data = new Dictionary<string, object> ();
		string resourceName = resource.ResourceName;
		// The key prefix drops the last 12 characters, e.g. "X.assetbundle" becomes "X", giving
		// the keys "X_StartAt", "X_EndAt" and "X_SpentTime".
		if (resourceName.Contains (".assetbundle")) {
			resourceName = resourceName.Substring (0, resourceName.Length - ".assetbundle".Length);
		} else {
			yield break;
		}
		data.Add (resourceName + "_StartAt", RestHelper.GetUtcTime ());
		UpdateAssetBundleRecord (resource.ResourceName, data, false);

		// A timeout entry keyed by resource name covers the WWW request and is removed once it
		// returns.
		TimeoutListener.Add (resource.ResourceName, null);

		Logger.Log (string.Format ("Start downloading resource {0} from local URL: {1}", resource.ResourceName, resource.ResourceLocalDownloadUrl));

		WWW downloadTask = new WWW (resource.ResourceLocalDownloadUrl);
		resource.ResourceDownloadTask = downloadTask;

		yield return downloadTask;

		Logger.Log ("WWW Finished downloading task");

		try{
			if (resource == null) {
				Logger.LogError ("resource should NOT be null after loading from local disk.");
			} else if (string.IsNullOrEmpty (resource.ResourceName)) {
				Logger.LogError ("resource name should NOT be null or empty after loading from local disk.");
			}
		}catch(Exception e){
			Logger.LogError("Check if resource has been collected by GC after loading from local disk, exception: " + e);
		}
		//stop timeout
		TimeoutListener.Remove (resource.ResourceName);

		if (downloadTask.isDone && downloadTask.error == null && downloadTask.progress == 1f) {
			Logger.Log ("Successfully load local resource " + resource.ResourceName);
			AddResourceToCachedList(resource.ResourceName);

			//do not revise the following if-condition
			if (downloadTask.assetBundle != null && downloadTask.assetBundle.mainAsset != null) {
				// NeedLoadToMemory hands the still-open WWW to LoadResourceContentsToCache, which
				// finishes the resource; otherwise the bundle is released at once with status
				// Cached.
				if (resource.NeedLoadToMemory) {
					StartCoroutine ("LoadResourceContentsToCache", resource);
				} else {
					resource.ResourceStatus = Resource.Status.Cached;
					OnResourceLoaded (resource);
					// The short wait lets the unload settle before the next chained load starts.
					yield return new WaitForSeconds (0.1f);
					LoadNextResource (resource);
				}
			} else {
				// A bundle without a main asset is not treated as a loadable resource; the raw WWW
				// goes to the OnLocalResourceLoaded callback instead.
				resource.IsLoading = false;
				if (resource.OnLocalResourceLoaded != null) {
					resource.OnLocalResourceLoaded (downloadTask);
				}
			}

			RemoveResourceFromRetryList (resource);
		} else {
			resource.IsLoading = false;

			string log = string.Format ("Failed to download local resource '{0}', sceneloadingUuid: {1}, error: {2}", resource.ResourceName, Global.Uuid, downloadTask.error ?? string.Empty);
			if (resource.ResourceName.Contains (".assetbundle")) {
				Logger.LogGACritical (log);
				Logger.LogError (log);
			} else {
				Logger.LogWarning (log);
			}
			// Failures join the retry list, and the monitor restarts them through the local path
			// for Type.Local.
			AddResourceToRetryList (resource);
		}
		Logger.Log ("Finished download local resource " + resource.ResourceName);

		// The end record is sent on both success and failure, with elapsed seconds measured from
		// StartLoadingTime.
		data = new Dictionary<string, object> ();
		data.Add (resourceName + "_EndAt", RestHelper.GetUtcTime ());
		data.Add (resourceName + "_SpentTime", (DateTime.Now - resource.StartLoadingTime).TotalSeconds);
		UpdateAssetBundleRecord (resource.ResourceName, data, true);
	}


	private IEnumerator DownloadResourceFromRemoteCoroutine (Resource resource)
	{
		// Only resources still marked OnServer are downloaded; any other status exits at once.
		if (resource.ResourceStatus != Resource.Status.OnServer) {
			yield break;
		}

		Logger.Log (string.Format ("Start to download remote resource: {0}, download Url: {1}", resource.ResourceName, resource.ResourceRemoteDownloadUrl));

		WWW downloadTask = new WWW (resource.ResourceRemoteDownloadUrl);
		resource.ResourceDownloadTask = downloadTask;

		// On the web player the request is awaited whole; elsewhere it is polled every 0.1 s so
		// OnRemoteResourceStatusUpdated can report progress while it runs.
		if (Global.IsWebPlayer) {
			yield return downloadTask;
		} else {
			while (!downloadTask.isDone && downloadTask.error == null) {
				resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Downloading;

				if (resource.OnRemoteResourceStatusUpdated != null) {
					resource.OnRemoteResourceStatusUpdated (resource);
				}

				yield return new WaitForSeconds (0.1f);
			}
		}

		Logger.Log ("WWW Finished downloading task");

		if (downloadTask.isDone && downloadTask.error == null && downloadTask.assetBundle != null && downloadTask.progress == 1f) {
			Logger.Log (string.Format ("Download remote resource {0} successfully", resource.ResourceName));

			resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Success;
			AddResourceToCachedList(resource.ResourceName);
			if (!Global.IsWebPlayer) {
				// Outside the web player the bundle is saved to disk as OnDisk, the chain moves on
				// and the entry is dropped, so a later request creates a fresh Resource that loads
				// from disk.
				SaveResourceToLocalDisk (resource);
				resource.IsLoading = false;
				LoadNextResource (resource);
				mResourceList.Remove (resource);
			} else {
				// On the web player nothing is saved; the open WWW is kept so its contents can be
				// loaded into memory.
				resource.ResourceDownloadTask = downloadTask;
				StartCoroutine ("LoadResourceContentsToCache", resource);
			}

			RemoveResourceFromRetryList (resource);
		} else {
			Logger.LogWarning (string.Format ("Download remote reource '{0}' failed, error: {1}", resource.ResourceName, downloadTask.error ?? string.Empty));
			resource.IsLoading = false;

			// The failed WWW is released before retrying, which keeps LoadResourceAnsyc's
			// null-task check from blocking the next attempt.
			downloadTask.Dispose ();
			resource.ResourceDownloadTask = null;

			AddResourceToRetryList (resource);
		}
	}

	/// <summary>
	/// Loads the resource contents to cache.
	/// </summary>
	/// <returns>The resource contents to cache.</returns>
	/// <param name="resource">Resource.</param>
	private IEnumerator LoadResourceContentsToCache (Resource resource)
	{
		if (resource == null) {
			StopCoroutine ("LoadResourceContentsToCache");
			yield break;
		}

		WWW downloadTask = resource.ResourceDownloadTask;

		if (downloadTask.assetBundle == null || downloadTask.assetBundle.mainAsset == null) {
			StopCoroutine ("LoadResourceContentsToCache");
			yield break;
		}

		// The bundle's main asset carries an AssetBundleInfo listing the prefab names to load.
		string[] resourceNames = (downloadTask.assetBundle.mainAsset as GameObject).GetComponent<AssetBundleInfo> ().ResourcesName;
		Logger.Log (string.Format ("Try to load resources {0} from assetbundle {1}", string.Join (",", resourceNames), resource.ResourceName));
		
		List<UnityEngine.Object> loadedResourceList = new List<UnityEngine.Object>();
		foreach (string resourceName in resourceNames) {
			// Each prefab loads asynchronously, one at a time, waiting a frame per check.
			AssetBundleRequest loadAsync = downloadTask.assetBundle.LoadAssetAsync (resourceName + ".prefab");
			while (!loadAsync.isDone) {
				yield return null;
			}
			
			UnityEngine.Object loadedAsset = loadAsync.asset;
			if (loadedAsset != null) {
				Logger.Log (string.Format ("Successfully load resource content {0} from resource {1}", resourceName, resource.ResourceName));
				loadedResourceList.Add (loadedAsset);

				UIAtlas atlas = (loadedAsset as GameObject).GetComponent<UIAtlas> ();
				if (atlas != null) {
					Logger.LogVerbose ("Successfully load UIAtlas from local disk, UIAtlas: " + resourceName);
					// Every UIAtlas found raises the atlas event, completing the tasks waiting on
					// this resource.
					resource.OnAtlasLoaded (atlas);
				}

			} else {
				Logger.Log (string.Format ("Failed to load resource content {0} from resource {1}", resourceName, resource.ResourceName));
			}
		}
		// Contents are stored before OnResourceLoaded, which unloads the bundle with false and so
		// keeps these loaded objects alive.
		resource.ResourceContents = loadedResourceList.ToArray ();
		resource.ResourceStatus = Resource.Status.InMemory;
		OnResourceLoaded (resource);
		yield return new WaitForSeconds (0.1f);
		LoadNextResource (resource);
		StopCoroutine ("LoadResourceContentsToCache");
	}

	private void OnResourceLoaded (Resource resource)
	{
		// Unload(false) drops the bundle data but keeps objects already loaded from it; the WWW is
		// then disposed and cleared.
		resource.ResourceDownloadTask.assetBundle.Unload (false);
		resource.ResourceDownloadTask.Dispose ();
		resource.ResourceDownloadTask = null;

		UnloadUnusedResources ();

		// Loaded is set last, after the WWW is released, so LoadResourceInQueue dequeues only a
		// fully finished head.
		resource.Loaded = true;
		resource.IsLoading = false;
		resource.IsComplete = true;
	}

	/// <summary>
	/// Loads the next resource.
	/// </summary>
	/// <param name="resource">Resource.</param>
	private void LoadNextResource (Resource resource)
	{
		if (resource.NextResource != null) {
			Logger.Log ("LoadNextResource: " + resource.NextResource.ResourceName);
			// Remote next resources go through LoadResourceAnsyc, which picks disk or server by
			// status; all other types load locally.
			if (resource.NextResource.ResourceType == Resource.Type.Remote) {
				LoadResourceAnsyc (resource.NextResource);
			} else {
				DownloadResourceFromLocalDisk (resource.NextResource);
			}

			// The link is cleared so the next resource is started only once.
			resource.NextResource = null;
		}
	}

	public void GetDownloadUri (Resource resource)
	{
		string platform;
		// The platform folder comes from the runtime platform: Android, iOS, or the web player
		// folder for anything else.
		if (Application.platform == RuntimePlatform.Android) {
			platform = "android";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			platform = "ios";
		} else {
			platform = "webplayer";
		}

		string theplatform = Constants.GetPlatform ();
		// Editor builds use the "Web" folder.
		if (theplatform.Contains ("Editor")) {
			theplatform = "Web";
		}

		string basePath = Version.Instance.IsTestBuild ? "https://assets.example/bundles/publicMain/" : "https://assets.example/bundles/public/";
		// The URL joins the base path for test or public builds, the platform folder,
		// "/StreamingAssets/", the platform name and the resource name.
		resource.ResourceRemoteDownloadUrl = basePath + platform + "/StreamingAssets/" + theplatform + "/" + resource.ResourceName;

		// Setting StartDownload hands the resource to Update, which starts the download on the
		// next frame.
		resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.StartDownload;
	}

	public void GetDownloadUriAsync (Resource resource)
	{
		string resourceParseFileName = string.Format (Constants.AssetBundleParse.LevelAssetBundleName, resource.LevelIndex);
		// Queries the Parse class "AssetBundle" for the row whose FileName is the level's
		// formatted bundle name.
		var query = ParseObject.GetQuery ("AssetBundle").WhereEqualTo ("FileName", resourceParseFileName);
		query.FindAsync ().ContinueWith (t => {
			if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted) {
				Logger.Log ("Find resource success, name: " + resourceParseFileName);
				IEnumerable<ParseObject> result = t.Result;
				try {
					// First throws InvalidOperationException when the query returns no rows, and
					// Get throws KeyNotFoundException when the field is missing; both are caught
					// below and mark the status Failed.
					ParseFile file = result.First ().Get<ParseFile> ("AssetBundle");
					resource.ResourceRemoteDownloadUrl = file.Url.AbsoluteUri;
					if (string.IsNullOrEmpty(resource.ResourceRemoteDownloadUrl)) {
						Logger.Log("Got empty download Uri");
						resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Failed;
					} else {
						// StartDownload is picked up by Update, which starts the remote download.
						resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.StartDownload;
					}
				} catch (KeyNotFoundException) {
					Logger.Log ("Do NOT find resource file");
					resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Failed;
				} catch (InvalidOperationException) {
					Logger.Log ("Do NOT find resource file");
					resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Failed;
				}
			} else {
				Logger.Log ("Find resource failed");
				resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Failed;
			}
		});
	}

	/// <summary>
	/// Stops all remote downloading tasks.
	/// </summary>
	public void StopAllRemoteDownloadingTask ()
	{
		// Only non-web platforms stop remote work; on the web player this call does nothing.
		if (!Global.IsWebPlayer) {
			Logger.Log ("Stop all remote resource downloading task.");
			// Stopping by name ends every coroutine of that method started by string on this
			// object.
			StopCoroutine ("DownloadResourceFromRemoteCoroutine");
			StopCoroutine ("LoadResourceContentsToCache");

			foreach (Resource resource in mResourceList) {
				resource.OnRemoteResourceStatusUpdated = null;
				resource.ResourceDownloadTask = null;
			}

			// Entries still on the server are dropped, except pre-downloads, so a later request
			// creates fresh ones.
			mResourceList.RemoveAll (r => (r.ResourceStatus == Resource.Status.OnServer && r.ResourceType != Resource.Type.PreDownload));
		}
	}

	/// <summary>
	/// Unloads all resources.
	/// </summary>
	public void UnloadAllResources ()
	{
		// Stops every coroutine started through this MonoBehaviour before the contents are
		// destroyed.
		StopAllCoroutines ();

		if (mResourceList.Any ()) {
			foreach (Resource resource in mResourceList) {
				UnloadAtlasMaterial (resource);
			}

			// Pre-download entries stay registered so their state and tasks survive.
			mResourceList.RemoveAll(r => r.ResourceType != Resource.Type.PreDownload);
			Logger.Log("Unload all resources successfully");
		}

		UnloadUnusedResources ();
	}

	/// <summary>
	/// Unloads the unused resources.
	/// </summary>
	public static void UnloadUnusedResources ()
	{
		// Unloading unused assets releases objects no longer referenced; the GC pass then frees
		// the managed side.
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
	}

	public void UnloadResourcesExceptSelcetedLevel (int levelIndex)
	{
		// Atlases added through the atlas methods use level index 0, so they are removed too
		// unless levelIndex is 0.
		mResourceList.RemoveAll (r => (r.LevelIndex != levelIndex && r.ResourceType != Resource.Type.PreDownload));
		UnloadUnusedResources ();
		Logger.Log ("Unload all resources except level " + levelIndex);
	}

	/// <summary>
	/// Save resource to local disk.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public void SaveResourceToLocalDisk (Resource resource)
	{
		// Writes the downloaded WWW bytes; a failed write leaves the status unchanged.
		bool successfullySaveResourceInLocalDisk = SaveResourceToLocalDisk (resource.ResourceName, resource.ResourceDownloadTask.bytes);
		if (successfullySaveResourceInLocalDisk) {
			resource.ResourceStatus = Resource.Status.OnDisk;
			if (resource.ResourceName.Contains (".assetbundle")) {
				VersionManager.SaveAssetbundleVersionLocally (resource.ResourceName);
			}
		}

		// The bundle and the WWW are released whether or not the save worked.
		if (resource.ResourceDownloadTask.assetBundle != null) {
			resource.ResourceDownloadTask.assetBundle.Unload (true);
		}

		resource.ResourceDownloadTask.Dispose ();
		resource.ResourceDownloadTask = null;

		UnloadUnusedResources ();
		resource.IsComplete = true;
	}

	/// <summary>
	/// Saves the resource to local disk.
	/// </summary>
	/// <returns><c>true</c>, if resource to local disk was saved, <c>false</c> otherwise.</returns>
	/// <param name="resourceName">Resource name.</param>
	/// <param name="resource">Resource.</param>
	public static bool SaveResourceToLocalDisk (string resourceName, Texture2D resource)
	{
		// The texture is encoded to PNG before writing.
		return SaveResourceToLocalDisk (resourceName, resource.EncodeToPNG ());
	}

	/// <summary>
	/// Saves the resource to local disk.
	/// </summary>
	/// <returns><c>true</c>, if resource to local disk was saved, <c>false</c> otherwise.</returns>
	/// <param name="resourceName">Resource name.</param>
	/// <param name="resourceBytes">Resource bytes.</param>
	public static bool SaveResourceToLocalDisk (string resourceName, byte[] resourceBytes)
	{
		bool successfullySaveResourceInLocalDisk = false;

		// The web player saves nothing and the result is false.
		if (!Global.IsWebPlayer) {
			Logger.Log (string.Format ("Start to save resource '{0}' to local disk.", resourceName));

			string localResourcePath = Resource.GetLocalResourcePath (resourceName);

			// Any existing file is deleted first, so a new copy replaces it.
			if (DataAccess.Exists (resourceName)) {
				Logger.Log (string.Format ("Remove old resource '{0}' on disk.", resourceName));
				DataAccess.Delete (resourceName);
			}

			try {
				using (Stream destination = File.Create (localResourcePath)) {
					destination.Write (resourceBytes, 0, resourceBytes.Length);
				}
				resourceBytes = null;
				successfullySaveResourceInLocalDisk = true;

                Logger.Log (string.Format ("Successfully to save resource '{0}' to local disk", resourceName));
			} catch (Exception e) {
				Logger.Log (string.Format ("Failed to save resource '{0}' to local disk, error: {1}", resourceName, e.Message));
			}

			UnloadUnusedResources ();
		}

		return successfullySaveResourceInLocalDisk;
	}

    public static MyTask<Texture2D> GetPictureAsync(string pictureUrl)
    {
        Logger.Log("GetPictureAsync");

        MyTaskCompletionSource<Texture2D> tcs = new MyTaskCompletionSource<Texture2D>();

        // A null or empty URL completes at once with a null texture.
        if (string.IsNullOrEmpty(pictureUrl))
        {
            tcs.SetResult(null);
        }
        else
        {
            TaskManager.CreateTask(
                GetPictureEnumerator(pictureUrl,
                (isSuccess, pic) =>
                {
                    if (isSuccess)
                    {
                        // set task result
                        tcs.SetSuccess();
                    }
                    // The result is set on both paths, with success marked first when the download
                    // worked.
                    tcs.SetResult(pic);

                })).Start();
        }

        return tcs.Task;
    }

	private static IEnumerator GetPictureEnumerator (string url, System.Action<bool, Texture2D> onPictureGot)
	{
		Logger.Log ("GetPictureEnumerator, picture url: " + url);
		bool isSuccess = false;
		WWW www = new WWW (url);
      
        yield return www;

		// Success needs no error and a non-null texture.
		if (string.IsNullOrEmpty(www.error) && www.texture != null) {
			if(www.texture.width == 100 && www.texture.height == 62)
			{
                isSuccess = true;
			}else{
				isSuccess = true;
			}
		} else if(!string.IsNullOrEmpty(www.error)) {
			Logger.LogWarning("GetPicture failed, error: " + www.error);
		}

		if (onPictureGot != null) {
			// The texture is read before the WWW is disposed below.
			onPictureGot (isSuccess, www.texture);
		}

		www.Dispose ();
		www = null;

		UnloadUnusedResources ();
	}

	/// <summary>
	/// Adds the resource to retry list.
	/// </summary>
	/// <param name="resource">Resource.</param>
	private void AddResourceToRetryList (Resource resource)
	{
		// No duplicates, so the monitor retries each resource once per tick.
		lock (mRetryResourceList) {
			if (!mRetryResourceList.Contains (resource)) {
				mRetryResourceList.Add (resource);
			}
		}
	}

	/// <summary>
	/// Removes the resource from retry list.
	/// </summary>
	/// <param name="resource">Resource.</param>
	private void RemoveResourceFromRetryList (Resource resource)
	{
		lock (mRetryResourceList) {
			// Succeeds silently when the resource is not in the list.
			if (mRetryResourceList.Contains (resource)) {
				mRetryResourceList.Remove (resource);
			}
		}
	}

	/// <summary>
	/// Adds the resource to cached list.
	/// </summary>
	/// <param name="resourceName">Resource name.</param>
	private void AddResourceToCachedList(String resourceName)
	{
		// Names are stored once, so IsResourceCached stays a simple membership check.
		if (!mCachedResourceNameList.Contains (resourceName)) {
			mCachedResourceNameList.Add (resourceName);
		}
	}
}
