/*
 * Keeps the player's account as JSON on disk and reconciles it with a remote user record using
 * deltas. Gameplay adds to the public Delta fields. A sync pass either fetches the remote account
 * or is handed one, rebuilds both local and remote totals as remote totals plus deltas, and
 * snapshots the deltas into the mSyncing fields. It then saves the remote account, and on success
 * subtracts the snapshot, so changes made while the save was in flight survive. A coroutine
 * repeats passes every 30 seconds, with mIsSyncingUserAccount keeping passes from overlapping; a
 * single static instance is loaded lazily from the file named by the first entry of a stored name
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class LocalUserAccount : UserAccount
{
	/// <summary>
	/// Unsynced changes gathered since the last successful remote save. SyncSlotsData adds them
	/// onto remote totals, and SyncDataAfterSavingToRemote removes only the part that was sent.
	/// </summary>
	public int DeltaSpinedCredits;
	public int DeltaFreeXP;
	public int DeltaBoughtCredits;
	public int DeltaWonCredits;
	public int DeltaBonusCredits;
	public int DeltaCostCredits;
	public int DeltaFeedPuppyCredits;
	public int DeltaFreeSpinCredits;
	
	public int DeltaBoughtGems;
	public int DeltaBonusGems;
	public int DeltaCostGems;
	public int DeltaTradedGems;
	/// <summary>
	/// Five per-slot counters each. SyncSlotsData indexes them by the length of the account's
	/// AllWeaponsCount and AllTricksCount lists, so those lists must not be longer than five.
	/// </summary>
	public List<int> DeltaBoughtWeaponsNum = new List<int>() {0,0,0,0,0};
	public List<int> DeltaCostWeaponsNum = new List<int>() {0,0,0,0,0};
	public List<int> DeltaBoughtTricksNum = new List<int>() {0,0,0,0,0};
	public List<int> DeltaCostTricksNum = new List<int>() {0,0,0,0,0};

	/// <summary>
	/// Read by IsFacebookLocalSessionValid and refreshed by UpdateLocalFacebookUserProfileInfo,
	/// which keeps the stored values when the profile has none.
	/// </summary>
	public string AccessToken = string.Empty;
	public DateTime AccessTokenExpiresAt;
	public bool IsLastLoginWithFacebook;

	public int FreeSpinLightsCollected;
	public int MemoryWarningShownCount;

	public LocalUserAccount()
	{
	}

	/// <summary>
	/// Shared singleton that most methods read directly, including static ones, so GetInstance must
	/// have run before them.
	/// </summary>
	private static LocalUserAccount mInstance;
	/// <summary>
	/// Set when a pass starts and cleared only after a successful remote save or by
	/// StopSyncLocalUserAccountService; the coroutine waits while it is true.
	/// </summary>
	private bool mIsSyncingUserAccount;
    /// <summary>
    /// Makes the merge and delta snapshot run once per pass even when a failed save retries, so
    /// deltas are not counted twice; cleared on success or stop.
    /// </summary>
    private bool mIsDataSyncedBeforeSavingToRemote;

	private TaskManager.TaskState mSyncLocalUserAccountTask = null;

	/// <summary>
	/// Result of the latest CheckIfLatestUIDataChangedAfterSyncingData call, handed to the
	/// first-sync callback.
	/// </summary>
	private static bool mIsLatestUIDataChanged = false;

	/// <summary>
	/// Snapshot of the Delta fields taken when a save is prepared. Example: DeltaWonCredits is 100
	/// at snapshot time, and the player wins 20 during the save; on success 120 - 100 leaves 20 for
	/// the next pass.
	/// </summary>
	private int mSyncingDeltaSpinedCredits;
	private int mSyncingDeltaFreeXP;
	private int mSyncingDeltaBoughtCredits;
	private int mSyncingDeltaWonCredits;
	private int mSyncingDeltaBonusCredits;
	private int mSyncingDeltaCostCredits;
	private int mSyncingDeltaFeedPuppyCredits;
	private int mSyncingDeltaFreeSpinCredits;

	private int mSyncingDeltaBoughtGems;
	private int mSyncingDeltaBonusGems;
	private int mSyncingDeltaCostGems;
    private int mSyncingDeltaTradedGems;
	private List<int> mSyncingDeltaCostWeaponsNum = new List<int>() {0,0,0,0,0};
	private List<int> mSyncingDeltaBoughtWeaponsNum = new List<int>() {0,0,0,0,0};
	private List<int> mSyncingDeltaCostTricksNum = new List<int>() {0,0,0,0,0};
	private List<int> mSyncingDeltaBoughtTricksNum = new List<int>() {0,0,0,0,0};
	
    /// <summary>
    /// Static, so setting it replaces the callback for every later first sync.
    /// </summary>
    private static Action<bool> mOnFirstTimeSynced;

	/// <summary>
	/// Remote tasks still pending, kept so StopSyncLocalUserAccountService can cancel them.
	/// </summary>
	private static List<MyTask> mSyncingTaskList = new List<MyTask>();

	/// <summary>
	/// The name list's first entry is the most recently saved username. When the list is empty the
	/// device identifier is used. Reading never yields null, because a missing or broken file gives
	/// a fresh account.
	/// </summary>
	public static LocalUserAccount GetInstance()
	{
		if (mInstance == null)
		{
			var localUserAccountNameList = GetLocalUserAccountNameListFromDisk();
			var deviceUniqueIdentifier = localUserAccountNameList.FirstOrDefault();
			
			if (string.IsNullOrEmpty (deviceUniqueIdentifier)) 
			{
				deviceUniqueIdentifier = Global.SystemInfo.DeviceUniqueIdentifier;
			}

			mInstance = ReadLocalUserAccountFromDisk(deviceUniqueIdentifier);
		}

		return mInstance;
	}

	/// <summary>
	/// The device identifier is the name GetInstance falls back to, so an account still under that
	/// name counts as anonymous.
	/// </summary>
	public bool IsAnonymousAccount
	{
		get { return username == Global.SystemInfo.DeviceUniqueIdentifier; }
	}

	/// <summary>
	/// Requires a non-empty token, a non-empty fbname and an expiry later than the current local
	/// time.
	/// </summary>
	public bool IsFacebookLocalSessionValid()
	{
		var isValid = !string.IsNullOrEmpty(AccessToken) &&
			!string.IsNullOrEmpty(fbname) &&
				AccessTokenExpiresAt > DateTime.Now;

		Logger.LogVerbose("IsFacebookLocalSessionValid: " + isValid);

		return isValid;
	}

	/// <summary>
	/// Writes to mInstance rather than to this. Local totals become remote totals plus pending
	/// deltas, the UI is refreshed if visible values moved, and the result is persisted. A null
	/// argument is logged and ignored.
	/// </summary>
	public void UpdateLocalUserAccount(UserAccount remoteUserAccount)
	{
		Logger.Log("UpdateLocalUserAccount");

		if (remoteUserAccount == null)
		{
			Logger.LogError("remoteUserAccount should not be null in UpdateLocalUserAccount");
			return;
		}

        CheckIfLatestUIDataChangedAfterSyncingData(() => {
            Logger.Log("SyncSlotsData from remote to local");
		    SyncSlotsData(remoteUserAccount, mInstance);
        });

		SaveLocalUserAccountToDisk(mInstance);
	}

    /// <summary>
    /// Records the UI-visible values, runs the action and then compares, reading mInstance again
    /// because the action may replace it. The lists are copied because SyncSlotsData writes into
    /// the same list instances, so without copies the comparison would see the new values.
    /// </summary>
    private static void CheckIfLatestUIDataChangedAfterSyncingData(Action syncDataAction)
    {
        var totalCurrentCredits                 = mInstance.totalcurrentcredits;
        var totalCurrentGems                    = mInstance.totalcurrentgems;
        var totalPuppyHealthMark                = mInstance.TotalPuppyHealthMark;
        var totalSpinnedCredits                 = mInstance.totalspinedcredits;
        var lastTimePuppyFedOrHealed            = mInstance.LastTimePuppyFedOrHealed;
        var getDailyBonusTime                   = mInstance.getDailyBonusTime;
        var allTricksCount = mInstance.AllTricksCount == null ? null : new List<int>(mInstance.AllTricksCount);
        var allWeaponsCount = mInstance.AllWeaponsCount == null ? null : new List<int>(mInstance.AllWeaponsCount);
        
        syncDataAction();
 
        // Reset first so the flag reflects only this call.
        mIsLatestUIDataChanged = false;

        mIsLatestUIDataChanged |= totalCurrentCredits       != mInstance.totalcurrentcredits       ||
                                  totalCurrentGems          != mInstance.totalcurrentgems          ||
                                  totalPuppyHealthMark      != mInstance.TotalPuppyHealthMark      ||
                                  totalSpinnedCredits       != mInstance.totalspinedcredits        ||
			                      lastTimePuppyFedOrHealed  != mInstance.LastTimePuppyFedOrHealed  ||
			                      getDailyBonusTime         != mInstance.getDailyBonusTime;

        // The list comparisons run only when no scalar changed. They loop over the new list's
        // length and index the copy, so the copy must be at least as long.
        if (!mIsLatestUIDataChanged)
        {
            for (int i = 0; i < mInstance.AllTricksCount.Count; i++)
            {
                mIsLatestUIDataChanged |= !(allTricksCount[i] == mInstance.AllTricksCount[i]);
            }
        }
        
        if (!mIsLatestUIDataChanged)
        {
            for (int i = 0; i < mInstance.AllWeaponsCount.Count; i++)
            {
                mIsLatestUIDataChanged |= !(allWeaponsCount[i] == mInstance.AllWeaponsCount[i]);
            }
        }

        if (mIsLatestUIDataChanged)
        {
            GamePlayer.UpdateSlotsUIData();
            GamePlayer.UpdatePuppyTrickData();
            GamePlayer.UpdateStrikeWeaponData();
        }
    }

	/// <summary>
	/// If the remote username differs, loads that user's file (or a fresh account), renames it and
	/// saves it, which moves that name to the front of the list. Remote user info is then copied
	/// in. Requires mInstance to be loaded.
	/// </summary>
	public static void InitLocalUserAccount(UserAccount remoteUserAccount)
	{
		Logger.Log("InitLocalUserAccount");

		var localUserName = mInstance.username;
		
		if (!remoteUserAccount.username.Equals(localUserName))
		{
		    CheckIfLatestUIDataChangedAfterSyncingData(() => {
		        mInstance = ReadLocalUserAccountFromDisk(remoteUserAccount.username);
		        SwitchLocalUserAccount(remoteUserAccount);
		    });
		}

		mInstance.UpdateUserInfoFromRemoteToLocal(remoteUserAccount);
	
		// Captured after updatedAt has been copied from remote, so it holds the remote timestamp.
		Global.LastUpdatedBeforeThisSession = GetInstance().updatedAt;
	}

	/// <summary>
	/// Copies flags and times between accounts. The first-time deal flags copy only when false, so
	/// once cleared they stay cleared. HasAskedToRateApp, comic flags and the lock reel demo copy
	/// only when true, so once set they stay set. Daily bonus and deal show times keep the later
	/// value.
	/// </summary>
	private void UpdateUserInfo(UserAccount from, UserAccount to)
	{
		Logger.Log("UpdateUserInfo(UserAccount from, UserAccount to) Start");

		to.IsFirstPlay = from.IsFirstPlay;
		to.IsFirstGetDailyBonus = from.IsFirstGetDailyBonus;
		to.IsFirstPlayVideo = from.IsFirstPlayVideo;
		to.IsUserInvitionNotified = from.IsUserInvitionNotified;
		to.IsFirstLoginFacebook = from.IsFirstLoginFacebook;
		to.FirstPlayTime = from.FirstPlayTime;
		to.IsFacebookLogined = from.IsFacebookLogined;
		to.LatestFeedBackTime = from.LatestFeedBackTime;
		to.LoginType = from.LoginType;
		to.IsNewUser = from.IsNewUser;
		to.AppRate = from.AppRate;
		to.DeviceId = from.DeviceId;
        
        if (!from.IsFirstTimeDeal_Chips)
        {
		    to.IsFirstTimeDeal_Chips = from.IsFirstTimeDeal_Chips;
        }

        if (!from.IsFirstTimeDeal_Gems)
        {
            to.IsFirstTimeDeal_Gems = from.IsFirstTimeDeal_Gems;
        }

		if (from.HasAskedToRateApp)
		{
			to.HasAskedToRateApp = from.HasAskedToRateApp;
		}
		
		// Loops over the source's length and indexes the target, so the target list must be at
		// least as long.
		for (int i = 0; i < from.HasShownComicForEposode.Count; i++)
		{
			if (from.HasShownComicForEposode[i])
			{
				to.HasShownComicForEposode[i] = from.HasShownComicForEposode[i];
			}
		}
		
		if (from.HasShownLockReelDemo)
		{
			to.HasShownLockReelDemo = from.HasShownLockReelDemo;
		}

		if (from.getDailyBonusTime > to.getDailyBonusTime)
		{
			to.getDailyBonusTime = from.getDailyBonusTime;
		}

		// LastTimePuppyFedOrHealed sync
		if (mInstance.updatedAt.Equals(default(DateTime)))
		{
			// first sync
			if (!from.LastTimePuppyFedOrHealed.Equals(default(DateTime)))
			{
				// While mInstance has no updatedAt yet, any non-default source time is taken even
				// if earlier; after that only a later time replaces it.
				to.LastTimePuppyFedOrHealed = from.LastTimePuppyFedOrHealed;
			}
		}
		else if (from.LastTimePuppyFedOrHealed > to.LastTimePuppyFedOrHealed)
		{
			to.LastTimePuppyFedOrHealed = from.LastTimePuppyFedOrHealed;
		}

		// Taken from the source unconditionally, then clamped to 0..5; for example 7 becomes 5 and
		// -1 becomes 0.
		to.TotalPuppyHealthMark = from.TotalPuppyHealthMark;
		
		to.TotalPuppyHealthMark = to.TotalPuppyHealthMark > 5 ? 5 : to.TotalPuppyHealthMark;
		to.TotalPuppyHealthMark = to.TotalPuppyHealthMark < 0 ? 0 : to.TotalPuppyHealthMark;
		
		if (from.FirstTimeDealShowTime > to.FirstTimeDealShowTime) {
			to.FirstTimeDealShowTime = from.FirstTimeDealShowTime;
		}
		
		
		Logger.Log("UpdateUserInfo(UserAccount from, UserAccount to) Complete");
	}

    public void SetOnFirstTimeSynced(Action<bool> onFirstTimeSynced)
    {
        mOnFirstTimeSynced = onFirstTimeSynced;
    }

	/// <summary>
	/// Renames mInstance and saves it, so the data is written under the new name and that name
	/// moves to the front of the list; the old file is left in place.
	/// </summary>
	public static void SwitchLocalUserAccount(UserAccount userAccount)
	{
		Logger.Log("SwitchLocalUserAccount, user name: " + userAccount.username);

		mInstance.username = userAccount.username;

		SaveLocalUserAccountToDisk(mInstance);
	}

	/// <summary>
	/// Besides the shared flags, email, createdAt and updatedAt always follow remote; sound follows
	/// remote only on the web player.
	/// </summary>
	private void UpdateUserInfoFromRemoteToLocal(UserAccount remoteUserAccount)
	{
		Logger.Log("UpdateUserInfoFromRemoteToLocal");

		UpdateUserInfo(remoteUserAccount, mInstance);

		mInstance.email = remoteUserAccount.email;
		mInstance.createdAt = remoteUserAccount.createdAt;
		mInstance.updatedAt = remoteUserAccount.updatedAt;

		if (Global.IsWebPlayer)
		{
			var remoteSoundOn = remoteUserAccount.SoundOn;
			mInstance.SoundOn = remoteSoundOn;
		}
	}

	/// <summary>
	/// When the local email is empty, the remote email is built from FacebookUserProfile.ID.
	/// FriendIds are copied only when non-null, so the remote list is not cleared.
	/// </summary>
	private void UpdateUserInfoFromLocalToRemote(UserAccount remoteUserAccount)
	{
		Logger.Log("UpdateUserInfoFromLocalToRemote");

		UpdateUserInfo(mInstance, remoteUserAccount);

		remoteUserAccount.Platform = mInstance.Platform;
		remoteUserAccount.GAVersion = mInstance.GAVersion;
		remoteUserAccount.SceneLoadingUuid = mInstance.SceneLoadingUuid;
		remoteUserAccount.currentlevel = mInstance.currentlevel;
		remoteUserAccount.email = string.IsNullOrEmpty (mInstance.email) ? FacebookUserProfile.ID + "@facebook.com" : mInstance.email;

		remoteUserAccount.SoundOn = mInstance.SoundOn;
		if (mInstance.FriendIds != null) 
		{
			remoteUserAccount.FriendIds = mInstance.FriendIds;
		}
	}

	public void StartSyncLocalUserAccountService()
	{
		Logger.Log("StartSyncLocalUserAccountService");

		StartSyncLocalUserAccountService(null);
	}

	/// <summary>
	/// Stops any running service and cancels pending tasks before creating the coroutine on the
	/// main thread. A non-null account makes the first pass use it instead of fetching.
	/// </summary>
	public void StartSyncLocalUserAccountService(UserAccount remoteUserAccount)
    {
        Logger.Log("StartSyncLocalUserAccountService(remoteUserAccount)");

        StopSyncLocalUserAccountService();

        ExecuteTimer.ExecuteInMainThread(() =>
        {
            Logger.Log("TaskManager.CreateTask(SyncLocalUserAccountService(remoteUserAccount))");

		    mSyncLocalUserAccountTask = TaskManager.CreateTask (SyncLocalUserAccountService (remoteUserAccount));	
		    mSyncLocalUserAccountTask.Start ();
        });
		
	}

	/// <summary>
	/// Clears both flags so an abandoned pass cannot block the next service. Cancelled tasks take
	/// the canceled branch in their continuations, which does not retry.
	/// </summary>
	public void StopSyncLocalUserAccountService()
	{
		Logger.Log("StopSyncLocalUserAccountService");
		
		if (mSyncLocalUserAccountTask != null && mSyncLocalUserAccountTask.Running) {
			mSyncLocalUserAccountTask.Stop();
		}

        mIsSyncingUserAccount = false;

        mIsDataSyncedBeforeSavingToRemote = false;
		
		CancelAllRunningTasks();
	}

	/// <summary>
	/// Each loop waits for the previous pass to clear the flag, starts a pass and then sleeps 30
	/// seconds. Passes are asynchronous, so the sleep counts from a pass's start. Only the first
	/// pass uses the supplied account and fires mOnFirstTimeSynced.
	/// </summary>
	public System.Collections.IEnumerator SyncLocalUserAccountService(UserAccount remoteUserAccount)
	{
		Logger.Log("IEnumerator: SyncLocalUserAccountService");

		var isFirstTimeSync = remoteUserAccount != null;
		
		for(;;)
		{
			while (mIsSyncingUserAccount)
			{
				yield return null;
			}

			if (isFirstTimeSync)
			{
				Logger.Log("isFirstTimeSync == true, SyncLocalUserAccount(remoteUserAccount)");

				SyncLocalUserAccount(remoteUserAccount, () => {
                    if (mOnFirstTimeSynced != null)
                    {
                        mOnFirstTimeSynced(mIsLatestUIDataChanged);
                    }
                });	

				isFirstTimeSync = false;
			}
			else 
			{
				Logger.Log("isFirstTimeSync == false, SyncLocalUserAccount(null)");
				
				SyncLocalUserAccount(null, null);
			}
			
			yield return new UnityEngine.WaitForSeconds(30);
		}
	}
	
	/// <summary>
	/// Always saves to disk first. On the web player, when no pass is running, it restarts the
	/// service, which begins with an immediate pass; elsewhere it only saves.
	/// </summary>
	public void SyncLocalUserAccount()
	{
		Logger.Log("SyncLocalUserAccount()");

		SaveLocalUserAccountToDisk(mInstance);

		if (!ParseHelper.IsParseLogined)
		{
			Logger.Log("[User.IsLogined = false] in SyncLocalUserAccount()");
			return;
		}

		if (Global.IsWebPlayer)
		{
			if (!mIsSyncingUserAccount)
			{
				Logger.Log("[mIsSyncingUserAccount = false] in SyncLocalUserAccount");
				
				StartSyncLocalUserAccountService();
			}
			else
			{
				Logger.Log("mIsSyncingUserAccount == true, wait for next sync");
			}	
		}
	}

	/// <summary>
	/// Returns before setting the flag when offline or not logged in, so the coroutine simply tries
	/// again later. Fetch or save failures and timeouts retry by calling this again at once;
	/// cancellation ends the pass without clearing the flag.
	/// </summary>
	private void SyncLocalUserAccount(UserAccount remoteUserAccount, Action onUserAccountSynced)
	{
		Logger.Log("SyncLocalUserAccount(UserAccount remoteUserAccount)");

		if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
		{
			Logger.Log("Network not reachable in SyncLocalUserAccount");
			return;
		}
		
		if (!ParseHelper.IsParseLogined)
		{
			Logger.Log("[ParseHelper.IsParseLogined = false] in SyncLocalUserAccount");
			return;
		}
		else 
		{
			Logger.Log("[ParseHelper.IsParseLogined = true] in SyncLocalUserAccount");
		}

		mIsSyncingUserAccount = true;
		var isFirstTimeSync = remoteUserAccount != null;

		// Merges once per pass, prepares the post-save step, then saves the merged remote account
		// with a timeout.
		Action onRemoteUserGot = () =>
        {
            if (!mIsDataSyncedBeforeSavingToRemote)
            {
                SyncDataBeforeSavingToRemote(remoteUserAccount);
                mIsDataSyncedBeforeSavingToRemote = true;
            }
            
            // Runs only after a successful save. It subtracts the snapshot, adopts the saved
            // account's updatedAt, persists, clears the flags and notifies the caller.
            Action syncDataAfterSavingToRemote = () =>
            {
                SyncDataAfterSavingToRemote();

                if (remoteUserAccount != null)
                {
                    mInstance.updatedAt = remoteUserAccount.updatedAt;
                }
                
                SaveLocalUserAccountToDisk(mInstance);

                remoteUserAccount = null;

                mIsDataSyncedBeforeSavingToRemote = false;

                mIsSyncingUserAccount = false;

                if (onUserAccountSynced != null)
                {
                    onUserAccountSynced();
                }
            };

            MyTask<bool> saveTask = ParseHelper.SaveRemoteUserAsync(remoteUserAccount);
			
			AddToSyncingTaskList(saveTask);

			// Marks the task as timed out and completes it with false, so the continuation takes
			// the timeout branch and retries.
			TimeoutListener.Add (TimeoutEvent.SaveParseUser, () => {
				Logger.Log("SaveRemoteUserAsync canceled due to timeout");
				saveTask.SetTimeout();
				saveTask.SetResult(false);
			});

			saveTask.ContinueWith(task => {
				// Removed first, so a late timeout cannot act on a task that has already finished.
				TimeoutListener.Remove (TimeoutEvent.SaveParseUser);

				if (task.IsCanceled)
				{
					Logger.Log("LocalUserAccount:SaveRemoteUserAsync task canceled");
				}
				else
				{
					var isRemoteUserSavedSuccessfully = task.Result;
                    
                    if (isRemoteUserSavedSuccessfully)
                    {
                        Logger.LogVerbose("SaveRemoteUserAsync successfully");

                        syncDataAfterSavingToRemote();
                    }
                    else if (saveTask.IsTimeout)
                    {
                        Logger.LogWarning("SaveRemoteUserAsync Failed due to timeout");

                        // The account is non-null here, so the retry goes straight to
                        // onRemoteUserGot, skips the merge because the flag is set, and saves the
                        // already-merged account again.
                        SyncLocalUserAccount(remoteUserAccount, onUserAccountSynced);
                    }
                    else
                    {
                        Logger.LogError("SaveRemoteUserAsync Failed");

                        SyncLocalUserAccount(remoteUserAccount, onUserAccountSynced);
                    }
				}
			});
		};
		
		if (isFirstTimeSync)
		{
			onRemoteUserGot();
		}
		else
		{
			// The fetch path, taken when no account was supplied; a timeout completes it with
			// null.
			MyTask<UserAccount> getTask = ParseHelper.GetRemoteUserAsync ();
			
			AddToSyncingTaskList(getTask);
			
			TimeoutListener.Add (TimeoutEvent.GetParseUser, () => {
				Logger.Log("GetRemoteUserAsync canceled due to timeout");
				getTask.SetTimeout();
				getTask.SetResult(null);

			});

			getTask.ContinueWith(task => {
				TimeoutListener.Remove (TimeoutEvent.GetParseUser);

				if (task.IsCanceled)
				{
					Logger.Log("LocalUserAccount:GetRemoteUserAsync task canceled");
				}
			    else if (task.IsSuccess && !task.IsCanceled)
			    {
                    Logger.LogVerbose("GetRemoteUserAsync successfully");
			        
                    // Replaces the captured variable, so the merge, the save and updatedAt all use
                    // the fetched account.
                    remoteUserAccount = task.Result;
			        onRemoteUserGot();
			    }
				else if (task.IsTimeout)
				{
					Logger.LogWarning("GetRemoteUserAsync failed due to timeout");

					// In the fetch path the account is still null, so the retry fetches again.
					SyncLocalUserAccount(remoteUserAccount, onUserAccountSynced);
				}
				else
				{
					Logger.LogError("GetRemoteUserAsync failed");

					SyncLocalUserAccount(remoteUserAccount, onUserAccountSynced);
				}
			});
		}
	}

	/// <summary>
	/// Order matters: local totals become remote plus deltas, then the remote totals the same way,
	/// then deltas are snapshotted. Because the snapshot comes after both, the same delta values
	/// reach both sides and are later subtracted. Profile and user info are then copied onto the
	/// remote account.
	/// </summary>
	private void SyncDataBeforeSavingToRemote(UserAccount remoteUserAccount)
	{
		UpdateLocalUserAccount(remoteUserAccount);

		Logger.Log("SyncDataBeforeSavingToRemote from remote to remote");
		SyncSlotsData(remoteUserAccount, remoteUserAccount);	
		
		RecordSyncingDeltaData();

		UpdateFacebookUserProfileInfo(remoteUserAccount);

		UpdateUserInfoFromLocalToRemote(remoteUserAccount);
	}

	/// <summary>
	/// Example: remote totalcurrentcredits 1000, bought 200, won 50, spun 300, others 0, gives 1000
	/// + 200 + 50 - 300 = 950. Spun total also adds DeltaFreeXP. When from and to are the same
	/// object, each field reads its old value before it is overwritten. Deltas are not changed
	/// here.
	/// </summary>
	private void SyncSlotsData(UserAccount fromUserAccount, UserAccount toUserAccount)
    {
		toUserAccount.totalspinedcredits = fromUserAccount.totalspinedcredits + DeltaSpinedCredits + DeltaFreeXP;

        toUserAccount.totalwoncredits = fromUserAccount.totalwoncredits + DeltaWonCredits;
        toUserAccount.totalfreespincredits = fromUserAccount.totalfreespincredits + DeltaFreeSpinCredits;
        toUserAccount.totalbonuscredits = fromUserAccount.totalbonuscredits + DeltaBonusCredits;
        toUserAccount.totalboughtcredits = fromUserAccount.totalboughtcredits + DeltaBoughtCredits;
        toUserAccount.totalfeedpuppycredits = fromUserAccount.totalfeedpuppycredits + DeltaFeedPuppyCredits;
        toUserAccount.totalcurrentcredits = fromUserAccount.totalcurrentcredits +
            DeltaBoughtCredits + DeltaWonCredits -
			DeltaSpinedCredits - DeltaFeedPuppyCredits - DeltaCostCredits;

		toUserAccount.totalcurrentgems = fromUserAccount.totalcurrentgems +
		    DeltaBoughtGems + DeltaBonusGems + DeltaTradedGems - DeltaCostGems;
		toUserAccount.totalbonusgems = fromUserAccount.totalbonusgems + DeltaBonusGems;
		toUserAccount.totalcostgems = fromUserAccount.totalcostgems + DeltaCostGems;

		// Gems, spun credits and current credits are clamped at zero, as is each list entry below.
		if (toUserAccount.totalcurrentgems < 0) {
			toUserAccount.totalcurrentgems = 0;
		}
		if (toUserAccount.totalspinedcredits < 0) {
			toUserAccount.totalspinedcredits = 0;
		}
		if (toUserAccount.totalcurrentcredits < 0) {
			toUserAccount.totalcurrentcredits = 0;
		}
		
		for (int i = 0; i < toUserAccount.AllWeaponsCount.Count; i++) 
		{
			toUserAccount.AllWeaponsCount[i] = fromUserAccount.AllWeaponsCount[i] 
				+ DeltaBoughtWeaponsNum[i] - DeltaCostWeaponsNum[i];
			if (toUserAccount.AllWeaponsCount[i] < 0) {
				toUserAccount.AllWeaponsCount[i] = 0;
			}
		}
		
		for (int i = 0; i < toUserAccount.AllTricksCount.Count; i++) 
		{
			toUserAccount.AllTricksCount[i] = fromUserAccount.AllTricksCount[i] 
				+ DeltaBoughtTricksNum[i] - DeltaCostTricksNum[i];
			if (toUserAccount.AllTricksCount[i] < 0) {
				toUserAccount.AllTricksCount[i] = 0;
			}
		}

		toUserAccount.currentlevel = LevelUpManager.GetCurrentLevelProperties().Level;
	}

    /// <summary>
    /// For a new user, the anonymous account object itself is renamed and returned, so the caller's
    /// anonymous instance changes. Otherwise the anonymous gains over a fresh UserAccount's
    /// starting values are added. For example, if a fresh account starts at 1000 credits and the
    /// anonymous one has 1500, 500 is added.
    /// </summary>
    public UserAccount SyncSlotsDataFromAnonymousAccountToFacebookAccount(UserAccount anonymousRemoteAccount,
        UserAccount facebookAccount)
    {
        Logger.Log("SyncSlotsDataFromAnonymousAccountToFacebookAccount");

        if (facebookAccount.IsNewUser)
        {
            var username = facebookAccount.username;
            var email = facebookAccount.email;

            facebookAccount = anonymousRemoteAccount;
            facebookAccount.username = username;
            facebookAccount.email = email;
        }
        else
        {
            var initAccount = new UserAccount();

            facebookAccount.totalspinedcredits += anonymousRemoteAccount.totalspinedcredits - initAccount.totalspinedcredits;

            facebookAccount.totalwoncredits += anonymousRemoteAccount.totalwoncredits - initAccount.totalwoncredits;
            facebookAccount.totalfreespincredits += anonymousRemoteAccount.totalfreespincredits - initAccount.totalfreespincredits;
            facebookAccount.totalbonuscredits += anonymousRemoteAccount.totalbonuscredits - initAccount.totalbonuscredits;
            facebookAccount.totalboughtcredits += anonymousRemoteAccount.totalboughtcredits - initAccount.totalboughtcredits;
            facebookAccount.totalfeedpuppycredits += anonymousRemoteAccount.totalfeedpuppycredits - initAccount.totalfeedpuppycredits;
            facebookAccount.totalcurrentcredits += anonymousRemoteAccount.totalcurrentcredits - initAccount.totalcurrentcredits;

            facebookAccount.totalcurrentgems += anonymousRemoteAccount.totalcurrentgems - initAccount.totalcurrentgems;
            facebookAccount.totalbonusgems += anonymousRemoteAccount.totalbonusgems - initAccount.totalbonusgems;
            facebookAccount.totalcostgems += anonymousRemoteAccount.totalcostgems - initAccount.totalcostgems;

            for (int i = 0; i < anonymousRemoteAccount.AllWeaponsCount.Count; i++)
            {
                facebookAccount.AllWeaponsCount[i] += anonymousRemoteAccount.AllWeaponsCount[i] - initAccount.AllWeaponsCount[i];
            }

            for (int i = 0; i < anonymousRemoteAccount.AllTricksCount.Count; i++)
            {
                facebookAccount.AllTricksCount[i] += anonymousRemoteAccount.AllTricksCount[i] - initAccount.AllTricksCount[i];
            }

            facebookAccount.currentlevel = LevelUpManager.GetCurrentLevelProperties().Level;
        }

        return facebookAccount;
    }

	/// <summary>
	/// Lists are copied element by element into separate lists, so later changes to the Delta lists
	/// leave the snapshot intact.
	/// </summary>
	private void RecordSyncingDeltaData()
	{
		Logger.Log("RecordSyncingDeltaData");

		mSyncingDeltaSpinedCredits = DeltaSpinedCredits;
		mSyncingDeltaFreeXP = DeltaFreeXP;
		mSyncingDeltaBonusCredits = DeltaBonusCredits;
		mSyncingDeltaBoughtCredits = DeltaBoughtCredits;
		mSyncingDeltaCostCredits = DeltaCostCredits;
		mSyncingDeltaFeedPuppyCredits = DeltaFeedPuppyCredits;
		mSyncingDeltaFreeSpinCredits = DeltaFreeSpinCredits;
		mSyncingDeltaWonCredits = DeltaWonCredits;

		mSyncingDeltaBoughtGems = DeltaBoughtGems;
		mSyncingDeltaBonusGems = DeltaBonusGems;
		mSyncingDeltaCostGems = DeltaCostGems;
        mSyncingDeltaTradedGems = DeltaTradedGems;

		for (int i = 0; i < DeltaBoughtWeaponsNum.Count; i++)
		{
			mSyncingDeltaBoughtWeaponsNum[i] = DeltaBoughtWeaponsNum[i];
		}

		for (int i = 0; i < DeltaCostWeaponsNum.Count; i++)
		{
			mSyncingDeltaCostWeaponsNum[i] = DeltaCostWeaponsNum[i];
		}

		for (int i = 0; i < DeltaBoughtTricksNum.Count; i++)
		{
			mSyncingDeltaBoughtTricksNum[i] = DeltaBoughtTricksNum[i];
		}

		for (int i = 0; i < DeltaCostTricksNum.Count; i++)
		{
			mSyncingDeltaCostTricksNum[i] = DeltaCostTricksNum[i];
		}
	}

	/// <summary>
	/// Subtracts only the snapshot, so deltas gathered during the save remain pending.
	/// </summary>
	private void SyncDataAfterSavingToRemote()
	{
		Logger.Log("SyncDataAfterSavingToRemote");

		DeltaSpinedCredits -= mSyncingDeltaSpinedCredits;
		DeltaFreeXP -= mSyncingDeltaFreeXP;
		DeltaBonusCredits -= mSyncingDeltaBonusCredits;
		DeltaBoughtCredits -= mSyncingDeltaBoughtCredits;
		DeltaCostCredits -= mSyncingDeltaCostCredits;
		DeltaFeedPuppyCredits -= mSyncingDeltaFeedPuppyCredits;
		DeltaFreeSpinCredits -= mSyncingDeltaFreeSpinCredits;
		DeltaWonCredits -= mSyncingDeltaWonCredits;

		DeltaBoughtGems -= mSyncingDeltaBoughtGems;
		DeltaBonusGems -= mSyncingDeltaBonusGems;
		DeltaCostGems -= mSyncingDeltaCostGems;
        DeltaTradedGems -= mSyncingDeltaTradedGems;

		for (int i = 0; i < DeltaBoughtWeaponsNum.Count; i++)
		{
			DeltaBoughtWeaponsNum[i] -= mSyncingDeltaBoughtWeaponsNum[i];
		}

		for (int i = 0; i < DeltaCostWeaponsNum.Count; i++)
		{
			DeltaCostWeaponsNum[i] -= mSyncingDeltaCostWeaponsNum[i];
		}

		for (int i = 0; i < DeltaBoughtTricksNum.Count; i++)
		{
			DeltaBoughtTricksNum[i] -= mSyncingDeltaBoughtTricksNum[i];
		}

		for (int i = 0; i < DeltaCostTricksNum.Count; i++)
		{
			DeltaCostTricksNum[i] -= mSyncingDeltaCostTricksNum[i];
		}
	}

	public void UpdateLocalFacebookUserProfileInfo()
	{
		Logger.Log("UpdateLocalFacebookUserProfileInfo");

		UpdateFacebookUserProfileInfo(mInstance);

		mInstance.AccessToken = string.IsNullOrEmpty(FacebookUserProfile.AccessToken) ? mInstance.AccessToken : FacebookUserProfile.AccessToken;
		mInstance.AccessTokenExpiresAt = FacebookUserProfile.AccessTokenExpiresAt == default(DateTime) ? mInstance.AccessTokenExpiresAt : FacebookUserProfile.AccessTokenExpiresAt;

		SaveLocalUserAccountToDisk(mInstance);
	}

	/// <summary>
	/// Uses local time since FirstPlayTime; true only after more than 24 hours without a login.
	/// </summary>
	public bool IsFacebookNotLoginedAfter24Hours()
	{
		return (DateTime.Now - FirstPlayTime).TotalHours > 24 && !IsFacebookLogined;
	}

	/// <summary>
	/// Goes negative after 24 hours; for example, first play 30 hours ago gives -6.
	/// </summary>
	public double GetLeftTrialHours()
	{
		return 24 - (DateTime.Now - FirstPlayTime).TotalHours;
	}

	/// <summary>
	/// Each field is overwritten only by a non-empty profile value, so a partly loaded profile
	/// never blanks stored data.
	/// </summary>
	private void UpdateFacebookUserProfileInfo(UserAccount userAccount)
	{
		Logger.Log("UpdateFacebookUserProfileInfo");

		userAccount.fbname = string.IsNullOrEmpty(FacebookUserProfile.ID) ? 
			userAccount.fbname : FacebookUserProfile.ID;

	    userAccount.fullname = string.IsNullOrEmpty (FacebookUserProfile.UserFullName) ? 
			userAccount.fullname : FacebookUserProfile.UserFullName;

		userAccount.email = string.IsNullOrEmpty (FacebookUserProfile.UserEmail) ? 
			userAccount.email : FacebookUserProfile.UserEmail;	

		userAccount.gender = string.IsNullOrEmpty (FacebookUserProfile.Gender) ? 
			userAccount.gender : FacebookUserProfile.Gender;	

		userAccount.location = string.IsNullOrEmpty (FacebookUserProfile.Location) ? 
			userAccount.location : FacebookUserProfile.Location;	

		userAccount.relationship = string.IsNullOrEmpty (FacebookUserProfile.Relationship) ? 
			userAccount.relationship : FacebookUserProfile.Relationship;

		userAccount.pictureURL = string.IsNullOrEmpty (FacebookUserProfile.PictureUrl) ? 
			userAccount.pictureURL : FacebookUserProfile.PictureUrl;

		userAccount.birthday = string.IsNullOrEmpty (FacebookUserProfile.Birthday) ? 
			userAccount.birthday : FacebookUserProfile.Birthday;
	}

	/// <summary>
	/// Prunes finished or cancelled tasks before adding, and never adds a task twice.
	/// </summary>
	private static void AddToSyncingTaskList(MyTask task)
	{
		Logger.Log("AddToSyncingTaskList, remove completed or canceled task first");

		mSyncingTaskList.RemoveAll(t => t.IsCompleted || t.IsCanceled);

		if (!mSyncingTaskList.Contains(task))
		{
			mSyncingTaskList.Add(task);
		}
	}

	/// <summary>
	/// Iterates a copy of the already cleared list, so a change made to the shared list during a
	/// cancel cannot break the loop. Per-task exceptions are logged so the rest still get
	/// cancelled.
	/// </summary>
	private static void CancelAllRunningTasks()
	{
		Logger.Log("CancelAllRunningTasks in LocalUserAccount");
		
		var syncingTasks = new List<MyTask>(mSyncingTaskList);
		mSyncingTaskList.Clear();
		
		foreach (var task in syncingTasks)
		{
			try {
				if (task != null && !task.IsCompleted && !task.IsCanceled) {
					task.SetCanceled();
				}
			}
			catch (Exception e)
			{
				Logger.LogWarning ("Cancel Syncing task exception: " + e);
			}
		}
	}
		
	public void SaveLocalUserAccount()
	{
		if (!Global.IsWebPlayer)
		{
			SaveLocalUserAccountToDisk(mInstance);
		}
	}

	/// <summary>
	/// The file name is username + "_LocalUserAccount.dat". An unparsable file is deleted and
	/// replaced by a fresh account. IsNewUser is forced false on loaded accounts, so only freshly
	/// created ones report as new.
	/// </summary>
	public static LocalUserAccount ReadLocalUserAccountFromDisk(string localUserName)
	{
		Logger.Log("ReadLocalUserAccount, localUserName: " + localUserName);

		LocalUserAccount localUserAccount = null;

		var fileName = localUserName + "_LocalUserAccount.dat";
		var localUserAccountInfo = DataAccess.Read(fileName);
		
		if (!string.IsNullOrEmpty (localUserAccountInfo)) 
		{
			try
			{
				localUserAccount = JsonMapper.ToObject<LocalUserAccount>(localUserAccountInfo);
			}
			catch (JsonException jsonException)
			{
				// NOTE: Broken local account file
				DataAccess.Delete (fileName);
				Logger.LogWarning (jsonException);
			}
		}

		if (localUserAccount == null) 
		{
			localUserAccount = new LocalUserAccount ();
		} 
		else if (localUserAccount.IsNewUser) 
		{
			localUserAccount.IsNewUser = false;
		}
		
		return localUserAccount;
	}

	/// <summary>
	/// The name list is rewritten only when it actually contained the name.
	/// </summary>
	public static void DeleteLocalUserAccountOnDisk(string localUserName)
	{
		Logger.Log("DeleteUserAccount");

		var fileName = localUserName + "_LocalUserAccount.dat";

		if (DataAccess.Exists(fileName))
		{
			DataAccess.Delete(fileName);
		}

		Logger.Log("Update LocalUserAccountNameList");

		var localUserAccountNameList = GetLocalUserAccountNameListFromDisk();

		if (localUserAccountNameList.Contains(localUserName))
		{
			localUserAccountNameList.Remove(localUserName);
			SaveLocalUserAccountNameListToDisk(localUserAccountNameList);
		}
	}

	/// <summary>
	/// Serializes first, then puts the username at the front of the name list and writes both; for
	/// example, saving b with list [a, b, c] gives [b, a, c].
	/// </summary>
	public static void SaveLocalUserAccountToDisk(LocalUserAccount localUserAccount)
	{
		Logger.Log("SaveLocalUserAccount");

		var localUserAccountInfo = JsonMapper.ToJson(localUserAccount);

		var localUserAccountNameList = GetLocalUserAccountNameListFromDisk();
		if (!localUserAccountNameList.Contains(localUserAccount.username))
		{
			localUserAccountNameList.Add(localUserAccount.username);
		}

		// First() cannot fail here, because the name was just added if missing.
		if (!localUserAccountNameList.First().Equals(localUserAccount.username))
		{
			localUserAccountNameList.Remove(localUserAccount.username);
			
			var newLocalUserAccountNameList = new List<string>();
			newLocalUserAccountNameList.Add(localUserAccount.username);
			newLocalUserAccountNameList.AddRange(localUserAccountNameList);

			localUserAccountNameList = newLocalUserAccountNameList;
		}

		SaveLocalUserAccountNameListToDisk(localUserAccountNameList);
		
		var fileName = localUserAccount.username + "_LocalUserAccount.dat";
		DataAccess.Write(fileName, localUserAccountInfo);
	}

	/// <summary>
	/// An empty, missing or unparsable list is replaced by an empty one and written back, so
	/// callers always get a non-null list.
	/// </summary>
	private static List<string> GetLocalUserAccountNameListFromDisk()
	{
		Logger.Log("GetLocalUserAccountNameList");

		List<string> localUserAccountNameList = null;
		
		var localUserAccountNameListInfo = DataAccess.Read("LocalUserAccountNameList.dat");
		
		if (!string.IsNullOrEmpty (localUserAccountNameListInfo)) 
		{
			try
			{
				localUserAccountNameList = JsonMapper.ToObject<List<string>>(localUserAccountNameListInfo);
			}
			catch (Exception ex)
			{
				Logger.LogWarning (ex);
			}
		}

		if (localUserAccountNameList == null || !localUserAccountNameList.Any())
		{
			localUserAccountNameList = new List<string>();
			
			SaveLocalUserAccountNameListToDisk(localUserAccountNameList);
		}
		
		return localUserAccountNameList;
	}

	private static void SaveLocalUserAccountNameListToDisk(List<string> localUserAccountNameList)
	{
		Logger.Log("SaveLocalUserAccountNameList");
		
		DataAccess.Delete("LocalUserAccountNameList.dat");
		DataAccess.Write ("LocalUserAccountNameList.dat", JsonMapper.ToJson(localUserAccountNameList));
	}
}
