// The stand-in for the outside line-drawing plug-in (Vectrosity): its static Vector class. Lines and
// points are drawn by a camera of their own (cam); here drawing only places them, nothing is drawn.
using UnityEngine;

public static class Vector
{
    public static Camera cam;

    // Makes the vector camera, drawn with the given clear flags and one step above the main camera.
    public static Camera SetCamera(Camera main, CameraClearFlags clearFlags)
    {
        cam = new GameObject("VectorCam").AddComponent<Camera>();
        cam.clearFlags = clearFlags;
        if (main)
        {
            cam.depth = main.depth + 1;
        }
        return cam;
    }

    public static void SetWidths(VectorPoints points, float[] widths)
    {
        points.widths = widths;
    }

    // The points are drawn in the space of transform: their object takes its place.
    public static void DrawPoints(VectorPoints points, Transform transform)
    {
        CheckCamera();
        points.lineMesh.transform.position = transform.position;
        points.lineMesh.transform.rotation = transform.rotation;
    }

    // A line drawn in the world, again each frame as it moves.
    public static void DrawLine3DAuto(VectorLine line)
    {
        CheckCamera();
    }

    // Fills the line's points with a circle about origin, around the axis up; the (continuous) line
    // ends where it starts, so the circle is closed.
    public static void MakeCircleInLine(VectorLine line, Vector3 origin, Vector3 up, float radius)
    {
        Vector3[] points = line.points3;
        int segments = points.Length - 1;
        // Two directions across up span the circle's plane.
        Vector3 side = Vector3.Cross(up, Vector3.forward);
        if (side.sqrMagnitude < 0.001f)
        {
            side = Vector3.Cross(up, Vector3.right);
        }
        side = side.normalized * radius;
        Vector3 across = Vector3.Cross(up.normalized, side);
        for (int i = 0; i < points.Length; i++)
        {
            float angle = i * 2 * Mathf.PI / segments;
            points[i] = origin + side * Mathf.Cos(angle) + across * Mathf.Sin(angle);
        }
    }

    static void CheckCamera()
    {
        if (!cam)
        {
            SetCamera(Camera.main, CameraClearFlags.Depth);
        }
    }
}
