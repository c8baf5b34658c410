using System;
using System.Collections.Generic;

namespace Pelnelin
{
    // Handlers of one DalEvent, kept in priority order (higher first, equal ones in registration order).
    internal sealed class DalHandlerList<D> where D : Delegate
    {
        private struct Entry
        {
            public D handler;
            public int priority;
        }

        private readonly List<Entry> entries = new List<Entry>();

        public void Add(D handler, int priority)
        {
            if (handler == null)
            {
                return;
            }

            int index = entries.Count;
            while (index > 0 && entries[index - 1].priority < priority)
            {
                index--;
            }
            entries.Insert(index, new Entry { handler = handler, priority = priority });
        }

        public void Remove(D handler)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].handler.Equals(handler))
                {
                    entries.RemoveAt(i);
                    return;
                }
            }
        }

        // A copy, so that handlers may register and unregister while an event is fired.
        public List<D> Snapshot()
        {
            entries.RemoveAll(e => !IsAlive(e.handler));
            List<D> list = new List<D>(entries.Count);
            foreach (Entry entry in entries)
            {
                list.Add(entry.handler);
            }
            return list;
        }

        // False when the handler belongs to a destroyed Unity object.
        public static bool IsAlive(Delegate handler)
        {
            UnityEngine.Object owner = handler.Target as UnityEngine.Object;
            return ReferenceEquals(owner, null) || owner != null;
        }
    }
}
