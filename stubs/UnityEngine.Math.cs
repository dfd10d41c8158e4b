// Stand-in for the Unity engine's math types (UnityEngine: Vector2, Vector3, Quaternion, Matrix4x4,
// Rect, Mathf, Random, Ray). Not Unity: a plain replacement with only the members the game, the
// example and the tests call, doing real math in Unity's conventions (left-handed, degrees, Euler
// order z, x, y; screen origin bottom left).
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float sqrMagnitude => x * x + y * y;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z));
        public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z));
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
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

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var half = angle * Mathf.Deg2Rad / 2;
            var a = axis.normalized * MathF.Sin(half);
            return new Quaternion(a.x, a.y, a.z, MathF.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        /// <summary>Looks along forward with the world up above.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return Euler(-MathF.Asin(f.y) * Mathf.Rad2Deg, MathF.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        }

        public Vector3 eulerAngles
        {
            get
            {
                var f = this * Vector3.forward;
                var r = this * Vector3.right;
                var u = this * Vector3.up;
                return new Vector3(Mathf.Repeat(-MathF.Asin(Math.Clamp(f.y, -1, 1)) * Mathf.Rad2Deg, 360),
                                   Mathf.Repeat(MathF.Atan2(f.x, f.z) * Mathf.Rad2Deg, 360),
                                   Mathf.Repeat(MathF.Atan2(r.y, u.y) * Mathf.Rad2Deg, 360));
            }
        }
    }

    /// <summary>Row-major 4 x 4 matrix; a default value is the zero matrix.</summary>
    public struct Matrix4x4
    {
        float[] e;
        float this[int row, int column] => e == null ? 0 : e[row * 4 + column];
        public static Matrix4x4 zero => new Matrix4x4 { e = new float[16] };

        public static Matrix4x4 identity
        {
            get
            {
                var m = zero;
                for (var i = 0; i < 4; i++)
                    m.e[i * 5] = 1;
                return m;
            }
        }

        /// <summary>Gauss-Jordan elimination; a singular matrix gives the zero matrix.</summary>
        public Matrix4x4 inverse
        {
            get
            {
                var a = new float[4, 8];
                for (var r = 0; r < 4; r++)
                {
                    for (var c = 0; c < 4; c++)
                        a[r, c] = this[r, c];
                    a[r, r + 4] = 1;
                }
                for (var c = 0; c < 4; c++)
                {
                    var pivot = c;
                    for (var r = c + 1; r < 4; r++)
                        if (MathF.Abs(a[r, c]) > MathF.Abs(a[pivot, c]))
                            pivot = r;
                    if (MathF.Abs(a[pivot, c]) < 1e-12f)
                        return zero;
                    for (var k = 0; k < 8; k++)
                        (a[c, k], a[pivot, k]) = (a[pivot, k], a[c, k]);
                    var p = a[c, c];
                    for (var k = 0; k < 8; k++)
                        a[c, k] /= p;
                    for (var r = 0; r < 4; r++)
                    {
                        var factor = a[r, c];
                        if (r != c)
                            for (var k = 0; k < 8; k++)
                                a[r, k] -= factor * a[c, k];
                    }
                }
                var m = zero;
                for (var i = 0; i < 16; i++)
                    m.e[i] = a[i / 4, i % 4 + 4];
                return m;
            }
        }

        public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
            this[0, 0] * p.x + this[0, 1] * p.y + this[0, 2] * p.z + this[0, 3],
            this[1, 0] * p.x + this[1, 1] * p.y + this[1, 2] * p.z + this[1, 3],
            this[2, 0] * p.x + this[2, 1] * p.y + this[2, 2] * p.z + this[2, 3]);

        public static bool operator ==(Matrix4x4 a, Matrix4x4 b)
        {
            for (var i = 0; i < 16; i++)
                if (a[i / 4, i % 4] != b[i / 4, i % 4])
                    return false;
            return true;
        }

        public static bool operator !=(Matrix4x4 a, Matrix4x4 b) => !(a == b);
        public override bool Equals(object o) => o is Matrix4x4 m && this == m;
        /// <summary>
        /// Every matrix hashes to 0 in this stub, unlike Unity, whose hash comes from the elements.
        /// </summary>
        public override int GetHashCode() => 0;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
        public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public override bool Equals(object o) => o is Rect r && this == r;
        public override int GetHashCode() => HashCode.Combine(x, y, width, height);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Max(float a, float b) => MathF.Max(a, b);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Round(float f) => MathF.Round(f, MidpointRounding.ToEven);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;

        /// <summary>The shortest turn from current to target, in -180..180.</summary>
        public static float DeltaAngle(float current, float target)
        {
            var delta = Repeat(target - current, 360);
            return delta > 180 ? delta - 360 : delta;
        }

        /// <summary>Critically damped spring toward target, its speed limited to maxSpeed.</summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            // In this stub maxSpeed and deltaTime have no defaults, so callers must pass both;
            // Unity defaults them to infinity and Time.deltaTime.
            smoothTime = MathF.Max(0.0001f, smoothTime);
            var omega = 2 / smoothTime;
            var k = omega * deltaTime;
            var decay = 1 / (1 + k + 0.48f * k * k + 0.235f * k * k * k);
            var maxChange = maxSpeed * smoothTime;
            var change = Clamp(current - target, -maxChange, maxChange);
            var goal = current - change;
            var temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * decay;
            var result = goal + (change + temp) * decay;
            // No overshoot past the original target.
            if (target - current > 0 == result > target)
            {
                result = target;
                currentVelocity = 0;
            }
            return result;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Unlike Unity's Random, this generator cannot be seeded and only the int Range exists, so
        /// results differ from run to run.
        /// </summary>
        static readonly System.Random random = new System.Random();

        /// <summary>min inclusive, max exclusive; min itself when max is not above it.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }
}
