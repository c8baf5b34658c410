// Stand-in for UnityEngine's AnimationCurve and Keyframe (Unity engine, not available here): linear between keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        Keyframe[] m_Keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set
            {
                m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        // Replaces key i and keeps the keys sorted by time; returns the key's new index.
        public int MoveKey(int index, Keyframe key)
        {
            m_Keys[index] = key;
            Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            return Array.IndexOf(m_Keys, key);
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            for (int i = 1; i < m_Keys.Length; i++)
            {
                if (time <= m_Keys[i].time)
                {
                    Keyframe a = m_Keys[i - 1];
                    Keyframe b = m_Keys[i];
                    float span = b.time - a.time;
                    float t = span > 0f ? (time - a.time) / span : 1f;
                    // inTangent and outTangent are ignored here, unlike Unity, which evaluates a
                    // cubic Hermite curve between keys using those tangents.
                    return a.value + (b.value - a.value) * t;
                }
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }
}
