// Stand-in for Unity's navigation (UnityEngine.AI): the navmesh is walkable everywhere, and an enabled
// agent that is not stopped moves in a straight line towards its destination at its speed each frame.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        bool _hasPath;
        Vector3 _destination;

        public bool updateRotation = true;
        public bool updateUpAxis = true;
        public bool isStopped;
        public float stoppingDistance;
        public float speed = 3.5f;
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; private set; }
        public float remainingDistance { get { return _hasPath ? Vector3.Distance(transform.position, _destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            _hasPath = false;
        }

        void Update()
        {
            float distance = remainingDistance;
            float stepLength = speed * Time.deltaTime;
            if (isStopped || distance == 0f || stepLength == 0f) {
                velocity = Vector3.zero;
                return;
            }
            Vector3 move = (_destination - transform.position) * (System.Math.Min(stepLength, distance) / distance);
            transform.position = transform.position + move;
            velocity = move * (1f / Time.deltaTime);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// Every point is on the navmesh, so the nearest one is the point itself.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }
}
