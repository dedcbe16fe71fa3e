// A plain stand-in for the Unity engine (UnityEngine): rigid bodies, box and sphere colliders,
// contacts, triggers and ray casts, in the plainest form the game's scripts need. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Rigidbody, this one has no gravity, drag or collision response: Step only
    /// adds the queued velocity change and moves the transform, so bodies never fall on their own
    /// and pass through one another.
    /// </summary>
    public enum ForceMode { Force, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        // Radians a second; z alone is applied.
        public Vector3 angularVelocity;
        public float mass = 1;
        Vector3 pushed;
        float turned;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            pushed += Change(force, mode);
        }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            // Torque about the body's origin, with the mass as a plain inertia.
            Vector3 arm = position - transform.position;
            turned += Change(new Vector3(0, 0, arm.x * force.y - arm.y * force.x), mode).z;
        }
        Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    return force / mass * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return force / mass;
                default:
                    return force;
            }
        }
        internal void Step()
        {
            velocity += pushed;
            angularVelocity.z += turned;
            pushed = Vector3.zero;
            turned = 0;
            transform.position += velocity * Time.fixedDeltaTime;
            transform.localEulerAngles += new Vector3(0, 0, angularVelocity.z * 180 / (float)Math.PI * Time.fixedDeltaTime);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal Rigidbody Body
        {
            get
            {
                for (GameObject g = gameObject; g != null; g = g.parent)
                {
                    Rigidbody rb = g.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal Vector3 Min => center - size / 2;
        internal Vector3 Max => center + size / 2;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        // The body's transform where the collider belongs to one, as in Unity.
        public Transform transform => (collider.Body != null ? collider.Body : (Component)collider).transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (Collider c in Colliders())
            {
                float t = Hit(c, ray);
                if (t >= 0 && t <= hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
                }
            }
            return hitInfo.collider != null;
        }

        // After the bodies move, trigger colliders tell both sides of every overlap, and a body
        // hears OnCollisionEnter for each pair of colliders that has just begun to overlap.
        internal static void Step()
        {
            foreach (Rigidbody rb in Engine.Live().SelectMany(g => g.GetComponents<Rigidbody>()).ToArray())
            {
                rb.Step();
            }
            Collider[] colliders = Colliders().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders)
            {
                Rigidbody body = a.Body;
                foreach (Collider b in colliders)
                {
                    if (a == b || (body != null && body == b.Body) || !Overlap(a, b, out Vector3 point))
                    {
                        continue;
                    }
                    // Triggers get only OnTriggerStay, sent on every step of an overlap even where
                    // neither side has a body, and solid pairs get only OnCollisionEnter; Unity
                    // also sends the trigger Enter and Exit messages and OnCollisionStay and
                    // OnCollisionExit, and needs a body on one side for any of them.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Send(a.gameObject, "OnTriggerStay", b);
                    }
                    else if (body != null)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Engine.Send(body.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = point } } });
                        }
                    }
                }
            }
            touching = now;
        }
        internal static void Forget()
        {
            touching.Clear();
        }

        static IEnumerable<Collider> Colliders() => Engine.Live().SelectMany(g => g.GetComponents<Collider>());

        // Distance along the ray to the collider's surface, or -1 for a miss or a ray that starts
        // inside it.
        static float Hit(Collider c, Ray ray)
        {
            if (c is SphereCollider s)
            {
                Vector3 o = ray.origin - s.WorldCenter;
                float b = Vector3.Dot(o, ray.direction);
                float inside = Vector3.Dot(o, o) - s.WorldRadius * s.WorldRadius;
                float disc = b * b - inside;
                return inside <= 0 || disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
            }
            var box = (BoxCollider)c;
            Vector3 from = c.transform.InverseTransformPoint(ray.origin);
            Vector3 dir = c.transform.InverseTransformPoint(ray.origin + ray.direction) - from;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o3 = { from.x, from.y, from.z }, d3 = { dir.x, dir.y, dir.z };
            float[] lo = { box.Min.x, box.Min.y, box.Min.z }, hi = { box.Max.x, box.Max.y, box.Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d3[i]) < 1e-9f)
                {
                    if (o3[i] < lo[i] || o3[i] > hi[i])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (lo[i] - o3[i]) / d3[i], t2 = (hi[i] - o3[i]) / d3[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > far || near < 0 ? -1 : near;
        }

        static bool Overlap(Collider a, Collider b, out Vector3 point)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                point = (sa.WorldCenter + sb.WorldCenter) / 2;
                return Vector3.Distance(sa.WorldCenter, sb.WorldCenter) < sa.WorldRadius + sb.WorldRadius;
            }
            // Two boxes are compared by the world-axis bounds of their turned corners, so a
            // rotated box overlaps more than its real shape, and the contact point is the midpoint
            // of the two transforms rather than a point where they touch, unlike Unity.
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Bounds(ba, out Vector3 minA, out Vector3 maxA);
                Bounds(bb, out Vector3 minB, out Vector3 maxB);
                point = (ba.transform.position + bb.transform.position) / 2;
                return minA.x < maxB.x && minB.x < maxA.x && minA.y < maxB.y && minB.y < maxA.y && minA.z < maxB.z && minB.z < maxA.z;
            }
            var box = a as BoxCollider ?? (BoxCollider)b;
            var sphere = a as SphereCollider ?? (SphereCollider)b;
            // The point of the box nearest the sphere's centre.
            Vector3 p = box.transform.InverseTransformPoint(sphere.WorldCenter);
            Vector3 min = box.Min, max = box.Max;
            point = box.transform.TransformPoint(new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z)));
            return Vector3.Distance(point, sphere.WorldCenter) < sphere.WorldRadius;
        }
        // World-axis bounds of a box's corners.
        static void Bounds(BoxCollider box, out Vector3 min, out Vector3 max)
        {
            min = Vector3.one * float.PositiveInfinity;
            max = Vector3.one * float.NegativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = box.transform.TransformPoint(new Vector3((i & 1) == 0 ? box.Min.x : box.Max.x, (i & 2) == 0 ? box.Min.y : box.Max.y, (i & 4) == 0 ? box.Min.z : box.Max.z));
                min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
                max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
            }
        }
    }
}
