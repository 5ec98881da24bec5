/*
 * Runs one named countdown per event and calls an optional callback if the event is not removed
 * before time runs out. Add starts a coroutine-backed countdown and stores it in a shared static
 * list keyed by event name. A second Add for the same name stops the old countdown and reuses the
 * entry. Remove stops the countdown and drops the entry, and a countdown that ends looks its entry
 * up by name, runs the callback and removes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TimeoutListener
{
    /// <summary>
    /// Default length in seconds; GetTimeoutSeconds overrides it for three events only.
    /// </summary>
    const int mTimeoutSeconds = 10;
    const int mFacebookLoginTimeoutSeconds = 30;
    const int mSaveUserProfileToParseTimoutSeconds = 20;
    const int mParseLoginTimeoutSeconds = 30;

    /// <summary>
    /// Shared by all calls; it holds at most one entry per event name, since Add replaces rather
    /// than appends when the name already exists.
    /// </summary>
    static List<TimeoutTask> mTimeoutTaskList = new List<TimeoutTask>();

    public static void Add(TimeoutEvent timeoutEvent, Action onTimeout = null)
    {
        Add(timeoutEvent.ToString(), onTimeout);
    }

    public static void Add(string timeoutEvent, Action onTimeout = null)
    {
        Add(timeoutEvent, 0, onTimeout);
    }

    public static void Add(TimeoutEvent timeoutEvent, int timeoutSeconds, Action onTimeoutAction = null)
    {
        Add(timeoutEvent.ToString(), timeoutSeconds, onTimeoutAction);
    }

    /// <summary>
    /// The enum overloads pass ToString(), so Add(TimeoutEvent.FacebookLogin) and
    /// Add("FacebookLogin") share one entry. Passing 0 picks the per-event default, so
    /// FacebookLogin gets 30 seconds.
    /// </summary>
    public static void Add(string timeoutEvent, int timeoutSeconds, Action onTimeout = null)
    {
        if (timeoutSeconds == 0)
        {
            timeoutSeconds = GetTimeoutSeconds(timeoutEvent);
        }

        CoroutineTask onTimeoutTask = new CoroutineTask(StartMonitorTimeoutEvent(timeoutEvent, timeoutSeconds), true);
        TimeoutTask existingTimeoutTask = mTimeoutTaskList.FirstOrDefault(t => t.EventName.Equals(timeoutEvent));
        if (existingTimeoutTask == null)
        {
            mTimeoutTaskList.Add(new TimeoutTask
                {
                    EventName = timeoutEvent,
                    Task = onTimeoutTask,
                    OnTimeout = onTimeout,
                    TimoutSeconds = timeoutSeconds
                });
        }
        else
        {
            // The old countdown is stopped before the entry takes the new task, callback and
            // length.
            existingTimeoutTask.Task.Stop();
            existingTimeoutTask.Task = onTimeoutTask;
            existingTimeoutTask.OnTimeout = onTimeout;
            existingTimeoutTask.TimoutSeconds = timeoutSeconds;
        }
    }

    public static void Remove(TimeoutEvent timeoutEvent)
    {
        Remove(timeoutEvent.ToString());
    }

    public static void Remove(string timeoutEvent)
    {
        TimeoutTask existingTimeoutTask = mTimeoutTaskList.FirstOrDefault(t => t.EventName.Equals(timeoutEvent));
        if (existingTimeoutTask != null)
        {
            existingTimeoutTask.Task.Stop();
            mTimeoutTaskList.Remove(existingTimeoutTask);
        }
    }

    private static int GetTimeoutSeconds(string timeoutEvent)
    {
        int timeSeconds = mTimeoutSeconds;
        if (timeoutEvent.Equals(TimeoutEvent.FacebookLogin.ToString()))
        {
            timeSeconds = mFacebookLoginTimeoutSeconds;
        }
        else if (timeoutEvent.Equals(TimeoutEvent.SaveUserProfileToParse.ToString()))
        {
            timeSeconds = mSaveUserProfileToParseTimoutSeconds;
        }
        else if (timeoutEvent.Equals(TimeoutEvent.ParseLogin.ToString()))
        {
            timeSeconds = mParseLoginTimeoutSeconds;
        }

        return timeSeconds;
    }

    /// <summary>
    /// After the wait it acts only if an entry with the name is still listed. The callback runs
    /// before the entry is removed, and the warning is logged whether or not an entry was found.
    /// </summary>
    static IEnumerator StartMonitorTimeoutEvent(string timeoutEvent, int timeoutSeconds)
    {
        yield return new UnityEngine.WaitForSeconds(timeoutSeconds);

        TimeoutTask timeoutTask = mTimeoutTaskList.FirstOrDefault(t => t.EventName.Equals(timeoutEvent));
        if (timeoutTask != null)
        {
            if (timeoutTask.OnTimeout != null) 
            {
                timeoutTask.OnTimeout();
            }
            mTimeoutTaskList.Remove(timeoutTask);
        }

        Logger.LogWarning(timeoutEvent + " time out, utcTime: " + DateTime.UtcNow);
    }
}
