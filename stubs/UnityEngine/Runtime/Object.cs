// Stand-in for UnityEngine.Object (Unity engine, not available here): identity, destruction, fake null, finding.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        /// <summary>
        /// IDs count up from 1 here in creation order, while Unity gives objects made at runtime
        /// negative IDs, so code should rely only on each ID being unique.
        /// </summary>
        private static int nextInstanceId = 1;

        private readonly int instanceId = nextInstanceId++;
        private string objectName = "";
        internal bool isDestroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!(obj is null))
            {
                Lifecycle.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Lifecycle.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null || go.isAsset)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.sceneHandle = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = Lifecycle.FindLive(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Lifecycle.FindLive(typeof(T), false).ConvertAll(o => (T)o).ToArray();
        }

        // Unity's rule: a C# null and a destroyed object are both "null"; otherwise compare references.
        private static bool Same(Object a, Object b)
        {
            bool aNull = a is null;
            bool bNull = b is null;
            if (aNull && bNull)
            {
                return true;
            }
            if (bNull)
            {
                return a.isDestroyed;
            }
            if (aNull)
            {
                return b.isDestroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Same(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Same(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return !Same(o, null);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return Same(this, other as Object);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
