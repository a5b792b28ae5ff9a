// The stand-in for the Unity engine: colliders and Rigidbody, with the world-space shapes that Physics tests.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // Takes part in physics: enabled, not destroyed, on an active object in the scene.
        internal bool InWorld
        {
            get { return enabled && this && gameObject.activeInHierarchy; }
        }

        internal Vector3 WorldPoint(Vector3 local)
        {
            Vector3 s = transform.lossyScale;
            return transform.position + transform.rotation * new Vector3(local.x * s.x, local.y * s.y, local.z * s.z);
        }

        // The point of the shape nearest to p (p itself when inside).
        internal virtual Vector3 ClosestPoint(Vector3 p) { return p; }

        // Distance along the ray to where it enters the shape; false when it misses or starts inside.
        internal virtual bool RayEnter(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal virtual bool Overlaps(Collider other) { return false; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return WorldPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter;
            Vector3 d = p - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
        }

        internal override bool RayEnter(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 m = ray.origin - c;
            float b = Vector3.Dot(m, ray.direction), q = Vector3.Dot(m, m) - r * r;
            distance = 0f;
            normal = Vector3.zero;
            if (q <= 0f || b > 0f)
                return false;
            float disc = b * b - q;
            if (disc < 0f)
                return false;
            distance = -b - (float)Math.Sqrt(disc);
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }

        internal override bool Overlaps(Collider other)
        {
            float r = WorldRadius;
            return (other.ClosestPoint(WorldCenter) - WorldCenter).sqrMagnitude < r * r;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 WorldCenter { get { return WorldPoint(center); } }

        internal Vector3 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            }
        }

        internal Vector3[] Axes
        {
            get
            {
                Quaternion q = transform.rotation;
                return new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
            }
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter, h = HalfSize;
            Vector3[] axes = Axes;
            Vector3 d = p - c, result = c;
            float[] half = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
                result += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -half[i], half[i]);
            return result;
        }

        internal override bool RayEnter(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter, h = HalfSize;
            Vector3[] axes = Axes;
            float[] half = { h.x, h.y, h.z };
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int enterAxis = 0;
            float enterSign = 1f;
            bool inside = true;
            distance = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(ray.origin - c, axes[i]), d = Vector3.Dot(ray.direction, axes[i]);
                if (Math.Abs(o) > half[i])
                    inside = false;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (Math.Abs(o) > half[i])
                        return false;
                    continue;
                }
                float t1 = (-half[i] - o) / d, t2 = (half[i] - o) / d;
                float sign = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1f; }
                if (t1 > tMin) { tMin = t1; enterAxis = i; enterSign = sign; }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                    return false;
            }
            if (inside || tMin < 0f)
                return false;
            distance = tMin;
            normal = axes[enterAxis] * enterSign;
            return true;
        }

        internal override bool Overlaps(Collider other)
        {
            BoxCollider box = other as BoxCollider;
            if (box == null)
                return other.Overlaps(this);
            // Separating axes of two oriented boxes: the 3 + 3 face normals and their 9 cross products.
            Vector3[] a = Axes, b = box.Axes;
            Vector3 ha = HalfSize, hb = box.HalfSize;
            Vector3 d = box.WorldCenter - WorldCenter;
            Vector3[] tests = new Vector3[15];
            for (int i = 0; i < 3; i++)
            {
                tests[i] = a[i];
                tests[3 + i] = b[i];
                for (int j = 0; j < 3; j++)
                    tests[6 + i * 3 + j] = Vector3.Cross(a[i], b[j]);
            }
            foreach (Vector3 axis in tests)
            {
                if (axis.sqrMagnitude < 1e-8f)
                    continue;
                float ra = ha.x * Math.Abs(Vector3.Dot(a[0], axis)) + ha.y * Math.Abs(Vector3.Dot(a[1], axis)) + ha.z * Math.Abs(Vector3.Dot(a[2], axis));
                float rb = hb.x * Math.Abs(Vector3.Dot(b[0], axis)) + hb.y * Math.Abs(Vector3.Dot(b[1], axis)) + hb.z * Math.Abs(Vector3.Dot(b[2], axis));
                if (Math.Abs(Vector3.Dot(d, axis)) >= ra + rb)
                    return false;
            }
            return true;
        }
    }

    // No mesh shape is known to the stand-in, so a mesh collider touches nothing and no ray hits it.
    public class MeshCollider : Collider
    {
        public bool convex;
    }

    /// <summary>
    /// Only Force and Impulse are declared here; Unity's ForceMode also has Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    // Moves its object each fixed step unless kinematic: gravity and the forces added, no contacts.
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// The mode must always be passed here; Unity also accepts AddForce(force) alone,
        /// defaulting to ForceMode.Force, and has overloads taking three floats.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse)
                velocity += force / mass;
            else
                velocity += force / mass * Time.fixedDeltaTime;
        }

        internal void Step(float dt)
        {
            if (isKinematic)
                return;
            if (useGravity)
                velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }
}
