// Stand-in for UnityEngine.Collision and ContactPoint (Unity physics module): what OnCollisionEnter is told about a contact.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider other, ContactPoint contact)
        {
            gameObject = other.gameObject;
            contacts = new[] { contact };
        }

        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
    }
}
