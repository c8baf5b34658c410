// Stand-in for UnityEngine.Object.Instantiate (Unity engine, not available here): clones objects and hierarchies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// Unity also offers Instantiate(original, parent, instantiateInWorldSpace), which this
        /// stub lacks, so every caller here passes worldPositionStays as false.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        // A GameObject (or a component's GameObject) is cloned with its whole hierarchy into the active scene, or
        // under parent; Awake/OnEnable of the clones run once every clone has its values. Other objects
        // (ScriptableObjects, materials...) are copied member by member. Only the root's name gets "(Clone)".
        private static Object Clone(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                return CloneObject(original);
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            Lifecycle.BeginDefer();
            try
            {
                GameObject root = Build(source, null, map, pairs);
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    Serialization.CopyMembers(pair.Key, pair.Value, map);
                }
                root.name = source.name + "(Clone)";
                Transform rootTransform = root.transform;
                Transform sourceTransform = source.transform;
                if (parent != null)
                {
                    rootTransform.SetParent(parent, false);
                }
                if (hasPose)
                {
                    rootTransform.position = position;
                    rootTransform.rotation = rotation;
                }
                else if (sourceTransform.parent != null || (parent != null && worldPositionStays))
                {
                    rootTransform.position = sourceTransform.position;
                    rootTransform.rotation = sourceTransform.rotation;
                }
                SetActive(source, root);
            }
            finally
            {
                Lifecycle.EndDefer();
            }
            return map[original];
        }

        // The clone of one object and (recursively) its children, active until SetActive; fills map and pairs.
        private static GameObject Build(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var clone = new GameObject(source.name);
            clone.tag = source.tag;
            map[source] = clone;
            var used = new HashSet<Component>();
            foreach (Component component in source.GetComponents<Component>())
            {
                Component copy = AssetLoader.AddComponent(clone, component.GetType(), used);
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            Transform sourceTransform = source.transform;
            for (int i = 0; i < sourceTransform.childCount; i++)
            {
                Build(sourceTransform.GetChild(i).gameObject, clone.transform, map, pairs);
            }
            return clone;
        }

        private static void SetActive(GameObject source, GameObject clone)
        {
            clone.SetActive(source.activeSelf);
            for (int i = 0; i < source.transform.childCount; i++)
            {
                SetActive(source.transform.GetChild(i).gameObject, clone.transform.GetChild(i).gameObject);
            }
        }

        private static Object CloneObject(Object original)
        {
            Type type = original.GetType();
            Object clone = original is ScriptableObject ? ScriptableObject.CreateSilently(type) : (Object)Activator.CreateInstance(type, true);
            Serialization.CopyMembers(original, clone, null);
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject scriptable)
            {
                scriptable.SendAwakeAndOnEnable();
            }
            return clone;
        }
    }
}
