// Stand-in for UnityEngine's MonoBehaviour (Unity engine, not available here); the messages are sent by Lifecycle.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal Lifecycle.Messages messages;
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;
        internal bool startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine is logged and gives null here, while Unity throws a
            // NullReferenceException.
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (isDestroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Lifecycle.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Lifecycle.StopCoroutine(routine);
            }
        }
    }
}
