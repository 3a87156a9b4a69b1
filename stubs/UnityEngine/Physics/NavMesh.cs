// Stand-in for UnityEngine.AI (NavMeshAgent, NavMesh, NavMeshHit, NavMeshObstacle, NavMeshPathStatus) (Unity engine, not available here): agents walk straight to their destination; samples land on collider tops.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    // There is no baked mesh here: the walkable surface is the top of a static solid collider,
    // looked for straight under and over the point; the area mask is not modelled.
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            bool found = false;
            Vector3 above = sourcePosition + Vector3.up * maxDistance;
            foreach (RaycastHit h in Physics.RaycastAll(above, Vector3.up * -1f, 2f * maxDistance, Physics.AllLayers, QueryTriggerInteraction.Ignore))
            {
                if (h.normal.y <= 0.5f || Physics.IsDynamic(h.collider))
                    continue;
                // The surface nearest the point wins.
                if (!found || Mathf.Abs(h.point.y - sourcePosition.y) < Mathf.Abs(hit.position.y - sourcePosition.y))
                    hit = new NavMeshHit { position = h.point };
                found = true;
            }
            return found;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasDestination;

        public float speed = 3.5f;

        public float angularSpeed = 120f;

        public float stoppingDistance;

        public bool updateRotation = true;

        public bool isStopped { get; set; }

        public bool hasPath { get; private set; }

        /// <summary>
        /// The status is always PathComplete, whereas Unity reports a partial or invalid path when
        /// the destination cannot be reached.
        /// </summary>
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

        /// <summary>
        /// This is true whenever the agent is active and enabled, whereas Unity requires the agent
        /// to be placed on a baked navigation mesh.
        /// </summary>
        public bool isOnNavMesh => isActiveAndEnabled;

        // Without a destination the agent's own position is reported.
        public Vector3 destination
        {
            get => m_HasDestination ? m_Destination : transform.position;
            set => SetDestination(value);
        }

        public float remainingDistance => m_HasDestination ? (m_Destination - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasDestination = true;
            hasPath = remainingDistance > stoppingDistance;
            // This always returns true, whereas Unity returns false when the agent is not on a
            // navigation mesh.
            return true;
        }

        public void ResetPath()
        {
            m_HasDestination = false;
            hasPath = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        private void Update()
        {
            if (!m_HasDestination)
                return;
            Vector3 to = m_Destination - transform.position;
            float dist = to.magnitude;
            hasPath = dist > stoppingDistance;
            if (!hasPath || isStopped || Time.deltaTime <= 0f)
                return;
            Vector3 dir = to / dist;
            float step = speed * Time.deltaTime;
            Vector3 next = step >= dist - stoppingDistance
                ? (stoppingDistance <= 0f ? m_Destination : m_Destination - dir * (stoppingDistance * 0.999f))
                : transform.position + dir * step;
            transform.position = next;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
            hasPath = (m_Destination - next).magnitude > stoppingDistance;
        }
    }

    /// <summary>
    /// The obstacle only holds its size: nothing here carves the surface or steers agents around
    /// it, unlike Unity's obstacle.
    /// </summary>
    public class NavMeshObstacle : Behaviour
    {

        public Vector3 size = Vector3.one;
    }
}
