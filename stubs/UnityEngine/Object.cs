// Stands in for UnityEngine.Object: names, ids, destroy (a destroyed object equals null and is false), instantiate.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? "";
        }

        public int GetInstanceID() => id;

        // A memberwise copy with its own id (Instantiate of an asset).
        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Player.QueueDestroy(obj);

        public static void DestroyObject(Object obj) => Player.QueueDestroy(obj);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Player.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}

// Namespaces the code imports that hold nothing it uses; a namespace must hold a type to be imported.
namespace UnityEngine.UI
{
    internal static class NamespaceAnchor { }
}

namespace UnityEngine.Internal
{
    internal static class NamespaceAnchor { }
}
