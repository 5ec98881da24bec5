/*
 * Drives the pre-game menu scene: it wires the tap handlers for the episode icons, the profile
 * picture and the account controls, and it keeps each episode icon showing one of three states:
 * locked, needs download, or playable. Start runs the version check and the login prompts, then
 * draws the profile picture and the episode states. Login, account-switch and download callbacks
 * come back into this class and redraw the same widgets, so the UI always reflects the latest
 * account and progress state. Episode numbers map to icons through the OfflineLevels and
 * OnlineLevels arrays, and the lookup helpers must agree on that mapping.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MainUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach this menu before any Start runs; each new menu
    /// instance replaces it.
    /// </summary>
    public static MainUI Instance = null;
    /// <summary>
    /// Offline entries are addressed by array position in OfflineLevelClick: entry 0 opens the
    /// intro and entry 1 is episode 1.
    /// </summary>
    public GameObject[] OfflineLevels;
    /// <summary>
    /// Online icon i is episode i + OfflineLevels.Length, so the order of this array fixes which
    /// episode each icon opens.
    /// </summary>
    public GameObject[] OnlineLevels;
    public GameObject fb_logout_btn;
    public UISprite ProfilePicture;
    public UISprite SocialProfilePicture;
    public GameObject Levels;
    public UIScrollView ScrollView;
    public UILabel NotifyMessage;
    public float WaitAnimSeconds;
    public GameObject leftArrow;
    public GameObject rightArrow;
    /// <summary>
    /// The hint panel shown by the most recent ShowGoodToKonw run; it is kept so the next run can
    /// hide it and only one hint is visible at a time.
    /// </summary>
    private GameObject mLastEpisodeLock = null;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Outside the web player, either react to a known app version now or store the handler for
        // when the version arrives.
        ResourcesManager.UnloadUnusedResources();
        if (!Global.IsWebPlayer) {
            if (VersionManager.IsAppVersionGot) {
                OnAppVersionGot();
            } else {
                VersionManager.OnAppVersionGot = OnAppVersionGot;
            }

            // Anonymous users get the social-login prompt once per session, because
            // HasShownLoginFacebookMessage gates it. Accepting starts the social login, and
            // "later" falls back to an anonymous login.
            if (LocalUserAccount.GetInstance().IsAnonymousAccount)
            {
                Global.IsAutoLoginNotified = true;
                if (!Global.HasShownLoginFacebookMessage)
                {
                    Logger.Log("This is a anonymous account");
                    Global.HasShownLoginFacebookMessage = true;
                    PopupWindowManager.Instance.ShowConnectWithFacebookPopupWindow(() =>
                    {
                        PopupWindowManager.Instance.CloseConnectWithFacebookPopupWindow();
                        User.LoginFacebookAsync().ContinueWith(this.OnLogined);
                    },
                    () =>
                    {
                        Logger.Log("onLaterButtonClicked, start to login anonymously");
                        PopupWindowManager.Instance.CloseConnectWithFacebookPopupWindow();
                        User.LoginAnonymously();
                    });
                }
            }
            else if (!Global.IsAutoLoginNotified)
            {
                // For a returning social user, auto-login runs once per session. The picture
                // callback is registered before the local picture is requested so it can redraw
                // the profile sprites.
                Logger.LogVerbose("Last login with facebook, auto login facebook");
                Global.IsAutoLoginNotified = true;
                User.OnLocalFacebookUserPictureGot = UpdateUserPicture;
                User.LoginWithLatestLoginAccount();
                User.GetFacebookUserPictureLocally();
            }
        }

        // Offline entry 0 is hidden in this menu even though its click handler still maps it to
        // the intro scene.
        OfflineLevels[0].SetActive(false);
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.TargetScene.SceneName, "start", SceneManager.PreviousScene.SceneName);

        // The picture, the listeners and the level states are set up after the login branch, so
        // they reflect whatever state is already known; later login results redraw them through
        // OnLogined and OnFacebookEvent.
        UpdateUserPicture();
        if (FacebookUIHelper.Instance != null && Global.IsWebPlayer) {
            fb_logout_btn.SetActive(false);
        }else if (FacebookHelper.IsFacebookLogined) {
            showLoggedIn();
        }
        RegistListner();
        UpdateLevelStatus();
        if(Global.IsWebPlayer)
        {
            PreUpMenu.Instance.ShowUserData();
        }
        // Subscribed here and removed in OnDestroy, so networking events stop reaching this menu
        // once it is gone.
        NetworkingHelper.OnNetworkingEvent += OnFacebookEvent;

        if (User.IsLogined && LocalUserAccount.GetInstance().IsFirstLoginFacebook) {
            PopupWindowManager.Instance.ShowFirstLoginPopupWindow();
        }

        Logger.LogVerbose("Memory info of Pre start");
        // Each figure is divided by 1024 twice with integer division, so bytes become whole
        // megabytes and the remainder is dropped; for example, 1,572,864 bytes logs as 1MB.
        Logger.LogVerbose("usedHeapSize: " + Profiler.usedHeapSize / 1024u / 1024u + "MB");
        Logger.LogVerbose("GetTotalAllocatedMemory: " + Profiler.GetTotalAllocatedMemory() / 1024u / 1024u + "MB");
        Logger.LogVerbose("GetTotalReservedMemory: " + Profiler.GetTotalReservedMemory() / 1024u / 1024u + "MB");
    }

    private void OnAppVersionGot () {
        // A popup is shown only when an update is needed and the version is marked IsMainVersion.
        // Any popup already open is closed first so this one can take its place.
        if (VersionManager.IsNeedUpdateApp) {
            Action action = delegate {
                // The delegate passed with the message adds the Update button, which opens the
                // store only outside the web player, and adds a Later button when the version is
                // not the main one.
                Action confirm = delegate {
                    PopupWindowManager.Instance.ShowMiddleButton("Update", PopupWindowManager.ButtonColor.Blue, delegate {
                        if (!Global.IsWebPlayer) {
                            Global.OpenAppInAppStore();
                        }
                    });

                    // Show close button only if this is not a mandatory update app version
                    if (!VersionManager.AppVersion.IsMainVersion) {
                        PopupWindowManager.Instance.ShowRightButton("Later", PopupWindowManager.ButtonColor.Red);
                    }
                };

                PopupWindowManager.Instance.ShowNormalPopupWindow(
                    "You are required to update to the latest version to ensure everything continues to work properly.",
                    confirm,
                    null,
                    null,
                    NGUIText.Alignment.Left,
                    true
                );
            };

            if (VersionManager.AppVersion.IsMainVersion) {
                if (PopupWindowManager.Instance.IsPopupWindowShowing) {
                    PopupWindowManager.Instance.CloseNormalPopupWindow();
                }

                action();
            }
        }
    }

    void OnFacebookEvent(NetworkingEvent facebookEvent)
    {
        // A login success, a picture result or a picture failure all redraw the picture;
        // UpdateUserPicture chooses the placeholder or the real image from the current state. A
        // cancel leaves the UI as it is.
        switch (facebookEvent)
        {
            case NetworkingEvent.FB_LoginSuccess:
                UpdateUserPicture();
                break;
            case NetworkingEvent.FB_GetPictureSuccess:
                UpdateUserPicture();
                break;
            case NetworkingEvent.FB_GetPictureFailed:
                UpdateUserPicture();
                break;
            case NetworkingEvent.FB_LoginCanceled:
                break;
        }
    }

    IEnumerator StartIntroAnim()
    {
        // Waits WaitAnimSeconds before switching to the Intro scene so the menu can finish its
        // animation first.
        yield return new WaitForSeconds(WaitAnimSeconds);
        SceneManager.LoadScene(new Scene("Intro"));
    }

    /// <summary>
    /// Update uer picture in profile button
    /// </summary>
    private void UpdateUserPicture()
    {
        UpdateUserPicture(ProfilePicture);
        UpdateUserPicture(SocialProfilePicture);
    }

    /// <summary>
    /// NGUI sprites cannot show a downloaded Texture2D, so a UITexture sized to the sprite is added
    /// to the same object once and reused. Three cases follow: logged in with no picture yet shows
    /// the anonymous placeholder; a loaded picture clears the sprite and shows the texture;
    /// otherwise the login avatar invites the player to sign in.
    /// </summary>
    private void UpdateUserPicture(UISprite uiSprite)
    {
        UITexture uiTexture = uiSprite.gameObject.GetComponent<UITexture>();
        if (uiTexture == null)
        {
            uiTexture = uiSprite.gameObject.AddComponent<UITexture>();
            uiTexture.width = uiSprite.width;
            uiTexture.height = uiSprite.height;
        }

        if (FacebookUserProfile.PictureTexture2D == null && FacebookHelper.IsFacebookLogined)
        {
            uiSprite.spriteName = "FacebookAnonymousPic";
            uiTexture.mainTexture = null;
        }
        else if (FacebookUserProfile.PictureTexture2D != null)
        {
            uiSprite.spriteName = string.Empty;
            uiTexture.mainTexture = FacebookUserProfile.PictureTexture2D;
        }
        else
        {
            uiSprite.spriteName = "FB_Avatar_Login";
            uiTexture.mainTexture = null;
        }
    }

    private void UpdateUserUIData()
    {
        PreUpMenu.Instance.ShowUserData();
        UpdateLevelStatus();
    }

    public void UpdateLevelStatus()
    {
        // Episodes 2 to 10 are evaluated; episode 1 is never locked here. For example, with
        // AchievedEpisode 4, episodes 2–4 are unlocked (or marked for download) and 5–10 are
        // locked.
        for (int i = 2; i <= 10; i++)
        {
            if (LevelUpManager.GetCurrentLevelProperties().AchievedEpisode < i)
            {
                LockLevel(i);
            }
            else
            {
                UnlockLevelIfDownloaded(i);
            }
        }
    }

    /// <summary>
    /// Resets an icon to the playable look: the progress bar is shown, the lock is hidden, the Play
    /// sprite is set, the reminder text is cleared and the button colour is full white.
    /// </summary>
    private void UnlockLevel(int episodeIndex)
    {
        GameObject level = GetLevel(episodeIndex);
        level.transform.FindChild("downloadProgress").GetComponent<UISlider>().gameObject.SetActive(true);
        level.transform.FindChild("locker").gameObject.SetActive(false);
        level.transform.FindChild("statusText").GetComponent<UISprite>().spriteName = "Play_button";
        level.transform.FindChild("statusText").FindChild("lockRemind").GetComponent<UILabel>().text = string.Empty;
        level.transform.FindChild("statusText").GetComponent<UIButton>().defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Unlocks first, then overrides the status with a Download button when the episode's resources
    /// are not all on the device; the web player skips that check.
    /// </summary>
    private void UnlockLevelIfDownloaded(int episodeIndex)
    {
        UnlockLevel(episodeIndex);

        if (!Global.IsWebPlayer && !ResourcesManager.CheckIfAllLevelResourcesDownloaded(episodeIndex))
        {
            GameObject level = GetLevel(episodeIndex);
            level.transform.FindChild("statusText").GetComponent<UISprite>().spriteName = "Red_button_blank";
            level.transform.FindChild("statusText").FindChild("lockRemind").GetComponent<UILabel>().text = "Download";
            level.transform.FindChild("statusText").FindChild("lockRemind").gameObject.SetActive(true);
        }
    }

    private void LockLevel(int episodeIndex)
    {
        GameObject level = GetLevel(episodeIndex);
        level.transform.FindChild("locker").gameObject.SetActive(true);
        // The reminder shows the player level that unlocks the episode as (episode - 1) * 5; for
        // example, episode 3 shows "Level 10".
        level.transform.FindChild("statusText").FindChild("lockRemind").GetComponent<UILabel>().text = "Level " + (episodeIndex - 1) * 5;
        level.transform.FindChild("statusText").FindChild("lockRemind").gameObject.SetActive(true);
        level.transform.FindChild("statusText").GetComponent<UISprite>().spriteName = "Red_button_blank";
    }

    /// <summary>
    /// Episode 1 is OfflineLevels[1]; other episodes subtract OfflineLevels.Length. With two
    /// offline entries, episode 2 maps to OnlineLevels[0] and episode 10 to OnlineLevels[8]. An
    /// index outside the online array returns null.
    /// </summary>
    private GameObject GetLevel(int levelIndex)
    {
        GameObject level = null;
        if (levelIndex == 1)
        {
            level = OfflineLevels[1];
        }
        else
        {
            int onlinelevelIndex = levelIndex - OfflineLevels.Length;
            if (onlinelevelIndex >= 0 && onlinelevelIndex < OnlineLevels.Length)
            {
                level = OnlineLevels[onlinelevelIndex];
            }
        }
        return level;
    }
    /// <summary>
    /// Inverse of GetLevel for online icons, compared by instance ID. It returns 0 when the object
    /// is not an online icon, and callers treat 0 as "no episode".
    /// </summary>
    private int GetEpisodeIndex(GameObject episode)
    {
        int index = 0;
        for (int i = 0; i < OnlineLevels.Length; i++)
        {
            if (OnlineLevels[i].GetInstanceID() == episode.GetInstanceID())
            {
                index = i + OfflineLevels.Length;
                break;
            }
        }
        return index;
    }

    private void OfflineLevelClick(GameObject level)
    {
        // Taps are ignored while the scroll icons are moving, so a swipe does not count as a
        // selection.
        if (Global.isPreIconsMoving) return;

        var allLevels = OfflineLevels.ToList();
        var levelIndex = allLevels.IndexOf(level);
        if (levelIndex == 0)
        {
            SceneManager.LoadScene(new Scene("Intro"));
        }
        else
        {
            // Every non-intro offline tap is logged, but only entry 1 loads a level.
            GAEventHelper.CreateGAEvent(GAEvent.Scene.LevelSelect, "GotoEpisode_" + levelIndex, "AchievedEpisode_" + LevelUpManager.GetCurrentLevelProperties().AchievedEpisode);
            if (levelIndex == 1)
            {
                LevelManager.Instance.LoadLevel(levelIndex);
            }
        }
    }

    /// <summary>
    /// Returns true when the episode is above AchievedEpisode. In that case it shows the lock,
    /// restarts the hint coroutine and centres the icon. Either way the lock visibility is brought
    /// in line with progress.
    /// </summary>
    private bool CheckIfEpisodeLocked(int levelIndex)
    {
        bool result = false;
        if (LevelUpManager.GetCurrentLevelProperties().AchievedEpisode >= levelIndex)
        {
            GameObject level = GetLevel(levelIndex);
            level.transform.FindChild("locker").gameObject.SetActive(false);
        }
        else
        {
            result = true;
            GameObject level = GetLevel(levelIndex);
            level.transform.FindChild("locker").gameObject.SetActive(true);
            // StopCoroutine by name only stops coroutines started by name, which is why the hint
            // is started with the string overload.
            StopCoroutine("ShowGoodToKonw");
            StartCoroutine("ShowGoodToKonw", level);
            PreScrollView.Instance.MoveIconToCenter(levelIndex);
        }
        return result;
    }

    private IEnumerator ShowGoodToKonw(GameObject currentEpisode)
    {
        // Hiding the previous hint first covers a run that was stopped during its wait and so
        // never hid its panel.
        if (mLastEpisodeLock != null)
        {
            mLastEpisodeLock.SetActive(false);
        }
        mLastEpisodeLock = currentEpisode.transform.FindChild("GoodToKnow").gameObject;
        mLastEpisodeLock.SetActive(true);
        // The required level comes from Constants.ReachedLevelToUnlcokEpisode, indexed by the
        // episode number from GetEpisodeIndex.
        mLastEpisodeLock.transform.FindChild("NeededLevel").GetComponent<UILabel>().text = Constants.ReachedLevelToUnlcokEpisode[GetEpisodeIndex(currentEpisode)].ToString();
        yield return new WaitForSeconds(2);
        currentEpisode.transform.FindChild("GoodToKnow").gameObject.SetActive(false);
    }

    private void OnlineLevelClick(GameObject level)
    {
        // Handles a tap on an online icon. A locked episode only shows the hint. A missing
        // download switches the icon to the downloading look, or shows the offline popup, and then
        // waits for the asset-bundle version before processLevel runs. A downloaded episode loads
        // at once.
        int levelIndex = GetEpisodeIndex(level);

        if (levelIndex != 0)
        {
            if (CheckIfEpisodeLocked(levelIndex)) { return; }
            // Runs only once the asset-bundle version is known. It either asks for an app update
            // and restores the icon's Download state, or starts fetching the episode's resources.
            Action processLevel = delegate {
                if (VersionManager.IsNeedUpdateApp) {
                    Logger.Log("Need to update app to play new episode.");

                    if (!Global.IsWebPlayer) {
                        PopupWindowManager.Instance.ShowNormalPopupWindow(
                            "You are required to update to the latest version in order to play this episode",
                            delegate {
                                PopupWindowManager.Instance.ShowMiddleButton("Update", PopupWindowManager.ButtonColor.Green, delegate {
                                    Global.OpenAppInAppStore();
                                });

                                PopupWindowManager.Instance.ShowRightButton("Not Now", PopupWindowManager.ButtonColor.Green);
                            },
                            null,
                            null,
                            NGUIText.Alignment.Left,
                            false
                        );

                        UnlockLevelIfDownloaded(levelIndex);
                    }
                } else if (!Global.IsWebPlayer && !ResourcesManager.CheckIfAllLevelResourcesDownloaded(levelIndex)) {
                    StartDownloadResourcesFromRemoteServer(levelIndex);
                }
            };

            if (!Global.IsWebPlayer && !ResourcesManager.CheckIfAllLevelResourcesDownloaded(levelIndex))
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    GameObject episode = GetLevel(levelIndex);
                    episode.transform.FindChild("downloadProgress").gameObject.SetActive(true);
                    episode.transform.FindChild("statusText").GetComponent<UISprite>().spriteName = "Downloading_status";
                    episode.transform.FindChild("statusText").FindChild("lockRemind").GetComponent<UILabel>().text = string.Empty;
                }
                else
                {
                    PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
                }                
            }
            else
            {
                // All resources are present or this is the web player, so the level loads directly
                // and the deferred processLevel step is skipped.
                GAEventHelper.CreateGAEvent(GAEvent.Scene.LevelSelect, "GotoEpisode_" + levelIndex, "AchievedEpisode_" + LevelUpManager.GetCurrentLevelProperties().AchievedEpisode);
                LevelManager.Instance.LoadLevel(levelIndex);
                return;
            }
            
            // Plain assignment replaces any callback stored earlier, so only the most recently
            // tapped episode is processed when the version arrives.
            if (VersionManager.IsAssetBundleVersionGot) {
                processLevel();
            } else {
                VersionManager.OnAssetBundleVersionGot = processLevel;
            }
        }
    }

    /// <summary>
    /// Start to download levels
    /// </summary>
    /// <param name="levelIndex"></param>
    private void StartDownloadResourcesFromRemoteServer(int levelIndex)
    {
        // Resources already on disk are marked complete so that group progress counts them.
        List<Resource> resourceGroup = new List<Resource>();
        string[] mainResourceNames = ResourcesManager.GetLevelMainResourceNames(levelIndex);

        foreach (string resourceName in mainResourceNames)
        {
            Resource resource = ResourcesManager.Instance.AddOrGetResource(resourceName, Resource.Type.Remote, levelIndex, false);
            if (resource.ResourceStatus == Resource.Status.OnDisk) {
                resource.IsComplete = true;
            }
            resourceGroup.Add(resource);
        }

        // A second tap while any resource of the group is loading must not start a parallel
        // download.
        if (resourceGroup.Any(r => r.IsLoading)) {
            Logger.Log("Already loading level " + levelIndex + " resources");
            return;
        }

        // Each resource is linked to the next one and shares the group list and status callback,
        // so loading can move down the chain and progress can be computed across the whole group.
        for (int i = 0; i < resourceGroup.Count; i++)
        {
            if (i < resourceGroup.Count - 1)
            {
                resourceGroup[i].NextResource = resourceGroup[i + 1];
            }
            resourceGroup[i].ResourceGroup = resourceGroup;
            resourceGroup[i].OnRemoteResourceStatusUpdated = OnRemoteResourceStatusUpdated;
        }

        GameObject level = GetLevel(levelIndex);
        // The bar starts at the group's current progress rather than at zero, so resources already
        // on disk show as done.
        level.transform.FindChild("downloadProgress").GetComponent<UISlider>().value = resourceGroup.First().GetResourceGroupDownloadProgress();

        // Loading starts at the first resource still on the server.
        ResourcesManager.Instance.LoadResourceAnsyc(resourceGroup.First(r => r.ResourceStatus == Resource.Status.OnServer));
    }

    private void OnRemoteResourceStatusUpdated(Resource resource)
    {
        // Failure puts the icon back to the locked look and re-enables its collider so it can be
        // tapped again. Downloading updates the bar when a task exists. Success loads the level at
        // once in the web player; elsewhere it unlocks only when the group progress is exactly 1.
        // For example, finishing the second of three resources leaves progress below 1, so nothing
        // changes.
        switch (resource.ResourceRemoteDownloadStatus)
        {
            case Resource.RemoteDownloadStatus.Failed:
                LockLevel(resource.LevelIndex);
                GetLevel(resource.LevelIndex).GetComponent<BoxCollider>().enabled = true;
                break;
            case Resource.RemoteDownloadStatus.PreDownload:
                break;
            case Resource.RemoteDownloadStatus.Downloading:
                if (resource.ResourceDownloadTask != null)
                {
                    GetLevel(resource.LevelIndex).transform.FindChild("downloadProgress").GetComponent<UISlider>().value = resource.GetResourceGroupDownloadProgress();
                }
                break;
            case Resource.RemoteDownloadStatus.Success:
                if (Global.IsWebPlayer) {
                    LevelManager.Instance.LoadLevel(resource.LevelIndex);
                }
                else if (resource.GetResourceGroupDownloadProgress() == 1) {
                    UnlockLevel(resource.LevelIndex);
                    GetLevel(resource.LevelIndex).GetComponent<BoxCollider>().enabled = true;
                }
                break;
        }
    }  
 
    private void RegistListner()
    {
        // Plain assignment to onClick replaces any earlier handler on these objects, so running
        // this again does not double-register.
        for (int i = 0; i < OfflineLevels.Length; i++)
        {
            UIEventListener.Get(OfflineLevels[i]).onClick = OfflineLevelClick;
        }

        for (int i = 0; i < OnlineLevels.Length; i++)
        {
            UIEventListener.Get(OnlineLevels[i]).onClick = OnlineLevelClick;
        }
        UIEventListener.Get(fb_logout_btn).onClick = OnFBNotYouBtnClick;
        UIEventListener.Get(ProfilePicture.gameObject).onClick = OnProfilePictureClick;
        UIEventListener.Get(leftArrow.gameObject).onClick = OnLeftArrowBtnClick;
        UIEventListener.Get(rightArrow.gameObject).onClick = OnRightArrowBtnClick;
    }

    void OnRightArrowBtnClick(GameObject obj)
    {
        // Moves the centred episode one step; the button state is forced back to Normal right
        // after the tap.
        PreScrollView.Instance.MoveIconToCenter(PreScrollView.Instance.currentLevelIndex + 1);
        rightArrow.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
    }
    void OnLeftArrowBtnClick(GameObject obj)
    {
        PreScrollView.Instance.MoveIconToCenter(PreScrollView.Instance.currentLevelIndex - 1);
        leftArrow.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
    }
	
    /// <summary>
    /// The social menu is closed first, then the check for connectivity runs before an account
    /// switch, which shows a waiting popup until the task completes.
    /// </summary>
    private void OnFBNotYouBtnClick (GameObject fb_logout_btn) {
        PreUpMenu.Instance.CloseSocialMenu();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
        }
        else
        {
            PopupWindowManager.Instance.ShowSwitchUserWaitingPopupWindow();
            User.SwitchUserAccount().ContinueWith(OnSwithUser);
        }
    }

    /// <summary>
    /// A successful switch reuses the normal login path; a failure shows advice about the account
    /// in the installed app.
    /// </summary>
    private void OnSwithUser(MyTask<bool> task) {
        PopupWindowManager.Instance.CloseNormalPopupWindow();
        if (task.Result) {
            OnLogined(task);
        }
        else {
            PopupWindowManager.Instance.ShowNormalPopupWindow(
                "If you have the facebook app installed, please make sure you are logged in with the right account.",
                delegate {
                    PopupWindowManager.Instance.ShowMiddleButton("OK", PopupWindowManager.ButtonColor.Green);
                },
                null,
                null,
                NGUIText.Alignment.Left,
                false
            );
        }
    }

    /// <summary>
    /// Without a login the tap starts one when online, and GamePlayer.IsFirstSync is cleared; with
    /// a login it opens the social window with the stored full name.
    /// </summary>
    private void OnProfilePictureClick(GameObject profilePicture)
    {
        PreUpMenu.Instance.CloseSettingMenu();
        if (!FacebookHelper.IsFacebookLogined)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                User.LoginFacebookAsync().ContinueWith(this.OnLogined);
                GamePlayer.IsFirstSync = false;
            }
            else
            {
                PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
            }
        }
        else
        {   
            PreUpMenu.Instance.ShowSocialPopupWindow(LocalUserAccount.GetInstance().fullname);
        }              
    }

    /// <summary>
    /// On success it redraws the picture, user data and episode states. The first-login popup
    /// appears only when the target scene is MainGame or Pre. A failed login instead offers the
    /// limited-time deal if it has not been shown yet.
    /// </summary>
    private void OnLogined(MyTask<bool> t)
    {
        if (t.Result)
        {
            showLoggedIn();
            UpdateUserUIData();
            if (LocalUserAccount.GetInstance().IsFirstLoginFacebook) {
                if (SceneManager.TargetScene.SceneName.Equals("MainGame") || SceneManager.TargetScene.SceneName.Equals("Pre")) {
                    PopupWindowManager.Instance.ShowFirstLoginPopupWindow();
                }
            }
            PreUpMenu.Instance.myName.text = FacebookUserProfile.UserFullName;
            PreUpMenu.Instance.CheckDailyBonus();
        }
        else if (!LimitedTimeOfferManager.HasShown)
        {
            LimitedOfferHelper.Instance.GetLimitedTimeOffer(false);
        }
    }

    /// <summary>
    /// Turns off input on the Levels container and on each direct child; every child is expected to
    /// carry a BoxCollider.
    /// </summary>
    private void SetLevelsBoxColliderDisabled()
    {
        Levels.gameObject.GetComponent<BoxCollider>().enabled = false;
        for (int i = 0; i < Levels.transform.childCount; i++)
        {
            var currentLevel = Levels.transform.GetChild(i).gameObject;
            if (currentLevel != null)
            {
                currentLevel.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
    private void SetLevelsBoxColliderEnabled()
    {
        Levels.gameObject.GetComponent<BoxCollider>().enabled = true;
        for (int i = 0; i < Levels.transform.childCount; i++)
        {
            var currentLevel = Levels.transform.GetChild(i).gameObject;
            if (currentLevel != null)
            {
                currentLevel.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
    /// <summary>
    /// Shows that logged in to facebook.
    /// </summary>
    public void showLoggedIn()
    {
        UpdateUserPicture();
    }

    /// <summary>
    /// Shows that logged out of facebook.
    /// </summary>
    public void showLoggedOut()
    {
        UpdateUserPicture();
        PreUpMenu.Instance.ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());
        PreUpMenu.Instance.ShowLevelUpProgress(LevelUpManager.GetCurrentLevelProperties().Progress);
        PreUpMenu.Instance.ShowCurrentLevel(LevelUpManager.GetCurrentLevelProperties().Level);

    }
    /// <summary>
    /// NotifyMessage must carry TweenScale components with tweenGroup 0 (grow) and 1 (shrink). The
    /// message grows, stays for 3 seconds, then shrinks; each tween is reset so it replays from its
    /// start.
    /// </summary>
    private IEnumerator ShowNotifyMessage()
    {
        var tweenLarger = NotifyMessage.GetComponents<TweenScale>().First(t => t.tweenGroup == 0);
        var tweenSmaller = NotifyMessage.GetComponents<TweenScale>().First(t => t.tweenGroup == 1);
        tweenLarger.ResetToBeginning();
        tweenLarger.enabled = true;
        tweenSmaller.enabled = false;
        yield return new WaitForSeconds(3);
        tweenSmaller.ResetToBeginning();
        tweenLarger.enabled = false;
        tweenSmaller.enabled = true;
    }

    /// <summary>
    /// The event unsubscription matters because the handler would otherwise keep referring to this
    /// destroyed menu.
    /// </summary>
    void OnDestroy()
    {
        GamePlayer.IsFirstSync = false;
        User.SetOnHelpMeListGotCallback(null);
        User.OnLocalFacebookUserPictureGot = null;
        VersionManager.OnAppVersionGot = null;
        NetworkingHelper.OnNetworkingEvent -= OnFacebookEvent;
        // The scene-end event is logged with the previous and pre-previous scene names, since the
        // scene manager has already moved on by the time this object is destroyed.
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.PreviousScene.SceneName, "end", SceneManager.PrePreScene.SceneName);

        StopCoroutine("ShowNotifyMessage");

        Logger.LogVerbose("Memory info of Pre end");
        Logger.LogVerbose("usedHeapSize: " + Profiler.usedHeapSize / 1024u / 1024u + "MB");
        Logger.LogVerbose("GetTotalAllocatedMemory: " + Profiler.GetTotalAllocatedMemory() / 1024u / 1024u + "MB");
        Logger.LogVerbose("GetTotalReservedMemory: " + Profiler.GetTotalReservedMemory() / 1024u / 1024u + "MB");
    }
}
