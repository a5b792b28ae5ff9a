/*
 * Measures distances on the horizontal plane by dropping y, so height differences never count;
 * also holds a shared static point array.
 */
using UnityEngine;

public class DataCount : MonoBehaviour
{
    public static Vector2[] dorpPoints;
    
    public static float DistanceAxisXZ(Vector3 point1, Vector2 point2)
    {
        // The Vector3 z becomes the Vector2 y: (3,5,4) against (0,0) gives 5.
        Vector2 flat1 = new Vector2(point1.x, point1.z);
        return Vector2.Distance(flat1, point2);
    }
    public static float DistanceAxisXZ(Vector3 point1, Vector3 point2)
    {
        Vector2 flat1 = new Vector2(point1.x, point1.z);
        Vector2 flat2 = new Vector2(point2.x, point2.z);
        return Vector2.Distance(flat1, flat2);
    }
}
