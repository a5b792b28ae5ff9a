// The stand-in for the outside line-drawing plug-in (Vectrosity): a line holds its points and its
// object (lineMesh); nothing is drawn.
using UnityEngine;

public class VectorLine
{
    public GameObject lineMesh;
    public Vector3[] points3;

    public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
    {
        lineMesh = new GameObject(name);
        points3 = points;
    }

    public int layer
    {
        set { lineMesh.layer = value; }
    }
}
