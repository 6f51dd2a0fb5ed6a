// Stand-in for UnityEngine.AI.NavMesh (a walkable box, unbounded by default; paths are straight lines)
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathInvalid }

    public struct NavMeshHit
    {
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] _corners = new Vector3[0];
        public Vector3[] corners { get { return (Vector3[])_corners.Clone(); } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static Bounds? walkableArea; // not Unity API: null = everywhere is walkable
        static NavMesh() { EngineLoop.onResetWorld += () => walkableArea = null; }

        static bool Walkable(Vector3 p) { return walkableArea == null || walkableArea.Value.Contains(p); }

        // both ends walkable: a complete path of two corners; else invalid and empty
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            bool ok = Walkable(sourcePosition) && Walkable(targetPosition);
            path._corners = ok ? new[] { sourcePosition, targetPosition } : new Vector3[0];
            path.status = ok ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
            return ok;
        }

        // hit: the nearest walkable point is within maxDistance
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            Vector3 p = walkableArea == null ? sourcePosition : walkableArea.Value.ClosestPoint(sourcePosition);
            hit = new NavMeshHit();
            return Vector3.Distance(p, sourcePosition) <= maxDistance;
        }
    }
}
