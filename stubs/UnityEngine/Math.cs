//Stand-in for the Unity engine: vectors, rotations, colours, maths, time and screen
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Unity throws for an index other than 0, 1 or 2, but in this stub reading any such index
        /// gives z and writing one changes nothing.
        /// </summary>
        public float this[int i]
        {
            get => i == 0 ? x : i == 1 ? y : z;
            set
            {
                x = i == 0 ? value : x;
                y = i == 1 ? value : y;
                z = i == 2 ? value : z;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    //A rotation, kept as the rotated right, up and forward axes
    public struct Quaternion
    {
        internal Vector3 r, u, f;
        public static Quaternion identity => new Quaternion { r = new Vector3(1f, 0f, 0f), u = new Vector3(0f, 1f, 0f), f = new Vector3(0f, 0f, 1f) };

        public static Vector3 operator *(Quaternion q, Vector3 v) => q.r * v.x + q.u * v.y + q.f * v.z;
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { r = a * b.r, u = a * b.u, f = a * b.f };
        internal Vector3 Unrotate(Vector3 v) => new Vector3(Vector3.Dot(r, v), Vector3.Dot(u, v), Vector3.Dot(f, v));
        internal Quaternion Inverse() => new Quaternion { r = Unrotate(new Vector3(1f, 0f, 0f)), u = Unrotate(new Vector3(0f, 1f, 0f)), f = Unrotate(new Vector3(0f, 0f, 1f)) };

        //Degrees, turned about z, then x, then y
        internal static Quaternion Euler(float x, float y, float z)
        {
            float a = x * (float)Math.PI / 180f, b = y * (float)Math.PI / 180f, c = z * (float)Math.PI / 180f;
            var qx = new Quaternion { r = new Vector3(1f, 0f, 0f), u = new Vector3(0f, (float)Math.Cos(a), (float)Math.Sin(a)), f = new Vector3(0f, -(float)Math.Sin(a), (float)Math.Cos(a)) };
            var qy = new Quaternion { r = new Vector3((float)Math.Cos(b), 0f, -(float)Math.Sin(b)), u = new Vector3(0f, 1f, 0f), f = new Vector3((float)Math.Sin(b), 0f, (float)Math.Cos(b)) };
            var qz = new Quaternion { r = new Vector3((float)Math.Cos(c), (float)Math.Sin(c), 0f), u = new Vector3(-(float)Math.Sin(c), (float)Math.Cos(c), 0f), f = new Vector3(0f, 0f, 1f) };
            return qy * qx * qz;
        }

        internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            var f = forward.normalized;
            var r = Vector3.Cross(up, f);
            if (r.magnitude < 1e-6f)
            {
                return identity;
            }
            r = r.normalized;
            return new Quaternion { r = r, u = Vector3.Cross(f, r), f = f };
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color red => new Color { r = 1f, a = 1f };
    }

    public static class Mathf
    {
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        /// <summary>
        /// The seed is fixed, so every run draws the same numbers, unlike Unity, whose generator
        /// starts from a different seed each run.
        /// </summary>
        internal static System.Random state = new System.Random(1);

        public static float Range(float min, float max) => min + (max - min) * (float)state.NextDouble();
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// This is a fixed 0.02 seconds per frame scaled by timeScale, whereas Unity measures each
        /// real frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fixed values, whereas Unity reports the real screen size through
        /// read-only properties.
        /// </summary>
        public static int width = 1920, height = 1080;
    }
}
