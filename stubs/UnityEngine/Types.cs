// Stand-in for Unity's value types: Vector2, Vector3, Quaternion, Color, Color32 and Rect, with
// the members and the rotation rules (Euler order Z, X, Y) that the scripts use.
using System;
using static System.FormattableString;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Compares each component exactly. Unity's == also counts vectors within about 1e-5 of
        /// each other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        // z degrees about Z, then x about X, then y about Y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float s = (float)Math.Sin(degrees * Math.PI / 360);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
        }

        public Vector3 eulerAngles => new Vector3(
            Degrees(Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1))),
            Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        /// <summary>
        /// Rounds the result to three decimals before wrapping it into 0..360, which Unity's
        /// eulerAngles does not do.
        /// </summary>
        static float Degrees(double radians) => (float)((Math.Round(radians * 180 / Math.PI, 3) + 360) % 360);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => Invariant($"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
