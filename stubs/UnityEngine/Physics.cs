// The stand-in for the Unity engine: Physics. Rays against sphere and box colliders, bodies moved
// each fixed step, and OnTriggerEnter/OnTriggerExit between overlapping colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        // Every layer but "Ignore Raycast" (2).
        const int DefaultRaycastLayers = ~(1 << 2);
        const int AllLayers = -1;

        internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // The pairs that touched at the last step, by the two colliders' instance ids.
        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

        static Physics()
        {
            Simulate = Step;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // The nearest collider the ray enters within maxDistance; a collider the ray starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Ray ray = new Ray(origin, direction);
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                float distance;
                Vector3 normal;
                if (!c.RayEnter(ray, out distance, out normal) || distance > maxDistance || found && distance >= hitInfo.distance)
                    continue;
                found = true;
                hitInfo.collider = c;
                hitInfo.distance = distance;
                hitInfo.point = ray.GetPoint(distance);
                hitInfo.normal = normal;
            }
            return found;
        }

        // The colliders on the layers of layerMask that touch or lie inside the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                    found.Add(c);
            return found.ToArray();
        }

        // The sphere and box colliders that take part now (a mesh collider has no shape here).
        internal static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if ((c is SphereCollider || c is BoxCollider) && c.InWorld)
                    list.Add(c);
            return list;
        }

        static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.Step(Time.fixedDeltaTime);

            // As in Unity, a pair sends trigger messages when one of the two is a trigger and one has a
            // Rigidbody, and colliders of the same Rigidbody do not meet.
            List<Collider> colliders = Colliders();
            Rigidbody[] bodies = new Rigidbody[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
                bodies[i] = colliders[i].GetComponentInParent<Rigidbody>();
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            List<Collider[]> entered = new List<Collider[]>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger || bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j])
                        continue;
                    if (!a.Overlaps(b))
                        continue;
                    long key = Key(a, b);
                    now[key] = new[] { a, b };
                    if (!touching.ContainsKey(key))
                        entered.Add(now[key]);
                }
            List<Collider[]> left = new List<Collider[]>();
            foreach (KeyValuePair<long, Collider[]> pair in touching)
                if (!now.ContainsKey(pair.Key))
                    left.Add(pair.Value);
            touching = now;

            foreach (Collider[] pair in entered)
                Send("OnTriggerEnter", pair[0], pair[1]);
            // A collider that was disabled, deactivated or destroyed leaves without OnTriggerExit, as in Unity.
            foreach (Collider[] pair in left)
                if (pair[0].InWorld && pair[1].InWorld)
                    Send("OnTriggerExit", pair[0], pair[1]);
        }

        static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        // Each side hears of the other, on the collider's object and on its Rigidbody's object.
        static void Send(string message, Collider a, Collider b)
        {
            SendTo(message, a, b);
            SendTo(message, b, a);
        }

        static void SendTo(string message, Collider self, Collider other)
        {
            if (!self || !other)
                return;
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != self.gameObject)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
