// Stand-in for UnityEngine.AI.NavMeshAgent (Unity AI module): there is no nav mesh; each frame the agent walks straight to its destination at its speed; enabling it again starts it afresh (no path, not stopped).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3? _destination;

        internal float Speed = 3.5f;

        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            return true;
        }

        private void OnEnable()
        {
            _destination = null;
            isStopped = false;
        }

        private void Update()
        {
            velocity = Vector3.zero;
            if (!_destination.HasValue || isStopped || Time.deltaTime <= 0f)
            {
                return;
            }

            var from = transform.position;
            transform.position = Vector3.MoveTowards(from, _destination.Value, Speed * Time.deltaTime);
            velocity = (transform.position - from) / Time.deltaTime;
            if (updateRotation && velocity.sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.LookRotation(new Vector3(velocity.x, 0f, velocity.z));
            }

            if (transform.position == _destination.Value)
            {
                _destination = null;
            }
        }
    }
}
