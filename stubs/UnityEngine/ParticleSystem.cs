// The stand-in for the Unity engine: ParticleSystem. It holds its settings and the particles it
// was told to emit (at its position, not moving); nothing is drawn and nothing collides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSize = 1f;
        public float startSpeed = 5f;
        public float startLifetime = 5f;
        public float duration = 5f;
        public bool loop = true;
        public bool isPlaying { get; private set; }

        readonly List<Particle> particles = new List<Particle>();

        public int safeCollisionEventSize { get { return 0; } }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Clear()
        {
            particles.Clear();
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                particles.Add(new Particle { position = transform.position, size = startSize, lifetime = startLifetime });
            }
        }

        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles.Clear();
            for (int i = 0; i < size; i++)
            {
                particles.Add(buffer[i]);
            }
        }

        public int GetCollisionEvents(GameObject other, CollisionEvent[] events)
        {
            return 0;
        }

        public struct Particle
        {
            public Vector3 position;
            public float size;
            public float lifetime;
        }

        public struct CollisionEvent
        {
            public Vector3 intersection;
        }
    }
}
