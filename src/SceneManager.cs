/*
 * Keeps a static history of scene requests: the target scene, the previous one and the one before
 * it, and any unset slot reads back as a new "Init" scene. LoadScene shifts this history, logs the
 * transition, stops timers and switches to the "Loading" level. In the web player, the scene
 * change waits until that level has been streamed. CurrentScene is only stored here, never updated
 * by LoadScene.
 */
using System;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class Scene
{
    public Scene(string sceneName)
    {
        SceneName = sceneName;
    }

    public string SceneName { get; private set; }
}

public class SceneManager
{
    #region Property
    private static Scene mPrePreScene;
    public static Scene TargetScene
    {
        // A new Scene is built on every read while the field is null, so two reads never return
        // the same instance.
        get { return mTargetScene ?? new Scene("Init"); }
        set { mTargetScene = value; }
    }

    private static Scene mTargetScene;

    public static Scene CurrentScene
    {
        get { return mCurrentScene ?? new Scene("Init"); }
        set { mCurrentScene = value; }
    }

    private static Scene mCurrentScene;

    public static Scene PreviousScene
    {
        get { return mPreviousScene ?? new Scene("Init"); }
        private set { mPreviousScene = value; }
    }

    private static Scene mPreviousScene;

    public static Scene PrePreScene
    {
        get { return mPrePreScene ?? new Scene("Init"); }
        private set { mPrePreScene = value; }
    }
    #endregion

    #region
    public static void LoadScene(Scene scene)
    {
        // Scene does not override equality, so this is a reference check: only passing the very
        // instance already targeted is ignored, and a new Scene with the same name still loads.
        if (TargetScene != scene)
        {
            // Shifts the oldest slot first so each value moves back one step before TargetScene is
            // overwritten.
            PrePreScene = PreviousScene;
            PreviousScene = TargetScene;
            TargetScene = scene;


            // After the shift, PreviousScene is the scene being left.
            GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + PreviousScene.SceneName, "to", TargetScene.SceneName);

            ExecuteTimer.StopAll();
            UnityEngine.Application.LoadLevel("Loading");
            GamePlayer.OnSlotsUIDataUpdated = null;
        }
    }

    public static void LoadSceneInWebPlayer(string sceneName)
    {
        ExecuteTimer.ExecuteInMainThread(() =>
        {
            TaskManager.CreateTask(LoadSceneInWebPlayerEnumerator(sceneName)).Start();
        });
    }

    public static IEnumerator LoadSceneInWebPlayerEnumerator(string sceneName)
    {
        Logger.Log("Wait for loading scene");
        var loadingSceneStartTime = DateTime.Now;
        while (true)
        {
            Logger.Log(string.Format("Scene: {0}, stream progress: {1}", "Loading", Application.GetStreamProgressForLevel("Loading")));
            // Polls once per frame until the "Loading" level has streamed, then logs the wait and
            // requests the target scene.
            if (Application.CanStreamedLevelBeLoaded("Loading"))
            {
                break;
            }
            yield return null;
        }
        Logger.LogVerbose("Scene download time: [Loading], spend time: " + (DateTime.Now - loadingSceneStartTime));
        LoadScene(new Scene(sceneName));
    }
    #endregion
}
