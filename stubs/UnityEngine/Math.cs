// A plain stand-in for the Unity engine, which cannot run here: vectors, rotations and Mathf, with
// the rotation arithmetic handed on to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public Vector3 normalized { get { return Normalize(this); } }

        // A vector too short to point anywhere normalizes to zero rather than to NaN.
        public static Vector3 Normalize(Vector3 v)
        {
            float length = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return length > 1e-5f ? v * (1 / length) : zero;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Degrees, applied about z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            const float toRadians = MathF.PI / 180;
            return From(N.Quaternion.CreateFromYawPitchRoll(y * toRadians, x * toRadians, z * toRadians));
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        // The angles that Euler takes, each in 0 to 360.
        public Vector3 eulerAngles
        {
            get
            {
                float sinX = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
                if (Mathf.Abs(sinX) > 0.99999f)
                    return Degrees(MathF.Asin(sinX), MathF.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z)), 0);
                return Degrees(MathF.Asin(sinX), MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)),
                    MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)));
            }
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return From(N.Quaternion.Lerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp01(t)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.ToNumerics() * b.ToNumerics()); }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.ToNumerics());
            return new Vector3(r.X, r.Y, r.Z);
        }

        N.Quaternion ToNumerics() { return new N.Quaternion(x, y, z, w); }
        static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

        static Vector3 Degrees(float x, float y, float z)
        {
            Func<float, float> wrap = radians => ((radians * 180 / MathF.PI) % 360 + 360) % 360;
            return new Vector3(wrap(x), wrap(y), wrap(z));
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sqrt(float f) { return MathF.Sqrt(f); }
        /// <summary>
        /// Math.Clamp throws ArgumentException when min is above max, so this stub throws there,
        /// unlike Unity's Mathf.Clamp, which returns a value without throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }
}
