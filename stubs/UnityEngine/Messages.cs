// Stands in for the part of the Unity player that sends script messages: finds the methods by name by reflection
// (any access, cached per type), runs the lifecycle (Awake, OnEnable, OnDisable, OnDestroy) and SendMessage.
// An exception in a script is logged and the player goes on, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        // The method of that name declared on the type or a base class, taking no parameter (or one if allowed).
        internal static MethodInfo Find(Type type, string name, bool allowParameter)
        {
            var key = (type, allowParameter ? name + "/1" : name);
            if (!cache.TryGetValue(key, out var found))
            {
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = m.GetParameters().Length;
                        if (m.Name == name && !m.IsGenericMethodDefinition && (n == 0 || (allowParameter && n == 1)))
                        {
                            found = m;
                            if (n == 0)
                            {
                                break;
                            }
                        }
                    }
                }
                cache[key] = found;
            }
            return found;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            var m = Find(b.GetType(), name, false);
            if (m != null)
            {
                Invoke(b, m, null);
            }
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return null;
        }

        // A component was added: Awake and OnEnable at once if its object is active (deferred while a scene loads).
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
            {
                Player.Track(b);
                if (!SceneLoader.Defer(b) && c.owner.activeInHierarchy)
                {
                    Awaken(b);
                }
            }
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed)
            {
                return;
            }
            b.awoken = true;
            Player.Execute(() =>
            {
                Call(b, "Awake");
                if (b.enabled && !b.destroyed && b.owner.activeInHierarchy)
                {
                    Call(b, "OnEnable");
                }
            });
        }

        internal static void EnableChanged(Behaviour behaviour, bool enabled)
        {
            if (behaviour is Animator a && enabled)
            {
                a.Rewind();
            }
            if (behaviour is MonoBehaviour b && b.awoken)
            {
                Player.Execute(() => Call(b, enabled ? "OnEnable" : "OnDisable"));
            }
        }

        // The object's activeInHierarchy changed: walk the part of the tree whose state changed with it.
        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Animator a && active)
                {
                    a.Rewind();
                }
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (active)
                    {
                        if (!b.awoken)
                        {
                            Awaken(b);
                        }
                        else if (b.enabled)
                        {
                            Player.Execute(() => Call(b, "OnEnable"));
                        }
                    }
                    else
                    {
                        if (b.awoken && b.enabled)
                        {
                            Player.Execute(() => Call(b, "OnDisable"));
                        }
                        Coroutines.Stop(b, null);
                    }
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.owner.activeFlag && !child.destroyed)
                {
                    ActiveChanged(child.owner, active);
                }
            }
        }

        // OnDisable (if it was active and enabled) and OnDestroy (if it woke) for a component being destroyed.
        internal static void Destroying(Component c)
        {
            if (c is MonoBehaviour b && b.awoken)
            {
                if (b.enabled && b.owner.activeInHierarchy)
                {
                    Player.Execute(() => Call(b, "OnDisable"));
                }
                Player.Execute(() => Call(b, "OnDestroy"));
            }
            if (c is MonoBehaviour m)
            {
                Coroutines.Stop(m, null);
                Coroutines.CancelInvoke(m, null);
            }
        }

        // SendMessage: every script of an active object that has the method gets it.
        internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
        {
            if (go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    var m = Find(b.GetType(), name, true);
                    if (m != null)
                    {
                        received = true;
                        var args = m.GetParameters().Length == 0 ? null : new[] { hasValue ? value : null };
                        Player.Execute(() => Invoke(b, m, args));
                    }
                }
            }
            if (!received && requireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }
    }
}
