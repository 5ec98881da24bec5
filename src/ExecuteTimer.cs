using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// 异步后台线程不可以执行Unity相关的API，以下是从 异步后台线程调度到主线程执行的类
/// </summary>
public class ExecuteTimer : MonoBehaviour
{
    private static ExecuteTimer mInstance;

    List<Action> mMainThreadQueue;

    private void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
        }
        mMainThreadQueue = new List<Action>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        List<Action> actions = null;
        lock (mMainThreadQueue)
        {
            // copy the list
            actions = new List<Action>(mMainThreadQueue);
            // clear the queue
            mMainThreadQueue.Clear();
        }
        if (actions.Any())
        {
            // invoke the copy
            foreach (var action in actions)
            {
                if (action != null)
                {
                    action();
                }
            }
            // clear everything after
            actions.Clear();
        }
    }

    #region Instance Methods

    /// <summary>
    /// Dispatches delegate method to main thread's queue, invoked on the next update.
    /// </summary>
    /// <param name="action">A delegate matching the System.Action signature to run on the dispatcher thread</param>
    public static void ExecuteInMainThread(Action action)
    {
        if (action != null)
        {
            lock (mInstance.mMainThreadQueue)
            {
                mInstance.mMainThreadQueue.Add(action);
            }
        }
    }

    /// <summary>
    /// Dispatches invoking delayed action after some time (in main thread).
    /// </summary>
    /// <param name="seconds">Time in seconds</param>
    public static void ExecuteAfterSeconds(float seconds, Action action)
    {
        mInstance.StartCoroutine(seconds, action);
    }

    /// <summary>
    /// Dispatches invoking action on the next frame (in main thread).
    /// </summary>
    public static void ExecuteForNextUpdate(Action action)
    {
        mInstance.StartCoroutine(null, action);
    }

    /// <summary>
    /// Stops all pending delayed actions.
    /// </summary>
    public static void StopAll()
    {
        if (mInstance != null)
        {
            try
            {
                mInstance.StopAllCoroutines();
            }
            catch (Exception)
            {
            }
        }
    }

    #endregion

    #region Methods

    void StartCoroutine(float? seconds, Action action)
    {
        StartCoroutine(WaitForSeconds(seconds, action));
    }

    IEnumerator WaitForSeconds(float? seconds, Action action)
    {
        if (seconds == null)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds((float)seconds);
        }
        if (action != null)
        {
            action();
        }
    }

    #endregion
}
