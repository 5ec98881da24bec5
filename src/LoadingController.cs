/*
 * Drives the loading scene. It starts resource loading for the target scene, loads that scene in
 * the background, and shows a percentage built from four weighted stages. Start sets the flags the
 * LoadSceneResources coroutine waits on: mIsVersionChecked gates the first stage, and
 * mIsTimeToNextScene sets a minimum time on screen. When the scene is ready it activates at once
 * or, the first time, after the comic plays and the player presses the enter button. OnDestroy
 * records the target as the current scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    public GameObject LoadingProgressObject;
    public GameObject point1;
    public GameObject point2;
    public GameObject point3;
    public UILabel ProgressLabel;
    public GameObject EnterGameBtn;

    private bool mIsTimeToNextScene;
    private bool mLoadSceneCompleted;
    private bool mIsVersionChecked;

    void Start()
    {
        if (PopupWindowManager.Instance != null)
        {
            PopupWindowManager.Instance.CloseAllManagedPopupWindow();
        }

        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.TargetScene.SceneName,
            "loading_start", SceneManager.PreviousScene.SceneName);

        SceneManager.CurrentScene = new Scene("Loading");
        EnterGameBtn.SetActive(false);
        // Index 0 of the comic flags decides both whether the progress display shows here and
        // whether the dot animation runs below. Until the comic has been seen, neither appears.
        if (LocalUserAccount.GetInstance().HasShownComicForEposode[0] == true)
        {
            LoadingProgressObject.transform.FindChild("LoadingProgress").gameObject.SetActive(true);
        }
        else
        {
            LoadingProgressObject.transform.FindChild("LoadingProgress").gameObject.SetActive(false);
        }
        UpdateProgress("0");

        ResourcesManager.Instance.UnloadAllResources();

        if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
        {
            if (Global.IsWebPlayer)
            {
                // If the app needs an update, mIsVersionChecked is never set, so
                // LoadSceneResources stays in its first loop and the popup only offers a refresh.
                Action action = () =>
                {
                    if (VersionManager.IsNeedUpdateApp)
                    {
                        Logger.Log("App need to update when loading MainGame scene.");
                        PopupWindowManager.Instance.ShowNormalPopupWindow("You are required to update to the latest version to ensure everything continues to work properly.",
                        () => PopupWindowManager.Instance.ShowMiddleButton(
                            "OK", PopupWindowManager.ButtonColor.Green, VersionManager.RefreshGameForWeb
                        ));
                    }
                    else
                    {
                        mIsVersionChecked = true;
                        LevelManager.Instance.LoadCurrentLevelResources();
                    }
                };

                // Runs the check now if the version is already known; otherwise hands it to
                // VersionManager to run when the version arrives.
                if (VersionManager.IsAssetBundleVersionGot)
                {
                    action();
                }
                else
                {
                    VersionManager.OnAssetBundleVersionGot = action;
                }
            }
            else
            {
                mIsVersionChecked = true;
                LevelManager.Instance.LoadCurrentLevelResources();
            }
        }
        else
        {
            // Scenes other than MainGame skip the version check and start no level resource
            // loading here.
            mIsVersionChecked = true;
        }

        // Coming from the Init scene needs no minimum wait. Any other scene keeps the loading
        // screen up for at least 2.5 seconds.
        if (SceneManager.PreviousScene.SceneName.Equals("Init"))
        {
            mIsTimeToNextScene = true;
        }
        else
        {
            ExecuteTimer.ExecuteAfterSeconds(2.5f, () => { mIsTimeToNextScene = true; });
        }

        if (LocalUserAccount.GetInstance().HasShownComicForEposode[0] == true)
        {
            StartCoroutine(PlayLoadingAnimation());
        }

        StartCoroutine(LoadSceneResources());
    }

    private void UpdateProgress(string progressValue)
    {
        ProgressLabel.text = progressValue;
    }

    private IEnumerator LoadSceneResources()
    {
        int loadingProgress = 0;
        // The four weights add up to 100: 1 for the version check, 50 for asset bundles, 30 for
        // downloading the scene and 19 for loading it.
        int versionCheckPercentage = 1;
        int assetBundleLoadPercentage = 50;
        int sceneDownloadingPercentage = 30;
        int sceneLoadingPercentage = 19;

        //-------------------Version Check-----------------------//
        while (!mIsVersionChecked)
        {
            yield return null;
        }  

        loadingProgress += versionCheckPercentage;
        UpdateProgress(loadingProgress.ToString());
        yield return null;

        //-------------------Load Mandatory Resource-----------------------//
        int currentAssetBundleLoadingProgress = loadingProgress;

        while (true)
        {
            // A missing ResourcesManager counts as all loaded, which also keeps the next line from
            // reading a null instance.
            bool isAllResourcesLoaded = ResourcesManager.Instance == null || ResourcesManager.Instance.IsAllMandatoryResourcesLoaded();
            if (isAllResourcesLoaded)
            {
                break;
            }
            
            int actualAssetBundleLoadingProgress = (int) (ResourcesManager.Instance.GetMandatoryResourcesLoadingProgress() * assetBundleLoadPercentage);

            // A zero reading keeps the last shown value. Example: at 40% loaded, the label shows 1
            // + 20 = 21.
            if (actualAssetBundleLoadingProgress > 0)
            {
                currentAssetBundleLoadingProgress = loadingProgress + actualAssetBundleLoadingProgress;
            }

            UpdateProgress(currentAssetBundleLoadingProgress.ToString());
            yield return new WaitForSeconds(0.1f);
        }

        loadingProgress += assetBundleLoadPercentage;
        UpdateProgress(loadingProgress.ToString());
        yield return null;

        //------------------Load Streamming Assets-----------------------//
        if (Global.IsWebPlayer)
        {
            DateTime loadingSceneStartTime = DateTime.Now;
            Logger.Log(string.Format("Start to load Scene: {0}, wait for downloading streaming assets",
                SceneManager.TargetScene.SceneName));

            while (true)
            {
                if (Application.CanStreamedLevelBeLoaded(SceneManager.TargetScene.SceneName))
                {
                    break;
                }

                // Example: halfway through the download, the label shows 51 + 15 = 66.
                int downloadingProgress = loadingProgress +
                                          (int)(Application.GetStreamProgressForLevel(SceneManager.TargetScene.SceneName) *
                                                sceneDownloadingPercentage);

                UpdateProgress(downloadingProgress.ToString());
                yield return null;
            }

            // The key joins the previous and target scene names, and 100 is recorded once the
            // download finishes.
            string keyName = SceneManager.PreviousScene.SceneName + "_" + SceneManager.TargetScene.SceneName + "_Progress";
            RestHelper.Instance.UpdateLoadingSceneRestRecord(keyName, 100, null);
            Logger.LogVerbose(string.Format("Scene download time: [{0}], spend time: {1}", SceneManager.TargetScene.SceneName,
                DateTime.Now - loadingSceneStartTime));
        }

        //------------------Load Scene-----------------------//
        Logger.Log("Loading Scene: " + SceneManager.TargetScene.SceneName);
        AsyncOperation mAsyncOperation = Application.LoadLevelAsync(SceneManager.TargetScene.SceneName);
        // Holding activation keeps the new scene from replacing this one until the code below
        // allows it. While activation is held, the operation's progress stops at 0.9.
        mAsyncOperation.allowSceneActivation = false;
        // The 30 download points are added on every platform, so outside the web player the label
        // jumps from 51 to 81.
        loadingProgress += sceneDownloadingPercentage;
        UpdateProgress(loadingProgress.ToString());
        yield return null;

        while (true)
        {
            // Needs both the load to reach its held point and the minimum wait to pass. Before
            // that, the label peaks at 81 + 0.9 * 19, which truncates to 98.
            if (mAsyncOperation.progress >= 0.9f && mIsTimeToNextScene)
            {
                UpdateProgress("100");

                // Marks the comic as shown and waits for a button press to activate the scene, so
                // the comic plays only while its flag is false.
                Action onComicFinished = () =>
                {
                    LocalUserAccount.GetInstance().HasShownComicForEposode[0] = true;
                    LoadingProgressObject.transform.FindChild("Background").gameObject.SetActive(true);
                    EnterGameBtn.gameObject.SetActive(true);
                    UIEventListener.Get(EnterGameBtn).onClick = button =>
                    {
                        mAsyncOperation.allowSceneActivation = true;
                    };
                };

                if (LocalUserAccount.GetInstance().HasShownComicForEposode[0] == false)
                {
                    LoadingProgressObject.transform.FindChild("Background").gameObject.SetActive(false);
                    ComicController.Instance.PlayComicBeforeEnteringGame(onComicFinished);
                }
                else
                {
                    mAsyncOperation.allowSceneActivation = true;
                }
                break;
            }

            int loadingSceneProgress = loadingProgress + (int)(mAsyncOperation.progress*sceneLoadingPercentage);
            UpdateProgress(loadingSceneProgress.ToString());
            yield return null;
        }
    }

    IEnumerator PlayLoadingAnimation()
    {
        // Loops until the object is destroyed, which stops its coroutines. Each 2-second cycle
        // clears the three dots, then shows them one at a time.
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            point1.SetActive(false);
            point2.SetActive(false);
            point3.SetActive(false);

            yield return new WaitForSeconds(0.5f);
            point1.SetActive(true);

            yield return new WaitForSeconds(0.5f);
            point2.SetActive(true);

            yield return new WaitForSeconds(0.5f);
            point3.SetActive(true);
        }
    }

    void OnDestroy()
    {
        SceneManager.CurrentScene = SceneManager.TargetScene;
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.TargetScene.SceneName,
            "loading_end", SceneManager.PreviousScene.SceneName);
    }
}
