using UnityEngine;

/// <summary>
/// The shade that marks where the screen was touched, on the game's base: it shows at the touched
/// point and fades out over fadeTime seconds.
/// </summary>
public class TouchMark : MonoBehaviour
{
    const float fadeTime = 0.5f;
    /// <summary>
    /// The screen point of the last touch, and how strong its shade still is, from 1 to 0.
    /// </summary>
    private Vector3 point;
    private float shade;

    public void ResetShade(Vector3 screenPoint)
    {
        point = screenPoint;
        shade = 1f;
        enabled = true;
    }

    void Update()
    {
        shade -= Time.deltaTime / fadeTime;
        if (shade <= 0)
        {
            shade = 0;
            enabled = false;
        }
    }
}
