// Part of the engine stand-in: the physics module (Collider, BoxCollider, SphereCollider, Rigidbody, Physics, RaycastHit; Physics2D with no 2D colliders); world-space boxes and spheres, triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
    }

    public abstract class Collider : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>(true);
        internal bool Live => this && on && gameObject.activeInHierarchy;

        // The collider in world space: a box (centre, rotation, half extents) or a sphere (centre, radius >= 0).
        internal abstract Vector3 WorldCenter { get; }
        internal Quaternion Rotation => transform.rotation;
        internal virtual Vector3 HalfExtents => Vector3.zero;
        internal virtual float Radius => -1f;

        internal Vector3 BoxClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter, h = HalfExtents, l = Quaternion.Inverse(Rotation) * (p - c);
            return c + Rotation * new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
        }

        // A ray starting inside the collider does not hit it, as in Unity.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 c = WorldCenter, n;
            float t;
            if (Radius >= 0f)
            {
                Vector3 oc = ray.origin - c;
                float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - Radius * Radius, disc = b * b - cc;
                if (cc < 0f || disc < 0f || (t = -b - Mathf.Sqrt(disc)) < 0f) return false;
                n = (ray.GetPoint(t) - c).normalized;
            }
            else
            {
                Quaternion inv = Quaternion.Inverse(Rotation);
                Vector3 o = inv * (ray.origin - c), d = inv * ray.direction, h = HalfExtents;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-8f) { if (Mathf.Abs(o[i]) > h[i]) return false; continue; }
                    float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                    if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    tmax = Mathf.Min(tmax, t2);
                }
                if (tmin > tmax || tmin < 0f) return false;
                t = tmin;
                var ln = Vector3.zero; ln[axis] = d[axis] > 0f ? -1f : 1f;
                n = Rotation * ln;
            }
            if (t > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(t), normal = n, distance = t };
            return true;
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            if (a.Radius >= 0f && b.Radius >= 0f) return (a.WorldCenter - b.WorldCenter).magnitude < a.Radius + b.Radius;
            if (a.Radius >= 0f || b.Radius >= 0f)
            {
                var (s, box) = a.Radius >= 0f ? (a, b) : (b, a);
                return (box.BoxClosestPoint(s.WorldCenter) - s.WorldCenter).magnitude < s.Radius;
            }
            // Separating axis test of two oriented boxes.
            Vector3[] ax = { a.Rotation * Vector3.right, a.Rotation * Vector3.up, a.Rotation * Vector3.forward },
                bx = { b.Rotation * Vector3.right, b.Rotation * Vector3.up, b.Rotation * Vector3.forward };
            Vector3 ha = a.HalfExtents, hb = b.HalfExtents, d = b.WorldCenter - a.WorldCenter;
            var axes = ax.Concat(bx).Concat(ax.SelectMany(u => bx.Select(v => Vector3.Cross(u, v))));
            foreach (var l in axes)
            {
                if (l.sqrMagnitude < 1e-10f) continue;
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++) { ra += ha[i] * Mathf.Abs(Vector3.Dot(ax[i], l)); rb += hb[i] * Mathf.Abs(Vector3.Dot(bx[i], l)); }
                if (Mathf.Abs(Vector3.Dot(d, l)) >= ra + rb) return false;
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 WorldCenter => transform.TransformPoint(center);
        internal override Vector3 HalfExtents { get { var s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 WorldCenter => transform.TransformPoint(center);
        internal override float Radius { get { var s = transform.lossyScale; return Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
    }

    public class Rigidbody : Component
    {
        Vector3 v, w, force, impulse;
        bool sleeping;
        public Vector3 velocity { get => v; set { v = value; sleeping = false; } }
        public Vector3 angularVelocity { get => w; set { w = value; sleeping = false; } }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: impulse += f / mass; break;
                case ForceMode.VelocityChange: impulse += f; break;
            }
        }
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        /// <summary>
        /// A body sleeps only when Sleep is called; Unity also puts a body to sleep on its own once
        /// its motion falls below the sleep threshold.
        /// </summary>
        public void Sleep() { v = w = force = impulse = Vector3.zero; sleeping = true; }
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;

        internal void Step(float dt)
        {
            if (isKinematic || sleeping) { force = impulse = Vector3.zero; return; }
            v += (force + (useGravity ? Physics.gravity : Vector3.zero)) * dt + impulse;
            force = impulse = Vector3.zero;
            v *= Mathf.Clamp01(1f - drag * dt);
            w *= Mathf.Clamp01(1f - angularDrag * dt);
            transform.position += v * dt;
            if (w.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * transform.rotation;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Physics steps from the start, as in Unity, not only once a script has called Physics.
        [System.Runtime.CompilerServices.ModuleInitializer] internal static void Hook() => Engine.PhysicsStep += Simulate;

        static Collider[] Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToArray();

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out var h, maxDistance)) hits.Add(h);
            // Hits are sorted nearest first, while Unity's RaycastAll returns them in no set
            // order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(new Ray(origin, direction), maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        // One fixed step: move the rigidbodies, then report trigger overlaps that began, go on and ended.
        static void Simulate()
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(Time.fixedDeltaTime);
            var cs = Colliders().OrderBy(c => c.GetInstanceID()).ToArray();
            var rbs = cs.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            // Only pairs that include a trigger are tested, on every layer. Solid colliders never
            // stop or push rigidbodies and no OnCollision messages are sent, and the layer
            // collision matrix that Unity applies is not consulted.
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                    if ((cs[i].isTrigger || cs[j].isTrigger) && (rbs[i] != null || rbs[j] != null) && rbs[i] != rbs[j] && Collider.Overlap(cs[i], cs[j]))
                        now.Add((cs[i], cs[j]));
            // As in Unity 5/2017, a pair that ends because a collider was disabled, deactivated or destroyed reports no exit.
            foreach (var p in touching.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToArray()) Report(p, "OnTriggerExit");
            foreach (var p in now) Report(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            touching = now;
        }

        static void Report((Collider a, Collider b) p, string message)
        {
            Send(p.a, message, p.b);
            Send(p.b, message, p.a);
        }

        static void Send(Collider self, string message, Collider other)
        {
            if (!self || !other) return;
            Engine.SendMessage(self.gameObject, message, other);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.SendMessage(rb.gameObject, message, other);
        }
    }

    // 2D physics: the scenes hold no 2D colliders, so a 2D ray never hits.
    public class Collider2D : Component { }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; }
        public float fraction { get; }
    }
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers) => default;
    }
}
