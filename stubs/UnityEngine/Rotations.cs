// The stand-in for the Unity engine: the quaternion arithmetic that Transform needs (Unity's Z-X-Y Euler order).
using System;

namespace UnityEngine
{
    internal static class Rotations
    {
        const float Rad = (float)(Math.PI / 180.0);

        public static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            Quaternion r = Mul(Mul(q, new Quaternion(v.x, v.y, v.z, 0)), Inverse(q));
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (len == 0)
                return new Quaternion(0, 0, 0, 1);
            float s = (float)Math.Sin(angle * Rad / 2) / len;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(angle * Rad / 2));
        }

        public static Quaternion FromEuler(Vector3 e)
        {
            return Mul(Mul(AngleAxis(e.y, new Vector3(0, 1, 0)), AngleAxis(e.x, new Vector3(1, 0, 0))), AngleAxis(e.z, new Vector3(0, 0, 1)));
        }

        // Angles in [0, 360) as Unity reports them.
        public static Vector3 ToEuler(Quaternion q)
        {
            float m12 = 2 * (q.y * q.z - q.w * q.x);
            float x, y, z;
            if (Math.Abs(m12) < 0.99999f)
            {
                x = (float)Math.Asin(-m12);
                y = (float)Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y));
                z = (float)Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z));
            }
            else
            {
                x = (float)(m12 < 0 ? Math.PI / 2 : -Math.PI / 2);
                y = (float)Math.Atan2(-2 * (q.x * q.z - q.w * q.y), 1 - 2 * (q.y * q.y + q.z * q.z));
                z = 0;
            }
            return new Vector3(Wrap(x / Rad), Wrap(y / Rad), Wrap(z / Rad));
        }

        static float Wrap(float a)
        {
            a %= 360;
            return a < 0 ? a + 360 : a;
        }

        // The rotation whose forward is dir and whose up leans to world up.
        public static Quaternion LookRotation(Vector3 dir)
        {
            float yaw = (float)Math.Atan2(dir.x, dir.z) / Rad;
            float flat = (float)Math.Sqrt(dir.x * dir.x + dir.z * dir.z);
            float pitch = -(float)Math.Atan2(dir.y, flat) / Rad;
            return FromEuler(new Vector3(pitch, yaw, 0));
        }
    }
}
