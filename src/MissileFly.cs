/*
 * Moves the projectile along a quadratic Bézier arc from its start point to a point or tracked
 * unit. Start copies its settings from Missile and triggers the hit at once if the target is
 * closer than 0.2. Each frame the control point is the midpoint lifted by distance × misRate,
 * capped at the starting distance. Progress is the elapsed time over distance / misSpd, and the
 * projectile turns to face the way it just moved. The hit fires once progress passes 1.
 */
using UnityEngine;
using UnitSpace;

public class MissileFly:MonoBehaviour
{
    private Vector3 trackPoint;
    private Transform trackTarget;
    private float misSpd;
    private float rate;
    private Transform thisT;
    private Missile missile;
    private float runTime;
    private float maxHeight;

    private Vector3 staLoc = new Vector3();//起点，是个临时变量  
    private Vector3 ctrLoc = new Vector3();//控制点  
    private Vector3 direLoc;
    private Quaternion quater;
    private bool isAction;
    void Start()
    {
        thisT = transform;
        missile = GetComponent<Missile>();
        trackPoint = missile.trackPoint;
        trackTarget = missile.trackUnit;
        misSpd = missile.misSpd;
        rate = missile.misRate;
        runTime = Time.time;
        thisT = transform;
        staLoc = thisT.position;
        // Seeding the previous position one unit back along z gives the first frame's rotation a
        // non-zero direction.
        direLoc = thisT.position - Vector3.forward;
        if (trackTarget)
            trackPoint = trackTarget.position;
        maxHeight = Vector3.Distance(staLoc, trackPoint);
        if (maxHeight < 0.2f)
            missile.MissileEffect();
        
    }
    void Update()
    {
        if (trackTarget)
            trackPoint = trackTarget.position;
        float lenth = Vector3.Distance(staLoc, trackPoint);
        float height = lenth * rate;//弧度
        // For example, a starting distance of 10 with rate 0.5 gives a height of 5. If the target
        // then moves to 30 away, the height of 15 is capped to 10.
        if (height > maxHeight)
            height = maxHeight;
        ctrLoc = new Vector3((staLoc.x + trackPoint.x) / 2, (staLoc.y + trackPoint.y) / 2, (staLoc.z + trackPoint.z) / 2) + new Vector3(0, height, 0);
        float runT = lenth / misSpd;
        // The flight time uses the current distance. For example, 10 units at speed 5 takes 2 s,
        // so after 1 s t is 0.5. A receding target therefore lowers t.
        float tem = (Time.time - runTime) / runT;
        thisT.position = Bezier(staLoc, ctrLoc, trackPoint, tem);
        Vector3 dir = thisT.position - direLoc;
        quater.SetLookRotation(dir, Vector3.up);
        thisT.rotation = quater;
        direLoc = thisT.position;
        if (tem > 1)
            missile.MissileEffect();
    }
    Vector3 Bezier(Vector3 start, Vector3 control, Vector3 end, float t)
    {
        return ((1 - t) * (1 - t) * start + 2 * t * (1 - t) * control + t * t * end);
    }
}
