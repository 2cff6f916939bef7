// A plain stand-in for the Unity engine: ParticleSystem (no drawing; particles are emitted, age, move by
// their velocity and die, so scripts that read and write them see live particles).
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float lifetime { get; set; }
            public float startLifetime { get; set; }
            public float size { get; set; }
            public float rotation { get; set; }
            public Color32 color { get; set; }
        }

        List<Particle> particles = new List<Particle>();
        float emitDebt;
        float playTime;
        bool playing;
        bool paused;

        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public int maxParticles { get; set; } = 1000;
        public float playbackSpeed { get; set; } = 1f;
        public float time { get { return playTime; } set { playTime = value; } }
        public int particleCount { get { return particles.Count; } }
        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing && particles.Count == 0; } }

        public void Play() { playing = true; paused = false; }
        /// <summary>
        /// Advance returns at once while playing is false, so after Stop, or once a non-looping run
        /// passes its duration, live particles neither age nor move, and isStopped stays false
        /// until Clear; Unity keeps simulating such particles until they die.
        /// </summary>
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void Clear() { particles.Clear(); }

        public void Emit(int count)
        {
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
            {
                // Each particle starts at the object's position and heads in a random direction
                // taken from Random.onUnitSphere, whereas Unity's default shape module emits into
                // a cone.
                particles.Add(new Particle
                {
                    position = transform.position,
                    velocity = Random.onUnitSphere * startSpeed,
                    lifetime = startLifetime,
                    startLifetime = startLifetime,
                    size = startSize,
                    color = startColor
                });
            }
        }

        public int GetParticles(Particle[] array)
        {
            int n = System.Math.Min(array.Length, particles.Count);
            for (int i = 0; i < n; i++) array[i] = particles[i];
            return n;
        }

        public void SetParticles(Particle[] array, int size)
        {
            particles.Clear();
            for (int i = 0; i < size && i < array.Length; i++) if (array[i].lifetime > 0f) particles.Add(array[i]);
        }

        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) { particles.Clear(); playTime = 0f; emitDebt = 0f; }
            playing = true;
            Advance(t);
            paused = true;
        }

        // One frame of the system: ageing, movement, emission over its duration.
        internal void Advance(float dt)
        {
            if (!playing || paused || dt <= 0f) return;
            dt *= playbackSpeed;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.lifetime -= dt;
                if (p.lifetime <= 0f) { particles.RemoveAt(i); continue; }
                p.position += p.velocity * dt;
                particles[i] = p;
            }
            playTime += dt;
            if (playTime > duration)
            {
                if (loop) playTime %= duration;
                else { playTime = duration; playing = false; return; }
            }
            if (!enableEmission) return;
            emitDebt += emissionRate * dt;
            int n = (int)emitDebt;
            emitDebt -= n;
            Emit(n);
        }

        internal void OnAwakeFromEngine() { if (playOnAwake) Play(); }
    }
}
