// Stand-in for UnityEngine.AI.NavMeshAgent (the engine is not rebuilt): moves its transform straight toward its destination at its speed each frame.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }

        public NavMeshPath path
        {
            get
            {
                var p = new NavMeshPath();
                if (hasPath) p.SetStraight(transform.position, m_Destination);
                return p;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped || Time.deltaTime <= 0f) return;
            Vector3 from = transform.position;
            if (Vector3.Distance(from, m_Destination) <= stoppingDistance) return;
            // The agent moves at full speed from the first frame and turns at once, where Unity's
            // agent accelerates and turns at a limited rate.
            Vector3 to = Vector3.MoveTowards(from, m_Destination, speed * Time.deltaTime);
            transform.position = to;
            Vector3 flat = new Vector3(to.x - from.x, 0f, to.z - from.z);
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
            velocity = (to - from) / Time.deltaTime;
        }
    }
}
