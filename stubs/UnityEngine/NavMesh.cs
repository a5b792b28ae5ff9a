// The stand-in for the Unity engine: navigation. There is no baked mesh, so all ground is walkable,
// a path is the straight line to its end, and an agent walks it at its speed.
namespace UnityEngine
{
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        MedQualityObstacleAvoidance = 2
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        // Unity's three built-in navigation layers, then the game's own.
        static readonly string[] layerNames = { "Default", "Not Walkable", "Jump", "boss" };

        // The layer's index, or -1 for an unknown name.
        public static int GetNavMeshLayerFromName(string layerName)
        {
            return System.Array.IndexOf(layerNames, layerName);
        }

        // Nothing blocks a straight line, so the ray always reaches target.
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = targetPosition;
            return false;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public int walkableMask = -1;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;

        NavMeshPath currentPath;
        Vector3 target;

        public bool hasPath
        {
            get { return currentPath != null; }
        }

        // Paths are found at once.
        public bool pathPending
        {
            get { return false; }
        }

        public NavMeshPath path
        {
            get { return currentPath ?? new NavMeshPath(); }
        }

        // Straight-line distance to the destination; 0 without a path.
        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; }
        }

        // Only an enabled agent on an active object takes a destination.
        public bool SetDestination(Vector3 destination)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent.");
                return false;
            }
            target = destination;
            currentPath = new NavMeshPath();
            NavMesh.CalculatePath(transform.position, destination, walkableMask, currentPath);
            return true;
        }

        public void ResetPath()
        {
            currentPath = null;
        }

        // A disabled agent forgets its path, as in Unity.
        void OnDisable()
        {
            currentPath = null;
        }

        // Walks toward the destination, stopping within stoppingDistance (exactly on it when that is 0),
        // and turns to face the way it walks at angularSpeed.
        internal override void EngineUpdate()
        {
            if (!hasPath)
                return;
            Vector3 position = transform.position;
            Vector3 toTarget = target - position;
            float distance = toTarget.magnitude;
            if (distance <= stoppingDistance)
                return;
            float step = speed * Time.deltaTime;
            if (stoppingDistance <= 0f || distance - step > stoppingDistance)
                transform.position = Vector3.MoveTowards(position, target, step);
            else
                transform.position = position + toTarget / distance * (distance - stoppingDistance);
            Vector3 flat = new Vector3(toTarget.x, 0f, toTarget.z);
            if (flat.sqrMagnitude > 1e-8f)
            {
                float yaw = transform.eulerAngles.y;
                float want = Quaternion.LookRotation(flat).eulerAngles.y;
                float turn = Mathf.Clamp(Mathf.DeltaAngle(yaw, want), -angularSpeed * Time.deltaTime, angularSpeed * Time.deltaTime);
                transform.rotation = Quaternion.Euler(0f, yaw + turn, 0f);
            }
        }
    }

    // Obstacles carve nothing here; it only holds enabled.
    public class NavMeshObstacle : Behaviour
    {
    }

    public class OffMeshLink : Component
    {
        public bool activated = true;
    }
}
