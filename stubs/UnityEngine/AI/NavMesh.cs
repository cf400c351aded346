// Stand-in for UnityEngine.AI.NavMesh, NavMeshPath and NavMeshPathStatus (the engine is not rebuilt): every path is the straight line from start to end.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners => (Vector3[])m_Corners.Clone();
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        internal void SetStraight(Vector3 from, Vector3 to)
        {
            m_Corners = new[] { from, to };
            status = NavMeshPathStatus.PathComplete;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.SetStraight(sourcePosition, targetPosition);
            return true;
        }
    }
}
