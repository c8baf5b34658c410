// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) from the Unity engine, not available here.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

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

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> m_Calls;

        List<UnityAction<T0>> Calls
        {
            get
            {
                if (m_Calls == null)
                {
                    m_Calls = new List<UnityAction<T0>>();
                }
                return m_Calls;
            }
        }

        public void AddListener(UnityAction<T0> call)
        {
            Calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
