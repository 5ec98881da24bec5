using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// A task that is finished once, by SetResult or SetCanceled; the first call wins.
/// Its continuations run in the order they were added, on the main thread; one added after it finished runs on the next update.
/// </summary>
public class MyTask
{
    private static int mMainThreadId;

    protected readonly object mLock = new object();

    public bool IsCompleted { get; protected set; }
    public bool IsCanceled { get; protected set; }
    public bool IsSuccess { get; protected set; }
    public bool IsTimeout { get; protected set; }
    public bool IsFaulted { get; protected set; }

    protected MyTask()
    {
        if (mMainThreadId == 0)
        {
            mMainThreadId = Thread.CurrentThread.ManagedThreadId;
        }
    }

    protected bool IsFinished
    {
        get { return IsCompleted || IsCanceled; }
    }

    public virtual void SetCanceled()
    {
    }

    public void SetSuccess()
    {
        IsSuccess = true;
    }

    public void SetTimeout()
    {
        IsTimeout = true;
    }

    // The player runs script code on its thread under its own TaskScheduler.
    protected static void RunInMainThread(Action action)
    {
        if (TaskScheduler.Current != TaskScheduler.Default || Thread.CurrentThread.ManagedThreadId == mMainThreadId)
        {
            action();
        }
        else
        {
            ExecuteTimer.ExecuteInMainThread(action);
        }
    }
}

public class MyTask<T> : MyTask
{
    public delegate void Continuation(MyTask<T> task);

    private List<Continuation> mContinuations = new List<Continuation>();

    public T Result { get; private set; }

    public void SetResult(T result)
    {
        List<Continuation> continuations;
        lock (mLock)
        {
            if (IsFinished)
            {
                return;
            }
            Result = result;
            IsCompleted = true;
            continuations = new List<Continuation>(mContinuations);
        }
        RunInMainThread(() => Run(continuations));
    }

    public override void SetCanceled()
    {
        List<Continuation> continuations;
        lock (mLock)
        {
            if (IsFinished)
            {
                return;
            }
            IsCanceled = true;
            continuations = new List<Continuation>(mContinuations);
        }
        RunInMainThread(() => Run(continuations));
    }

    public MyTask<T> ContinueWith(Continuation continuation)
    {
        if (continuation == null)
        {
            return this;
        }

        bool isFinished;
        lock (mLock)
        {
            mContinuations.Add(continuation);
            isFinished = IsFinished;
        }
        if (isFinished)
        {
            ExecuteTimer.ExecuteInMainThread(() => Run(new List<Continuation> { continuation }));
        }
        return this;
    }

    public Continuation GetContinuation()
    {
        Continuation continuation = null;
        lock (mLock)
        {
            foreach (var item in mContinuations)
            {
                continuation += item;
            }
        }
        return continuation;
    }

    /// <summary>
    /// When the task is still not finished after the given seconds, it finishes as timed out with the default result.
    /// </summary>
    public MyTask<T> FailTaskWhenTimeout(float seconds)
    {
        ExecuteTimer.ExecuteAfterSeconds(seconds, () =>
        {
            if (!IsFinished)
            {
                SetTimeout();
                SetResult(default(T));
            }
        });
        return this;
    }

    /// <summary>
    /// Gets a new task from the factory after the delay (the next frame when 0) and moves this task's continuations to it.
    /// </summary>
    public void Retry(Func<MyTask<T>> factory, Action<MyTask<T>> onRetryTaskGot = null, float delaySeconds = 0)
    {
        Continuation continuation;
        lock (mLock)
        {
            continuation = GetContinuation();
            mContinuations.Clear();
        }

        Action retry = () =>
        {
            var retryTask = factory().ContinueWith(continuation);
            if (onRetryTaskGot != null)
            {
                onRetryTaskGot(retryTask);
            }
        };

        if (delaySeconds > 0)
        {
            ExecuteTimer.ExecuteAfterSeconds(delaySeconds, retry);
        }
        else
        {
            ExecuteTimer.ExecuteForNextUpdate(retry);
        }
    }

    private void Run(List<Continuation> continuations)
    {
        foreach (var continuation in continuations)
        {
            try
            {
                continuation(this);
            }
            catch (Exception e)
            {
                IsFaulted = true;
                Logger.LogError(e);
            }
        }
    }
}

public class MyTaskCompletionSource<T>
{
    public MyTask<T> Task { get; private set; }

    public MyTaskCompletionSource()
    {
        Task = new MyTask<T>();
    }

    public void SetResult(T result)
    {
        Task.SetResult(result);
    }

    public void SetSuccess()
    {
        Task.SetSuccess();
    }

    public void SetCanceled()
    {
        Task.SetCanceled();
    }
}
