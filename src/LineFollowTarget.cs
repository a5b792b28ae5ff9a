using UnityEngine;

/// <summary>
/// A line drawn between two transforms that follows them as they move, for a given time; then the
/// line is destroyed.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class LineFollowTarget : MonoBehaviour
{
    private Transform from;
    private Transform to;
    private float lastTime;
    private LineRenderer line;

    public void TwoUnitLine(Transform fromData, Transform toData, float time)
    {
        from = fromData;
        to = toData;
        lastTime = time;
        line = GetComponent<LineRenderer>();
        line.SetVertexCount(2);
        LineUpdate();
    }

    void Update()
    {
        lastTime -= Time.deltaTime;
        // Ends early when either end is gone.
        if (lastTime < 0 || !from || !to)
        {
            Destroy(gameObject);
            return;
        }
        LineUpdate();
    }

    void LineUpdate()
    {
        if (from && to)
        {
            line.SetPosition(0, from.position);
            line.SetPosition(1, to.position);
        }
    }
}
