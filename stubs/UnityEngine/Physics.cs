// Stand-in for UnityEngine.Physics and RaycastHit (Unity physics module): queries on the active colliders; each fixed step moves bodies and sends trigger/collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>
        /// This is fixed here, whereas Unity's Physics.gravity is a settable property.
        /// </summary>
        internal static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);
        private static Dictionary<(Collider, Collider), bool> _contacts = new Dictionary<(Collider, Collider), bool>();

        static Physics()
        {
            UnityHost.FixedStep += Step;
            UnityHost.Resetting += () => _contacts.Clear();
        }

        internal static void Hook() { }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var found = false;
            foreach (var collider in Colliders(layerMask))
            {
                if (Cast(collider, ray, maxDistance, out var hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }

            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Raycast(new Ray(start, end - start), out _, Vector3.Distance(start, end), layerMask);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end));

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders(~0).Where(c => c.Distance(position) <= radius).ToArray();

        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        private static bool Cast(Collider collider, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            var along = Mathf.Clamp(Vector3.Dot(collider.Middle - ray.origin, ray.direction), 0f, maxDistance);
            if (Vector3.Distance(ray.GetPoint(along), collider.Middle) > collider.Extent + 1e-3f)
            {
                return false;
            }

            var travelled = 0f;
            for (var i = 0; i < 128 && travelled <= maxDistance; i++)
            {
                var distance = collider.Distance(ray.GetPoint(travelled));
                if (distance <= 1e-4f)
                {
                    hit = new RaycastHit { point = ray.GetPoint(travelled), distance = travelled, collider = collider };
                    return i > 0;
                }

                travelled += distance;
            }

            return false;
        }

        private static void Step()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(Time.fixedDeltaTime);
            }

            var colliders = Colliders(~0).OrderBy(c => c.GetInstanceID()).ToArray();
            var bounds = colliders.Select(c => (middle: c.Middle, extent: c.Extent)).ToArray();
            var touching = new Dictionary<(Collider, Collider), bool>();
            for (var i = 0; i < colliders.Length; i++)
            {
                for (var j = i + 1; j < colliders.Length; j++)
                {
                    if (Vector3.Distance(bounds[i].middle, bounds[j].middle) > bounds[i].extent + bounds[j].extent + 1e-3f)
                    {
                        continue;
                    }

                    var a = colliders[i];
                    var b = colliders[j];
                    var bodyA = a.AttachedRigidbody;
                    var bodyB = b.AttachedRigidbody;
                    var trigger = a.isTrigger || b.isTrigger;
                    if (bodyA == bodyB || (!trigger && !Dynamic(bodyA) && !Dynamic(bodyB)) || !Touch(a, b, out var point, out var normal, out var depth))
                    {
                        continue;
                    }

                    touching[(a, b)] = trigger;
                    if (!trigger)
                    {
                        // The overlap is split evenly between two dynamic bodies whatever their
                        // mass, and only velocity into the normal is removed; Unity's solver also
                        // weighs mass, friction and bounciness.
                        Push(bodyA, normal, Dynamic(bodyB) ? depth / 2f : depth);
                        Push(bodyB, -normal, Dynamic(bodyA) ? depth / 2f : depth);
                    }

                    // Only Enter is sent, when a pair first touches, and Exit, when it parts;
                    // unlike Unity, no OnCollisionStay or OnTriggerStay is sent on the steps in
                    // between.
                    if (!_contacts.ContainsKey((a, b)))
                    {
                        Send(a, b, trigger, "Enter", point, normal);
                        Send(b, a, trigger, "Enter", point, -normal);
                    }
                }
            }

            foreach (var contact in _contacts.Where(c => !touching.ContainsKey(c.Key) && Alive(c.Key.Item1) && Alive(c.Key.Item2)))
            {
                Send(contact.Key.Item1, contact.Key.Item2, contact.Value, "Exit", Vector3.zero, Vector3.zero);
                Send(contact.Key.Item2, contact.Key.Item1, contact.Value, "Exit", Vector3.zero, Vector3.zero);
            }

            _contacts = touching;
        }

        private static bool Alive(Collider collider) => collider && collider.enabled && collider.gameObject.activeInHierarchy;

        private static bool Dynamic(Rigidbody body) => body != null && !body.isKinematic;

        private static bool Touch(Collider a, Collider b, out Vector3 point, out Vector3 normal, out float depth)
        {
            var onA = a.CoreClosest(b.CoreClosest(a.Middle));
            var onB = b.CoreClosest(onA);
            for (var i = 0; i < 16; i++)
            {
                onA = a.CoreClosest(onB);
                onB = b.CoreClosest(onA);
            }

            var gap = onA - onB;
            var distance = gap.magnitude;
            normal = distance > 1e-5f ? gap / distance : (a.Middle - b.Middle).normalized;
            if (normal == Vector3.zero)
            {
                normal = Vector3.right;
            }

            depth = a.Radius + b.Radius - distance;
            point = (onA - normal * a.Radius + onB + normal * b.Radius) / 2f;
            return depth >= 0f;
        }

        private static void Push(Rigidbody body, Vector3 normal, float depth)
        {
            if (Dynamic(body))
            {
                body.transform.position += normal * depth;
                var into = Vector3.Dot(body.velocity, normal);
                if (into < 0f)
                {
                    body.velocity -= normal * into;
                }
            }
        }

        private static void Send(Collider self, Collider other, bool trigger, string phase, Vector3 point, Vector3 normal)
        {
            object argument = trigger ? (object)other : new Collision(other, new ContactPoint { point = point, normal = normal, thisCollider = self });
            var body = self.AttachedRigidbody;
            var receivers = body != null && body.gameObject != self.gameObject ? new[] { self.gameObject, body.gameObject } : new[] { self.gameObject };
            foreach (var behaviour in receivers.SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(m => m.Awoken))
            {
                UnityHost.SendMessage(behaviour, (trigger ? "OnTrigger" : "OnCollision") + phase, argument);
            }
        }
    }

    /// <summary>
    /// Only point, distance and collider are filled in here, whereas Unity's RaycastHit also
    /// reports the surface normal.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }
}
