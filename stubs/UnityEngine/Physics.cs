// Stand-in for the Unity engine's physics (UnityEngine): raycasts and sphere casts against box and
// sphere colliders, and rigidbodies that integrate forces with drag. No gravity, no collision response.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;

        // Distance along the ray to where a sphere of the given radius first touches this collider,
        // with the surface normal there; no hit when the ray starts inside.
        internal abstract bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 normal);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            Vector3 scale = transform.lossyScale;
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 d = transform.InverseTransformPoint(origin + direction) - center - o;
            // The box grows by the sphere's radius, measured in world units on each axis.
            Vector3 half = size * 0.5f + new Vector3(radius / Mathf.Abs(scale.x), radius / Mathf.Abs(scale.y), radius / Mathf.Abs(scale.z));
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? half.x : i == 1 ? half.y : half.z;
                if (Mathf.Abs(di) < 1E-9f)
                {
                    if (oi < -hi || oi > hi) return false;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) { enter = t1; axis = i; }
                exit = Mathf.Min(exit, t2);
            }
            if (enter > exit || enter <= 0 || axis < 0) return false;
            // The ray enters through the face that looks back along it.
            float sign = -Math.Sign(axis == 0 ? d.x : axis == 1 ? d.y : d.z);
            Vector3 local = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            distance = enter;
            normal = transform.TransformDirection(local).normalized;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool Cast(Vector3 origin, Vector3 direction, float castRadius, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            Vector3 scale = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z))) + castRadius;
            Vector3 c = transform.TransformPoint(center);
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, direction), q = m.sqrMagnitude - r * r;
            if (q <= 0) return false;
            float discriminant = b * b - q;
            if (b > 0 || discriminant < 0) return false;
            distance = -b - Mathf.Sqrt(discriminant);
            normal = (origin + direction * distance - c).normalized;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    /// <summary>
    /// Unity also has ForceMode.VelocityChange. Here any mode other than Force or Acceleration is
    /// handled like Impulse.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse }

    public static class Physics
    {
        internal const int IgnoreRaycastLayer = 1 << 2;
        internal const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(ray.origin, ray.direction, 0, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, direction.normalized, 0, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(origin, direction.normalized, radius, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest hit of enabled colliders on active objects in the layer mask and range.</summary>
        static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool any = false;
            if (direction == Vector3.zero) return false;
            foreach (Collider c in Engine.Objects.Where(g => g.IsLive && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                         .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList())
            {
                if (!c.Cast(origin, direction, radius, out float distance, out Vector3 normal)) continue;
                if (distance > maxDistance || (any && distance >= hitInfo.distance)) continue;
                any = true;
                hitInfo = new RaycastHit
                {
                    distance = distance,
                    normal = normal,
                    point = origin + direction * distance - normal * radius,
                    collider = c,
                };
            }
            return any;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.Objects.Where(g => g.IsLive && g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
            {
                body.Integrate(dt);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool freezeRotation;
        /// <summary>
        /// This is private here, so it can only change through AddRelativeTorque. Unity exposes
        /// angularVelocity as a public read-write property.
        /// </summary>
        Vector3 angularVelocity;
        Vector3 velocityChange;
        Vector3 angularVelocityChange;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocityChange += Change(force, mode);
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
            angularVelocityChange += Change(transform.TransformDirection(torque), mode);

        Vector3 Change(Vector3 amount, ForceMode mode) => mode switch
        {
            ForceMode.Force => amount / mass * Time.fixedDeltaTime,
            ForceMode.Acceleration => amount * Time.fixedDeltaTime,
            _ => amount / mass,
        };

        internal void Integrate(float dt)
        {
            Vector3 dv = velocityChange, dw = angularVelocityChange;
            velocityChange = angularVelocityChange = Vector3.zero;
            if (isKinematic) return;
            velocity = (velocity + dv) * Mathf.Clamp01(1 - drag * dt);
            transform.position += velocity * dt;
            if (freezeRotation)
            {
                angularVelocity = Vector3.zero;
                return;
            }
            angularVelocity = (angularVelocity + dw) * Mathf.Clamp01(1 - angularDrag * dt);
            float speed = angularVelocity.magnitude;
            if (speed > 0) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    /// <summary>Held by the player; nothing reads its force.</summary>
    public class ConstantForce : Behaviour { }
}
