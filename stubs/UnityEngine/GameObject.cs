// Stands in for UnityEngine.GameObject: components, active state, layer, find by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool keepOnLoad;
        // A stand-in for a scene object whose children and components were not written down:
        // it makes them on first FindChild / GetComponent (see SceneLoader).
        internal bool placeholder;
        internal string sceneKey;   // a placeholder's place in the scene table: "Script.field/child/..."
        // A prefab asset (from an AssetBundle): not in the scene, never active, its scripts never run.
        internal bool asset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            Player.Register(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    if (!t.owner.activeFlag || t.owner.destroyed || t.owner.asset)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeFlag == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            activeFlag = value;
            if (before != activeInHierarchy)
            {
                Messages.ActiveChanged(this, !before);
            }
        }

        /// <summary>
        /// Unlike Unity's GameObject.Find, a name ending in "#N" here picks the N-th active match
        /// instead of being read as part of the name.
        /// </summary>
        public static GameObject Find(string name) => Player.Find(name);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Messages.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            // Where no live component of type T is found, Unity returns null, while a placeholder
            // object here has SceneLoader make one; GetComponentInChildren and
            // GetComponentInParent do the same.
            return placeholder ? SceneLoader.MakeComponent<T>(this) : default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            Collect(list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(list, true, false);
            return list.Count > 0 ? list[0] : placeholder ? SceneLoader.MakeComponent<T>(this) : default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.owner.activeInHierarchy)
                {
                    foreach (var c in t.owner.components)
                    {
                        if (c is T found && !c.destroyed)
                        {
                            return found;
                        }
                    }
                }
            }
            return placeholder ? SceneLoader.MakeComponent<T>(this) : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, true, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool children, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            if (children)
            {
                foreach (var child in transform.children)
                {
                    child.owner.Collect(list, true, includeInactive);
                }
            }
        }

        public void SendMessage(string methodName) => Messages.Send(this, methodName, null, false, true);

        public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, true, true);

        public void SendMessage(string methodName, SendMessageOptions options) =>
            Messages.Send(this, methodName, null, false, options == SendMessageOptions.RequireReceiver);
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
