// Stands in for the copy Unity makes in Object.Instantiate: a GameObject tree with its components, field values
// copied (references into the copied tree point at the copies; delegates and other non-serializable values keep
// the copy's own initial values, as Unity's serializer would leave them), then Awake/OnEnable on the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static T Clone<T>(T original) where T : Object
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            switch (original)
            {
                case GameObject go:
                    return (T)(Object)CloneTree(go);
                case Component c:
                    return (T)(Object)CloneTree(c.gameObject).components[c.owner.components.IndexOf(c)];
                default:
                    var copy = original.Copy();
                    copy.name = original.name + "(Clone)";
                    return (T)copy;
            }
        }

        static GameObject CloneTree(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var copy = CopyObject(original, null, map, pairs);
            copy.name = original.name + "(Clone)";
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map);
            }
            copy.activeFlag = original.activeFlag;
            if (copy.activeInHierarchy)
            {
                Messages.ActiveChanged(copy, true);
            }
            return copy;
        }

        // Builds the copy inactive, so nothing wakes before every field is in place.
        static GameObject CopyObject(GameObject from, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(from.name) { layer = from.layer, placeholder = from.placeholder, activeFlag = parent != null && from.activeFlag };
            map[from] = go;
            map[from.transform] = go.transform;
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = from.transform.localPosition;
            go.transform.localScale = from.transform.localScale;
            go.transform.localRotation = from.transform.localRotation;
            foreach (var c in from.components)
            {
                if (!(c is Transform))
                {
                    var added = go.AddComponent(c.GetType());
                    map[c] = added;
                    pairs.Add((c, added));
                }
            }
            foreach (var child in from.transform.children)
            {
                CopyObject(child.owner, go.transform, map, pairs);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                {
                    continue;
                }
                // Every instance field that is not readonly is offered to TryCopy, private ones
                // included whether or not they carry SerializeField; Unity's Instantiate copies
                // only serialized fields and leaves the rest at the new object's initial values.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && TryCopy(f.FieldType, f.GetValue(from), map, out var value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        static bool TryCopy(Type type, object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (value == null)
            {
                return typeof(Object).IsAssignableFrom(type) || type == typeof(string) || type.IsArray || IsList(type);
            }
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out var mapped) ? mapped : o;
                return true;
            }
            if (type.IsValueType || value is string)
            {
                return true;
            }
            if (value is Array array)
            {
                var items = (Array)array.Clone();
                for (int i = 0; i < items.Length; i++)
                {
                    if (items.GetValue(i) is Object element && map.TryGetValue(element, out var mappedElement))
                    {
                        items.SetValue(mappedElement, i);
                    }
                }
                copy = items;
                return true;
            }
            if (IsList(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    list.Add(item is Object element && map.TryGetValue(element, out var mappedElement) ? mappedElement : item);
                }
                copy = list;
                return true;
            }
            // A field holding an instance of any other class, a Serializable one included, keeps
            // the copy's own initial value here, and array or list elements of such classes end up
            // shared with the original; Unity gives each Serializable class instance its own deep
            // copy.
            return false;
        }

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
    }
}
