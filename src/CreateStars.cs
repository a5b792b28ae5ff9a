/*
 * Builds a starfield of numberOfStars points scattered over a sphere of radius 100 around this
 * object. Each point gets a random width and a gray level between 0.25 and 1, and the points are
 * drawn through a separate vector camera.
 */
using UnityEngine;

public class CreateStars : MonoBehaviour
{
    public Camera vectorCam;
    public GameObject vectorStars;
    private VectorPoints stars;
    public int numberOfStars = 2000;
    void Start()
    {
        Vector3[] points = new Vector3[numberOfStars];
        for (var i = 0; i < numberOfStars; i++)
            points[i] = Random.onUnitSphere * 100;

        float[] widths = new float[numberOfStars];
        for (var i = 0; i < numberOfStars; i++)
            widths[i] = Random.Range(1, 3);

        Color[] colors = new Color[numberOfStars];
        for (var i = 0; i < numberOfStars; i++)
        {
            float col = Random.value * 0.750f + 0.250f;
            colors[i] = new Color(col, col, col, 1);
        }

        Camera mainCam = GetComponent<Camera>();
        // The vector camera copies this camera with Skybox clearing and a depth one lower, so it
        // renders before the main camera.
        vectorCam = Vector.SetCamera(mainCam, CameraClearFlags.Skybox);
        vectorCam.backgroundColor = Color.black;
        vectorCam.depth = mainCam.depth - 1;
        stars = new VectorPoints("Stars", points, colors, null, 1.0f);
        Vector.SetWidths(stars, widths);
        // The points are drawn relative to this transform.
        Vector.DrawPoints(stars, transform);
    }
}
