using System.Collections;

/// <summary>
/// A coroutine run by TaskManager that can be stopped and tells when it has finished.
/// </summary>
public class CoroutineTask
{
    public delegate void FinishedHandler(bool manual);
    public event FinishedHandler Finished;

    private TaskManager.TaskState mTask;

    public CoroutineTask(IEnumerator coroutine, bool autoStart)
    {
        mTask = TaskManager.CreateTask(coroutine);
        mTask.Finished += OnTaskFinished;
        if (autoStart)
        {
            mTask.Start();
        }
    }

    public bool Running
    {
        get { return mTask.Running; }
    }

    public void Stop()
    {
        mTask.Stop();
    }

    private void OnTaskFinished(bool manual)
    {
        if (Finished != null)
        {
            Finished(manual);
        }
    }
}
