// Part of the engine stand-in: UnityEngine.Quaternion (Euler order ZXY, degrees, eulerAngles in 0..360).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Quaternion also has RotateTowards, ToAngleAxis, normalized and an indexer, and this
    /// stub has none of them.
    /// </summary>
    public struct Quaternion
    {
        public const float kEpsilon = 1E-06f;
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion operator *(Quaternion l, Quaternion r) => new Quaternion(
            l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
            l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
            l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
            l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);

        public static Vector3 operator *(Quaternion q, Vector3 p)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * p.x + (xy - wz) * p.y + (xz + wy) * p.z,
                (xy + wz) * p.x + (1f - (xx + zz)) * p.y + (yz - wx) * p.z,
                (xz - wy) * p.x + (yz + wx) * p.y + (1f - (xx + yy)) * p.z);
        }

        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1f - kEpsilon;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static float Angle(Quaternion a, Quaternion b)
            => Mathf.Acos(Mathf.Min(Mathf.Abs(Dot(a, b)), 1f)) * 2f * Mathf.Rad2Deg;

        internal static Quaternion Normalize(Quaternion q)
        {
            float m = Mathf.Sqrt(Dot(q, q));
            if (m < Mathf.Epsilon) return identity;
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float m = axis.magnitude;
            if (m <= 1E-06f) return identity;
            float half = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(half) / m;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(half));
        }

        // Applied Z first, then X, then Y.
        public static Quaternion Euler(float x, float y, float z)
        {
            float hx = x * Mathf.Deg2Rad * 0.5f, hy = y * Mathf.Deg2Rad * 0.5f, hz = z * Mathf.Deg2Rad * 0.5f;
            return new Quaternion(0f, Mathf.Sin(hy), 0f, Mathf.Cos(hy)) * new Quaternion(Mathf.Sin(hx), 0f, 0f, Mathf.Cos(hx))
                * new Quaternion(0f, 0f, Mathf.Sin(hz), Mathf.Cos(hz));
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public Vector3 eulerAngles
        {
            get
            {
                float m00 = 1f - 2f * (y * y + z * z), m01 = 2f * (x * y - w * z), m02 = 2f * (x * z + w * y);
                float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z), m12 = 2f * (y * z - w * x);
                float m22 = 1f - 2f * (x * x + y * y);
                Vector3 e;
                if (m12 < 0.999f && m12 > -0.999f)
                    e = new Vector3(Mathf.Asin(-m12), Mathf.Atan2(m02, m22), Mathf.Atan2(m10, m11));
                else if (m12 <= -0.999f)
                    e = new Vector3(Mathf.PI * 0.5f, Mathf.Atan2(m01, m00), 0f);
                else
                    e = new Vector3(-Mathf.PI * 0.5f, Mathf.Atan2(-m01, m00), 0f);
                e *= Mathf.Rad2Deg;
                return new Vector3(MakePositive(e.x), MakePositive(e.y), MakePositive(e.z));
            }
            set { this = Euler(value); }
        }

        static float MakePositive(float angle)
        {
            const float negativeFlip = -0.0001f * Mathf.Rad2Deg, positiveFlip = 360f + negativeFlip;
            if (angle < negativeFlip) return angle + 360f;
            if (angle > positiveFlip) return angle - 360f;
            return angle;
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));

        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            return Normalize(new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = Dot(a, b);
            if (dot < 0f) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            if (dot >= 0.95f) return LerpUnclamped(a, b, t);
            float angle = Mathf.Acos(dot), inv = 1f / Mathf.Sin(angle);
            float sa = Mathf.Sin(angle * (1f - t)) * inv, sb = Mathf.Sin(angle * t) * inv;
            return new Quaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            float mf = fromDirection.magnitude, mt = toDirection.magnitude;
            if (mf < Vector3.kEpsilon || mt < Vector3.kEpsilon) return identity;
            Vector3 f = fromDirection / mf, t = toDirection / mt;
            float e = Vector3.Dot(f, t);
            var m = new float[3, 3];
            if (e > 1f - 1E-06f) return identity;
            if (e < -1f + 1E-06f)
            {
                // Nearly opposite: two reflections, through the coordinate axis least aligned with f.
                Vector3 ax = Mathf.Abs(f.x) < Mathf.Abs(f.y)
                    ? (Mathf.Abs(f.x) < Mathf.Abs(f.z) ? Vector3.right : Vector3.forward)
                    : (Mathf.Abs(f.y) < Mathf.Abs(f.z) ? Vector3.up : Vector3.forward);
                Vector3 u = ax - f, v = ax - t;
                float c1 = 2f / Vector3.Dot(u, u), c2 = 2f / Vector3.Dot(v, v), c3 = c1 * c2 * Vector3.Dot(u, v);
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++)
                        m[i, j] = (i == j ? 1f : 0f) - c1 * u[i] * u[j] - c2 * v[i] * v[j] + c3 * v[i] * u[j];
            }
            else
            {
                Vector3 v = Vector3.Cross(f, t);
                float h = 1f / (1f + e);
                m[0, 0] = e + h * v.x * v.x; m[0, 1] = h * v.x * v.y - v.z; m[0, 2] = h * v.x * v.z + v.y;
                m[1, 0] = h * v.x * v.y + v.z; m[1, 1] = e + h * v.y * v.y; m[1, 2] = h * v.y * v.z - v.x;
                m[2, 0] = h * v.x * v.z - v.y; m[2, 1] = h * v.y * v.z + v.x; m[2, 2] = e + h * v.z * v.z;
            }
            return FromMatrix(m);
        }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float mag = forward.magnitude;
            if (mag < Vector3.kEpsilon)
            {
                Debug.Log("Look rotation viewing vector is zero");
                return identity;
            }
            Vector3 z = forward / mag, x = Vector3.Cross(upwards, z);
            float mx = x.magnitude;
            if (mx < Vector3.kEpsilon) return FromToRotation(Vector3.forward, z);
            x /= mx;
            Vector3 y = Vector3.Cross(z, x);
            return FromMatrix(new float[3, 3] { { x.x, y.x, z.x }, { x.y, y.y, z.y }, { x.z, y.z, z.z } });
        }

        internal static Quaternion FromMatrix(float[,] m)
        {
            float trace = m[0, 0] + m[1, 1] + m[2, 2];
            var q = new float[4];
            if (trace > 0f)
            {
                float root = Mathf.Sqrt(trace + 1f);
                q[3] = 0.5f * root;
                root = 0.5f / root;
                q[0] = (m[2, 1] - m[1, 2]) * root;
                q[1] = (m[0, 2] - m[2, 0]) * root;
                q[2] = (m[1, 0] - m[0, 1]) * root;
            }
            else
            {
                int i = 0;
                if (m[1, 1] > m[0, 0]) i = 1;
                if (m[2, 2] > m[i, i]) i = 2;
                int j = (i + 1) % 3, k = (j + 1) % 3;
                float root = Mathf.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
                q[i] = 0.5f * root;
                root = 0.5f / root;
                q[3] = (m[k, j] - m[j, k]) * root;
                q[j] = (m[j, i] + m[i, j]) * root;
                q[k] = (m[k, i] + m[i, k]) * root;
            }
            return Normalize(new Quaternion(q[0], q[1], q[2], q[3]));
        }

        public override bool Equals(object other)
            => other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        public override int GetHashCode()
            => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        public override string ToString()
            => "(" + MathFormat.F(x, "F1") + ", " + MathFormat.F(y, "F1") + ", " + MathFormat.F(z, "F1") + ", " + MathFormat.F(w, "F1") + ")";
    }
}
