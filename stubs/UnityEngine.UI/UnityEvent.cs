// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) from the Unity engine, not available here.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Only runtime listeners; Unity's UnityEvent adds persistent Inspector calls and
    /// RemoveAllListeners.
    /// </summary>
    public class UnityEvent
    {
        List<UnityAction> m_Calls;

        List<UnityAction> Calls
        {
            get
            {
                if (m_Calls == null)
                {
                    m_Calls = new List<UnityAction>();
                }
                return m_Calls;
            }
        }

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Calls.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray())
            {
                call();
            }
        }
    }
}
