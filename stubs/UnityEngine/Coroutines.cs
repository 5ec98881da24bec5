// Stands in for Unity's coroutine scheduler and its yield instructions (YieldInstruction, Coroutine,
// WaitForSeconds, AsyncOperation, AssetBundleRequest), plus InvokeRepeating. Coroutines step once a frame after
// Update, on simulated time; a nested IEnumerator runs as a sub-coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal double resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    internal static class Coroutines
    {
        static List<Coroutine> running = new List<Coroutine>();
        static List<Invocation> invokes = new List<Invocation>();

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        internal static void Reset()
        {
            running = new List<Coroutine>();
            invokes = new List<Invocation>();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var co in running)
            {
                if (ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName))
                {
                    co.done = true;
                }
            }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            Player.Execute(() =>
            {
                while (!co.done)
                {
                    var top = co.stack.Peek();
                    bool more;
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e);
                        co.done = true;
                        return;
                    }
                    if (co.done)
                    {
                        return;
                    }
                    if (!more)
                    {
                        co.stack.Pop();
                        co.done = co.stack.Count == 0;
                        continue;
                    }
                    var y = top.Current;
                    if (y is IEnumerator nested)
                    {
                        co.stack.Push(nested);
                        continue;
                    }
                    co.waitingFor = y;
                    if (y is WaitForSeconds w)
                    {
                        co.resumeAt = Player.ScaledTime + w.seconds;
                    }
                    return;
                }
            });
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case WaitForSeconds _:
                    return Player.ScaledTime >= co.resumeAt - 1e-4;
                case WWW www:
                    return www.isDone;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    return co.steppedFrame < Time.frameCount;
            }
        }

        // One frame's coroutine pass, after Update.
        internal static void Tick()
        {
            foreach (var co in running.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy))
                {
                    co.done = true;
                }
                if (!co.done && Ready(co))
                {
                    Step(co);
                }
            }
            running.RemoveAll(co => co.done);
            TickInvokes();
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, next = Player.ScaledTime + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        static void TickInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed)
                {
                    invokes.Remove(i);
                    continue;
                }
                for (int n = 0; n < 100 && i.next <= Player.ScaledTime + 1e-4 && invokes.Contains(i); n++)
                {
                    if (i.rate > 0)
                    {
                        i.next += i.rate;
                    }
                    else
                    {
                        invokes.Remove(i);
                    }
                    if (i.owner.gameObject.activeInHierarchy)
                    {
                        Player.Execute(() => Messages.Call(i.owner, i.method));
                    }
                }
            }
        }
    }
}
