// Stands in for the Unity player itself: the host API that starts a scene and runs frames on simulated time.
// A frame: wait (real time, bounded) for pending background work, advance Time, Start for new scripts, Update,
// coroutines and InvokeRepeating, LateUpdate, OnGUI (a Layout and a Repaint event: there is no input), then
// end-of-frame destroys and a pending scene load. All script code runs on the calling (main) thread under
// MainThreadScheduler, so Task continuations that scripts attach run in the frame loop too.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// Each frame advances Time by this fixed step, not by the measured real time Unity uses,
        /// so deltaTime stays the same however long scripts take; at 1/30, Run(1) makes 30 frames.
        /// </summary>
        public static float FrameSeconds { get; set; } = 1f / 30f;

        static string dataPath;

        // Application.persistentDataPath: env GAME_DATA_PATH, else a folder under the temp dir; made on demand.
        public static string DataPath
        {
            get
            {
                dataPath ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Object> destroyQueue = new List<Object>();
        /// <summary>
        /// Script code runs with this as TaskScheduler.Current, so Task.Factory.StartNew or
        /// Task.Start called from a script queues the work here, to run on the main thread at the
        /// next Drain; in Unity that work would go to the thread pool.
        /// </summary>
        static MainThreadScheduler scheduler = new MainThreadScheduler();
        static readonly object backgroundLock = new object();
        static int background;
        static string pendingScene;
        static AsyncOperation pendingOperation;

        internal static Assembly[] ScriptAssemblies = new Assembly[0];
        internal static double ScaledTime, UnscaledTime;
        internal static float DeltaTime, UnscaledDeltaTime;
        internal static int FrameCount;

        // Starts afresh: the objects of an earlier start are dropped (without messages), time is zero,
        // and the scene is loaded (Awake and OnEnable run; Start runs in the first frame).
        public static void Start(string sceneName, params Assembly[] scriptAssemblies)
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            destroyQueue = new List<Object>();
            scheduler = new MainThreadScheduler();
            Coroutines.Reset();
            Application.Reset();
            ScriptAssemblies = scriptAssemblies;
            ScaledTime = UnscaledTime = 0;
            DeltaTime = UnscaledDeltaTime = 0;
            FrameCount = 0;
            pendingScene = null;
            pendingOperation = null;
            if (!SceneLoader.Has(sceneName))
            {
                throw new ArgumentException("no scene named " + sceneName);
            }
            Execute(() => SceneLoader.Load(sceneName));
        }

        public static void Run(float seconds) => RunFrames((int)Math.Ceiling(seconds / FrameSeconds - 1e-4));

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double end = UnscaledTime + maxSeconds;
            while (!condition())
            {
                if (UnscaledTime >= end - 1e-4)
                {
                    return false;
                }
                Frame();
            }
            return true;
        }

        // The first active object with that name, or whose path ends with "a/b/c"; "NAME#N" is the N-th of them,
        // in the order the screen lists them.
        public static GameObject Find(string nameOrPath)
        {
            var place = nameOrPath.Split('#');
            int skip = place.Length > 1 ? int.Parse(place[1]) - 1 : 0;
            nameOrPath = place[0];
            bool isPath = nameOrPath.Contains('/');
            foreach (var go in ActiveObjects)
            {
                if ((isPath ? ("/" + PathOf(go)).EndsWith("/" + nameOrPath) : go.name == nameOrPath) && skip-- == 0)
                {
                    return go;
                }
            }
            return null;
        }

        public static IEnumerable<GameObject> ActiveObjects => objects.Where(go => !go.destroyed && go.activeInHierarchy).ToList();

        public static string PathOf(GameObject go) =>
            go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

        public static void BeginBackground()
        {
            lock (backgroundLock)
            {
                background++;
            }
        }

        public static void EndBackground()
        {
            lock (backgroundLock)
            {
                background--;
                Monitor.PulseAll(backgroundLock);
            }
        }

        // Runs host code (a tap, a test's call into scripts) as script code: on this thread, under the
        // main-thread scheduler, with the continuations it queues run before it returns.
        public static void Execute(Action action)
        {
            if (TaskScheduler.Current == scheduler)
            {
                action();
                return;
            }
            var task = new Task(action);
            task.Start(scheduler);
            scheduler.Drain();
            if (task.IsFaulted)
            {
                Debug.LogError(task.Exception.InnerException);
            }
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Track(MonoBehaviour b) => behaviours.Add(b);

        internal static IEnumerable<GameObject> Roots => objects.Where(go => !go.destroyed && !go.asset && go.transform.parent == null).ToList();

        internal static void QueueDestroy(Object obj)
        {
            if (obj)
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            Execute(() =>
            {
                switch (obj)
                {
                    case GameObject go:
                        DestroyTree(go);
                        break;
                    case Transform _:
                        Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
                        break;
                    case Component c:
                        Messages.Destroying(c);
                        c.destroyed = true;
                        c.owner.components.Remove(c);
                        break;
                    default:
                        obj.destroyed = true;
                        break;
                }
            });
        }

        static void DestroyTree(GameObject go)
        {
            var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.owner).ToList();
            foreach (var g in tree)
            {
                foreach (var c in g.components.ToArray())
                {
                    Messages.Destroying(c);
                }
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (var g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            if (!SceneLoader.Has(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingScene = name;
            pendingOperation = operation;
        }

        static void Frame()
        {
            // Unity starts each frame without waiting. Here a frame first blocks, for up to 30
            // real seconds, while BeginBackground calls outnumber EndBackground calls.
            WaitForBackground();
            FrameCount++;
            UnscaledDeltaTime = FrameSeconds;
            DeltaTime = FrameSeconds * Time.timeScale;
            UnscaledTime += UnscaledDeltaTime;
            ScaledTime += DeltaTime;
            Execute(() =>
            {
                FlushDestroys();
                RunStarts();
                scheduler.Drain();
                CallAll("Update");
                scheduler.Drain();
                Coroutines.Tick();
                scheduler.Drain();
                Animator.Tick();
                scheduler.Drain();
                CallAll("LateUpdate");
                scheduler.Drain();
                CallOnGUI();
                scheduler.Drain();
                EndOfFrame();
                scheduler.Drain();
            });
            behaviours.RemoveAll(b => b.destroyed);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.owner.activeInHierarchy;

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = behaviours.Where(b => !b.started && Live(b)).ToList();
                if (due.Count == 0)
                {
                    return;
                }
                foreach (var b in due)
                {
                    if (!b.started && Live(b))
                    {
                        b.started = true;
                        Messages.Call(b, "Start");
                    }
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.started && Live(b))
                {
                    Messages.Call(b, message);
                }
            }
        }

        // OnGUI runs once an event, with Event.current set to it (null outside OnGUI).
        static void CallOnGUI()
        {
            foreach (var type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = type };
                CallAll("OnGUI");
            }
            Event.current = null;
        }

        // Destroys asked for between frames (in a scene's Awake, in a tap) happen before the next frame's Start.
        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue;
                destroyQueue = new List<Object>();
                batch.ForEach(DestroyNow);
            }
        }

        static void EndOfFrame()
        {
            FlushDestroys();
            if (pendingScene == null)
            {
                return;
            }
            var op = pendingOperation;
            if (op != null && !op.allowSceneActivation)
            {
                op.progress = 0.9f;
                return;
            }
            var name = pendingScene;
            pendingScene = null;
            pendingOperation = null;
            foreach (var go in Roots)
            {
                if (!go.keepOnLoad)
                {
                    DestroyTree(go);
                }
            }
            // A requested load completes at the end of the frame that asked for it, or at the end
            // of the first later frame with allowSceneActivation set. Unity instead spreads an
            // async load over later frames.
            SceneLoader.Load(name);
            if (op != null)
            {
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void WaitForBackground()
        {
            lock (backgroundLock)
            {
                var deadline = DateTime.UtcNow.AddSeconds(30);
                while (background > 0)
                {
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                    {
                        Debug.LogWarning("background work still pending after 30 s; the frame goes on");
                        return;
                    }
                    Monitor.Wait(backgroundLock, left);
                }
            }
        }

        // Runs queued tasks on the thread that drains it (the main thread).
        sealed class MainThreadScheduler : TaskScheduler
        {
            readonly ConcurrentQueue<Task> queue = new ConcurrentQueue<Task>();

            protected override void QueueTask(Task task) => queue.Enqueue(task);

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) =>
                Current == this && TryExecuteTask(task);

            protected override IEnumerable<Task> GetScheduledTasks() => queue.ToArray();

            internal void Drain()
            {
                for (int i = 0; i < 1000000 && queue.TryDequeue(out var task); i++)
                {
                    TryExecuteTask(task);
                }
            }
        }
    }
}
