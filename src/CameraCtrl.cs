/*
 * Follows a target transform from a fixed pitch angel and distance, easing there with
 * Vector3.SmoothDamp. A two-finger pinch changes the distance within
 * Data.camMinHeight..Data.camMaxHeight. Awake registers the first instance as Data.cameraCtrl and
 * disables it until LaunchCamera turns it on, and the CameraTo methods choose what to follow and
 * how long the approach takes. While two fingers are down, Data.ON_STRETCH is raised; it is
 * cleared about 0.1 s after the last finger lifts. Each Update also calls bloorCamera.UpdateBloor.
 */
using UnityEngine;
using UnitSpace;

public class CameraCtrl : MonoBehaviour
{
    public float distance = 13;
    public float angel = 65;
    private int[] fingerId = new int[] { -1, -1 };
    private Vector2[] loc = new Vector2[2];
    private Transform follow;
    private float smoothTime;
    private BloorCamera bloorCamera;

    // 基于速度的插值函数使用的，当前速度，每次调用函数后，都会更新一次这个值。因此，这个值不需要自己单独更新
    private Vector3 velocity = Vector3.zero;

    // Use this for initialization
    void Awake()
    {
        // Only the first instance registers and initialises; for any later instance, thisT and
        // bloorCamera stay unset.
        if (!Data.cameraCtrl)
        {
            Data.cameraCtrl = this;
            thisT = transform;
            thisT.eulerAngles = new Vector3(angel, 0, 0);
            bloorCamera = GetComponentInChildren<BloorCamera>();
            // The component stays disabled until LaunchCamera(true) is called.
            enabled = false;
        }
    }

    /// <summary>
    /// Sets the remaining SmoothDamp time.
    /// </summary>
    public float SmoothTime
    {
        set
        {
            smoothTime = value;
        }
    }

    private Vector3 location;
    private Transform thisT;
    private float staDis;
    private float endDis;
    private int fingerCount;
    private float runTime;
    private bool delay;
    private bool pause;

    // Update is called once per frame
    void Update()
    {

        if (!follow)
        {
            return;
        }
        bloorCamera.UpdateBloor();
        // smoothTime counts down to zero, so easing speeds up over time. At zero, the camera
        // reaches the follow point almost at once.
        if (smoothTime > 0)
        {
            smoothTime -= Time.deltaTime;
            if (smoothTime < 0)
            {
                smoothTime = 0;
            }
        }
        // Clears the stretch flag 0.1 s after the last finger of a pinch lifted.
        if (delay && Time.time > runTime + 0.1f)
        {
            delay = false;
            Data.ON_STRETCH = false;
        }
        //手势
        for (int touchIndex = 0; touchIndex < Input.touches.Length; touchIndex++)
        {
            Touch touch = Input.GetTouch(touchIndex);
            if (touch.phase == TouchPhase.Began)
            {
                if (touch.fingerId == 0 && fingerId[0] == -1)
                {
                    fingerId[0] = 0;
                    loc[0] = touch.position;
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
                    // Set while two fingers are down; staDis is taken here at touch start and then
                    // updated each frame.
                    Data.ON_STRETCH = true;
                    staDis = Vector2.Distance(loc[0], loc[1]);
                }
            }
            if (touch.phase == TouchPhase.Ended)
            {
                if (touch.fingerId == 0 && fingerId[0] == 0)
                {
                    fingerCount--;
                    fingerId[0] = -1;
                    // The delayed clear is scheduled only once no tracked finger remains down.
                    if (fingerCount <= 0 && Data.ON_STRETCH)
                    {
                        delay = true;
                        runTime = Time.time;
                    }
                }
                if (touch.fingerId == 1 && fingerId[1] == 1)
                {
                    fingerCount--;
                    fingerId[1] = -1;
                    if (fingerCount <= 0 && Data.ON_STRETCH)
                    {
                        delay = true;
                        runTime = Time.time;
                    }
                }
            }
            if (touch.phase == TouchPhase.Moved)
            {
                if (touch.fingerId == 0 && fingerId[0] == 0)
                {
                    loc[0] = touch.position;
                }
                if (touch.fingerId == 1 && fingerId[1] == 1)
                {
                    loc[1] = touch.position;
                }
            }
        }
        if (fingerCount == 2)
        {
            endDis = Vector2.Distance(loc[0], loc[1]);
            // space is measured from the last frame, so the distance only changes while the
            // fingers move; 100 px closer adds 0.5 in total.
            float space = staDis - endDis;
            distance += space * 0.005f;
            staDis = endDis;
            if (distance < Data.camMinHeight)
            {
                distance = Data.camMinHeight;
            }
            else if (distance > Data.camMaxHeight)
            {
                distance = Data.camMaxHeight;
            }
        }
        location = Vector3.SmoothDamp(thisT.position, CameraFollowPoint(follow), ref velocity, smoothTime);
        if (thisT.position != location)
        {
            thisT.position = location;
        }
    }

    /// <summary>
    /// Places the camera behind the point along world -z and above it at the pitch angel. With
    /// distance 13 and angel 65, that is about 5.49 back and 11.78 up.
    /// </summary>
    Vector3 CameraFollowPoint(Transform info)
    {
        Vector3 camPos = info.position;
        float posSpace = distance * Mathf.Cos(angel * Mathf.Deg2Rad);
        float posHeight = distance * Mathf.Sin(angel * Mathf.Deg2Rad);
        camPos -= Vector3.forward * posSpace;
        camPos += new Vector3(0, posHeight, 0);
        return camPos;
    }

    // 开启相机跟踪
    public void LaunchCamera(bool info)
    {
        enabled = info;
        // Switches both this component's Update and the Camera component.
        camera.enabled = info;
    }

    //相机追踪unit瞬间
    public void CameraToUnitAtOnce(GameObject unit)
    {
        Follow = unit;
        // Jumps straight to the follow point and leaves smoothTime unchanged.
        thisT.position = CameraFollowPoint(follow);
    }
    //相机追踪unit渐进
    public void CameraToUnitSmooth(GameObject unit, float delay)
    {
        // Follows a child anchor of the unit, not the unit's own transform.
        Follow = unit;
        smoothTime = delay;
    }
    //相机追踪范围渐进
    public void CameraToTargetSmooth(GameObject target, float delay)
    {
        // Follows the target's own transform directly, with no anchor child.
        follow = target.transform;
        smoothTime = delay;
    }
    //相机追踪范围渐进
    public void CameraToTargetSmooth(Transform target, float delay)
    {
        follow = target;
        smoothTime = delay;
    }

    //渐进控制
    public GameObject Follow
    {
        set
        {
            //不重复创建
            follow = value.transform.Find("*Follow");
            // The anchor is a child named *Follow with zero local offset and rotation. An existing
            // one is reused, so each unit keeps a single anchor.
            if (!follow)
            {
                GameObject goCre = new GameObject("*Follow");
                follow = goCre.transform;
                follow.parent = value.transform;
                follow.localPosition = Vector3.zero;
                follow.localEulerAngles = Vector3.zero;
            }
        }
    }
}
