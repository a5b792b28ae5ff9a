// The stand-in for the outside line-drawing plug-in (Vectrosity): points, each with a colour and a
// width, and their object (lineMesh); nothing is drawn.
using UnityEngine;

public class VectorPoints
{
    public GameObject lineMesh;
    public Vector3[] points;
    public Color[] colors;
    public float[] widths;

    public VectorPoints(string name, Vector3[] points, Color[] colors, Material material, float width)
    {
        lineMesh = new GameObject(name);
        this.points = points;
        this.colors = colors;
        widths = new float[points.Length];
        for (int i = 0; i < widths.Length; i++)
        {
            widths[i] = width;
        }
    }
}
