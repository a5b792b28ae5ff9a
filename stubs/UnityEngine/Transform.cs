// The stand-in for the Unity engine: Transform (parent and children, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = new Vector3(0, 0, 0);
        Quaternion localRot = new Quaternion(0, 0, 0, 1);
        Vector3 localScl = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 forward
        {
            get { return TransformDirection(new Vector3(0, 0, 1)); }
        }

        public Vector3 up
        {
            get { return TransformDirection(new Vector3(0, 1, 0)); }
        }

        public Vector3 right
        {
            get { return TransformDirection(new Vector3(1, 0, 0)); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Vector3 o = TransformPoint(new Vector3(0, 0, 0));
                Vector3 x = TransformPoint(new Vector3(1, 0, 0)) - o;
                Vector3 y = TransformPoint(new Vector3(0, 1, 0)) - o;
                Vector3 z = TransformPoint(new Vector3(0, 0, 1)) - o;
                Matrix4x4 m = new Matrix4x4();
                m.m00 = x.x; m.m01 = y.x; m.m02 = z.x; m.m03 = o.x;
                m.m10 = x.y; m.m11 = y.y; m.m12 = z.y; m.m13 = o.y;
                m.m20 = x.z; m.m21 = y.z; m.m22 = z.z; m.m23 = o.z;
                m.m33 = 1;
                return m;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, while Unity
        /// throws its own exception, reporting that the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // The descendant at a path of child names ("a/b"), inactive ones too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        internal Transform Root()
        {
            Transform t = this;
            while (t.parentTransform != null)
                t = t.parentTransform;
            return t;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(newParent, parentTransform))
                return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTransform is not null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent is not null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScl = newParent == null ? scale : Divide(scale, newParent.lossyScale);
            }
            owner.RefreshTree();
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                p = t.localRot * Scale(t.localScl, p) + t.localPos;
            return p;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null)
                p = parentTransform.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRot) * (p - localPos), localScl);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.x != 0 || dir.y != 0 || dir.z != 0)
                rotation = Quaternion.LookRotation(dir);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Puts another transform (a RectTransform) in this one's place on the object and in the tree.
        internal void ReplaceWith(Transform other)
        {
            other.localPos = localPos;
            other.localRot = localRot;
            other.localScl = localScl;
            other.parentTransform = parentTransform;
            if (parentTransform != null)
                parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            other.children.AddRange(children);
            foreach (Transform child in children)
                child.parentTransform = other;
            owner.components.Remove(this);
            owner.Attach(other);
            other.awoken = awoken;
            other.live = live;
            destroyed = true;
        }

        internal void CopyLocal(Transform from)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
        }

        static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}
