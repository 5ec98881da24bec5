/*
 * A TaskState holds an IEnumerator and runs it through CallWrapper on the one TaskManager.
 * GetInstance creates that TaskManager, kept across scene loads, on first need. The wrapper
 * advances the wrapped enumerator one step per resume and yields its Current, so Unity honours the
 * same yield instructions. Finished fires once the loop ends, with true if Stop was called.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours, on a hidden GameObject made on first use.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class TaskState
    {
        /// <summary>
        /// manual is true when the run ended through Stop rather than by the enumerator running
        /// out.
        /// </summary>
        public delegate void FinishedHandler(bool manual);
        public event FinishedHandler Finished;

        private IEnumerator mCoroutine;
        private bool mRunning;
        private bool mStopped;

        public TaskState(IEnumerator coroutine)
        {
            mCoroutine = coroutine;
        }

        public bool Running
        {
            get { return mRunning; }
        }

        public void Start()
        {
            // A second Start while running is ignored, so the enumerator is never driven by two
            // wrappers at once.
            if (mRunning)
            {
                return;
            }
            mRunning = true;
            GetInstance().StartCoroutine(CallWrapper());
        }

        public void Stop()
        {
            mStopped = true;
            // The running step is not interrupted; the wrapper sees the cleared flag when it next
            // resumes, after the current yield instruction completes.
            mRunning = false;
        }

        private IEnumerator CallWrapper()
        {
            while (mRunning)
            {
                // With a null enumerator the loop ends without yielding, so Finished fires inside
                // the StartCoroutine call made by Start.
                if (mCoroutine != null && mCoroutine.MoveNext())
                {
                    yield return mCoroutine.Current;
                }
                else
                {
                    mRunning = false;
                }
            }

            if (Finished != null)
            {
                Finished(mStopped);
            }
        }
    }

    private static TaskManager mInstance;

    void Awake()
    {
        // A TaskManager placed in a scene also registers itself, and the last one awakened is
        // used.
        mInstance = this;
    }

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        return new TaskState(coroutine);
    }

    private static TaskManager GetInstance()
    {
        if (mInstance == null)
        {
            var taskManagerObject = new GameObject("TaskManager");
            DontDestroyOnLoad(taskManagerObject);
            // AddComponent runs Awake at once, which sets mInstance before the return below.
            taskManagerObject.AddComponent<TaskManager>();
        }
        return mInstance;
    }
}
