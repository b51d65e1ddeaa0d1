// Part of the stand-in for the Unity engine: the navigation components (namespace
// UnityEngine.AI). An agent walks straight to its destination; there is no mesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3? destination;

        public float speed { get; set; } = 3.5f;
        public Vector3 velocity { get; private set; }
        public float remainingDistance { get; private set; }

        /// <summary>True while the agent is enabled on an active object.</summary>
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            remainingDistance = Vector3.Distance(transform.position, target);
            return true;
        }

        /// <summary>Turning the agent off drops its path.</summary>
        internal override void Enabled(bool value)
        {
            destination = null;
            velocity = Vector3.zero;
            remainingDistance = 0f;
        }

        /// <summary>The frame step: moves at speed toward the destination, facing the way it walks.</summary>
        internal void Step()
        {
            if (destination == null) { return; }
            Vector3 from = transform.position;
            Vector3 to = Vector3.MoveTowards(from, destination.Value, speed * Time.deltaTime);
            transform.position = to;
            Vector3 step = to - from;
            velocity = Time.deltaTime > 0f ? step * (1f / Time.deltaTime) : Vector3.zero;
            Vector3 facing = new Vector3(step.x, 0f, step.z);
            if (facing != Vector3.zero) { transform.rotation = Quaternion.LookRotation(facing); }
            remainingDistance = Vector3.Distance(to, destination.Value);
            if (remainingDistance == 0f)
            {
                destination = null;
                velocity = Vector3.zero;
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}
