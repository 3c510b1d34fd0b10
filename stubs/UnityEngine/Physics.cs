// Stand-in for Unity's physics, kept plain: colliders are axis-aligned boxes (rotation ignored), raycasts hit the
// nearest box, and a non-kinematic Rigidbody moves by its velocity each frame (no gravity, drag or bounce). A body
// is a point at its transform's position; when its move enters another collider it stops there and both objects
// get OnCollisionEnter. Torques act on a unit inertia tensor.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0, Impulse = 1
    }

    public class Collider : Component
    {
        [field: SerializeField]
        public bool enabled { get; set; } = true;

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        /// <summary>The world-space box, when the collider has one.</summary>
        internal virtual bool GetBox(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }
    }

    public sealed class BoxCollider : Collider
    {
        [field: SerializeField]
        public Vector3 center { get; set; }

        [field: SerializeField]
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 mid = transform.position + Vector3.Scale(scale, center);
            Vector3 s = Vector3.Scale(scale, size);
            Vector3 half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f;
            min = mid - half;
            max = mid + half;
            return true;
        }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        [field: SerializeField]
        public float mass { get; set; } = 1f;

        [field: SerializeField]
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode, mass);

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
            angularVelocity += Change(transform.rotation * torque, mode, 1f);

        /// <summary>A Force pushing away from position, falling linearly to zero at radius (radius 0: full force
        /// at any distance); nothing outside the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius <= 0f || distance <= explosionRadius)
            {
                float falloff = explosionRadius <= 0f ? 1f : 1f - distance / explosionRadius;
                AddForce(away.normalized * (explosionForce * falloff));
            }
        }

        private static Vector3 Change(Vector3 v, ForceMode mode, float mass)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    return v * (Time.fixedDeltaTime / mass);
                case ForceMode.Impulse:
                    return v / mass;
                default:
                    return v;
            }
        }

        /// <summary>Moves the body over this frame; stops it where its path first enters another collider.</summary>
        internal void Move(float dt, List<Collider> colliders)
        {
            Vector3 from = transform.position;
            Vector3 delta = velocity * dt;
            Collider hit = null;
            float nearest = float.MaxValue;
            if (delta.sqrMagnitude > 0f)
            {
                foreach (Collider c in colliders)
                {
                    if (!c.transform.IsUnder(transform) && !transform.IsUnder(c.transform)
                        && Physics.Enter(c, from, delta, out float t) && t <= 1f && t < nearest)
                    {
                        nearest = t;
                        hit = c;
                    }
                }
            }
            Vector3 w = angularVelocity;
            if (w.sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
            }
            if (hit == null)
            {
                transform.position = from + delta;
                return;
            }
            transform.position = from + delta * nearest;
            velocity = Vector3.zero;
            EngineHost.Broadcast(gameObject, "OnCollisionEnter", new Collision(hit, hit.attachedRigidbody));
            EngineHost.Broadcast(hit.gameObject, "OnCollisionEnter", new Collision(GetComponent<Collider>(), this));
        }
    }

    /// <summary>What one side of a collision learns about the other side.</summary>
    public sealed class Collision
    {
        private readonly Transform m_Transform;

        internal Collision(Collider other, Rigidbody otherBody)
        {
            m_Transform = otherBody != null ? otherBody.transform : other.transform;
        }

        public Transform transform => m_Transform;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider?.attachedRigidbody;

        /// <summary>The attached Rigidbody's transform if there is one, else the collider's.</summary>
        public Transform transform => rigidbody != null ? rigidbody.transform : collider?.transform;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active scene object that the ray enters within maxDistance
        /// (a ray starting inside a box does not hit it).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool any = false;
            foreach (Collider c in ActiveColliders())
            {
                if (Enter(c, ray.origin, ray.direction, out float t) && t <= maxDistance
                    && (!any || t < hitInfo.distance))
                {
                    any = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
                }
            }
            return any;
        }

        internal static void Step()
        {
            List<Collider> colliders = ActiveColliders();
            foreach (Rigidbody rb in EngineHost.Components<Rigidbody>())
            {
                if (!rb.isKinematic && rb.gameObject.activeInHierarchy)
                {
                    rb.Move(Time.deltaTime, colliders);
                }
            }
        }

        private static List<Collider> ActiveColliders() => EngineHost.Components<Collider>().Where(c => c.enabled).ToList();

        /// <summary>Slab test: t at which origin + t * dir enters the collider's box from outside (t >= 0).</summary>
        internal static bool Enter(Collider c, Vector3 origin, Vector3 dir, out float t)
        {
            t = 0f;
            if (!c.GetBox(out Vector3 min, out Vector3 max))
            {
                return false;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(origin, axis), d = Axis(dir, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                tMin = System.Math.Max(tMin, t1);
                tMax = System.Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            t = tMin;
            return tMin >= 0f;
        }

        private static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
    }
}
