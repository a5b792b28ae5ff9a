/*
 * Orbits its transform around the "buffpoints/middle" child of its parent, driven by touch.
 * Dragging one finger horizontally turns the camera, and pinching two fingers changes its
 * distance. Update tracks finger ids 0 and 1 through their touch phases and builds up a wanted yaw
 * and a wanted distance. It then eases toward both and places the camera above the target, backed
 * off along the yaw and looking at it.
 */
using UnityEngine;
using System.Timers;

public class CamDistance : MonoBehaviour
{
    public float minDistance = 2;
    public float maxDistance = 6;
    /// <summary>
    /// Slot i holds i while finger id i is down and -1 otherwise; only finger ids 0 and 1 are ever
    /// tracked.
    /// </summary>
    private int[] fingerId = new int[] { -1, -1 };
    private Vector2[] loc = new Vector2[2];
    private Transform target;
    private float wantAngel;
    private Vector3 newLoc;
    private Vector3 oldLoc;
    private Transform thisT;
    private float limitDis;
    private float fromDis;
    private float toDista;
    private float staDis;
    private float endDis;
    private int fingerCount;
    private bool init;

    // Use this for initialization
    void Start()
    {
        thisT = transform;
        target = transform.parent.Find("buffpoints/middle");
        thisT.LookAt(target);
        limitDis = Vector3.Distance(thisT.position, target.position);
        // The measured distance is overwritten at once, so the camera always starts easing from
        // minDistance.
        limitDis = minDistance;
        fromDis = minDistance;
        toDista = minDistance;
    }

    // Update is called once per frame
    void Update()
    {
        if (!target)
        {
            return;
        }
        float space = 0;
        if (init)
        {
            fingerCount = 0;
            init = false;
        }
        for (int touchIndex = 0; touchIndex < Input.touches.Length; touchIndex++)
        {
            Touch touch = Input.GetTouch(touchIndex);
            if (touch.phase == TouchPhase.Began)
            {
                if (touch.fingerId == 0 && fingerId[0] == -1)
                {
                    fingerId[0] = 0;
                    loc[0] = touch.position;
                    // newLoc and oldLoc start equal, so a new touch adds no rotation on its first
                    // frame.
                    newLoc = touch.position;
                    oldLoc = touch.position;
                    fingerCount++;
                }
                if (touch.fingerId == 1 && fingerId[1] == -1)
                {
                    fingerId[1] = 1;
                    loc[1] = touch.position;
                    fingerCount++;
                }
                if (fingerCount == 2)
                {
                    staDis = Vector2.Distance(loc[0], loc[1]);
                }
            }
            if (touch.phase == TouchPhase.Ended)
            {
                if (touch.fingerId == 0 && fingerId[0] == 0)
                {
                    fingerCount--;
                    fingerId[0] = -1;
                    newLoc = touch.position;
                    oldLoc = newLoc;
                }
                if (touch.fingerId == 1 && fingerId[1] == 1)
                {
                    fingerCount--;
                    fingerId[1] = -1;
                }
            }
            if (touch.phase == TouchPhase.Moved)
            {
                if (touch.fingerId == 0 && fingerId[0] == 0)
                {
                    loc[0] = touch.position;
                    newLoc = touch.position;
                }
                if (touch.fingerId == 1 && fingerId[1] == 1)
                {
                    loc[1] = touch.position;
                }
            }
        }
        if (fingerCount == 1)
        {
            // With one finger, each pixel dragged along x adds one degree to the wanted yaw; for
            // example, 30 px to the right adds 30 degrees.
            wantAngel += newLoc.x - oldLoc.x;
        }
        else if (fingerCount == 2)
        {
            endDis = Vector2.Distance(loc[0], loc[1]);
            // Spreading the fingers makes space negative and moves the camera closer. Resetting
            // staDis means only this frame's change is counted.
            space = staDis - endDis;
            staDis = endDis;
            toDista += space * 0.04f;
        }
        oldLoc = newLoc;
        // Each pixel of pinch changes the distance by 0.04, clamped to minDistance..maxDistance.
        if (toDista > maxDistance)
        {
            toDista = maxDistance;
        }
        if (toDista < minDistance)
        {
            toDista = minDistance;
        }
        // Each frame covers 2*deltaTime of the remaining gap, about 3% at 60 fps, so the distance
        // approaches toDista gradually.
        limitDis = Mathf.Lerp(fromDis, toDista, 2 * Time.deltaTime);
        fromDis = limitDis;
        float wantAngelY = transform.eulerAngles.y;
        wantAngelY = Mathf.LerpAngle(thisT.eulerAngles.y, wantAngel, 3f * Time.deltaTime);
        Quaternion quaternion = Quaternion.Euler(0, wantAngelY, 0);
        // The pivot is 2 units above the target, and the camera backs off from it by limitDis
        // along the yawed forward axis.
        thisT.position = target.position + new Vector3(0, 2, 0);
        thisT.position -= quaternion * Vector3.forward * limitDis;
        thisT.LookAt(target);
    }
}
