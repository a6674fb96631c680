// Stand-in for UnityEngine.Rigidbody and ForceMode (Unity physics module): a body of mass 1 moved each fixed step by velocity and gravity, or MovePosition/MoveRotation.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private Vector3? _movePosition;
        private Quaternion? _moveRotation;

        static Rigidbody() => Physics.Hook();

        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// The mode is ignored and there is no mass, so the force goes straight into velocity; this
        /// matches Unity's Impulse only for its default mass of 1, and Impulse is the only mode
        /// this stub offers.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

        public void MovePosition(Vector3 position) => _movePosition = position;

        public void MoveRotation(Quaternion rotation) => _moveRotation = rotation;

        /// <summary>
        /// A pending MovePosition or MoveRotation is applied first, then gravity and velocity for
        /// non-kinematic bodies; unlike Unity's physics, there are no collisions, drag or
        /// interpolation.
        /// </summary>
        internal void Step(float deltaTime)
        {
            if (_movePosition.HasValue)
            {
                transform.position = _movePosition.Value;
                _movePosition = null;
            }

            if (_moveRotation.HasValue)
            {
                transform.rotation = _moveRotation.Value;
                _moveRotation = null;
            }

            if (!isKinematic)
            {
                if (useGravity)
                {
                    velocity += Physics.Gravity * deltaTime;
                }

                transform.position += velocity * deltaTime;
            }
        }
    }

    public enum ForceMode
    {
        Impulse = 1
    }
}
