/*
 * Draws the NavMeshAgent's current route as a red line on a separate object that it creates under
 * Data.levelBase. Start builds that object and its LineRenderer once. Update redraws the line only
 * while Data.meshManage.meshGlobal.IsOpen, and only when the agent's path differs from the one
 * last drawn. OnDestroy removes the line object along with this component.
 */
using UnityEngine;

public class AgentPath : MonoBehaviour
{

    private LineRenderer line;
    private NavMeshAgent agent;
    private NavMeshPath path;
    private GameObject agentPath;

    // Use this for initialization
    void Start()
    {

        path = null;
        agentPath = new GameObject("agentPath");
        agentPath.layer = LayerMask.NameToLayer("global");
        line = agentPath.AddComponent<LineRenderer>();
        line.material = (Material)Resources.Load("Materials/~color-red");
        agent = GetComponent<NavMeshAgent>();
        agentPath.transform.parent = Data.levelBase;
        // The line width scales with the map: 0.8 times Data.screenInfo.mapSize times
        // Data.MAP_SIZE_PARMS.
        float size = Data.screenInfo.mapSize * Data.MAP_SIZE_PARMS;
        line.SetWidth(size * 0.8f, size * 0.8f);
    }

    void OnDestroy()
    {
        Destroy(agentPath);
    }

    // Update is called once per frame
    void Update()
    {
        if (!Data.meshManage.meshGlobal.IsOpen)
        {
            return;
        }
        // path caches the last drawn path, and the line is rebuilt only when this comparison shows
        // a change.
        if (agent.hasPath && path != agent.path)
        {
            path = agent.path;
            if (path.corners.Length < 2)
            {
                return;
            }
            // Point 0 is the agent's own position rather than corner 0, so the line starts at the
            // agent.
            line.SetPosition(0, ConverPoint(agent.transform.position));
            line.SetVertexCount(path.corners.Length);
            for (int vInt = 1; vInt < path.corners.Length; vInt++)
            {
                line.SetPosition(vInt, ConverPoint(path.corners[vInt]));
            }
        }
    }

    Vector3 ConverPoint(Vector3 point)
    {
        // Every point keeps its x and z but is set to a fixed height of -90.
        return new Vector3(point.x, -90, point.z);
    }
}
