// Stand-in for UnityEngine's ParticleSystem (Unity engine, not available here): a particle list aged by Time.time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField]
        int maxParticles = 1000;
        [SerializeField]
        float startLifetime = 1f;
        [SerializeField]
        float startSize = 1f;
        [SerializeField]
        float arc = 360f;

        readonly List<Particle> particles = new List<Particle>();
        // One entry per alive particle for each ParticleSystemCustomData stream, aligned with particles.
        readonly List<Vector4>[] customData = { new List<Vector4>(), new List<Vector4>() };
        float lastTime;

        public struct Particle
        {
            public Vector3 position;
            public float remainingLifetime;
            public float startLifetime;
            public float startSize;

            public float GetCurrentSize(ParticleSystem system)
            {
                // Ignores the system and always returns the start size, unlike Unity, which
                // applies the size-over-lifetime and size-by-speed modules.
                return startSize;
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public int maxParticles
            {
                get { return system.maxParticles; }
                set { system.maxParticles = value; }
            }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float arc
            {
                get { return system.arc; }
                set { system.arc = value; }
            }
        }

        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        // New particles start at the system's position, up to maxParticles alive.
        public void Emit(int count)
        {
            Age();
            // Every emitted particle sits at the system's position and the stored arc is never
            // used, unlike Unity, where the shape module spreads emitted particles over it.
            Vector3 position = transform.position;
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
            {
                particles.Add(new Particle
                {
                    position = position,
                    remainingLifetime = startLifetime,
                    startLifetime = startLifetime,
                    startSize = startSize
                });
                customData[0].Add(Vector4.zero);
                customData[1].Add(Vector4.zero);
            }
        }

        public int GetParticles(Particle[] particles)
        {
            Age();
            int n = System.Math.Min(this.particles.Count, particles.Length);
            this.particles.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            Age();
            size = System.Math.Min(size, particles.Length);
            this.particles.Clear();
            for (int i = 0; i < size; i++)
            {
                this.particles.Add(particles[i]);
            }
            foreach (List<Vector4> stream in customData)
            {
                Resize(stream, size);
            }
        }

        public int GetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
        {
            Age();
            customData.Clear();
            customData.AddRange(this.customData[(int)streamIndex]);
            return customData.Count;
        }

        public void SetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
        {
            Age();
            List<Vector4> stream = this.customData[(int)streamIndex];
            for (int i = 0; i < stream.Count; i++)
            {
                stream[i] = i < customData.Count ? customData[i] : Vector4.zero;
            }
        }

        // Takes the time passed since the last touch off every particle; drops those at or below zero.
        void Age()
        {
            // Particles age only when one of these methods is called, by the Time.time passed
            // since the last call, unlike Unity, which simulates the system every frame.
            float now = Time.time;
            float dt = System.Math.Max(0f, now - lastTime);
            lastTime = now;
            int kept = 0;
            for (int i = 0; i < particles.Count; i++)
            {
                Particle p = particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime > 0f)
                {
                    particles[kept] = p;
                    customData[0][kept] = customData[0][i];
                    customData[1][kept] = customData[1][i];
                    kept++;
                }
            }
            particles.RemoveRange(kept, particles.Count - kept);
            foreach (List<Vector4> stream in customData)
            {
                Resize(stream, kept);
            }
        }

        static void Resize(List<Vector4> list, int size)
        {
            if (list.Count > size)
            {
                list.RemoveRange(size, list.Count - size);
            }
            while (list.Count < size)
            {
                list.Add(Vector4.zero);
            }
        }
    }
}
