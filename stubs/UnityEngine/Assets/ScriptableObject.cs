// Stand-in for UnityEngine's ScriptableObject (Unity engine, not available here): a data Object outside every scene.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        // Like Unity: the new instance gets Awake, then OnEnable.
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = CreateSilently(type);
            instance.SendAwakeAndOnEnable();
            return instance;
        }

        // An instance whose fields are set before its messages run (loaded assets, clones).
        internal static ScriptableObject CreateSilently(Type type)
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException(type + " is not a concrete ScriptableObject type");
            }
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        internal void SendAwakeAndOnEnable()
        {
            Send("Awake");
            Send("OnEnable");
        }

        // The most derived parameterless method of that name, private ones included.
        private void Send(string message)
        {
            for (Type t = GetType(); t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return;
                }
            }
        }
    }
}
