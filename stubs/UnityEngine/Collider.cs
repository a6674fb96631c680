// Stand-in for UnityEngine.Collider, SphereCollider, BoxCollider and CapsuleCollider (Unity physics module): a core (point, segment or box) grown by a radius.
namespace UnityEngine
{
    public class Collider : Component
    {
        static Collider() => Physics.Hook();

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal Rigidbody AttachedRigidbody => GetComponentInParent<Rigidbody>();

        internal virtual float Radius => 0f;

        internal virtual Vector3 Middle => transform.position;

        internal virtual float Extent => Radius;

        internal virtual Vector3 CoreClosest(Vector3 point) => transform.position;

        internal float Distance(Vector3 point) => Vector3.Distance(point, CoreClosest(point)) - Radius;

        internal float MaxScale
        {
            get
            {
                var scale = transform.lossyScale;
                return Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override float Radius => radius * MaxScale;

        internal override Vector3 Middle => transform.TransformPoint(center);

        internal override Vector3 CoreClosest(Vector3 point) => Middle;
    }

    /// <summary>
    /// Unity's BoxCollider has public center and size properties; this stub keeps them as the
    /// internal fields Center and Size, which user code cannot set.
    /// </summary>
    public class BoxCollider : Collider
    {
        internal Vector3 Center;
        internal Vector3 Size = Vector3.one;

        internal override Vector3 Middle => transform.TransformPoint(Center);

        internal override float Extent => Vector3.Scale(Size / 2f, transform.lossyScale).magnitude;

        internal override Vector3 CoreClosest(Vector3 point)
        {
            var local = transform.InverseTransformPoint(point) - Center;
            var half = Size / 2f;
            var clamped = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
            return transform.TransformPoint(Center + clamped);
        }
    }

    /// <summary>
    /// Unity's CapsuleCollider has public radius, height and direction properties; this stub keeps
    /// them as the internal fields RadiusLocal, Height and Direction.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        internal float RadiusLocal = 0.5f;
        internal float Height = 2f;
        internal int Direction = 1;

        internal override float Radius => RadiusLocal * MaxScale;

        internal override Vector3 Middle => transform.TransformPoint(center);

        internal override float Extent => Mathf.Max(Radius, Height * MaxScale / 2f);

        internal override Vector3 CoreClosest(Vector3 point)
        {
            var axis = Vector3.zero;
            axis[Direction] = 1f;
            var scale = transform.lossyScale;
            var halfLength = Mathf.Max(0f, Height * Mathf.Abs(scale[Direction]) / 2f - Radius);
            var middle = Middle;
            var worldAxis = transform.TransformDirection(axis);
            var along = Mathf.Clamp(Vector3.Dot(point - middle, worldAxis), -halfLength, halfLength);
            return middle + worldAxis * along;
        }
    }
}
