// Stand-in for UnityEngine.Collider and SphereCollider (Unity physics module): shapes that rays can hit.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var scale = transform.lossyScale;
            var worldRadius = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            var offset = ray.origin - transform.TransformPoint(center);
            var b = Vector3.Dot(offset, ray.direction);
            var c = Vector3.Dot(offset, offset) - worldRadius * worldRadius;
            var discriminant = b * b - c;
            if (c <= 0f || b > 0f || discriminant < 0f)
            {
                return false;
            }

            var distance = -b - Mathf.Sqrt(discriminant);
            if (distance > maxDistance)
            {
                return false;
            }

            hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = this };
            return true;
        }
    }
}
