// Stand-in for UnityEngine's Animator (Unity engine, not available here): records the triggers set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public List<int> Triggers { get; } = new List<int>();

        // Same name, same id, in every run (FNV-1a over UTF-16 code units).
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        public void SetTrigger(int id)
        {
            Triggers.Add(id);
        }
    }
}
