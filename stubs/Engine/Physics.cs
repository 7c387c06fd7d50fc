// Stand-in for the game engine's physics: box colliders, raycasts, rigidbodies that move by their
// velocity and report the colliders they run into.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, VelocityChange }

    public struct LayerMask
    {
        public int value;
        /// <summary>The layer names, settable by the host.</summary>
        public static readonly string[] layerNames = new string[32];
        static LayerMask() { new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }.CopyTo(layerNames, 0); }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => Array.IndexOf(layerNames, name);
    }

    public class Collider : Component
    {
        bool enabledValue = true;
        public bool enabled { get => enabledValue; set => enabledValue = value; }
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        /// <summary>Where the ray enters the box, in units along it; null when it misses.</summary>
        internal float? Intersect(Ray ray, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center, d = transform.InverseTransformVector(ray.direction);
            float tMin = 0, tMax = float.MaxValue;
            Vector3 half = size * 0.5f;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { half.x, half.y, half.z };
            int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(da[i]) < 1e-9f) { if (oa[i] < -ha[i] || oa[i] > ha[i]) return null; continue; }
                float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
                float s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return null;
            }
            if (axis >= 0)
            {
                Vector3 n = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                normal = transform.rotation * n;
            }
            return tMin;
        }

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 h = size * 0.5f, min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return (min, max);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        internal readonly HashSet<BoxCollider> touching = new HashSet<BoxCollider>();

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Unlike Unity, Force mode does not divide by a mass (there is none here), so a force
            // changes velocity as if the mass were 1; Unity's Acceleration and Impulse modes are
            // also absent.
            velocity += mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<BoxCollider> Colliders() =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider>().Where(c => c.Live).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Unlike Unity, whose raycasts do not detect a collider the ray starts inside,
                // such a box is hit here at distance 0 with a zero normal, because the entry
                // search starts at 0.
                float? t = c.Intersect(ray, out Vector3 n);
                if (t == null || t.Value > best) continue;
                best = t.Value;
                found = true;
                hit = new RaycastHit { collider = c, distance = t.Value, point = ray.origin + ray.direction * t.Value, normal = n };
            }
            return found;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            var (amin, amax) = a.Bounds();
            var (bmin, bmax) = b.Bounds();
            // This compares world-space bounding boxes, so rotated boxes can count as touching
            // where Unity's exact shapes would not.
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        /// <summary>Moves each moving body by its velocity, then reports the colliders it newly meets.</summary>
        internal static void Step(float dt)
        {
            var all = Colliders();
            var bodies = Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().Where(r => !r.destroyed && !r.isKinematic).ToList();
            foreach (var body in bodies)
            {
                if (!body.gameObject.activeInHierarchy) { body.touching.Clear(); continue; }
                // Unlike Unity, no gravity is applied and bodies pass through whatever they hit;
                // the only effect of touching is the OnCollisionEnter message.
                body.transform.position += body.velocity * dt;
                var own = body.GetComponentsInChildren<BoxCollider>().Where(c => c.Live && !c.isTrigger).ToList();
                // Trigger colliders are left out here, so no OnTriggerEnter is ever sent, unlike
                // Unity.
                var now = new HashSet<BoxCollider>(all.Where(o => !o.isTrigger && o.Live && !own.Contains(o) && own.Any(c => Overlap(c, o))));
                var entered = now.Where(o => !body.touching.Contains(o)).ToList();
                body.touching.Clear();
                body.touching.UnionWith(now);
                foreach (var other in entered)
                {
                    if (!body.gameObject.activeInHierarchy) break;
                    Vector3 n = body.velocity.sqrMagnitude > 0 ? -body.velocity.normalized : (body.transform.position - other.transform.position).normalized;
                    var contact = new ContactPoint { point = body.transform.position, normal = n };
                    body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other, contacts = new[] { contact } });
                    if (own.Count > 0)
                        other.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own[0], contacts = new[] { new ContactPoint { point = contact.point, normal = -n } } });
                }
            }
        }
    }
}
