// The stand-in for the Unity engine: ParticleSystem. It holds its settings and the particles it
// was told to emit (at its position, not moving); nothing is drawn. What it sends out falls straight
// down from it, startSpeed * startLifetime far and startSize wide: each second from its first on,
// each collider (not a trigger) in that column gets OnParticleCollision on the system's object, with
// one collision event where they meet.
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
        readonly Dictionary<GameObject, Vector3> hits = new Dictionary<GameObject, Vector3>();
        float nextHit;

        public int safeCollisionEventSize { get { return 1; } }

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
            Vector3 point;
            if (!hits.TryGetValue(other, out point) || events.Length == 0)
                return 0;
            events[0].intersection = point;
            return 1;
        }

        internal override void EngineUpdate()
        {
            if (nextHit == 0f)
                nextHit = Time.time + 1f;
            if (Time.time < nextHit)
                return;
            nextHit = Time.time + 1f;
            hits.Clear();
            float reach = startSpeed * startLifetime;
            for (float d = 0; d <= reach; d += Math.Max(startSize, 0.5f))
            {
                Vector3 point = transform.position - Vector3.up * d;
                foreach (Collider c in Physics.OverlapSphere(point, startSize))
                    if (!c.isTrigger && !hits.ContainsKey(c.gameObject))
                        hits[c.gameObject] = c.ClosestPoint(point);
            }
            foreach (GameObject other in new List<GameObject>(hits.Keys))
                gameObject.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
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
