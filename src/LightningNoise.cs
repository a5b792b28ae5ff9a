using UnityEngine;

/// <summary>
/// A lightning bolt drawn with the LineRenderer beside it: a jagged line from a transform (or a
/// fixed point) to a transform, redrawn with new jitter every frame while both ends are followed.
/// With a delay the bolt is destroyed after that many seconds; without one it stays until its
/// owner removes it.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class LightningNoise : MonoBehaviour
{
    //折线段数
    private int zigs = 12;
    //抖动幅度
    private float scale = 0.3f;

    private Transform from;
    private Vector3 fromPoint;
    private Transform to;
    private float delayTime;
    private LineRenderer line;

    public void BaseData(Transform fromData, Transform toData)
    {
        BaseData(fromData, toData, 0);
    }

    public void BaseData(Transform fromData, Transform toData, float delay)
    {
        from = fromData;
        fromPoint = fromData.position;
        BoltBase(toData, delay);
    }

    public void BaseData(Vector3 fromData, Transform toData)
    {
        BaseData(fromData, toData, 0);
    }

    public void BaseData(Vector3 fromData, Transform toData, float delay)
    {
        from = null;
        fromPoint = fromData;
        BoltBase(toData, delay);
    }

    void BoltBase(Transform toData, float delay)
    {
        to = toData;
        delayTime = delay;
        line = GetComponent<LineRenderer>();
        line.SetVertexCount(zigs + 1);
        BoltUpdate();
    }

    void Update()
    {
        if (!line)
        {
            return;
        }
        // A delay of 0 or less means no time limit.
        if (delayTime > 0)
        {
            delayTime -= Time.deltaTime;
            if (delayTime <= 0)
            {
                Destroy(gameObject);
                return;
            }
        }
        BoltUpdate();
    }

    /// <summary>
    /// The ends lie on the two points; each point between is moved off the straight line by up to
    /// scale on every axis.
    /// </summary>
    void BoltUpdate()
    {
        if (from)
        {
            fromPoint = from.position;
        }
        if (!to)
        {
            return;
        }
        Vector3 toPoint = to.position;
        for (int i = 0; i <= zigs; i++)
        {
            Vector3 point = Vector3.Lerp(fromPoint, toPoint, (float)i / zigs);
            if (i > 0 && i < zigs)
            {
                point += new Vector3(Random.Range(-scale, scale), Random.Range(-scale, scale), Random.Range(-scale, scale));
            }
            line.SetPosition(i, point);
        }
    }
}
