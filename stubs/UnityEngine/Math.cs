/*
 * Stand-in of the Unity engine (not the engine): vectors, quaternions, rectangles and the
 * math helpers that the game's scripts call, with Unity's conventions (Euler angles in degrees,
 * applied z, then x, then y; left-handed axes, y up, z forward).
 */
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0f, 1f, 0f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            float fromLength = a.magnitude, toLength = b.magnitude;
            var lerp = a + (b - a) * t;
            if (fromLength < 1e-5f || toLength < 1e-5f)
            {
                return lerp;
            }

            var angle = Math.Acos(Math.Max(-1f, Math.Min(1f, Dot(a / fromLength, b / toLength))));
            var sine = Math.Sin(angle);
            if (sine < 1e-5)
            {
                return lerp;
            }

            var direction = a / fromLength * (float)(Math.Sin((1 - t) * angle) / sine) + b / toLength * (float)(Math.Sin(t * angle) / sine);
            return direction * (fromLength + (toLength - fromLength) * t);
        }

        public override string ToString()
        {
            return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public Vector3 eulerAngles
        {
            get
            {
                var sinX = 2.0 * (w * x - y * z);
                if (Math.Abs(sinX) > 0.99999)
                {
                    return Degrees(Math.Sign(sinX) * Math.PI / 2, Math.Atan2(-2.0 * (x * z - w * y), 1 - 2.0 * (y * y + z * z)), 0);
                }

                return Degrees(Math.Asin(sinX), Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y)), Math.Atan2(2.0 * (x * y + w * z), 1 - 2.0 * (x * x + z * z)));
            }
        }

        public static Quaternion Euler(Vector3 degrees)
        {
            return AngleAxis(degrees.y, Vector3.up) * AngleAxis(degrees.x, new Vector3(1f, 0f, 0f)) * AngleAxis(degrees.z, new Vector3(0f, 0f, 1f));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(axis, v) * 2f;
            return v + t * q.w + Vector3.Cross(axis, t);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            var sign = dot < 0 ? -1.0 : 1.0;
            dot = Math.Min(1.0, Math.Abs(dot));
            double angle = Math.Acos(dot), sine = Math.Sin(angle);
            double wa = sine < 1e-6 ? 1 - t : Math.Sin((1 - t) * angle) / sine;
            double wb = (sine < 1e-6 ? t : Math.Sin(t * angle) / sine) * sign;
            return new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w)).Normalized();
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward / forward.magnitude;
            var r = Vector3.Cross(Vector3.up, f);
            r = r / r.magnitude;
            var u = Vector3.Cross(f, r);
            var trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                var s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }

            if (r.x > u.y && r.x > f.z)
            {
                var s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }

            if (u.y > f.z)
            {
                var s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }

            var sz = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / sz, (f.y + u.z) / sz, sz / 4, (r.y - u.x) / sz);
        }

        internal Quaternion Normalized()
        {
            var length = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return length < 1e-9f ? identity : new Quaternion(x / length, y / length, z / length, w / length);
        }

        private static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            var half = degrees * Math.PI / 360.0;
            var sine = (float)Math.Sin(half);
            return new Quaternion(axis.x * sine, axis.y * sine, axis.z * sine, (float)Math.Cos(half));
        }

        private static Vector3 Degrees(double x, double y, double z)
        {
            return new Vector3(Wrap(x), Wrap(y), Wrap(z));
        }

        private static float Wrap(double radians)
        {
            var degrees = radians * 180.0 / Math.PI;
            return (float)(degrees < 0 ? degrees + 360.0 : degrees);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public static class Mathf
    {
        public static float Abs(float value)
        {
            return Math.Abs(value);
        }
    }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        public static int Range(int min, int max)
        {
            return Generator.Next(min, max);
        }
    }
}
