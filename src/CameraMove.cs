/*
 * While MoveBegin(true) is in effect, each frame shifts camT on x and z by a fifth of the
 * difference between endLoc and staLoc. It then sets staLoc to endLoc, so each difference is
 * applied once.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public Vector3 staLoc;
    public Vector3 endLoc;
    public Transform camT;
    private bool moving;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!moving)
        {
            return;
        }
        Vector3 vectorCam = camT.position;
        float valueX = (endLoc.x - staLoc.x) * 0.2f;
        // The z shift comes from the y difference of the two locations.
        float valueZ = (endLoc.y - staLoc.y) * 0.2f;
        camT.position = new Vector3(vectorCam.x + valueX, vectorCam.y, vectorCam.z + valueZ);
        staLoc = endLoc;
    }

    public void MoveBegin(bool b)
    {
        moving = b;
    }
}
