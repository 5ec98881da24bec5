// Stands in for UnityEngine.Transform: parent and children, find by name or path, positions, scales, rotations.
// World values are kept simple: world position = parent world position + local position scaled by the parent's
// world scale; rotations add up as Euler angles.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the hierarchy as a parent link plus a child list, which SetParent updates together;
    /// world position here ignores the parent's rotation, and world rotation is set by subtracting
    /// Euler angles, unlike Unity, which composes full rotation matrices.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 localScl = Vector3.one;
        Quaternion localRot;

        internal Transform()
        {
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }

        public Vector3 localEulerAngles
        {
            get => localRot.eulerAngles;
            set => localRot = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPos);
            set => localPos = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set
            {
                // The parent's Euler angles are subtracted, where Unity multiplies by the parent's
                // inverse rotation.
                var e = value.eulerAngles - (parentTransform == null ? Vector3.zero : parentTransform.rotation.eulerAngles);
                localRot = Quaternion.Euler(e.x, e.y, e.z);
            }
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform || destroyed)
            {
                return;
            }
            for (var t = newParent; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of its own child " + newParent.name);
                    return;
                }
            }
            var worldPos = position;
            var worldScale = lossyScale;
            var worldRot = rotation;
            bool before = owner.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = ReferenceEquals(newParent, null) || newParent.destroyed ? null : newParent;
            parentTransform?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                localScl = parentTransform == null ? worldScale : Divide(worldScale, parentTransform.lossyScale);
                rotation = worldRot;
            }
            if (before != owner.activeInHierarchy)
            {
                Messages.ActiveChanged(owner, !before);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // A direct child by name, or a path of names "a/b/c"; on a placeholder the missing ones are made.
        public Transform FindChild(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                var next = t.children.Find(c => c.name == part && !c.destroyed);
                // A missing child under a placeholder is made on the spot, unlike Unity's
                // Transform.Find, which returns null.
                if (next == null && t.owner.placeholder)
                {
                    next = SceneLoader.MakeChild(t.owner, part).transform;
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
