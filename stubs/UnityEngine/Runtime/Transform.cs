// Stand-in for UnityEngine's Transform (Unity engine, not available here): hierarchy and TRS matrices.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent and child hierarchy with a local position, rotation and scale per node, and
    /// derives the world values on each read by walking up the parents and composing TRS matrices.
    /// SetParent refuses a parent that is the transform itself or one of its descendants. It keeps
    /// Lifecycle.Roots holding the parentless objects that are not assets, and copies the new
    /// parent's asset flag down the moved subtree. When worldPositionStays is true it restores the
    /// saved world pose under the new parent. It then calls Lifecycle.Activate or Deactivate if
    /// activeInHierarchy changed.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        internal Vector3 localPositionValue = Vector3.zero;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        internal Transform()
        {
        }

        public virtual Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotationValue, localScaleValue);
                return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return localToWorldMatrix.MultiplyPoint3x4(point);
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A direct child by name, or a path of names ("A/B"); inactive children included.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform || isDestroyed)
            {
                return;
            }
            for (Transform t = newParent; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: a transform can't be the child of itself or of its children");
                    return;
                }
            }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;

            if (parentTransform == null)
            {
                Lifecycle.Roots.Remove(go);
            }
            else
            {
                go.sceneHandle = parentTransform.Root().gameObject.sceneHandle;
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent == null)
            {
                if (!go.isAsset)
                {
                    Lifecycle.Roots.Add(go);
                }
            }
            else
            {
                newParent.children.Add(this);
                MarkAsset(this, newParent.gameObject.isAsset);
            }

            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }

            bool nowActive = go.activeInHierarchy;
            if (!wasActive && nowActive)
            {
                Lifecycle.Activate(go);
            }
            else if (wasActive && !nowActive)
            {
                Lifecycle.Deactivate(go);
            }
        }

        internal Transform Root()
        {
            Transform t = this;
            while (t.parentTransform != null)
            {
                t = t.parentTransform;
            }
            return t;
        }

        internal int Depth()
        {
            int depth = 0;
            for (Transform t = parentTransform; t != null; t = t.parentTransform)
            {
                depth++;
            }
            return depth;
        }

        private static void MarkAsset(Transform t, bool asset)
        {
            t.gameObject.isAsset = asset;
            foreach (Transform child in t.children)
            {
                MarkAsset(child, asset);
            }
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        // Copies the pose and hierarchy links into a replacing transform (AddComponent<RectTransform>).
        internal void MoveTo(Transform other)
        {
            other.parentTransform = parentTransform;
            other.localRotationValue = localRotationValue;
            other.localScaleValue = localScaleValue;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            }
            foreach (Transform child in children)
            {
                child.parentTransform = other;
                other.children.Add(child);
            }
            children.Clear();
            other.localPosition = localPosition;
        }
    }
}
