// Stand-in for UnityEngine's GameObject (Unity engine, not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool isAsset;
        internal bool destroying;
        internal int sceneHandle;
        private bool activeSelfValue = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        private GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transformComponent = new Transform();
            transformComponent.gameObject = this;
            this.components.Add(transformComponent);
            if (!asset)
            {
                sceneHandle = SceneManagement.SceneManager.ActiveHandle;
                Lifecycle.Roots.Add(this);
                Lifecycle.Touched(this);
            }
        }

        // A prefab/asset object: outside every scene, never updated or found; its components get no lifecycle calls.
        internal static GameObject CreateAsset(string name)
        {
            return new GameObject(name, true);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// A tag that is not defined simply gives false here, unlike Unity, which reports an error
        /// when asked to compare against an undefined tag.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parent)
                {
                    GameObject go = t.gameObject;
                    if (!go.activeSelfValue || go.isAsset || go.isDestroyed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue || isDestroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (!was && now)
            {
                Lifecycle.Activate(this);
            }
            else if (was && !now)
            {
                Lifecycle.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (isDestroyed)
            {
                return null;
            }
            if (type == typeof(Transform))
            {
                return transformComponent;
            }
            if (type == typeof(RectTransform))
            {
                return transformComponent as RectTransform ?? RectTransform.Replace(transformComponent);
            }
            // Only the first required type is added, unlike Unity, which also adds the second and
            // third types a RequireComponent attribute can name.
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                if (Lifecycle.Deferring)
                {
                    Lifecycle.Touched(this);
                }
                else
                {
                    Lifecycle.Wake(behaviour);
                }
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.isDestroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.isDestroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transformComponent.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        // First active object with this name in the loaded scenes; "A/B" is a path from a root.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Lifecycle.LiveObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                foreach (GameObject root in Lifecycle.Roots)
                {
                    if (root.name == path.Substring(0, slash) && root.activeInHierarchy)
                    {
                        Transform found = root.transform.Find(path.Substring(slash + 1));
                        if (found != null && found.gameObject.activeInHierarchy)
                        {
                            return found.gameObject;
                        }
                    }
                }
            }
            return null;
        }
    }
}
