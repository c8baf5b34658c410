/*
 * Gives each subclass T one shared instance. Instance returns the cached one; when that is null or
 * destroyed, it calls FindOrCreateInstance. That method reads [UnitySingleton] on T, or its
 * defaults (a new GameObject kept across scenes), and then finds the instance in the scene,
 * creates it, or instantiates a Resources prefab. Awake registers the first component that wakes
 * and removes later duplicates. Subclasses therefore put their setup in OnAwake, which runs only
 * for the kept instance.
 */
using UnityEngine;

namespace Pelnelin
{
    // A MonoBehaviour with one instance, found or made on first use as the type's [UnitySingleton] says.
    public abstract class UnitySingleton<T> : MonoBehaviour where T : UnitySingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // Unity's null check treats a destroyed instance as missing too, so a new one is
                // found or made.
                if (instance == null)
                {
                    instance = FindOrCreateInstance();
                }
                return instance;
            }
        }

        public static void TouchInstance()
        {
            // Creates the instance now, for singletons that must exist before anything asks for
            // them.
            _ = Instance;
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("UnitySingleton: second " + typeof(T).Name + " removed from " + name);
                // Only the duplicate component is destroyed, not its GameObject, so the other
                // components there stay.
                Destroy(this);
                return;
            }
            instance = (T)this;
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }

        private static T FindOrCreateInstance()
        {
            // The lookup inherits, so a subclass of a marked class uses its base class's
            // attribute.
            UnitySingletonAttribute attribute =
                (UnitySingletonAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(UnitySingletonAttribute), true)
                ?? new UnitySingletonAttribute();

            T result;
            switch (attribute.type)
            {
                case UnitySingletonAttribute.Type.ExistsInScene:
                    result = FindObjectOfType<T>();
                    if (result != null)
                    {
                        return result;
                    }
                    if (!attribute.createIfDontExist)
                    {
                        Debug.LogError("UnitySingleton: no " + typeof(T).Name + " in the scene");
                        return null;
                    }
                    result = new GameObject(typeof(T).Name).AddComponent<T>();
                    break;

                case UnitySingletonAttribute.Type.LoadedFromResources:
                    // The path is taken from path, then name, then the type name;
                    // BackgroundParticles, for example, loads Resources/BackgroundParticles.
                    string path = !string.IsNullOrEmpty(attribute.path) ? attribute.path
                                : !string.IsNullOrEmpty(attribute.name) ? attribute.name
                                : typeof(T).Name;
                    GameObject prefab = Resources.Load<GameObject>(path);
                    if (prefab == null)
                    {
                        Debug.LogError("UnitySingleton: no prefab Resources/" + path + " for " + typeof(T).Name);
                        return null;
                    }
                    GameObject go = Instantiate(prefab);
                    result = go.GetComponent<T>();
                    if (result == null)
                    {
                        Debug.LogError("UnitySingleton: prefab " + path + " has no " + typeof(T).Name);
                        Destroy(go);
                        return null;
                    }
                    break;

                default:
                    result = new GameObject(typeof(T).Name).AddComponent<T>();
                    break;
            }

            // Only instances made here reach this line; one found in the scene returns earlier and
            // stays with its scene.
            if (!attribute.destroyOnLoad)
            {
                DontDestroyOnLoad(result.gameObject);
            }
            return result;
        }
    }
}
