/*
 * Moves a projectile over the ground toward a point or a tracked unit, working in the x–z plane,
 * where each Vector2's y holds the world z. Each frame it steps misSpd × deltaTime toward the
 * target. It sets its height to the Path-layer surface plus offsetY, found by a downward raycast,
 * and turns to face the target. Once within two steps, it jumps onto the target's x–z position and
 * calls Missile.MissileEffect.
 */
using UnityEngine;
using UnitSpace;

public class MissileMove:MonoBehaviour
{
    public float misSpd;
    public Vector2 trackPoint;
    public Transform trackTarget;
    public float offsetY;

    private Vector2 moveDirection;
    private Vector2 endPoint;
    private Vector3 lookLoc;
    private Transform thisT;
    private LayerMask terrainLay;
    void Start()
    {
        thisT = transform;
        // Only the Path layer is in the mask, so the raycasts ignore every other collider.
        terrainLay = 1 << LayerMask.NameToLayer("Path");
        Missile missile = GetComponent<Missile>();
        misSpd = missile.misSpd;
        if(missile.trackUnit)
        {
            trackTarget = missile.trackUnit;
            trackPoint = new Vector2(trackTarget.position.x, trackTarget.position.z);
        }
        else trackPoint = new Vector2(missile.trackPoint.x, missile.trackPoint.z);
        RaycastHit hit;
        // The ray starts 10 units above the projectile and reaches 100 down. If it finds no
        // ground, the spawn height is kept.
        if (Physics.Raycast(thisT.position + new Vector3(0, 10, 0), -Vector3.up, out hit, 100, terrainLay))
            thisT.position = new Vector3(thisT.position.x, hit.point.y + offsetY, thisT.position.z);
        moveDirection = (trackPoint - new Vector2(thisT.position.x, thisT.position.z)).normalized;
        lookLoc = new Vector3(trackPoint.x, thisT.position.y, trackPoint.y);
        thisT.LookAt(lookLoc);
    }
    void Update()
    {
        Vector3 loc = thisT.position;
        endPoint = new Vector2(loc.x, loc.z);
        if (trackTarget)
            trackPoint = new Vector2(trackTarget.position.x, trackTarget.position.z);
        moveDirection = (trackPoint - endPoint).normalized;
        float moveLenth = misSpd * Time.deltaTime;
        // Arrival uses a two-step margin. For example, speed 5 with 0.02 s frames gives a step of
        // 0.1, so the hit comes within 0.2 instead of overshooting.
        if (Vector2.Distance(trackPoint, endPoint) > moveLenth * 2)
        {
            endPoint += moveDirection * moveLenth;
            loc = new Vector3(endPoint.x, loc.y, endPoint.y);
            RaycastHit hit;
            // This ray starts at world height 10 rather than at the projectile, so only ground
            // between y = 10 and y = -90 is found.
            if (Physics.Raycast(new Vector3(endPoint.x, 10, endPoint.y), -Vector3.up, out hit, 100, terrainLay))
            {
                loc.y = hit.point.y + offsetY;
                // The projectile is re-aimed only when the look point changes.
                if (lookLoc != new Vector3(trackPoint.x, loc.y, trackPoint.y))
                {
                    lookLoc = new Vector3(trackPoint.x, loc.y, trackPoint.y);
                    thisT.LookAt(lookLoc);
                }
            }
            // With no ground hit, loc keeps the previous frame's height.
            thisT.position = loc;
        }
        else 
        {
            // The Vector2's y holds the point's z, so it goes back into z; height is kept.
            thisT.position = new Vector3(trackPoint.x, thisT.position.y, trackPoint.y);
            Missile missile = GetComponent<Missile>();
            missile.MissileEffect();
        }
    }
}
