// Stand-in for UnityEngine's AudioClip and AudioSource (Unity engine, not available here): records what is played.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;

        bool playing;
        float playStartTime;

        public AudioClip LastOneShot { get; private set; }
        public int OneShotCount { get; private set; }

        // Playing from Play() until Stop(), or until a non-looping clip of known length ends (unscaled time).
        public bool isPlaying
        {
            get
            {
                if (!playing)
                {
                    return false;
                }
                if (loop || clip == null || clip.length <= 0f)
                {
                    return true;
                }
                float elapsed = (Time.realtimeSinceStartup - playStartTime) * Math.Abs(pitch);
                return elapsed < clip.length;
            }
        }

        public void Play()
        {
            playing = clip != null;
            playStartTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            LastOneShot = clip;
            OneShotCount++;
        }
    }
}
