// Stand-in for the Unity engine (UnityEngine): Transform (local pose, world pose through the parents, ordered children) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => parentT is null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT is null ? inParent : parentT.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentT is null ? p : parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(v.x / localScl.x, v.y / localScl.y, v.z / localScl.z);
        }

        /// Local-space rotation by Euler angles (z, x, then y).
        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// The list this transform is ordered in: its parent's children, or the scene's roots (none for an asset).
        List<Transform> Siblings => !(parentT is null) ? parentT.children : gameObject.asset ? null : EngineHost.roots;
        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;

        public void SetAsLastSibling()
        {
            List<Transform> siblings = Siblings;
            if (siblings == null) return;
            siblings.Remove(this);
            siblings.Add(this);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// Appends this as the last child of p (or a scene root); keeps the world pose or, if !worldPositionStays, the local one.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool asset = root.gameObject.asset;
            Siblings?.Remove(this);
            parentT = p;
            if (!(p is null)) p.children.Add(this);
            else
            {
                gameObject.asset = asset;
                if (!asset) EngineHost.roots.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            EngineHost.RefreshTree(gameObject);
        }

        internal void Detach()
        {
            Siblings?.Remove(this);
            parentT = null;
            gameObject.asset = true;
        }

        internal void CopyPose(Transform from)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// In this stub anchoredPosition is a plain value apart from the pose. In Unity, setting it
        /// moves the transform.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
    }
}
